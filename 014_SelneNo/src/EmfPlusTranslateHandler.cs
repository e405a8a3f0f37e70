/*
 * Reads and writes the payload of an EMF+ translate-world-transform record: two 32-bit floats, Dx
 * then Dy. On read, the generic record goes to the typed constructor and is then replaced through
 * the ref.
 */
using System.IO;

using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusTranslateHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext factory)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusTranslateWorldTransform emfPlusTranslateWorldTransform = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusTranslateWorldTransform(record);
        emfPlusTranslateWorldTransform.Dx = reader.ReadSingle();
        emfPlusTranslateWorldTransform.Dy = reader.ReadSingle();

        record = emfPlusTranslateWorldTransform;

        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, BinaryWriter writer, ConfigHolder factory)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusTranslateWorldTransform emfPlusTranslateWorldTransform = record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusTranslateWorldTransform;
        // The argument must be an EmfPlusTranslateWorldTransform, because the as cast yields null
        // otherwise and the first Write throws. The write order matches ReadRecord.
        writer.Write(emfPlusTranslateWorldTransform.Dx);
        writer.Write(emfPlusTranslateWorldTransform.Dy);
    }
}
