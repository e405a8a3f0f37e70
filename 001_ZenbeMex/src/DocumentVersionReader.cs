/// <exclude/>
internal sealed class DocumentVersionReader : ChildHandler
{
    internal DocumentVersionReader(RtfReaderState state)
        : base(state)
    { }

    static readonly char[] _appversionSeparators =
    {
       ' ',
       '.',
       ';'
    };

    internal override void ApplyProperties(ValueBuffer value)
    {
        // Splitting on space, dot and semicolon must give exactly six parts, and the first two
        // must equal fixed table strings. Only parts 2 and 4 are parsed; the rest are ignored.
        string[] parts = value.GetText().Split(_appversionSeparators);

        if (parts.Length == 6 &&
           parts[0] == StringTable.Get(1247296384) &&
           parts[1] == StringTable.Get(1247296368))
        {
            int major = FormatHelper.ParseIntInvariant(parts[2]);
            int minor = FormatHelper.ParseIntInvariant(parts[4]);
            // Major fills the high 16 bits and minor the low ones: 14 and 2 give (14 << 16) | 2 =
            // 917506.
            Document().BuiltInDocumentProperties.Version = (major << 16) | minor;
        }
    }
}
