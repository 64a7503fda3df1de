/*
 * Shows a borderless "keep this change?" window with a 15-second countdown and reports the answer
 * through a static callback. The constructor loads localized texts (falling back to built-in
 * English), shapes the form and close button from bitmaps, starts a one-second timer and focuses
 * No. Every way out calls m_funcEndDialog, stops the timer and closes the form: Yes, No, the close
 * button, the keys Y, N and Return, and the countdown reaching zero. Only Yes or the Y key passes
 * true. Since there is no title bar, dragging the background with the left mouse button moves the
 * window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using AlbeTix.VelteVik_LabelControl;
using AlbeTix.VelteVikKrl_Func;
using AlbeTix.Properties;

namespace AlbeTix.Des_Dialog
{
    public class DesDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Receives true when the user keeps the change and false for every other outcome,
        /// including timeout.
        /// </summary>
        public delegate void EndDialog(bool bIsChange);
        /// <summary>
        /// Static, so it is shared by all instances and is set through SetEndDialogFunc. Every
        /// close path invokes it directly, so it must be assigned before the dialog can finish.
        /// </summary>
        public static EndDialog m_funcEndDialog;

        public static EndDialog SetEndDialogFunc
        {
            set      { m_funcEndDialog = value; }
        }

        public bool m_bIsChange;
		private System.Windows.Forms.Label label_DESCRIPTION;    		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer Des_Timer;
		private System.Windows.Forms.Label label_RESUMETIME;
		private System.Windows.Forms.Label label_SECONDS;
		
		/// <summary>
		/// Seconds left before the dialog answers No on its own; it starts at 15 and drops by one
		/// per tick.
		/// </summary>
		private int m_iTimerCounter;
		
        private Bitmap m_bmpDDBK = Resources.desdialog;

        Bitmap m_bmpCBBK = Resources.Dialog_close_offmouse;

        AlbeTix.VelteVik_LabelControl.VelteVik_LabelControl VelteVik_Label_Yes;
        AlbeTix.VelteVik_LabelControl.VelteVik_LabelControl VelteVik_Label_No;
        System.Windows.Forms.Button btn_Close;

        /// <summary>
        /// True between a left-button press and release on the form background; MouseMove only
        /// relocates the window while it is set.
        /// </summary>
        bool m_bMouseDown;
        Point m_mouseOffset;

		public DesDialog()
		{	
			InitializeComponent();

            // GetLngString fills this 256-NUL buffer through ref, and the text is cut at the first
            // NUL. For example, if "Keep?" is written, IndexOf finds 5 and Substring(0, 5) keeps
            // just those characters.
            string strDescription = new string('\0', 256);
            if (Krl_Func.GetLngString("Control Center", "03008", 
						AlbeTixForm.g_sExecutablePath, ref strDescription))
            {
                int iString = strDescription.IndexOf((char)0);
                strDescription = strDescription.Substring(0, iString);
                this.label_DESCRIPTION.Text = strDescription;
            }
            else
            {
				this.label_DESCRIPTION.Text = "Do you want to keep this change?";
            }
			
            string strSeconds = new string('\0', 256);
            if (Krl_Func.GetLngString("Control Center", "03009", 
						AlbeTixForm.g_sExecutablePath, ref strSeconds))
            {
                int iString = strSeconds.IndexOf((char)0);
                strSeconds = strSeconds.Substring(0, iString);
                this.label_SECONDS.Text = strSeconds;
            }
            else
            {
				this.label_SECONDS.Text = "Seconds";
            }
            
            string strYes = new string('\0', 256);
            if (Krl_Func.GetLngString("Common", "00005", 
						AlbeTixForm.g_sExecutablePath, ref strYes))
            {
                int iString = strYes.IndexOf((char)0);
                strYes = strYes.Substring(0, iString);
                this.VelteVik_Label_Yes.SetTextString(strYes);
            }
            else
            {
				this.VelteVik_Label_Yes.SetTextString("Yes");
            }
			
            string strNo = new string('\0', 256);
            if (Krl_Func.GetLngString("Common", "00007", 
						AlbeTixForm.g_sExecutablePath, ref strNo))
            {
                int iString = strNo.IndexOf((char)0);
                strNo = strNo.Substring(0, iString);
                this.VelteVik_Label_No.SetTextString(strNo);
            }
            else
            {
				this.VelteVik_Label_No.SetTextString("No");
            }
          
            // Passes each background bitmap to BitmapRegion.CreateControlRegion for the form and
            // the close button. The form has FormBorderStyle.None, so its look comes entirely from
            // these bitmaps.
            BitmapRegion.CreateControlRegion(this, this.m_bmpDDBK);
            BitmapRegion.CreateControlRegion(this.btn_Close, this.m_bmpCBBK);                           

			// Matches the designer's initial "15" in label_RESUMETIME. Ticks decrement before they
			// display, so the label then shows 14 down to 1.
			m_iTimerCounter = 15;			
			m_bIsChange = false;
			
			Des_Timer.Start();
			// Starting focus on No makes Return decline the change unless the user moves focus.
			VelteVik_Label_No.Focus();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label_DESCRIPTION = new System.Windows.Forms.Label();
			this.Des_Timer = new System.Windows.Forms.Timer(this.components);
			this.label_RESUMETIME = new System.Windows.Forms.Label();
			this.label_SECONDS = new System.Windows.Forms.Label();
            this.VelteVik_Label_Yes = new AlbeTix.VelteVik_LabelControl.VelteVik_LabelControl();
            this.VelteVik_Label_No = new AlbeTix.VelteVik_LabelControl.VelteVik_LabelControl();
            this.btn_Close = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label_DESCRIPTION
			// 
			this.label_DESCRIPTION.AutoSize = true;
			this.label_DESCRIPTION.BackColor = System.Drawing.Color.Transparent;
			this.label_DESCRIPTION.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.label_DESCRIPTION.ForeColor = System.Drawing.SystemColors.InactiveBorder;
			this.label_DESCRIPTION.Location = new System.Drawing.Point(37, 45);
			this.label_DESCRIPTION.Name = "label_DESCRIPTION";
			this.label_DESCRIPTION.Size = new System.Drawing.Size(196, 14);
			this.label_DESCRIPTION.TabIndex = 4;
			this.label_DESCRIPTION.Text = "Do you want to keep this change ?";
			// 
			// label_RESUMETIME
			// 
			this.label_RESUMETIME.AutoSize = true;
			this.label_RESUMETIME.BackColor = System.Drawing.Color.Transparent;
			this.label_RESUMETIME.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.label_RESUMETIME.ForeColor = System.Drawing.SystemColors.InactiveBorder;
			this.label_RESUMETIME.Location = new System.Drawing.Point(37, 72);
			this.label_RESUMETIME.Name = "label_RESUMETIME";
			this.label_RESUMETIME.Size = new System.Drawing.Size(19, 14);
			this.label_RESUMETIME.TabIndex = 35;
			this.label_RESUMETIME.Text = "15";
			// 
			// label_SECONDS
			// 
			this.label_SECONDS.AutoSize = true;
			this.label_SECONDS.BackColor = System.Drawing.Color.Transparent;
			this.label_SECONDS.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.label_SECONDS.ForeColor = System.Drawing.SystemColors.InactiveBorder;
			this.label_SECONDS.Location = new System.Drawing.Point(64, 72);
			this.label_SECONDS.Name = "label_SECONDS";
			this.label_SECONDS.Size = new System.Drawing.Size(55, 14);
			this.label_SECONDS.TabIndex = 46;
			this.label_SECONDS.Text = "seconds";
			// 
			// Des_Timer
			// 
			this.Des_Timer.Interval = 1000;
			this.Des_Timer.Tick += new System.EventHandler(this.Des_Timer_Tick);
			// 
			// btn_Close
			// 
			this.btn_Close.BackgroundImage = global::AlbeTix.Properties.Resources.Dialog_close_offmouse;
			this.btn_Close.FlatAppearance.BorderSize = 0;
			this.btn_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btn_Close.Location = new System.Drawing.Point(398, 18);
			this.btn_Close.Name = "btn_Close";
			this.btn_Close.Size = new System.Drawing.Size(11, 11);
			this.btn_Close.TabIndex = 3;
			this.btn_Close.UseVisualStyleBackColor = true;
			this.btn_Close.Enter += new System.EventHandler(this.btn_Close_Enter);
			this.btn_Close.MouseLeave += new System.EventHandler(this.btn_Close_MouseLeave);
			this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
			this.btn_Close.Leave += new System.EventHandler(this.btn_Close_Leave);
			this.btn_Close.MouseEnter += new System.EventHandler(this.btn_Close_MouseEnter);
			this.btn_Close.Paint += new System.Windows.Forms.PaintEventHandler(this.btn_Close_Paint);
			this.btn_Close.KeyDown += new System.Windows.Forms.KeyEventHandler(this.btn_Close_KeyDown);
			// 
			// VelteVik_Label_No
			// 
			this.VelteVik_Label_No.BackColor = System.Drawing.Color.Transparent;
			this.VelteVik_Label_No.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.VelteVik_Label_No.Location = new System.Drawing.Point(365, 104);
			this.VelteVik_Label_No.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.VelteVik_Label_No.Name = "VelteVik_Label_No";
			this.VelteVik_Label_No.Size = new System.Drawing.Size(25, 19);
			this.VelteVik_Label_No.StringForeColor = System.Drawing.Color.White;
			this.VelteVik_Label_No.StringOffsetX = -1.5F;
			this.VelteVik_Label_No.StringOffsetY = -1.5F;
			this.VelteVik_Label_No.TabIndex = 1;
			this.VelteVik_Label_No.TextString = "No";
			this.VelteVik_Label_No.Enter += new System.EventHandler(this.VelteVik_Label_No_Enter);
			this.VelteVik_Label_No.Click += new System.EventHandler(this.VelteVik_Label_No_Click);
			this.VelteVik_Label_No.Leave += new System.EventHandler(this.VelteVik_Label_No_Leave);
			this.VelteVik_Label_No.MouseEnter += new System.EventHandler(this.VelteVik_Label_No_MouseEnter);
			this.VelteVik_Label_No.MouseLeave += new System.EventHandler(this.VelteVik_Label_No_MouseLeave);
			this.VelteVik_Label_No.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VelteVik_Label_No_KeyDown);
			// 
			// VelteVik_Label_Yes
			// 
			this.VelteVik_Label_Yes.BackColor = System.Drawing.Color.Transparent;
			this.VelteVik_Label_Yes.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.VelteVik_Label_Yes.Location = new System.Drawing.Point(314, 104);
			this.VelteVik_Label_Yes.Name = "VelteVik_Label_Yes";
			this.VelteVik_Label_Yes.Size = new System.Drawing.Size(31, 19);
			this.VelteVik_Label_Yes.StringForeColor = System.Drawing.Color.White;
			this.VelteVik_Label_Yes.StringOffsetX = -1.5F;
			this.VelteVik_Label_Yes.StringOffsetY = -1.5F;
			this.VelteVik_Label_Yes.TabIndex = 2;
			this.VelteVik_Label_Yes.TextString = "Yes";
			this.VelteVik_Label_Yes.Enter += new System.EventHandler(this.VelteVik_Label_Yes_Enter);
			this.VelteVik_Label_Yes.Click += new System.EventHandler(this.VelteVik_Label_Yes_Click);
			this.VelteVik_Label_Yes.Leave += new System.EventHandler(this.VelteVik_Label_Yes_Leave);
			this.VelteVik_Label_Yes.MouseEnter += new System.EventHandler(this.VelteVik_Label_Yes_MouseEnter);
			this.VelteVik_Label_Yes.MouseLeave += new System.EventHandler(this.VelteVik_Label_Yes_MouseLeave);
			this.VelteVik_Label_Yes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VelteVik_Label_Yes_KeyDown);
			// 
			// DesDialog
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = global::AlbeTix.Properties.Resources.desdialog;
			this.ClientSize = new System.Drawing.Size(427, 135);
			this.Controls.Add(this.btn_Close);
			this.Controls.Add(this.VelteVik_Label_No);
			this.Controls.Add(this.VelteVik_Label_Yes);
			this.Controls.Add(this.label_SECONDS);
			this.Controls.Add(this.label_RESUMETIME);
			this.Controls.Add(this.label_DESCRIPTION);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "DesDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DesDialog";
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DesDialog_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DesDialog_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DesDialog_MouseDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Fires every 1000 ms. Starting from 15, the fifteenth tick brings the counter to 0 and
		/// closes with false, the same result as No. Earlier ticks only refresh the label.
		/// </summary>
		private void Des_Timer_Tick(object sender, EventArgs e)
		{
		    m_iTimerCounter = m_iTimerCounter - 1;

	        if (m_iTimerCounter == 0)
	        {
				m_bIsChange = false;
				m_funcEndDialog(m_bIsChange);	
	            Des_Timer.Stop();
				this.Close();	            
	        }
	        else
	        {
		        label_RESUMETIME.Text = m_iTimerCounter.ToString();
				label_RESUMETIME.Invalidate();
	        }
		}

		/// <summary>
		/// Stops the timer first so no tick can reach zero and report a second, conflicting answer.
		/// </summary>
		private void VelteVik_Label_Yes_Click(object sender, EventArgs e)
		{
			Des_Timer.Stop();
			m_bIsChange = true;
			m_funcEndDialog(m_bIsChange);						
			this.Close();		  
		}

		private void VelteVik_Label_No_Click(object sender, EventArgs e)
		{
			m_bIsChange = false;
			m_funcEndDialog(m_bIsChange);						
			Des_Timer.Stop();
			this.Close();			
		}		

		/// <summary>
		/// Moving focus on hover raises Enter, which enlarges the font, so hover and keyboard focus
		/// look the same.
		/// </summary>
		private void VelteVik_Label_Yes_MouseEnter(object sender, EventArgs e)
		{
		    VelteVik_Label_Yes.Focus();
		}

		private void VelteVik_Label_Yes_MouseLeave(object sender, EventArgs e)
		{
		}
        
		/// <summary>
		/// Enter switches to 18 px and Leave back to 14 px. The previous Font is disposed only when
		/// the control now holds a different instance.
		/// </summary>
		private void VelteVik_Label_Yes_Enter(object sender, EventArgs e)
		{
			Font oldFont = VelteVik_Label_Yes.Font;
			VelteVik_Label_Yes.Font = new Font("Arial" ,18 , FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
			if (VelteVik_Label_Yes.Font != oldFont) oldFont.Dispose();
		}

		private void VelteVik_Label_Yes_Leave(object sender, EventArgs e)
		{
			Font oldFont = VelteVik_Label_Yes.Font;
			VelteVik_Label_Yes.Font = new Font("Arial" ,14 , FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
			if (VelteVik_Label_Yes.Font != oldFont) oldFont.Dispose();
		}

		/// <summary>
		/// On Yes, Return keeps the change. Y and N act the same on all three focusable controls,
		/// and other keys are ignored.
		/// </summary>
		private void VelteVik_Label_Yes_KeyDown(object sender, KeyEventArgs e)
		{
	        if (e.KeyCode == Keys.Return)
	        {
				Des_Timer.Stop();
				m_bIsChange = true;
				m_funcEndDialog(m_bIsChange);						
				this.Close();				
	        }
			else if (e.KeyCode == Keys.Y)
	        {
				Des_Timer.Stop();
				m_bIsChange = true;
				m_funcEndDialog(m_bIsChange);						
				this.Close();				
	        }    
			else if (e.KeyCode == Keys.N)
	        {
				m_bIsChange = false;
				m_funcEndDialog(m_bIsChange);						
				Des_Timer.Stop();
				this.Close();
	        }                
		}

		private void VelteVik_Label_No_MouseEnter(object sender, EventArgs e)
		{
		    VelteVik_Label_No.Focus();
		}

		private void VelteVik_Label_No_MouseLeave(object sender, EventArgs e)
		{
		}
		
		private void VelteVik_Label_No_Enter(object sender, EventArgs e)
		{
			Font oldFont = VelteVik_Label_No.Font;
			VelteVik_Label_No.Font = new Font("Arial" ,18 , FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
			if (VelteVik_Label_No.Font != oldFont) oldFont.Dispose();
		}

		private void VelteVik_Label_No_Leave(object sender, EventArgs e)
		{
			Font oldFont = VelteVik_Label_No.Font;
			VelteVik_Label_No.Font = new Font("Arial" ,14 , FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
			if (VelteVik_Label_No.Font != oldFont) oldFont.Dispose();
		}

		/// <summary>
		/// Here Return means No, because the focused control decides what Return answers.
		/// </summary>
		private void VelteVik_Label_No_KeyDown(object sender, KeyEventArgs e)
		{   
	        if (e.KeyCode == Keys.Return)  
	        {
				m_bIsChange = false;
				m_funcEndDialog(m_bIsChange);						
				Des_Timer.Stop();
				this.Close();				
	        }
			else if (e.KeyCode == Keys.Y)
	        {
				Des_Timer.Stop();
				m_bIsChange = true;
				m_funcEndDialog(m_bIsChange);						
				this.Close();				
	        }    
			else if (e.KeyCode == Keys.N)
	        {
				m_bIsChange = false;
				m_funcEndDialog(m_bIsChange);						
				Des_Timer.Stop();
				this.Close();				
	        }             
		}

        /// <summary>
        /// Stores the negated client point of the click. MouseMove adds it to the screen cursor
        /// position so the grabbed point stays under the cursor. For example, a click at client
        /// (10, 5) with the cursor later at screen (300, 200) puts the form at (290, 195).
        /// </summary>
        private void DesDialog_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int xOffset = -e.X;
                int yOffset = -e.Y;
                m_mouseOffset = new Point(xOffset, yOffset);
                m_bMouseDown = true;
            }
        }

        private void DesDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_bMouseDown)
            {
                Point mousePos = Control.MousePosition;
                mousePos.Offset(m_mouseOffset.X, m_mouseOffset.Y);
                Location = mousePos;
            }
        }

        /// <summary>
        /// Only a left-button release ends the drag, matching the left-only check in MouseDown.
        /// </summary>
        private void DesDialog_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_bMouseDown = false;
            }
        }

		/// <summary>
		/// Closing through the button counts as declining the change.
		/// </summary>
		private void btn_Close_Click(object sender, EventArgs e)
		{
			m_bIsChange = false;
			m_funcEndDialog(m_bIsChange);
			Des_Timer.Stop();
			this.Close();
		}

		/// <summary>
		/// Focus drives which image btn_Close_Paint draws, so hovering shows the on-mouse bitmap.
		/// </summary>
		private void btn_Close_MouseEnter(object sender, EventArgs e)
		{
            btn_Close.Focus();
		}

		private void btn_Close_MouseLeave(object sender, EventArgs e)
		{
		}

		private void btn_Close_Enter(object sender, EventArgs e)
		{

		}

		private void btn_Close_Leave(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Return on the close button declines, like clicking it. Y and N still choose explicitly.
		/// </summary>
		private void btn_Close_KeyDown(object sender, KeyEventArgs e)
		{
	        if (e.KeyCode == Keys.Return)
	        {      
				m_bIsChange = false;
				m_funcEndDialog(m_bIsChange);						
				Des_Timer.Stop();
				this.Close();				
	        }
			else if (e.KeyCode == Keys.Y)
	        {
				Des_Timer.Stop();
				m_bIsChange = true;
				m_funcEndDialog(m_bIsChange);						
				this.Close();				
	        }    
			else if (e.KeyCode == Keys.N)
	        {
				m_bIsChange = false;
				m_funcEndDialog(m_bIsChange);						
				Des_Timer.Stop();
				this.Close();				
	        }                 
		}

		/// <summary>
		/// Draws over the button's client area with the on-mouse bitmap while focused and the
		/// off-mouse bitmap otherwise. Hover and keyboard focus both count, since MouseEnter moves
		/// focus here.
		/// </summary>
		private void btn_Close_Paint(object sender, PaintEventArgs e)
		{
            if (this.btn_Close.Focused)
            {
                Bitmap bmp = Resources.Dialog_close_onmouse;       
                e.Graphics.DrawImage(bmp, this.btn_Close.ClientRectangle);
                bmp.Dispose();
            }
            else
            {
                Bitmap bmp = Resources.Dialog_close_offmouse;       
                e.Graphics.DrawImage(bmp, this.btn_Close.ClientRectangle);
                bmp.Dispose();
            }
		}
	}
}
