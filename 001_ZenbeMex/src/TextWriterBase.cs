/*
 * Base for writers that hold a StringSegmentTable and an rri built over it, leaving WriteContent
 * to subclasses.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
internal abstract class TextWriterBase
{
	protected StringSegmentTable table;

	protected rri cells;

	internal abstract void WriteContent();

	protected TextWriterBase(StringSegmentTable table)
	{
		this.table = table;
		cells = new rri(this.table);
	}

	/// <summary>
	/// Stores the character at position and then passes end to dtxq; SetCellAt uses position for
	/// both.
	/// </summary>
	protected void SetCell(char value, int position, int end)
	{
		cells[position] = value;
		cells.dtxq(end);
	}

	protected void SetCellAt(char value, int position)
	{
		SetCell(value, position, position);
	}
}
