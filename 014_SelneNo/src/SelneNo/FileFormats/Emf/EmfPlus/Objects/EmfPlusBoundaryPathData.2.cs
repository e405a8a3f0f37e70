/*
 * A boundary given as an EmfPlusPath; the property is null until assigned.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public sealed class EmfPlusBoundaryPathData : EmfPlusBoundaryBase
	{
		private EmfPlusPath boundaryPathData;

		public EmfPlusPath BoundaryPathData
		{
			get
			{
				return boundaryPathData;
			}
			set
			{
				boundaryPathData = value;
			}
		}
	}
}
