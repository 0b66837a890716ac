/*
 * Stand-in for the Windows library wininet.dll, for XWT.exe under Mono on Linux: built into
 * libwininet.so beside the program. InternetSetCookie keeps each cookie, by URL and name, in
 * this process's own store, a new value replacing the old, as WinINet keeps session cookies.
 */
#include <stdlib.h>
#include <string.h>

struct cookie {
    char *url;
    char *name;
    char *data;
    struct cookie *next;
};

static struct cookie *cookies;

int InternetSetCookie(const char *url, const char *name, const char *data)
{
    struct cookie *c;
    if (url == 0 || data == 0) return 0;
    if (name == 0) name = "";
    for (c = cookies; c != 0; c = c->next) {
        if (strcmp(c->url, url) == 0 && strcmp(c->name, name) == 0) break;
    }
    if (c == 0) {
        c = calloc(1, sizeof *c);
        if (c == 0) return 0;
        c->url = strdup(url);
        c->name = strdup(name);
        c->next = cookies;
        cookies = c;
    } else {
        free(c->data);
    }
    c->data = strdup(data);
    return 1;
}
