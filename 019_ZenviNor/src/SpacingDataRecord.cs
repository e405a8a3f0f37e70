internal sealed class SpacingDataRecord : RecordBase4
{
    private ElementHolder2 textData;
    private ElementHolder2 xSpacingData;

    private ElementHolder2 ySpacingData;

    /// <summary>
    /// Nothing is written when there is no text data. Either spacing array may be null.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
        if (textData != null)
        {
            var codes = GetIntArray(textData);
            var chars = new char[codes.Length];
            for (int i = 0; i < codes.Length; i++) 
                chars[i] = (char) codes[i];
            int[] xSpacing = null;
            if (xSpacingData != null) 
                xSpacing = GetIntArray(xSpacingData);

            int[] ySpacing = null;
            if (ySpacingData != null)
                ySpacing = GetIntArray(ySpacingData);

            ((IRecordBuffer) state).Write(chars, xSpacing, ySpacing, true);
        }
    }

    public override string GetName()
    {
        return ToHexString(169);
    }

    /// <summary>
    /// The three holders are written first, with the 169 marker byte last.
    /// </summary>
    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        WriteObject(textData, writer);
        WriteObject(xSpacingData, writer);
        WriteObject(ySpacingData, writer);
        writer.WriteByte(169);
    }

    /// <summary>
    /// Routes a holder by its payload type. A later holder of the same type replaces the earlier
    /// one, and unknown types are dropped.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 value)
    {
        if (value.GetPayload() == PrintCommand.TextData)
        {
            textData = value;
            return;
        }

        if (value.GetPayload() == PrintCommand.XSpacingData)
        {
            xSpacingData = value;
        }
        else if (value.GetPayload() == PrintCommand.YSpacingData)
        {
            ySpacingData = value;
        }
    }

    public ElementHolder2 GetTextData()
    {
        return textData;
    }

    public void SetTextData(ElementHolder2 value)
    {
        textData = value;
    }

    public ElementHolder2 GetXSpacingData()
    {
        return xSpacingData;
    }

    public void SetXSpacingData(ElementHolder2 value)
    {
        xSpacingData = value;
    }

    public ElementHolder2 GetYSpacingData()
    {
        return ySpacingData;
    }

    public void SetYSpacingData(ElementHolder2 value)
    {
        ySpacingData = value;
    }
}
