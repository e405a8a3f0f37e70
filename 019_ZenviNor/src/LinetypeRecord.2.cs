/// <summary>
/// After InitializeState, fills the line type: the name comes from TextValue, then a 48-length
/// description, the alignment code, an element count, the pattern length and one dash length for
/// each counted element.
/// </summary>
internal sealed class LinetypeRecord : LineTypeRecord
{
    /// <inheritdoc />
    public override void ReadBody()
    {
        InitializeState();
        GetLineType().Name = TextValue;
        GetLineType().Description = ReadStringWithLength(GetEncoding(), 48);

        GetLineType().AlignmentCode = ReadByteValue();

        GetLineType().NumberOfLinetypeElements = ReadByteValue();

        GetLineType().PatternLength = ReadDouble();

        for (int i = 0; i < GetLineType().NumberOfLinetypeElements; i++)
        {
            GetLineType().DashDotLength.Add(ReadDouble());
        }
    }
}
