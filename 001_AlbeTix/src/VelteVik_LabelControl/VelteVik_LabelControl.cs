/*
 * Draws a text string as a user control that, in each Paint, resizes itself to the measured text
 * plus two pixels, optionally paints a shadow in m_BackColor at (0.5, 0.5), then paints the string
 * in the fore color shifted by the X and Y offsets. SetTextString, SetTextStringForeColor and the
 * StringForeColor setter store a value and invalidate so the new value is painted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlbeTix.VelteVik_LabelControl
{
    public partial class VelteVik_LabelControl : UserControl
    {
        string m_textString;
        float m_StringOffsetX = 0.0f;
        float m_StringOffsetY = 0.0f;
        public Color m_ForeColor;
        public Color m_FocusColor;
        /// <summary>
        /// Shadow color, black from the constructor; separate from the inherited BackColor
        /// property.
        /// </summary>
        public Color m_BackColor;

        /// <summary>
        /// Unlike SetTextString, this setter and the offset setters do not call Invalidate, so the
        /// change shows at the next repaint.
        /// </summary>
        public string TextString
        {
            set { m_textString = value; }
            get { return m_textString; }
        }

        [Category("Appearance"),
        Description("Gets or sets the String's X offset of the control.")]
        public float StringOffsetX
        {
            set { m_StringOffsetX = value; }
            get { return m_StringOffsetX; }
        }

        [Category("Appearance"),
        Description("Gets or sets the String's Y offset of the control.")]
        public float StringOffsetY
        {
            set { m_StringOffsetY = value; }
            get { return m_StringOffsetY; }
        }

        [Category("Appearance"),
        Description("Gets or sets the String's ForeColor of the control.")]
        public Color StringForeColor
        {
            set
            {
                m_ForeColor = value;
                this.Invalidate();
            }
            get { return m_ForeColor; }
        }
        public VelteVik_LabelControl()
        {
            InitializeComponent();
            m_ForeColor = Color.White;
            m_BackColor = Color.Black;
        }

        private void VelteVik_LabelControl_Paint(object sender, PaintEventArgs e)
        {

            // Get your string to draw...
            string newStr = m_textString;
            Font fnt = this.Font;
            SolidBrush brush = new SolidBrush(m_BackColor);

            int strHeight, strWidth;
            PointF strPosition;

            // Set the size to the string we want to draw...  +2 pixels just to be safe
            SizeF strSize = e.Graphics.MeasureString(newStr, fnt);

            strHeight = (int)strSize.Height;
            strWidth = (int)e.Graphics.MeasureString(newStr, fnt).Width;
            // Size is set during Paint: text measuring 24.7 by 16.4 truncates to 24 by 16 and
            // gives a 26 by 18 control.
            this.Size = new Size(strWidth+2, strHeight+2);

            // Draw it's shadow
            strPosition = new PointF(0.5f, 0.5f);
             
            // The shadow appears only when both offsets are nonzero; with the designer's -1.5
            // offsets the string lands at (-1.0, -1.0), 1.5 pixels up and left of the shadow at
            // (0.5, 0.5).
            if ((m_StringOffsetX != 0.0f) && (m_StringOffsetY != 0.0f))
                e.Graphics.DrawString(newStr, fnt, brush, strPosition);

            brush.Dispose();
            brush = new SolidBrush(m_ForeColor);
            strPosition = new PointF(m_StringOffsetX + 0.5f, m_StringOffsetY + 0.5f);

            e.Graphics.DrawString(newStr, fnt, brush, strPosition);
            brush.Dispose();

        }

        public void SetTextString(string stringTemp)
        {
            m_textString = stringTemp;
            this.Invalidate();
        }

        public void SetTextStringForeColor(Color foreColor)
        {
            m_ForeColor = foreColor;
            this.Invalidate();
        }
    }
}
