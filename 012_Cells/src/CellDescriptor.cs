/*
 * Mutable holder for one cell's value, style, font, text, image and run and element lists; Index
 * starts at -1 rather than 0.
 */
using System.Collections;
using System.Drawing;
using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;

internal sealed class CellDescriptor
{
	public object Value;

	public Style CellStyle;

	public GridFont CellFont;

	public string Text;

	public Image CellImage;

	public string ExtraText;

	public int Offset;

	public int Count;

	public ArrayList Runs;

	public ArrayList Elements;

	public int Index = -1;

	public bool IsSet;
}
