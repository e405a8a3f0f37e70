/*
 * Registers the ACDB_BLOCKREPRESENTATION_DATA object type and creates two attributes, codes 70 and
 * 340, under one string-table group key.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// Acdb Block Representation Data Cad object.
/// </summary>
internal sealed class CadBlockRepresentationData : CadEntity8
{
	public CadBlockRepresentationData() : base()
	{
		this.SetObjectType(CadObjectTypeName.ACDB_BLOCKREPRESENTATION_DATA);
		CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad070, (CadDocumentBase) this, StringTable.GetString(1522676482));
		CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad340, (CadDocumentBase) this, StringTable.GetString(1522676482));
	}
}
