/// <summary>
/// Writes the line spacing style, the spacing factor and then a false flag.
/// </summary>
internal class LineSpacingWriter : MTextWriter
{
    protected override void WriteStyleData()
    {
        this.WriteSmallInt(((short) this.mText.LineSpacingStyle));
        this.WriteDouble(this.mText.SpacingFactor);
        this.WriteFlag(false);
    }
}
