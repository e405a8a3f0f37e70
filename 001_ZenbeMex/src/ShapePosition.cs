/*
 * Holds a mode, a rectangle and a resolution as public integer fields, and formats them as text.
 * The text has a label for the mode, then left and top, then width and height, then the
 * resolution, joined by string-table pieces.
 */
using System;

internal sealed class ShapePosition
{
	public int Mode;

	public int Left;

	public int Top;

	public int Width;

	public int Height;

	public int Resolution;

	public ShapePosition(int mode, int left, int top, int width, int height, int resolution)
	{
		Mode = mode;
		Left = left;
		Top = top;
		Width = width;
		Height = height;
		Resolution = resolution;
	}

	public override string ToString()
	{
		string text = StringTable.Get(1247539545);
		switch (Mode)
		{
		// Each Mode from 0 to 4 appends its own label, with modes 3 and 4 using the same one.
		case 0:
			text += StringTable.Get(1247539540);
			break;
		case 1:
			text += StringTable.Get(1247539526);
			break;
		case 2:
			text += StringTable.Get(1247539506);
			break;
		case 3:
			text += StringTable.Get(1247539490);
			break;
		case 4:
			text += StringTable.Get(1247539490);
			break;
		default:
			// Any Mode outside 0 to 4 makes ToString throw instead of returning text, so code that
			// prints an unchecked mode can fail.
			throw new InvalidOperationException(StringTable.Get(1247539473));
		}
		text = text + StringTable.Get(1247539442) + Left.ToString() + StringTable.Get(1247037317) + Top.ToString() + StringTable.Get(1247083913);
		text = text + StringTable.Get(1247539436) + Width.ToString() + StringTable.Get(1247037317) + Height.ToString() + StringTable.Get(1247083913);
		return text + StringTable.Get(1247539423) + Resolution.ToString();
	}
}
