/*
 * Shows a fixed two-line message in a borderless window, passing its background and close-button
 * bitmaps to BitmapRegion. A left-button press records a grab offset, and later mouse moves drag
 * the window until the left button is released. Hovering the close button or the OK label gives it
 * focus, which selects the close image or enlarges the OK font, and click or Enter on either calls
 * Close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlbeTix.Info_Dialog
{
    public partial class InfoDialog : Form
    {
        bool m_bMouseDown=false;
        Point m_mouseOffset;
        Bitmap m_bmpIDBK = AlbeTix.Properties.Resources.InfoDialog;
        Bitmap m_bmpCBBK = AlbeTix.Properties.Resources.InfoDialog_close_offmouse;
        public InfoDialog()
        {
            InitializeComponent();
            BitmapRegion.CreateControlRegion(this, m_bmpIDBK);
            BitmapRegion.CreateControlRegion(btn_Close, m_bmpCBBK);
        }


        private void InfoDialog_MouseDown(object sender, MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Left)
            {
                int xOffset;
                int yOffset;
                // A press at client (20, 8) stores (-20, -8); MouseMove adds that to the screen
                // cursor, so the same point stays under it.
                xOffset = -e.X;
                yOffset = -e.Y;
                m_mouseOffset = new Point(xOffset, yOffset);
                m_bMouseDown = true;
            }
        }

        private void InfoDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_bMouseDown)
            {
                // Screen position plus the negated grab point gives the new top-left; the form has
                // no border, so client and window origins coincide.
                Point mousePos = Control.MousePosition;
                mousePos.Offset(m_mouseOffset.X, m_mouseOffset.Y);
                this.Location = mousePos;
            }
        }

        private void InfoDialog_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_bMouseDown = false;
            }
        }

        private void btn_Close_Click(object sender, EventArgs e)
        {
            // Close raises the closing events; a form shown with Show is then disposed, while one
            // shown with ShowDialog is only hidden.
            this.Close();
        }

        private void btn_Close_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.Close();
            }
        }

        private void btn_Close_Paint(object sender, PaintEventArgs e)
        {
            Bitmap ptrToPic;

            // Focus, not the cursor, picks the image, and MouseLeave does nothing, so the on-mouse
            // image stays until focus moves.
            if (btn_Close.Focused)
            {
                ptrToPic = AlbeTix.Properties.Resources.InfoDialog_close_onmouse;
                e.Graphics.DrawImage(ptrToPic, btn_Close.ClientRectangle);
            }
            else
            {
                ptrToPic = AlbeTix.Properties.Resources.InfoDialog_close_offmouse;
                e.Graphics.DrawImage(ptrToPic, btn_Close.ClientRectangle);
            }
            // Each read of a resource property makes a new Bitmap.
            ptrToPic.Dispose();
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

        private void VelteVik_Label_OK_MouseEnter(object sender, EventArgs e)
        {
            VelteVik_Label_OK.Focus();
        }

        private void VelteVik_Label_OK_MouseLeave(object sender, EventArgs e)
        {

        }

        private void VelteVik_Label_OK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void VelteVik_Label_OK_Enter(object sender, EventArgs e)
        {
            Font oldFont = VelteVik_Label_OK.Font;
            VelteVik_Label_OK.Font = new Font("Arial", 18, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            // Disposes the replaced font only when a different object now sits in the property.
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
                this.Close();
            }
        }


    }
}
