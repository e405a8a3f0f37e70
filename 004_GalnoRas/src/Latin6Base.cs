/// <summary>
/// An abstract coder base whose name is ISO-8859-6, with one static byte table shared by every
/// subclass.
/// </summary>
internal abstract class Latin6Base : RangeCoder
{
    protected static byte[] codePageBytes;
    public override string GetName()
    {
        return "ISO-8859-6";
    }
}
