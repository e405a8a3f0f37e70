/*
 * Abstract base with no members for brush data; EmfPlusBrush.BrushData is typed as it.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public abstract class EmfPlusBaseBrushData : EmfPlusStructureObjectType
	{
		protected EmfPlusBaseBrushData()
		{
		}
	}
}
