/*
 * Abstract base with no members for bitmap data payloads; EmfPlusBitmapData derives from it.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public abstract class EmfPlusBaseBitmapData : EmfPlusStructureObjectType
	{
		protected EmfPlusBaseBitmapData()
		{
		}
	}
}
