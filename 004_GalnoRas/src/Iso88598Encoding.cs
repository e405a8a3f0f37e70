/// <summary>
/// Abstract ISO-8859-8 coder that reports its name and holds a shared mapping table.
/// </summary>
internal abstract class Iso88598Encoding : RangeCoder
{
    protected static byte[] mappingTable;

    public override string GetName()
    {
        return "ISO-8859-8";
    }
}
