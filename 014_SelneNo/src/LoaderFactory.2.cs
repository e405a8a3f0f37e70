/*
 * Builds a PackedPixelLoader by passing the stream, BMP header and palette, in that order, with
 * the shared script engine's resource stream to nsu, then casting the result.
 */
using SelneNo;

internal static class LoaderFactory
{
    public static PackedPixelLoader CreateLoader(StreamContainer stream, BmpImageHeader header, IColorPalette palette)
    {
        object[] arguments = new object[3];
        arguments[0] = stream;
        arguments[1] = header;
        arguments[2] = palette;
        return (PackedPixelLoader) ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }
}
