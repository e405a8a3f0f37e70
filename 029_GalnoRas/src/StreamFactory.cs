    /// <summary>
    /// Two thin helpers that forward to font measuring and bitmap encoding, each passing the same
    /// fixed StringTable string as an extra argument.
    /// </summary>
    internal sealed class StreamFactory
    {
        internal static ColorTriple OpenStream(string text, int width, int height)
        {
            return FontSizeCalculator.MeasureFittingFont(text, StringTable.Lookup(678662534), width, height, 1024);
        }

        internal static BitmapEncoder WrapStream(BitmapEncoder source, string format)
        {
            return BitmapEncoder.Encode(source, format, StringTable.Lookup(678662534));
        }
    }
