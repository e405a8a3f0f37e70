/*
 * Writes a block table record to a CAD file buffer as a series of group-coded attributes. It emits
 * the handle, application codes, owner and two subclass markers, then the name, layout pointer and
 * optional preview bitmap, and finally units, explodability and scalability.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class BlockTableObjectWriter : CadOwnedObjectWriter
{
	protected override string GetTypeName()
	{
		return ResourceStrings2.GetString(-923315645);
	}

	protected override void WriteObject(CadOwnedObjectBase cadOwned, CadFileWriter sBuf)
	{
		CadBlockTableObject cadBlockTableObject = (CadBlockTableObject)cadOwned;
		// A record without a block name is skipped entirely, so not even its handle is emitted.
		if (string.IsNullOrEmpty(cadBlockTableObject.BlockName))
		{
			return;
		}
		sBuf.WriteAttribute(CadEntityAttribute.Cad005, cadBlockTableObject.ObjectHandle);
		// Application codes are written here with an empty string, and again further down with the
		// second subclass marker string, so they appear at two points in the record.
		sBuf.WriteApplicationCodes(cadBlockTableObject.ApplicationCodesContainer, string.Empty);
		sBuf.WriteOptionalAttribute(CadEntityAttribute.Cad330, cadBlockTableObject.SoftOwner);
		sBuf.WriteAttribute(100, ResourceStrings2.GetString(-923315563));
		sBuf.WriteAttribute(100, ResourceStrings2.GetString(-923315632));
		sBuf.WriteAttribute(CadEntityAttribute.Cad002, cadBlockTableObject.BlockName);
		sBuf.WriteOptionalAttribute(CadEntityAttribute.Cad340, cadBlockTableObject.HardPointerToLayout);
		// The preview bitmap is written only when its byte array has at least one byte.
		if (cadBlockTableObject.BitmapPreviewData.Length != 0)
		{
			sBuf.WriteBinary(cadBlockTableObject.BitmapPreviewData, CadEntityAttribute.Cad310);
		}
		// This is the second application-code pass, placed after the preview data and before the
		// three trailing attributes.
		sBuf.WriteApplicationCodes(cadBlockTableObject.ApplicationCodesContainer, ResourceStrings2.GetString(-923315632));
		sBuf.WriteAttribute(CadEntityAttribute.Cad070, cadBlockTableObject.BlockInsertionUnits);
		sBuf.WriteAttribute(CadEntityAttribute.Cad280, cadBlockTableObject.BlockExplodability);
		sBuf.WriteAttribute(CadEntityAttribute.Cad281, cadBlockTableObject.BlockScalability);
	}
}
