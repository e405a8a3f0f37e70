using System;

/// <summary>
/// Offset code command.
/// </summary>
internal sealed class OffsetCode : DelimitedElement
{
    /// <summary>
    /// Offset value.
    /// </summary>
    private int offset;

    /// <summary>
    /// Gets the code name.
    /// </summary>
    /// <returns>Code name.</returns>
    public override string GetName()
    {
        return "AcDbText";
    }

    /// <summary>
    /// Gets the offset.
    /// </summary>
    public int GetOffset()
    {
        return offset;
    }

    /// <summary>
    /// Sets the offset.
    /// </summary>
    public void SetOffset(int value)
    {
        offset = value;
    }

    /// <summary>
    /// Reads the code value.
    /// </summary>
    /// <param name="value">Code text.</param>
    public override int IndexOf(string value)
    {
        ParseDelimiter(value);
        // Takes the text between a two-character prefix and one trailing character; input shorter
        // than three characters throws.
        string skewString = value.Substring(2, value.Length - 1 - 2);
        if (skewString.Length == 0)
            offset = 0;
        else
        {
            // A leading plus sign is stripped so "+3" reads as 3.
            if (skewString.IndexOf('+') > -1)
                skewString = skewString.Replace("+", string.Empty);
            offset = int.Parse(skewString);
        }
        return 0;
    }

    /// <summary>
    /// Applies the code to the document state.
    /// </summary>
    /// <param name="encoder">Current document state.</param>
    public override void Accept(IDocumentState encoder)
    {
        // Offset is clamped to -7..7, and the field itself is overwritten, so later ToString calls
        // print the clamped value.
        if (offset < -7)
            offset = -7;
        else if (offset > 7)
            offset = 7;
        // Zero counts as not positive and clears the option.
        if (offset > 0)
            encoder.GetHeader().SetOption(true, DelimiterKind);
        else
            encoder.GetHeader().SetOption(false, DelimiterKind);
        encoder.GetHeader().SetOffset(offset, GetIsOpening());
    }

    /// <summary>
    /// Text representation of the code
    /// </summary>
    /// <returns>String value</returns>
    public override string ToString()
    {
        string structureState = NumericFormatBase.TextSeparator + "AcDbString#0005r\tSkewTextByObliqueAngle\r\n0\r\n1\r\n{0}".Replace("{0}", offset.ToString());
        return FormatState(structureState);
    }
}
