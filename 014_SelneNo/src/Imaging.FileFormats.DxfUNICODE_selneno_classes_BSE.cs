/*
 * Defines the DXF SEQEND entity. When written, it emits the shared entity fields with an empty
 * string and a false flag, then the extended data for its header.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed class SeqendEntity : CadEntity5
{
	public SeqendEntity()
	{
		SetEntityType(CadEntityTypeName.SEQEND);
	}

	internal override void WriteEntityData(CadDxfWriter writer, SelneNo.StreamContainer container)
	{
		WriteEntity(writer, container, string.Empty, false);
		writer.WriteExtendedData(container, GetHeader());
	}
}
