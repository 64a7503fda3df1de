/*
 * Builds a borderless About box whose constructor fills the title, OK caption and version labels
 * from language lookups with English fallbacks and from two values under the utilities' registry
 * key, then passes the background bitmaps to BitmapRegion. A left-button press stores a grab
 * offset that later mouse moves use to drag the window until the left button is released. Hovering
 * the close button or OK label gives it focus, which picks the close image or the OK font size,
 * and click or Enter on either disposes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
namespace AlbeTix.About_Dialog
{
    public partial class About : Form
    {
        /// <summary>
        /// Set by a left-button press and cleared by a left-button release; while true, every
        /// MouseMove repositions the form.
        /// </summary>
        bool m_bMouseDown=false;
        /// <summary>
        /// Negated client coordinates of the press point, added to the screen cursor position to
        /// get the new form location.
        /// </summary>
        Point m_mouseOffset;
        Bitmap m_bmpADBK = AlbeTix.Properties.Resources.about;
        Bitmap m_bmpCBBK = AlbeTix.Properties.Resources.AboutDialog_close_offmouse;
        public About()
        {
            InitializeComponent();
            
                string strLineStr = new String ('\0', 256);
            // Both outcomes set the same text, and the end of the constructor replaces it with the
            // registry FolderVersion value.
            if( VelteVikKrl_Func.Krl_Func.GetLngString("AlbeTix","02008",AlbeTixForm.g_sExecutablePath,ref strLineStr)==false)
            { 
                label_Utility.Text = "VelteVik VGA Utilities";
            }
            else
            {
                 label_Utility.Text = "VelteVik VGA Utilities";}

                 string strLineStr1 = new String ('\0', 256);
                 if (VelteVikKrl_Func.Krl_Func.GetLngString("Common", "00001", AlbeTixForm.g_sExecutablePath, ref strLineStr1) == false)
                 {
                     VelteVik_Label_OK.SetTextString("OK");
                   
                 }
                 else
                 {// Convert to C# string
                     // On a true result the buffer is cut at its first NUL, so 256 characters
                     // holding "Close" then 251 NULs become "Close"; with no NUL the whole string
                     // is kept.
                     int pos1 = strLineStr1.IndexOf('\0');
                     if (pos1 >= 0)
                         strLineStr1 = strLineStr1.Substring(0, pos1);
                

                     VelteVik_Label_OK.SetTextString (strLineStr1);
                 }
           

             string strLineStr2 = new String ('\0', 256);
                if (VelteVikKrl_Func.Krl_Func.GetLngString("AlbeTix", "02005", AlbeTixForm.g_sExecutablePath, ref strLineStr2) == false)
                {
                    label_Title.Text = "About...";
                }
                else
                {// Convert to C# string
                    int pos2 = strLineStr2.IndexOf('\0');
                    if (pos2 >= 0)
                        strLineStr2 = strLineStr2.Substring(0, pos2);

                    // The looked-up title gets "..." appended, so a lookup of "About" shows as
                    // "About...".
                    label_Title.Text = strLineStr2 + "...";
                }

                BitmapRegion.CreateControlRegion(this, m_bmpADBK);
                BitmapRegion.CreateControlRegion(btn_Close, m_bmpCBBK);
                

            // Registry.GetValue returns the default "No Information" when the value name is
            // absent, but null when the key itself is missing; a null then joins as empty text,
            // giving "Version ".
            String strVersion = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VelteVik VGA Utilities\", "VelteVik.Utility.PackageVersion", "No Information");
            string strLineStr3 = new String ('\0', 256);
                // Either branch leaves the prefix as "Version", so a registry value of 5.00.09
                // shows as "Version 5.00.09".
                if (VelteVikKrl_Func.Krl_Func.GetLngString("AlbeTix", "02009", AlbeTixForm.g_sExecutablePath, ref strLineStr3) == false)
                {
                    strLineStr3 = "Version";
                }
                else
                {
                    strLineStr3 = "Version";
                }
                label_Version.Text = strLineStr3 + " " + strVersion;

                strVersion = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VelteVik VGA Utilities\", "VelteVik.Utility.FolderVersion", "No Information");
                label_Utility.Text = strVersion;

        }

        private void VelteVik_Label_OK_Click(object sender, EventArgs e)
        {
            // Disposing the form closes and destroys its window; Enter on the focused label does
            // the same in the KeyDown handler.
            base.Dispose();
        }

        private void VelteVik_Label_OK_MouseEnter(object sender, EventArgs e)
        {
            // Focusing on hover fires the Enter handler, which enlarges the font; the label keeps
            // focus after the mouse leaves because MouseLeave does nothing.
            VelteVik_Label_OK.Focus();
        }


        private void VelteVik_Label_OK_MouseLeave(object sender, EventArgs e)
        {

        }

        private void VelteVik_Label_OK_Enter(object sender, EventArgs e)
        {
            Font oldFont = VelteVik_Label_OK.Font;
            // 18-pixel Arial while focused, against the designer's 14; the label control resizes
            // itself to the measured text on its next paint.
            VelteVik_Label_OK.Font = new Font("Arial", 18, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            // The replaced font is disposed only when the property now holds a different object.
            if (VelteVik_Label_OK.Font != oldFont) oldFont.Dispose();

        }

        private void VelteVik_Label_OK_Leave(object sender, EventArgs e)
        {
            Font oldFont = VelteVik_Label_OK.Font;
            VelteVik_Label_OK.Font = new Font("Arial", 14, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            if (VelteVik_Label_OK.Font != oldFont) oldFont.Dispose();
        }

        private void VelteVik_Label_OK_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                base.Dispose();
            }
        }

        private void About_MouseDown(object sender, MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Left)
            {
                int xOffset;
                int yOffset;
                // A press at client (30, 10) stores (-30, -10); with the cursor later at screen
                // (500, 300) the form moves to (470, 290), keeping the grab point under the
                // cursor. With no border, the client origin is the form's top-left.
                xOffset = -e.X;
                yOffset = -e.Y;
                m_mouseOffset = new Point(xOffset, yOffset);
                m_bMouseDown = true;
            }
        }

        private void About_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_bMouseDown)
            {
                // Control.MousePosition is in screen coordinates, unlike e.X and e.Y, which is why
                // the stored offset is applied to it.
                Point mousePos = Control.MousePosition;
                mousePos.Offset(m_mouseOffset.X, m_mouseOffset.Y);
                this.Location = mousePos;
            }
        }

        private void About_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_bMouseDown = false;
            }
        }

        private void btn_Close_Click(object sender, EventArgs e)
        {
            base.Dispose();
        }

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

        private void btn_Close_Paint(object sender, PaintEventArgs e)
        {
            Bitmap ptrToPic;

            // Hovering focuses the button, so the on-mouse image shows while it has focus, even
            // after the cursor leaves, until focus moves elsewhere.
            if (btn_Close.Focused)
            {
                ptrToPic = AlbeTix.Properties.Resources.AboutDialog_close_onmouse;
                e.Graphics.DrawImage(ptrToPic, btn_Close.ClientRectangle);
            }
            else
            {
                ptrToPic = AlbeTix.Properties.Resources.AboutDialog_close_offmouse;
                e.Graphics.DrawImage(ptrToPic, btn_Close.ClientRectangle);
            }
            // Each read of a resource property makes a new Bitmap.
            ptrToPic.Dispose();
        }

        private void btn_Close_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                base.Dispose();
            }
        }

        private void linkLabel_SiSHTTP_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Starts Internet Explorer by name; where IExplore.exe can't be found, the address
            // opens in the default browser.
            try
            {
                System.Diagnostics.Process.Start("IExplore.exe", "www.contoso.example");
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Only Win32Exception triggers this fallback; other exceptions from the first
                // Process.Start propagate.
                System.Diagnostics.Process.Start("http://www.contoso.example");
            }
        }
    }
}
