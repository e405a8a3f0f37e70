/// <summary>
/// Range coder base named ISO-8859-9, with one static buffer shared by all subclasses.
/// </summary>
internal abstract class TurkishEncodingBase : RangeCoder
{
    protected static byte[] buffer;

    public override string GetName()
    {
        return "ISO-8859-9";
    }
}
