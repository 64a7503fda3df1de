namespace AlbeTix.About_Dialog
{
    partial class About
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
            this.label_Title = new System.Windows.Forms.Label();
            this.label_Utility = new System.Windows.Forms.Label();
            this.label_Version = new System.Windows.Forms.Label();
            this.label_Copyright = new System.Windows.Forms.Label();
            this.linkLabel_SiSHTTP = new System.Windows.Forms.LinkLabel();
            this.btn_Close = new System.Windows.Forms.Button();
            this.VelteVik_Label_OK = new AlbeTix.VelteVik_LabelControl.VelteVik_LabelControl();
            this.SuspendLayout();
            // 
            // label_Title
            // 
            this.label_Title.AutoSize = true;
            this.label_Title.BackColor = System.Drawing.Color.Transparent;
            this.label_Title.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label_Title.ForeColor = System.Drawing.SystemColors.InactiveBorder;
            this.label_Title.Location = new System.Drawing.Point(16, 15);
            this.label_Title.Name = "label_Title";
            this.label_Title.Size = new System.Drawing.Size(52, 15);
            this.label_Title.TabIndex = 4;
            this.label_Title.Text = "About ...";
            // 
            // label_Utility
            // 
            this.label_Utility.AutoSize = true;
            this.label_Utility.BackColor = System.Drawing.Color.Transparent;
            this.label_Utility.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label_Utility.ForeColor = System.Drawing.Color.Chartreuse;
            this.label_Utility.Location = new System.Drawing.Point(141, 53);
            this.label_Utility.Name = "label_Utility";
            this.label_Utility.Size = new System.Drawing.Size(96, 15);
            this.label_Utility.TabIndex = 5;
            this.label_Utility.Text = "VelteVik VGA Utilities";
            // 
            // label_Version
            // 
            this.label_Version.AutoSize = true;
            this.label_Version.BackColor = System.Drawing.Color.Transparent;
            this.label_Version.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label_Version.ForeColor = System.Drawing.Color.Chartreuse;
            this.label_Version.Location = new System.Drawing.Point(141, 72);
            this.label_Version.Name = "label_Version";
            this.label_Version.Size = new System.Drawing.Size(93, 15);
            this.label_Version.TabIndex = 6;
            this.label_Version.Text = "Version 5.00.09";
            // 
            // label_Copyright
            // 
            this.label_Copyright.AutoSize = true;
            this.label_Copyright.BackColor = System.Drawing.Color.Transparent;
            this.label_Copyright.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label_Copyright.ForeColor = System.Drawing.SystemColors.InactiveBorder;
            this.label_Copyright.Location = new System.Drawing.Point(22, 106);
            this.label_Copyright.Name = "label_Copyright";
            this.label_Copyright.Size = new System.Drawing.Size(257, 14);
            this.label_Copyright.TabIndex = 7;
            this.label_Copyright.Text = "Copyright (C) 2006 Contoso Graphics Corp.";
            // 
            // linkLabel_SiSHTTP
            // 
            this.linkLabel_SiSHTTP.AutoSize = true;
            this.linkLabel_SiSHTTP.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel_SiSHTTP.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(128)));
            this.linkLabel_SiSHTTP.Location = new System.Drawing.Point(302, 64);
            this.linkLabel_SiSHTTP.Name = "linkLabel_SiSHTTP";
            this.linkLabel_SiSHTTP.Size = new System.Drawing.Size(100, 13);
            this.linkLabel_SiSHTTP.TabIndex = 3;
            this.linkLabel_SiSHTTP.TabStop = true;
            this.linkLabel_SiSHTTP.Text = "http://www.contoso.example";
            this.linkLabel_SiSHTTP.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_SiSHTTP_LinkClicked);
            // 
            // btn_Close
            // 
            this.btn_Close.BackgroundImage = AlbeTix.Properties.Resources.AboutDialog_close_offmouse;
            this.btn_Close.FlatAppearance.BorderSize = 0;
            this.btn_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Close.Location = new System.Drawing.Point(399, 15);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(11, 11);
            this.btn_Close.TabIndex = 2;
            this.btn_Close.UseVisualStyleBackColor = true;
            this.btn_Close.Enter += new System.EventHandler(this.btn_Close_Enter);
            this.btn_Close.MouseLeave += new System.EventHandler(this.btn_Close_MouseLeave);
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            this.btn_Close.Leave += new System.EventHandler(this.btn_Close_Leave);
            this.btn_Close.MouseEnter += new System.EventHandler(this.btn_Close_MouseEnter);
            this.btn_Close.Paint += new System.Windows.Forms.PaintEventHandler(this.btn_Close_Paint);
            this.btn_Close.KeyDown += new System.Windows.Forms.KeyEventHandler(this.btn_Close_KeyDown);
            // 
            // VelteVik_Label_OK
            // 
            this.VelteVik_Label_OK.BackColor = System.Drawing.Color.Transparent;
            this.VelteVik_Label_OK.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.VelteVik_Label_OK.Location = new System.Drawing.Point(340, 104);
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
            // About
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = AlbeTix.Properties.Resources.about;
            this.ClientSize = new System.Drawing.Size(427, 135);
            this.Controls.Add(this.btn_Close);
            this.Controls.Add(this.linkLabel_SiSHTTP);
            this.Controls.Add(this.label_Copyright);
            this.Controls.Add(this.label_Version);
            this.Controls.Add(this.label_Utility);
            this.Controls.Add(this.label_Title);
            this.Controls.Add(this.VelteVik_Label_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "About";
            this.Text = "About";
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.About_MouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.About_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.About_MouseDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private AlbeTix.VelteVik_LabelControl.VelteVik_LabelControl VelteVik_Label_OK;
        private System.Windows.Forms.Label label_Title;
        private System.Windows.Forms.Label label_Utility;
        private System.Windows.Forms.Label label_Version;
        private System.Windows.Forms.Label label_Copyright;
        private System.Windows.Forms.LinkLabel linkLabel_SiSHTTP;
        private System.Windows.Forms.Button btn_Close;
    }
}
