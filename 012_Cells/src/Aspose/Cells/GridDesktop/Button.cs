/*
 * Draws a push button inside a grid cell and keeps its size, text, optional image and
 * always-visible flag. Changing Width or Height repaints the whole grid through the worksheet's
 * GridDesktop. DrawControl receives the cell rectangle, puts the button against the cell's right
 * edge and clips it to the cell.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Aspose.Cells.GridDesktop
{
    /// <summary>
    /// A push button cell control.
    /// </summary>
    public class Button : CellControl
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int width;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int height;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool alwaysVisible;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Image image;

        /// <summary>
        /// Starts with AlwaysVisible off; the other constructor takes that flag as an argument.
        /// </summary>
        internal Button(Worksheet worksheet, int row, int col, int width, int height, string text):base(worksheet, row, col, text)
        {
            this.width = width;
            this.height = height;
            this.alwaysVisible = false;
        }

        internal Button(Worksheet worksheet, int row, int col, int width, int height, string text, bool alwaysVisible)
            : base(worksheet, row, col, text)
        {
            this.width = width;
            this.height = height;
            this.alwaysVisible = alwaysVisible;
        }

        /// <summary>
        /// Gets or sets the width of button
        /// </summary>
        public int Width
        {
            get { return width; }
            set { 
                // Repaints only on a real change, so setting the same width again costs no redraw.
                if (this.width!=value)
                {
                    this.width = value;
                    _worksheet.GridDesktop.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of button
        /// </summary>
        public int Height
        {
            get { return height; }
            set { 
                if (this.height!=value)
                {
                    this.height = value;
                    _worksheet.GridDesktop.Invalidate();
                }
            }
        }

        /// <summary>
        /// Always be visible even if the cell is out of view squares
        /// </summary>
        public bool AlwaysVisible
        {
            // True only when the flag is set and the control is not marked displayed. AddControl
            // clears that mark and SetColumnControl sets it, so a column-level button never
            // reports true.
            get { return this.alwaysVisible && !base.IsDisplayed(); }
            set { this.alwaysVisible = value; }
        }

        public Image Image
        {
            get { return image; }
            // Setting the image does not invalidate the grid, so the new image appears on the next
            // repaint.
            set { image = value; }
        }
 
        /// <summary>
        /// Draw push button
        /// </summary>
        /// <param name="graphics">drawn container</param>
        /// <param name="rect">drawn Rectangle</param>
        protected internal override void DrawControl(Graphics graphics, Rectangle rect)
        {
            ButtonState state = ButtonState.Normal;

            // The button sits against the cell's right edge and is centered vertically. For a cell
            // at (100,50) sized 80x20 and a 30x10 button, brect is (150,55,30,10).
            Rectangle brect = new Rectangle(
                rect.Left + rect.Width - width,
                rect.Top + (rect.Height - height) / 2,
                width,
                height
            );
            // Clips to the cell, so an oversized button is cut off: a 30-high button in a 20-high
            // cell at top 50 starts at 45 and is trimmed to 50..70.
            brect.Intersect(rect);

            ControlPaint.DrawButton(graphics, brect, state);

            if (image != null)
            {
                // The source rectangle has the image's size but is moved to the button's origin
                // before it is passed with brect to DrawingHelper.DrawImage.
                Rectangle src = new Rectangle(0, 0, image.Width, image.Height);

                src.X += brect.X;
                src.Y += brect.Y;

                DrawingHelper.DrawImage(graphics, src, brect, image);
            }

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            Brush brush = new SolidBrush(Color.Black);

            // Text is drawn centered, in black and in the grid's default font, over the clipped
            // button rectangle.
            graphics.DrawString(
                this.Text, base.GetFont(), brush, brect, stringFormat
            );
            stringFormat.Dispose();
            brush.Dispose();

        }

        protected internal override CellRelative Clone()
        {
            // The copy keeps position, size and text, but because it is built through the first
            // constructor it starts with AlwaysVisible off and no image.
            return new Button(_worksheet, _row, _col, width,height,Text);
        }
    }
}
