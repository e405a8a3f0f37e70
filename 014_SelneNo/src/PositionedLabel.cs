/*
 * Pairs a string with a point and writes both through a StringTable format, with X and Y truncated
 * to integers and passed through HexEncoder.Encode.
 */
using System.Drawing;

internal sealed class PositionedLabel
{
	private readonly string _str;
	private PointF _location = PointF.Empty;

	internal PositionedLabel(string str, PointF location)
	{
		this._str = str;
		this._location = location;
	}

	internal void WritePosition(PostScriptWriter writer)
	{
		string x = HexEncoder.Encode((int)_location.X);
		string y = HexEncoder.Encode((int)_location.Y);
		writer.Write(StringTable.GetString(1522555930), _str, x, y);
	}
}
