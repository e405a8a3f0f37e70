/// <summary>
/// Three-part unsigned version that formats itself as one string, with decoded literals interleaved
/// with Major, Minor and Build.
/// </summary>
internal sealed class Element2
{
    public uint Major;
    public uint Minor;
    public uint Build;

    public string FormatVersion()
    {
        // The 34 and 3 are the literal-length and hole-count hints that size the first buffer; the
        // handler grows if they fall short.
        System.Runtime.CompilerServices.DefaultInterpolatedStringHandler handler = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(34, 3);
        handler.AppendLiteral(StringDecoder.DecodeString(312671300));
        handler.AppendFormatted(this.Major);
        handler.AppendLiteral(StringDecoder.DecodeString(312671343));
        handler.AppendFormatted(this.Minor);
        handler.AppendLiteral(StringDecoder.DecodeString(312671359));
        handler.AppendFormatted(this.Build);
        return handler.ToStringAndClear();
    }
}
