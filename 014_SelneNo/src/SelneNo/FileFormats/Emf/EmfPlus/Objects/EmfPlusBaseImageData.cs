/*
 * Abstract base with no members for image data; EmfPlusBitmap derives from it.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public abstract class EmfPlusBaseImageData : EmfPlusStructureObjectType
	{
		protected EmfPlusBaseImageData()
		{
		}
	}
}
