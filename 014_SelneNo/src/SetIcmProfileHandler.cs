/*
 * Reads an EMF ICM-profile record into a typed record. Writing emits no bytes and only updates the
 * context state.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class SetIcmProfileHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord emfRecord, System.IO.BinaryReader reader, ReadContext mapper)
    {
        EmfSetIcmProfileW setIcmProfileW = new EmfSetIcmProfileW(emfRecord);
        setIcmProfileW.DwFlags = reader.ReadInt32();
        setIcmProfileW.CbName = reader.ReadInt32();
        setIcmProfileW.CbData = reader.ReadInt32();

        // Name and data are read as one combined block. CbName 10 and CbData 20 read 30 bytes, and
        // a total of zero or less leaves Data unset.
        var length = setIcmProfileW.CbName + setIcmProfileW.CbData;
        if (length > 0)
        {
            setIcmProfileW.Data = reader.ReadBytes(length);
        }
        emfRecord = setIcmProfileW;
        return true;
    }

    public override void WriteRecord(EmfRecord source, System.IO.BinaryWriter writer, ConfigHolder context)
    {
        context.Value = ContextState.GM_ADVANCED;
    }
}
