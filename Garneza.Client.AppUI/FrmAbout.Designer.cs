namespace Garneza.Client.AppUI
{
    partial class FrmAbout
    {
        private void InitializeComponent()
        {
            this.lbSoftName = new System.Windows.Forms.Label();
            this.lbSoftBuild = new System.Windows.Forms.Label();
            this.lbSoftVersion = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbSoftName
            // 
            this.lbSoftName.AutoSize = true;
            this.lbSoftName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbSoftName.Location = new System.Drawing.Point(20, 20);
            this.lbSoftName.Name = "lbSoftName";
            // 
            // lbSoftBuild
            // 
            this.lbSoftBuild.AutoSize = true;
            this.lbSoftBuild.Location = new System.Drawing.Point(20, 55);
            this.lbSoftBuild.Name = "lbSoftBuild";
            // 
            // lbSoftVersion
            // 
            this.lbSoftVersion.AutoSize = true;
            this.lbSoftVersion.Location = new System.Drawing.Point(20, 80);
            this.lbSoftVersion.Name = "lbSoftVersion";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(185, 110);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 25);
            this.btnOk.Text = "确定";
            // 
            // FrmAbout
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 150);
            this.Controls.Add(this.lbSoftName);
            this.Controls.Add(this.lbSoftBuild);
            this.Controls.Add(this.lbSoftVersion);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAbout";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "关于软件";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lbSoftName;
        private System.Windows.Forms.Label lbSoftBuild;
        private System.Windows.Forms.Label lbSoftVersion;
        private System.Windows.Forms.Button btnOk;
    }
}
