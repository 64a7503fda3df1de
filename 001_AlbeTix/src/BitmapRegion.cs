using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AlbeTix
{
    /// <summary>
    /// Shapes a control to its bitmap: the control's Region becomes the bitmap's pixels that are
    /// not transparent, gathered row by row into runs.
    /// </summary>
    public class BitmapRegion
    {
        public static void CreateControlRegion(Control control, Bitmap bitmap)
        {
            GraphicsPath path = new GraphicsPath();
            for (int y = 0; y < bitmap.Height; y++)
            {
                int x = 0;
                while (x < bitmap.Width)
                {
                    while (x < bitmap.Width && bitmap.GetPixel(x, y).A == 0)
                    {
                        x++;
                    }
                    int start = x;
                    while (x < bitmap.Width && bitmap.GetPixel(x, y).A != 0)
                    {
                        x++;
                    }
                    if (x > start)
                    {
                        path.AddRectangle(new Rectangle(start, y, x - start, 1));
                    }
                }
            }
            control.Region = new Region(path);
        }
    }
}
