/*
 * Writes an OLE frame entity. It first writes the common entity fields, then a subclass marker
 * under group code 100, the version number, the binary data length, the binary chunks and the
 * end-of-data value.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class OleFrameWriter : EntityWriterBase2
{
    protected override void WriteCommonFields(CadEntityBase cadObjectInfo, CadFileWriter streamContainer)
    {
        CadOleFrame entityBase = (CadOleFrame)cadObjectInfo;
        base.WriteCommonFields(cadObjectInfo, streamContainer);
        streamContainer.WriteAttribute(100, ResourceStrings2.GetString(-923318580));
        streamContainer.WriteAttribute(CadEntityAttribute.Cad070, entityBase.VersionNumber);
        streamContainer.WriteAttribute(CadEntityAttribute.Cad090, entityBase.BinaryDataLength);
        // Chunks are skipped for empty data, but the length attribute above is still written.
        if (entityBase.BinaryData.Length > 0)
        {
            streamContainer.WriteBinary(entityBase.BinaryData, CadEntityAttribute.Cad310);
        }

        streamContainer.WriteAttribute(CadEntityAttribute.Cad001, entityBase.OleDataEnd);
    }
}
