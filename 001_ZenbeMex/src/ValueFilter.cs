/// <summary>
/// Recompressor whose IsFormatCompressed reports true only for ImageFormat3 values 6 and 9; the
/// constructor passes its arguments straight to the base.
/// </summary>
sealed class ValueFilter : ImageRecompressor
{
    public ValueFilter(int value, ILogSink sink, LogCategory category) : base(value, sink, category)
    {
    }
    internal override bool IsFormatCompressed(ImageFormat3 format)
    {
        switch (format)
        {
            case (ImageFormat3)6:
                return true;
            case (ImageFormat3)9:
                return true;
            default:
                return false;
        }
    }
}
