/*
 * Starts a single tray-form instance and supplies the renderer that paints its drop-down menus.
 * Main returns at once if another process of the same name is running. Otherwise it sets up
 * WinForms text rendering, builds AlbeTixForm, and enters the message loop only when that form's
 * m_bDriverExist is true. When that flag is false, Main simply returns and the process ends with
 * no message loop. VelteVikMenuRenderer's drop-down overrides work as a set: each drop-down item
 * gets a translucent window, a dark fill unless the strip has a background image, and a
 * half-transparent highlight, and text colours are chosen to match that fill.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using AlbeTix;

namespace AlbeTix
{
    static class Program
    {
        /// <summary>
        /// Public and static, so any code in the process can reach the form Main created; it stays
        /// null when another instance was found.
        /// </summary>
        public static AlbeTixForm TrayForm;

        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!IsAnyInstanceExist())
            {
                // Both calls must come before the first window is created, since
                // SetCompatibleTextRenderingDefault throws InvalidOperationException after that,
                // so they precede the AlbeTixForm constructor.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                TrayForm = new AlbeTixForm();         
                //判斷driver是否存在
                
                if (TrayForm.m_bDriverExist)
                {
                    // Blocks until the form closes; when m_bDriverExist is false this is skipped,
                    // Main returns and the process exits.
                    Application.Run(TrayForm);
                }
            }
        }

        static bool IsAnyInstanceExist()
        {
            Process[] CurProcessArray;

            // The current process is among the results whenever its own process name is AlbeTix,
            // so one match means only this instance and two or more mean another copy is running;
            // an executable under any other name finds no match and always counts as the first
            // instance.
            CurProcessArray = Process.GetProcessesByName("AlbeTix"); //判斷process中是否已存在AlbeTix.exe

            if (CurProcessArray.Length > 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    class VelteVikMenuRenderer : ToolStripRenderer
    {
        /// <summary>
        /// Win32 values: -20 indexes the extended window style, 0x80000 is the layered-window bit,
        /// and 2 tells SetLayeredWindowAttributes to apply its alpha argument.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_LAYERED = 0x80000;
        private const int LWA_ALPHA = 2;

        internal VelteVikMenuRenderer()
        {
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            DrawVelteVikSeparator(e);
            base.OnRenderSeparator(e);
        }

        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
        {
            base.OnRenderItemCheck(e);
        }

        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            base.OnRenderArrow(e);
        }

        /// <summary>
        /// Text colours pair with DrawVelteVikItemBackground. With no background image the
        /// drop-down is filled dark grey (51,51,51), so unselected text is light blue; with an
        /// image it is black. Disabled items are grey whether selected or not.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (e.Item.Enabled)
            {
                if (e.Item.Selected)
                {
                    e.TextColor = Color.White;
                }
                else if (e.ToolStrip.BackgroundImage == null)                
                {
                    e.TextColor = Color.FromArgb(109, 207, 246);
                }
                else
                {
                    e.TextColor = Color.Black;
                }
            }
            else
            {
                e.TextColor = Color.Gray;
            }

            base.OnRenderItemText(e);
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            // Only drop-down items are painted; items on a top-level strip get no background,
            // because neither this code nor the base method runs for them.
            if (e.Item.IsOnDropDown)
            {
                int flag;
                // Runs on every item paint: ORing the layered bit into the current extended style
                // keeps the other bits, and setting an already present bit changes nothing. Alpha
                // 200 of 255 shows the whole drop-down at about 78% opacity.
                flag = WinAPI.GetWindowLong(e.ToolStrip.Handle, GWL_EXSTYLE);
                WinAPI.SetWindowLong(e.ToolStrip.Handle, GWL_EXSTYLE, flag | WS_EX_LAYERED);
                WinAPI.SetLayeredWindowAttributes(e.ToolStrip.Handle, 0, 200, LWA_ALPHA);

                // The background is drawn first so the highlight drawn next sits on top; a
                // selected enabled item gets the filled highlight, a selected disabled one the
                // outline-only version, and an unselected item only the background.
                DrawVelteVikItemBackground(e);

                if (e.Item.Selected && e.Item.Enabled)
                {
                    DrawVelteVikItemHightlight(e);
                }
                else if (e.Item.Selected && !e.Item.Enabled)
                {
                    DrawVelteVikItemDisableHightlight(e);
                }
            }
        }

        public void DrawVelteVikSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            // Vertical separators get one line down the centre from a quarter to three quarters of
            // the height; for example, height 20 gives x = width/2 with y running from 5 to 15.
            if (e.Vertical)
            {
                using (Pen pen = new Pen(Color.BlueViolet))
                    e.Graphics.DrawLine(pen, (e.Item.Width / 2), (e.Item.Height / 4), (e.Item.Width / 2), (e.Item.Height / 2 + e.Item.Height / 4));
            }
            else
            {
                // Horizontal separators draw a black line at mid-height and a light grey one a
                // pixel below, both inset 10 pixels from each side, so a 100-pixel-wide item gets
                // lines from x 10 to 90.
                using (Pen dark = new Pen(Color.FromArgb(0, 0, 0)), light = new Pen(Color.FromArgb(180, 180, 180)))
                {
                    e.Graphics.DrawLine(dark, 10, e.Item.Height / 2, e.Item.Width - 10, e.Item.Height / 2);
                    e.Graphics.DrawLine(light, 10, e.Item.Height / 2 + 1, e.Item.Width - 10, e.Item.Height / 2 + 1);
                }
            }
        }

        public void DrawVelteVikItemHightlight(ToolStripItemRenderEventArgs e)
        {
            // The highlight is the visible clip area shrunk by one pixel on every side: a 120×22
            // clip yields a rectangle at (1,1) sized 118×20. Both fills use alpha 128 so the
            // background beneath shows through.
            Rectangle rectangleSelect = new Rectangle(1, 1, (int)e.Graphics.VisibleClipBounds.Width - 2, (int)e.Graphics.VisibleClipBounds.Height - 2);

            if (e.ToolStrip.BackgroundImage != null)
            {
                SolidBrush brush = new SolidBrush(Color.FromArgb(128, 0, 91, 127));
                e.Graphics.FillRectangle(brush, rectangleSelect);
                brush.Dispose();
            }
            else
            {
                // An angle of 1 degree makes the gradient run almost exactly left to right, from
                // the blue tone to translucent white.
                LinearGradientBrush myBrush = new LinearGradientBrush(rectangleSelect, Color.FromArgb(128, 0, 91, 127), Color.FromArgb(128, 255, 255, 255), 1);
                e.Graphics.FillRectangle(myBrush, rectangleSelect);
                myBrush.Dispose();
            }
        }

        public void DrawVelteVikItemDisableHightlight(ToolStripItemRenderEventArgs e)
        {
            Rectangle rectangleSelect = new Rectangle(1, 1, (int)e.Graphics.VisibleClipBounds.Width - 2, (int)e.Graphics.VisibleClipBounds.Height - 2);

            // With a background image the disabled highlight matches the enabled one; without one,
            // only a gradient outline is drawn, leaving the dark fill inside visible.
            if (e.ToolStrip.BackgroundImage != null)
            {
                SolidBrush brush = new SolidBrush(Color.FromArgb(128, 0, 91, 127));
                e.Graphics.FillRectangle(brush, rectangleSelect);
                brush.Dispose();
            }
            else
            {
                LinearGradientBrush myBrush = new LinearGradientBrush(rectangleSelect, Color.FromArgb(128, 0, 91, 127), Color.FromArgb(128, 255, 255, 255), 1);
                Pen myPen = new Pen(myBrush);
                e.Graphics.DrawRectangle(myPen, rectangleSelect);
                myBrush.Dispose();
                myPen.Dispose();
            }
        }

        public void DrawVelteVikItemBackground(ToolStripItemRenderEventArgs e)
        {
            // The dark 51,51,51 fill is applied only when the strip has no background image; with
            // an image nothing is painted here, so the image remains what shows behind the item.
            if (e.ToolStrip.IsDropDown)
            {
                Image image = e.ToolStrip.BackgroundImage;
                Rectangle ItemRectangle = new Rectangle(0, 0, (int)e.Graphics.VisibleClipBounds.Width, (int)e.Graphics.VisibleClipBounds.Height);
                SolidBrush brush = new SolidBrush(Color.FromArgb(51, 51, 51));

                if (image == null)
                {
                    e.Graphics.FillRectangle(brush, ItemRectangle);
                }
                brush.Dispose();
            }
        }
    }
}
