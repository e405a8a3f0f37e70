/*
 * Writes an OLE2 frame entity: the shared entity fields first, then a subclass marker and the
 * frame's own group codes in a fixed order. That order is version, first data length, both corners
 * as three coordinates each, object type, tile mode, flags, second length, binary data and an end
 * marker.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using static ZenviNor.FileFormats.Cad.CadEntityAttribute;

internal sealed class Ole2FrameWriter : EntityWriterBase2
{
    protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter stmWriter)
    {
        // Any other entity type makes this cast throw InvalidCastException.
        var ole2FrameEntity = (CadOle2Frame)entity;
        base.WriteCommonFields(entity, stmWriter);
        stmWriter.WriteAttribute(100, ResourceStrings2.GetString(-923318544));
        stmWriter
            .WriteAttribute(Cad070, ole2FrameEntity.VersionNumber);

        stmWriter
            .WriteOptionalAttribute(Cad003, ole2FrameEntity.BinaryDataLength1);

        stmWriter
            .WriteAttribute(Cad010, Cad020, Cad030, ole2FrameEntity.UpperLeftCorner);
        stmWriter
            .WriteAttribute(Cad011, Cad021, Cad031, ole2FrameEntity.LowerRightCorner);

        stmWriter
            .WriteAttribute(Cad071, ole2FrameEntity.OleObjectType);
        stmWriter
            .WriteAttribute(Cad072, ole2FrameEntity.TileModeDescriptor);
        stmWriter
            .WriteOptionalAttribute(Cad073, ole2FrameEntity.OleFlags);

        stmWriter
            .WriteAttribute(Cad090, ole2FrameEntity.BinaryDataLength2);
        // Binary data is written only when it is non-empty, and it must not be null.
        if (ole2FrameEntity.BinaryData.Length > 0)
        {
            stmWriter.WriteBinary(ole2FrameEntity.BinaryData, Cad310);
        }

        stmWriter
            .WriteOptionalAttribute(Cad001, ole2FrameEntity.OleDataEnd);
    }
}
