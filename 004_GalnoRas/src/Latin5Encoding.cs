internal abstract class Latin5Encoding : RangeCoder
{
    /// <summary>
    /// Static, so one array is shared by every instance and subclass.
    /// </summary>
    protected static byte[] SharedBuffer;
    /// <summary>
    /// Gets the name of the encoding.
    /// </summary>
    public override string GetName() { return "ISO-8859-5"; }
}
