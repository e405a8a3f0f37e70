/// <summary>
/// Range coder base naming the ISO-8859-7 encoding, with a static byte cache shared by all
/// subclasses.
/// </summary>
internal abstract class GreekEncodingBase : RangeCoder
{
    protected static byte[] cachedBytes;

    public override string GetName() => "ISO-8859-7";
}
