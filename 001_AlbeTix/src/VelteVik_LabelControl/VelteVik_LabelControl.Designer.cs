namespace AlbeTix.VelteVik_LabelControl
{
    partial class VelteVik_LabelControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VelteVik_LabelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VelteVik_LabelControl";
            this.Size = new System.Drawing.Size(60, 19);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.VelteVik_LabelControl_Paint);
            this.ResumeLayout(false);

        }
    }
}
