/*
 * Stand-in for the Windows library user32.dll, for XWT.exe under Mono on Linux, where the
 * window system is Mono's own: built into libuser32.so beside the program. Only the calls
 * that the program makes: there is no taskbar to flash and no window that this library can
 * see in front, and Mono's icons are freed by Mono.
 */
#include <stdint.h>

/* No foreground window is known: NULL, as Windows returns when none is active. */
void *GetForegroundWindow(void)
{
    return 0;
}

/* FLASHWINFO is read-only here: nothing to flash, FALSE as for a window that was not active. */
int FlashWindowEx(const void *flashInfo)
{
    (void)flashInfo;
    return 0;
}

int DestroyIcon(void *icon)
{
    (void)icon;
    return 1;
}
