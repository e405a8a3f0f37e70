/// <summary>
/// Record that gathers up to three ElementHolder2 parts: text, X spacing and Y spacing. WriteValue
/// routes each part in by its payload kind. Accept turns the text ints into chars and passes them,
/// with the optional spacing arrays, to the state's buffer. WriteMarker writes the three parts and
/// then byte 168, and ToString yields just the text.
/// </summary>
internal sealed class PlotSeriesElement : RecordBase4
{
    private ElementHolder2 textData;

    private ElementHolder2 xSpacingData;

    private ElementHolder2 ySpacingData;

    public override void Accept(IDocumentState a)
    {
        // With no text part nothing is written, even when spacing parts are present.
        if (textData != null)
        {
            int[] buffer = RecordBase4.GetIntArray(textData);

            char[] charBuffer = new char[buffer.Length];
            for (int i = 0; i < buffer.Length; i++)
            {
                // The cast keeps only the low 16 bits: 65 becomes 'A', and 65601 (0x10041) also
                // becomes 'A'.
                charBuffer[i] = (char)buffer[i];
            }

            // A missing spacing part is passed on as null, not as an empty array.
            int[] xSpacing = null;
            if (xSpacingData != null)
            {
                xSpacing = RecordBase4.GetIntArray(xSpacingData);
            }

            int[] ySpacing = null;
            if (ySpacingData != null)
            {
                ySpacing = RecordBase4.GetIntArray(ySpacingData);
            }

            ((IRecordBuffer)a).Write(charBuffer, xSpacing, ySpacing, false);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        // The name is the hex form of the same 168 that WriteMarker writes as its trailing byte.
        return RecordBase4.ToHexString(168);
    }

    public override void WriteMarker(ExtendedBinaryWriter a)
    {
        // The parts are written in fixed order (text, X, Y), and WriteObject receives null for any
        // part that was never set.
        RecordBase4.WriteObject(textData, a);
        RecordBase4.WriteObject(xSpacingData, a);
        RecordBase4.WriteObject(ySpacingData, a);
        a.WriteByte(168);
    }

    protected internal override void WriteValue(ElementHolder2 a)
    {
        // A part with any other payload kind is ignored, and a second part of the same kind
        // replaces the first.
        if (a.GetPayload() == PrintCommand.TextData)
        {
            textData = a;
        }
        else if (a.GetPayload() == PrintCommand.XSpacingData)
        {
            xSpacingData = a;
        }
        else if (a.GetPayload() == PrintCommand.YSpacingData)
        {
            ySpacingData = a;
        }
    }

    public override string ToString()
    {
        // With no text part this returns an empty string, not null.
        if (textData == null)
        {
            return string.Empty;
        }
        else
        {
            // Each int becomes a char by truncation to 16 bits.
            return new string(System.Array.ConvertAll(RecordBase4.GetIntArray(textData), v => (char)v));
        }
    }

    public ElementHolder2 GetTextData()
    {
        return textData;
    }

    public void SetTextData(ElementHolder2 a)
    {
        textData = a;
    }

    public ElementHolder2 GetXSpacingData()
    {
        return xSpacingData;
    }

    public void SetXSpacingData(ElementHolder2 a)
    {
        xSpacingData = a;
    }

    public ElementHolder2 GetYSpacingData()
    {
        return ySpacingData;
    }

    public void SetYSpacingData(ElementHolder2 a)
    {
        ySpacingData = a;
    }
}
