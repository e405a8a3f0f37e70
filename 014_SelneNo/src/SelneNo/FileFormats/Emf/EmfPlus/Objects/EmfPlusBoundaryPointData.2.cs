/*
 * A boundary given as an array of PointF values; the array is null until assigned and its length
 * is never checked.
 */
using SelneNo;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public sealed class EmfPlusBoundaryPointData : EmfPlusBoundaryBase
	{
		private PointF[] boundaryPointData;

		public PointF[] BoundaryPointData
		{
			get
			{
				return boundaryPointData;
			}
			set
			{
				boundaryPointData = value;
			}
		}
	}
}
