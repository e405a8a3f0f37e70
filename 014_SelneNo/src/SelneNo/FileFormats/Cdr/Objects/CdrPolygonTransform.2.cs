/*
 * Container object holding two double radii, a PointD position and two ints, NumAngles and
 * NextPoint, each behind a [Serialized] property. Each property only stores and returns its field.
 * Nothing checks that the radii are positive or that NumAngles is above zero.
 */
using SelneNo.FileFormats.Cdr.Types;


namespace SelneNo.FileFormats.Cdr.Objects
{
	[Configuration(FormatKind.Serializable)]
	public class CdrPolygonTransform : CdrObjectContainer
	{
		private double xRadius;

		private double yRadius;

		private PointD position;

		private int numAngles;

		private int nextPoint;

		[Serialized]
		public double XRadius
		{
			get
			{
				return xRadius;
			}
			set
			{
				xRadius = value;
			}
		}

		[Serialized]
		public double YRadius
		{
			get
			{
				return yRadius;
			}
			set
			{
				yRadius = value;
			}
		}

		[Serialized]
		public PointD Position
		{
			get
			{
				return position;
			}
			set
			{
				position = value;
			}
		}

		[Serialized]
		public int NumAngles
		{
			get
			{
				return numAngles;
			}
			set
			{
				numAngles = value;
			}
		}

		[Serialized]
		public int NextPoint
		{
			get
			{
				return nextPoint;
			}
			set
			{
				nextPoint = value;
			}
		}
	}
}
