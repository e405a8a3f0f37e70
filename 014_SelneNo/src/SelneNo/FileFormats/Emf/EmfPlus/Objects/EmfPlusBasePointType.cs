/*
 * Abstract point base with no members; unlike its siblings, it does not derive from
 * EmfPlusStructureObjectType.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public abstract class EmfPlusBasePointType
	{
		protected EmfPlusBasePointType()
		{
		}
	}
}
