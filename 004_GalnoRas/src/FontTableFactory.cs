/// <summary>
/// Maps a table tag to a new table codec. Matching is exact and case-sensitive, and any other tag,
/// including null, gives null.
/// </summary>
internal static class FontTableFactory
{
    public static SizedRecordCodec CreateTable(string tag)
    {
        switch (tag)
        {
            case "head":
                return (new HeadTable());
            case "name":
                return (new LookupTable());
            case "OS/2":
                return (new OS2Table());
            case "DSIG":
                return (new OpenTypeSignatureTable());

            default:
                return null;
        }
    }
}
