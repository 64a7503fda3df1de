namespace AlbeTix.Info_Dialog
{
    partial class InfoDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoDialog));
            this.btn_Close = new System.Windows.Forms.Button();
            this.label_Info1 = new System.Windows.Forms.Label();
            this.label_Info2 = new System.Windows.Forms.Label();
            this.VelteVik_Label_OK = new AlbeTix.VelteVik_LabelControl.VelteVik_LabelControl();
            this.SuspendLayout();
            // 
            // btn_Close
            // 
            this.btn_Close.BackgroundImage = AlbeTix.Properties.Resources.InfoDialog_close_offmouse;
            this.btn_Close.FlatAppearance.BorderSize = 0;
            this.btn_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Close.Location = new System.Drawing.Point(399, 14);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(11, 11);
            this.btn_Close.TabIndex = 0;
            this.btn_Close.Text = "button1";
            this.btn_Close.UseVisualStyleBackColor = true;
            this.btn_Close.Enter += new System.EventHandler(this.btn_Close_Enter);
            this.btn_Close.MouseLeave += new System.EventHandler(this.btn_Close_MouseLeave);
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            this.btn_Close.Leave += new System.EventHandler(this.btn_Close_Leave);
            this.btn_Close.MouseEnter += new System.EventHandler(this.btn_Close_MouseEnter);
            this.btn_Close.Paint += new System.Windows.Forms.PaintEventHandler(this.btn_Close_Paint);
            this.btn_Close.KeyDown += new System.Windows.Forms.KeyEventHandler(this.btn_Close_KeyDown);
            // 
            // label_Info1
            // 
            this.label_Info1.AutoSize = true;
            this.label_Info1.BackColor = System.Drawing.Color.Transparent;
            this.label_Info1.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label_Info1.ForeColor = System.Drawing.SystemColors.InactiveBorder;
            this.label_Info1.Location = new System.Drawing.Point(56, 42);
            this.label_Info1.Name = "label_Info1";
            this.label_Info1.Size = new System.Drawing.Size(323, 14);
            this.label_Info1.TabIndex = 2;
            this.label_Info1.Text = "Selected refresh rate is not supported in this resolution !";
            // 
            // label_Info2
            // 
            this.label_Info2.AutoSize = true;
            this.label_Info2.BackColor = System.Drawing.Color.Transparent;
            this.label_Info2.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label_Info2.ForeColor = System.Drawing.SystemColors.InactiveBorder;
            this.label_Info2.Location = new System.Drawing.Point(76, 70);
            this.label_Info2.Name = "label_Info2";
            this.label_Info2.Size = new System.Drawing.Size(261, 14);
            this.label_Info2.TabIndex = 3;
            this.label_Info2.Text = "Refresh rate has been changed automatically !";
            // 
            // VelteVik_Label_OK
            // 
            this.VelteVik_Label_OK.BackColor = System.Drawing.Color.Transparent;
            this.VelteVik_Label_OK.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.VelteVik_Label_OK.Location = new System.Drawing.Point(352, 103);
            this.VelteVik_Label_OK.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.VelteVik_Label_OK.Name = "VelteVik_Label_OK";
            this.VelteVik_Label_OK.Size = new System.Drawing.Size(27, 19);
            this.VelteVik_Label_OK.StringForeColor = System.Drawing.Color.White;
            this.VelteVik_Label_OK.StringOffsetX = -1.5F;
            this.VelteVik_Label_OK.StringOffsetY = -1.5F;
            this.VelteVik_Label_OK.TabIndex = 1;
            this.VelteVik_Label_OK.TextString = "OK";
            this.VelteVik_Label_OK.Enter += new System.EventHandler(this.VelteVik_Label_OK_Enter);
            this.VelteVik_Label_OK.Click += new System.EventHandler(this.VelteVik_Label_OK_Click);
            this.VelteVik_Label_OK.Leave += new System.EventHandler(this.VelteVik_Label_OK_Leave);
            this.VelteVik_Label_OK.MouseEnter += new System.EventHandler(this.VelteVik_Label_OK_MouseEnter);
            this.VelteVik_Label_OK.MouseLeave += new System.EventHandler(this.VelteVik_Label_OK_MouseLeave);
            this.VelteVik_Label_OK.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VelteVik_Label_OK_KeyDown);
            // 
            // InfoDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(427, 135);
            this.Controls.Add(this.label_Info2);
            this.Controls.Add(this.label_Info1);
            this.Controls.Add(this.VelteVik_Label_OK);
            this.Controls.Add(this.btn_Close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "InfoDialog";
            this.Text = "InfoDialog";
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.InfoDialog_MouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoDialog_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InfoDialog_MouseDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btn_Close;
        private AlbeTix.VelteVik_LabelControl.VelteVik_LabelControl VelteVik_Label_OK;
        private System.Windows.Forms.Label label_Info1;
        private System.Windows.Forms.Label label_Info2;
    }
}
