/*
 * Polygon graphic holding a PointD array and a byte array of point types. Both stay null until
 * set, and their lengths are never compared.
 */
using SelneNo.FileFormats.Cdr.Types;


namespace SelneNo.FileFormats.Cdr.Objects
{
	[Configuration(FormatKind.Serializable)]
	public class CdrPolygon : CdrGraphicObject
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
}
