/*
 * Reads and writes an EMF+ fill-path record body, which is a single 32-bit brush id. Reading wraps
 * the incoming record in an EmfPlusFillPath and hands it back through the ref parameter.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusFillPathHandler : EmfPlusRecordCodec
{
    #region Methods

    #region Methods: Serialization methods

    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        var emfPlusFillPath = new EmfPlusFillPath(record) { BrushId = reader.ReadInt32() };
      record=emfPlusFillPath;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder context)
    {
        EmfPlusFillPath emfPlusFillPath = record as EmfPlusFillPath;

        writer.Write(emfPlusFillPath.BrushId);
    }

    #endregion Methods: Serialization methods

    #endregion Methods
}
