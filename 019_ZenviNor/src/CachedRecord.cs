/// <summary>
/// Serializes a list of entries, each with two integer coordinates and a label, as a big-endian
/// binary record body. The count and the X, Y and label arrays are set separately and must agree.
/// GetBodyLength and WriteBody both walk indexes 0 to count−1 over all three arrays, so the
/// reported length matches the bytes written only when each array has at least count entries.
/// </summary>
[StringValue]
internal sealed class CachedRecord : BinaryRecord
{
    private int count;
    private int[] xCoords;
    private int[] yCoords;
    private string[] labels;

    public CachedRecord()
    {
        set_Level(1054);
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public int[] GetXCoords()
    {
        return xCoords;
    }

    public void SetXCoords(int[] value)
    {
        xCoords = value;
    }

    public int[] GetYCoords()
    {
        return yCoords;
    }

    public void SetYCoords(int[] value)
    {
        yCoords = value;
    }

    public string[] GetLabels()
    {
        return labels;
    }

    public void SetLabels(string[] value)
    {
        labels = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetBodyLength()
    {
        // Starts at 4 for the count field, then adds 8 coordinate bytes plus the measured label
        // size per entry; two entries add 16 bytes plus both label sizes.
        int length = 4;
        for (int index = 0; index < GetCount(); index++)
        {
            length += sizeof(int) + sizeof(int) + PsdStreamHelper.MeasureUnicodeString(GetLabels()[index]);
        }

        return length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags()
    {
        return 6;
    }

    protected override void WriteBody(ZenviNor.StreamContainer stream)
    {
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetCount()));

        for (int index = 0; index < GetCount(); index++)
        {
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetXCoords()[index]));
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetYCoords()[index]));
            // The bytes written for each label must equal what MeasureUnicodeString reports, or
            // the length declared by GetBodyLength differs from the body.
            PsdStreamHelper.WriteLengthPrefixedUnicode(stream, GetLabels()[index]);
        }
    }
}
