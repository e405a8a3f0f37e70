/*
 * Graphic object holding a PointD array, an int array exposed as KnotVecor over the knotVector
 * field, and an internal IsEnabled flag that starts false. Both arrays start null, and their
 * lengths are not compared.
 */
using SelneNo.FileFormats.Cdr.Types;


namespace SelneNo.FileFormats.Cdr.Objects
{
	[Configuration(FormatKind.Serializable)]
	public class CdrPpdt : CdrGraphicObject
	{
		private PointD[] points;

		private int[] knotVector;

		private bool isEnabled;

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
		public int[] KnotVecor
		{
			get
			{
				return knotVector;
			}
			set
			{
				knotVector = value;
			}
		}

		[Serialized]
		internal bool IsEnabled
		{
			get
			{
				return isEnabled;
			}
			set
			{
				isEnabled = value;
			}
		}
	}
}
