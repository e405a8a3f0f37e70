internal sealed partial class ValueDescriptor : mb
{
    private int offset;
    private string text;

    /// <summary>
    /// flag picks type code 17 or 18 for the base; both value and data go through gdi, then offset
    /// and text are stored.
    /// </summary>
    internal ValueDescriptor(string name, bool flag, int value, int offset, dbu data, string text)
        : base(name, flag ? (ahz)17 : (ahz)18)
    {
        this.gdi(value);
        this.gdi(data);
        this.offset = offset;
        this.text = text;
    }

    internal ValueDescriptor(string name, ahz type)
        : base(name, type)
    {
    }

    internal ValueDescriptor()
    {
    }
}
