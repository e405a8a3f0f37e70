/// <summary>
/// Character record that collects two element holders, the character code and the character data
/// size, and routes them by payload through WriteValue. When the document state visits it, it sets
/// a transparent index on the state's raster image, saves the record's data as a frame and flushes.
/// WriteMarker serializes the two holders followed by a single marker byte.
/// </summary>
internal sealed class CadCharacterRecord : RecordBase4
{
    private ElementHolder2 charCodeRecord;

    private ElementHolder2 charDataSizeRecord;

    public override void Accept(IDocumentState state)
    {
        if (this.charCodeRecord != null && GetData() != null)
        {
            int charCode;
            // Only the low 16 bits of the stored integer are kept; for example 0x12345 & 65535
            // gives 0x2345.
            charCode = RecordBase4.GetInt(charCodeRecord) & 65535;

            // The transparent index is set before the frame is saved, so the saved frame uses this
            // character code.
            state.GetRasterImage()
             .SetTransparentIndex(charCode);

            // The cast to PackageLoader throws InvalidCastException if the state's raster image is
            // of another type.
            state.GetRasterImage().SaveFrame(GetData());
            ((PackageLoader)(object)state.GetRasterImage()).Flush();
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        // GetName and WriteMarker both use the value 83, as the name text here and as the trailing
        // marker byte.
        return RecordBase4.ToHexString(83);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        // Either holder may still be null if WriteValue never received a matching payload.
        RecordBase4.WriteObject(charCodeRecord, writer);
        RecordBase4.WriteObject(charDataSizeRecord, writer);
        writer.WriteByte(83);
    }

    /// <summary>
    /// Any holder whose payload is neither code matches no branch and is ignored, and a later
    /// holder with the same payload replaces the earlier one.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 holder)
    {
        if (holder.GetPayload() == PrintCommand.CharCode)
        {
            charCodeRecord = holder;
            return;
        }

        if (holder.GetPayload() == PrintCommand.CharDataSize)
        {
            charDataSizeRecord = holder;
        }
    }

    public ElementHolder2 GetCharCodeRecord()
    {
        return charCodeRecord;
    }

    public void SetCharCodeRecord(ElementHolder2 holder)
    {
        charCodeRecord = holder;
    }

    public ElementHolder2 GetCharDataSizeRecord()
    {
        return charDataSizeRecord;
    }

    public void SetCharDataSizeRecord(ElementHolder2 holder)
    {
        charDataSizeRecord = holder;
    }
}
