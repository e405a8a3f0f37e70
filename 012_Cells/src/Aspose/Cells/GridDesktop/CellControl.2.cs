/*
 * Base for controls painted inside grid cells. It stores caption text and a marked flag: the
 * collection sets the flag when a control is placed for a whole column, clears it when a control
 * is added to one cell, and Button.AlwaysVisible reports false while it is set.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Defines control in a cell.
	/// </summary>
	public abstract class CellControl : CellRelative
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string text;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool marked;

		internal CellControl(Worksheet worksheet, int row, int col, string text)
			: base(worksheet, row, col)
		{
			this.text = text;
		}

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		internal bool IsMarked()
		{
			return marked;
		}

		internal void IsMarked(bool value)
		{
			marked = value;
		}

		/// <summary>
		/// Does nothing here, so a subclass that does not override it paints nothing in its cell.
		/// </summary>
		protected internal virtual void DrawControl(Graphics graphics, Rectangle rect)
		{
		}

		internal Font GetDisplayFont()
		{
			return base._worksheet.GridDesktop.ccgg;
		}
	}
}
