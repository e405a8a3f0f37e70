/// <summary>
/// Insets that also carry an extra width and height as public mutable fields; ToString appends both
/// after the base text, each preceded by a looked-up separator string.
/// </summary>
internal sealed class ExtendedBounds : Insets
{
    public int ExtraWidth;
    public int ExtraHeight;

    public ExtendedBounds(int left, int top, int right, int bottom, int extraWidth, int extraHeight)
            : base(left, top, right, bottom)
    {
        ExtraWidth = extraWidth;
        ExtraHeight = extraHeight;
    }

    public ExtendedBounds()
    {
    }

    public override string ToString()
    {
        return base.ToString() + StringTable2.Lookup(-2076506753) + ExtraWidth.ToString() +
               StringTable2.Lookup(-2076506775) +
               ExtraHeight.ToString();
    }
}
