/*
 * Dictionary item, so it carries an Id, holding a point array plus a byte array of point types;
 * setters keep the caller's array references.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
namespace SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
public class CdrArrow : CdrDictionaryItem
{
	private PointD[] points;

	private byte[] pointTypes;

	[Serialized]
	public PointD[] Points
	{
		get
		{
			return points;
		}
		set
		{
			points = value;
		}
	}

	[Serialized]
	public byte[] PointTypes
	{
		get
		{
			return pointTypes;
		}
		set
		{
			pointTypes = value;
		}
	}
}
