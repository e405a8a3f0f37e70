using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Defines a cell containing a button.
	/// </summary>
	public class Button : CellControl
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int width;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int height;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool alwaysVisible;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Image image;

		/// <summary>
		/// Buttons made this way are not always visible.
		/// </summary>
		internal Button(Worksheet worksheet, int row, int col, int width, int height, string text)
			: base(worksheet, row, col, text)
		{
			this.width = width;
			this.height = height;
			alwaysVisible = false;
		}

		internal Button(Worksheet worksheet, int row, int col, int width, int height, string text, bool alwaysVisible)
			: base(worksheet, row, col, text)
		{
			this.width = width;
			this.height = height;
			this.alwaysVisible = alwaysVisible;
		}

		/// <summary>
		/// Gets or sets the width of the button.
		/// </summary>
		public int Width
		{
			get
			{
				return width;
			}
			set
			{
				if (width != value)
				{
					width = value;
					// Repaints the whole grid only when the width actually changes.
					base._worksheet.GridDesktop.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the height of the button.
		/// </summary>
		public int Height
		{
			get
			{
				return height;
			}
			set
			{
				if (height != value)
				{
					height = value;
					// Repaints the whole grid only when the height actually changes.
					base._worksheet.GridDesktop.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether this button is always visible.
		/// </summary>
		/// <remarks>The value of the property has no effect when its starting cell is in the view row or view column.</remarks>
		public bool AlwaysVisible
		{
			get
			{
				// A marked control, one placed for a whole column, never reports itself always
				// visible, whatever was set.
				return alwaysVisible && !IsMarked();
			}
			set
			{
				alwaysVisible = value;
			}
		}

		/// <summary>
		/// Gets or sets the Image that is displayed on a button.
		/// </summary>
		public Image Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
			}
		}

		/// <summary>
		/// Draws the control in the Grid control.
		/// </summary>
		/// <param name="graphics">The Graphics object.</param>
		/// <param name="rect">The Rectangle in which the control will draw.</param>
		protected internal override void DrawControl(Graphics graphics, Rectangle rect)
		{
			ButtonState state = ButtonState.Normal;
			// Right-aligns the button in the cell and centres it vertically; a cell at x 0 with
			// width 100 and height 20 holds a 30 by 10 button at (70, 5).
			Rectangle buttonRect = new Rectangle(rect.Left + rect.Width - width, rect.Top + (rect.Height - height) / 2, width, height);
			// Clips the button to the cell, so a button larger than its cell is cut off rather
			// than drawn over neighbouring cells.
			buttonRect.Intersect(rect);
			ControlPaint.DrawButton(graphics, buttonRect, state);
			if (image != null)
			{
				Rectangle imageRect = new Rectangle(0, 0, image.Width, image.Height);
				// The image starts at the button's top-left corner and keeps its own size.
				imageRect.X += buttonRect.X;
				imageRect.Y += buttonRect.Y;
				GridRenderer.DrawImageInCell(graphics, imageRect, buttonRect, image);
			}
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			SolidBrush brush = new SolidBrush(Color.Black);
			graphics.DrawString(Text, GetDisplayFont(), brush, (RectangleF)buttonRect, format);
			format.Dispose();
			brush.Dispose();
		}

		protected internal override CellRelative Clone()
		{
			// The copy takes the size and text only; the always-visible flag and the image are not
			// carried over.
			return new Button(base._worksheet, base._row, base._col, width, height, Text);
		}
	}
}
