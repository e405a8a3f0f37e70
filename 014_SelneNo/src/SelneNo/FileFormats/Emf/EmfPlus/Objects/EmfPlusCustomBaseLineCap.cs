/*
 * Abstract base with no members for custom line cap data types.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public abstract class EmfPlusCustomBaseLineCap : EmfPlusStructureObjectType
	{
		protected EmfPlusCustomBaseLineCap()
		{
		}
	}
}
