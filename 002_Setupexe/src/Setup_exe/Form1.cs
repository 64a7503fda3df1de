/*
 * Shows a yes/no installer window that asks a question, runs one job (install, uninstall or the
 * diagnostic tool) on a BackgroundWorker, and then walks the user through follow-up prompts.
 * Control moves through the shared Module1.g_nInstallState: the constructor may set it to 3, the
 * button handlers and the worker's completion change it, and each button click branches on its
 * current value. The worker writes the result text into m_strRet and the new state, and the
 * completion handler, which runs after the worker finishes, reads both to rebuild the buttons and
 * label. A timer advances the progress bar while the job runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace Setup_exe
{
    public class Form1 : Form
    {
        /// <summary>
        /// Job selector passed in: 0 install, 1 uninstall, 2 diagnostic tool; btnYes_Click can
        /// switch it from 0 to 1.
        /// </summary>
        private int m_nFunc;
        private bool m_bDriver;
        private bool m_bPreVersion;
        /// <summary>
        /// Result message built by the worker thread and shown by RunWorkerCompleted, so it is only
        /// read after the job has finished.
        /// </summary>
        private string m_strRet;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.ComponentModel.IContainer components;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;

        public Form1( int nFunc, bool bDriver)
        {
            String strText;
            
            
            m_nFunc = nFunc;
            m_bDriver = bDriver;
            m_bPreVersion = false;
            InitializeComponent();
            
            //get form caption
            strText = Module1.GetLangStr("01001");
            // GetLangStr returns null when no localized text is found, and every lookup in this
            // form then falls back to an English literal.
            if (strText == null)
              strText = "VelteVik VGA Installer";
            Text=strText;
            
            switch(m_nFunc)
            {
              case 0: //install
                if (m_bDriver == true)
                {
                  // Only a driver install checks for an older version; state 3 makes the next Yes
                  // uninstall first and the next No fall back to the plain install prompt.
                  m_bPreVersion = Module1.DetectPreVersion();
                  if (m_bPreVersion == true)
                  {
                    strText = Module1.GetLangStr("01020");
                    if (strText == null)
                      strText = "A previous version of VGA driver was detected. Would you like to remove the existing driver now?";
                    Module1.g_nInstallState = 3;
                  }
                  else
                  {
                    strText = Module1.GetLangStr("01002");
                    if (strText == null)
                      strText = "Do you want to install VelteVik VGA driver and utilities?";
                  }
                }    
                else
                {
                    strText = Module1.GetLangStr("01021");
                    if (strText == null)
                      strText = "Do you want to install VelteVik VGA utilities?";
                }
                break;
              case 1: //uninstall
                if (bDriver==true)
                {
                  strText = Module1.GetLangStr("01003");
                  if (strText == null)
                    strText = "Do you want to uninstall VelteVik VGA driver and utilities?";
                  // Matches the designer default of 2000 ms, so the uninstall tick rate is
                  // unchanged.
                  timer1.Interval =2000;
                }
                else
                  strText = "Do you want to uninstall VelteVik VGA utilities?";
                break;	
                
              case 2: //new tool - dispdiag
                  strText = Module1.GetLangStr("01004");
                  if (strText == null)
                    strText = "Do you want to run Windows System Assessment Tool?";
                  // The diagnostic tool shows a moving marquee instead of filling steps.
                  this.progressBar1.Style=ProgressBarStyle.Marquee;
                  this.progressBar1.MarqueeAnimationSpeed=20;
                break;

              default: //do nothing
                break;
            }
            
            this.label1.Text = strText;
            
            //button
            strText = Module1.GetLangStr("00005");
            if (strText == null)
              strText = "Yes";
            this.btnYes.Text=strText;
            strText = Module1.GetLangStr("00007");
            if (strText == null)
              strText = "No";
            this.btnNo.Text=strText;

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.label1 = new System.Windows.Forms.Label();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(158, 172);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(320, 73);
            this.label1.TabIndex = 0;
            this.label1.Text = "Do you want to install VelteVik VGA driver and utilities?";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnYes
            // 
            this.btnYes.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnYes.Location = new System.Drawing.Point(158, 257);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(114, 28);
            this.btnYes.TabIndex = 1;
            this.btnYes.Text = "Yes";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnNo
            // 
            this.btnNo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNo.Location = new System.Drawing.Point(364, 257);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(114, 28);
            this.btnNo.TabIndex = 1;
            this.btnNo.Text = "No";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(158, 257);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(320, 20);
            this.progressBar1.TabIndex = 2;
            this.progressBar1.Visible = false;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(634, 456);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "VelteVik VGA Installer";
            this.ResumeLayout(false);
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
          String strText;

          // In state 3 the user declined removing the old driver: the label reverts to the install
          // question and state 0 lets the next Yes install with m_nFunc still 0.
          if (Module1.g_nInstallState == 3)
          {
            if (m_bDriver==true)
            {
              strText = Module1.GetLangStr("01002");
              if (strText == null)
                strText="Do you want to install VelteVik VGA driver and utilities?";
            }    
            else
            {
              strText = Module1.GetLangStr("01021");
              if (strText == null)
                strText="Do you want to install VelteVik VGA utilities?";
            }
            this.label1.Text = strText;
            Module1.g_nInstallState = 0;
            return;
          }

          // In state 4 the user declined the ReadMe, so this skips it and goes straight to the
          // restart question in state 1, as Yes does after opening the file.
          if (Module1.g_nInstallState == 4)
          {
            strText = Module1.GetLangStr("01005");
            if (strText == null)
              strText = "Do you want to restart your computer to take effect?";
            this.label1.Text = strText;
            Module1.g_nInstallState = 1;
            return ;
          }
          
          // Any other state closes the window, including state 1, where No means no restart, and
          // state 2, where this button has been relabeled OK.
          this.Close();
            
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
          String strText = null;
          
          // State 0 runs the chosen job and state 3 turns it into an uninstall; states 1 and 4 are
          // follow-up prompts that return early; any other state, such as 2 after a failure,
          // ignores the click.
          switch(Module1.g_nInstallState)
          {
            case 0:
              break;

            case 1: //reboot and quit
              Module1.RebootSystem();
              this.Close();
              return;
            
            case 3: //uninstall preversion install
              m_nFunc = 1;
              break;
            
            case 4: //ready to reboot, before reboot, show ReadME file
              strText = Module1.GetLangStr("01005");
              if (strText == null)
                strText = "Do you want to restart your computer to take effect?";
              this.label1.Text = strText;
              Module1.g_nInstallState = 1;
              // Opens ReadME.rtf in WordPad at the same moment the label switches to the restart
              // question.
              System.Diagnostics.Process.Start("wordpad.exe","ReadME.rtf");
              return;
            
            default:
              return;
          }

          // The buttons are hidden while the job runs so it cannot be started twice;
          // RunWorkerCompleted shows them again.
          this.btnYes.Visible=false;
          this.btnNo.Visible=false;
          this.progressBar1.Visible=true;
          switch(m_nFunc)
          {
            case 0:
              strText = Module1.GetLangStr("01006");
              if (strText == null)
                strText = "Installing";
              break;
            case 1:
              strText = Module1.GetLangStr("01007");
              if (strText == null)
                strText = "Uninstalling";
              break;
            case 2:
              strText = Module1.GetLangStr("01008");
              if (strText == null)
                strText = "Runing";
              break;  
          }
            this.label1.Text = strText + " . . .";
            
            this.timer1.Enabled = true;
            // The timer and the worker start together; the timer only moves the bar, and
            // RunWorkerCompleted stops it whatever the bar shows.
            backgroundWorker1.RunWorkerAsync();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {

          // Each tick adds 4, so from 0 the bar reaches 100 after 25 ticks, about 50 seconds at
          // 2000 ms.
          if (Module1.g_nProgress < 100)
          {
            // While FindUnsignWindow returns true the bar does not move, so the progress pauses
            // for as long as that window is found.
            if (Module1.FindUnsignWindow() == false)
            { 
              Module1.g_nProgress += 4;
              this.progressBar1.Value = Module1.g_nProgress;
            }
          }
          else
          {
            this.timer1.Enabled = false;
          }
        }

        /// <summary>
        /// Runs on a worker thread, so it only sets fields and shared state and never touches
        /// controls.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
          String strText;
          int nRet;

          m_strRet = "";

          // A return code of 0 means success; any other value is treated as a failure and shown to
          // the user.
          nRet=Module1.DoWork(m_nFunc, m_bDriver);
          if (nRet==0)
          {
            switch(m_nFunc)
            {
              case 0: 	/* install */
		// A successful install goes to state 4 so the ReadMe prompt comes before the restart
		// prompt; uninstall and the tool go straight to state 1.
		Module1.g_nInstallState = 4;
                m_strRet = Module1.GetLangStr("01009");
                if (m_strRet == null)
                  m_strRet = "Installation success!";
                break;
              case 1 :  /* uninstall */
                Module1.g_nInstallState = 1;
                m_strRet = Module1.GetLangStr("01011");
                if (m_strRet == null)
                  m_strRet = "Uninstallation success!";
                break;	
              case 2:  
                Module1.g_nInstallState = 1;
                m_strRet = Module1.GetLangStr("01013");
                if (m_strRet == null)
                  m_strRet = "It's finished!";
                break;
            }
          }
          else
          {
            Module1.g_nInstallState = 2;
            switch(m_nFunc)
            {
              case 0:  /* install */
                m_strRet = Module1.GetLangStr("01010");
                if (m_strRet == null)
                  m_strRet = "Installation failure!";
                break;
              case 1 :  /* uninstall */
                m_strRet = Module1.GetLangStr("01012");
                if (m_strRet == null)
                  m_strRet = "Uninstallation failure!";
                break;
              case 2:  
                m_strRet = Module1.GetLangStr("01014");
                if (m_strRet == null)
                  m_strRet = "It's failed!";
                break;
            }
            
            strText = Module1.GetLangStr("01015");
            if (strText == null)
              strText = "Error code";
            // Appends the raw code, so nRet 5 on install gives "Installation failure!\nError code
            // : 5".
            m_strRet = m_strRet + String.Format("\n{0} : {1}",strText,nRet);
          }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns and rebuilds the window from the state that
        /// DoWork left.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
          String strText;
          
          timer1.Enabled = false;
          
          switch(Module1.g_nInstallState)
          {
            // Success shows the result with the restart question; Yes then reboots and No closes.
            case 1:
              progressBar1.Value = 100;
              progressBar1.Visible =false;
              btnYes.Visible = true;
              btnNo.Visible = true;
              strText = Module1.GetLangStr("01005");
              if (strText == null)
                strText = "Do you want to restart your computer to take effect?";
              label1.Text = m_strRet + "\n" + strText;
              break;
            
            // Failure leaves only the No button, relabeled OK, and in state 2 btnNo_Click closes
            // the window.
            case 2:
              progressBar1.Visible =false;
              btnNo.Visible = true;
              label1.Text = m_strRet;
              strText = Module1.GetLangStr("00001");
              if (strText == null)
                strText = "OK";
              btnNo.Text = strText;
              break;

            // Yes opens the ReadMe and No skips it; both then move to the restart question in
            // state 1.
            case 4: //ready to reboot, before reboot, show ReadME file
              progressBar1.Value = 100;
              progressBar1.Visible =false;
              btnYes.Visible = true;
              btnNo.Visible = true;
              strText = Module1.GetLangStr("01022");
              if (strText == null)
                strText = "Would you like to view the ReadMe file now?";
              label1.Text = m_strRet + "\n" + strText;
              break;

          }
          
        }

    }
}
