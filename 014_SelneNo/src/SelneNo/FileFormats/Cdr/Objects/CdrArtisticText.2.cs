/*
 * Graphic object with an origin point and an integer text index; it inherits width, height, pixel
 * bounds and clip id from CdrGraphicObject.
 */
using SelneNo.FileFormats.Cdr.Types;
namespace SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
public class CdrArtisticText : CdrGraphicObject
{
	private PointD origin;

	private int textIndex;

	[Serialized]
	public PointD Origin
	{
		get
		{
			return origin;
		}
		set
		{
			origin = value;
		}
	}

	[Serialized]
	public int TextIndex
	{
		get
		{
			return textIndex;
		}
		set
		{
			textIndex = value;
		}
	}
}
