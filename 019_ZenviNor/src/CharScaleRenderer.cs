/*
 * Keeps the one record whose payload is the CharScale print command and writes it followed by
 * marker byte 101. When applied to a document state, it passes the record's two floats as an
 * offset to the current item of the record buffer.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbEntities;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbEntities.Copies;
using ZenviNor.FileFormats.Cad.Dwg.Helpers;
internal sealed class CharScaleRenderer : RecordBase4
{
    private ElementHolder2 charScaleRecord;

    public override void Accept(IDocumentState template)
    {
        // Does nothing until WriteValue has captured a record or SetScale has set one.
        if(null != charScaleRecord)
        {
            var toTarget = RecordBase4.GetFloatPair(charScaleRecord);
            var configure = new Offset2D(toTarget[0], toTarget[1]);
            ((IRecordBuffer)template).GetCurrent().__n42f7abf683c51de1570a0994(configure);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        // The name is the hex form of the same marker, 101, that WriteMarker emits.
        return RecordBase4.ToHexString(101);
    }

    public override void WriteMarker(ExtendedBinaryWriter recorder)
    {
        RecordBase4.WriteObject(charScaleRecord, recorder);
        recorder.WriteByte(101);
    }

    protected internal override void WriteValue(ElementHolder2 record)
    {
        // Records with other payloads are ignored; a later CharScale record replaces an earlier
        // one.
        if(record.GetPayload() == PrintCommand.CharScale)
        {
            charScaleRecord = record;
        }
    }

    public ElementHolder2 GetScale()
    {
        return charScaleRecord;
    }

    public void SetScale(ElementHolder2 value)
    {
        charScaleRecord = value;
    }
}
