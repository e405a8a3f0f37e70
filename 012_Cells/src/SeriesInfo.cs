/*
 * Holds a font family, color, caption and flag for one item. Setting the color clears the flag,
 * and CopyFrom copies those four fields but not extras.
 */
using System.Drawing;

internal sealed class SeriesInfo
{
	internal string fontFamily;
	internal Color color = Color.Empty;
	private bool flag;
	internal string caption;
	internal eng extras = new eng();
	public SeriesInfo()
	{
	}
	internal Color GetColor()
	{
		return color;
	}
	internal void SetColor(Color value)
	{
		color = value;
		flag = false;
	}
	internal bool GetFlag()
	{
		return flag;
	}
	internal void SetFlag(bool value)
	{
		flag = value;
	}
	internal void CopyFrom(SeriesInfo item)
	{
		fontFamily = item.fontFamily;
		flag = item.flag;
		color = item.color;
		caption = item.caption;
	}
}
