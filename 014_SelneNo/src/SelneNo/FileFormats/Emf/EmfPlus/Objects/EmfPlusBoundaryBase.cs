/*
 * Abstract base with no members for the path-based and point-based boundary data types.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public abstract class EmfPlusBoundaryBase : EmfPlusStructureObjectType
	{
		protected EmfPlusBoundaryBase()
		{
		}
	}
}
