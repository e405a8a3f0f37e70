/*
 * Reports the table entity type and resolves a table entity's block by looking up its BlockName in
 * the renderer's block dictionary.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;

/// <summary>
///     Handler for table entities.
/// </summary>
internal sealed class AcadTableEntityHandler : EntityRendererBase
{
	/// <returns>Name of the Acad entity</returns>
	[System.Runtime.CompilerServices.SpecialName]
	public override CadConsts.CadEntityTypeName GetEntityType()
	{
		return CadConsts.CadEntityTypeName.ACAD_TABLE;
	}

	private static CadBlockEntity GetBlock(CadEntityBase tableEntity, CadRenderer renderer)
	{
		string blockName = ((CadTableEntity)tableEntity).BlockName;
		CadBlockDictionary cadBlockDictionary = renderer.GetEldeTix().fnlz();
		// A missing dictionary or an unknown block name both give null, so callers must handle a
		// table without a block.
		if (cadBlockDictionary == null || !cadBlockDictionary.ContainsKey(blockName))
		{
			return null;
		}
		return cadBlockDictionary[blockName];
	}
}
