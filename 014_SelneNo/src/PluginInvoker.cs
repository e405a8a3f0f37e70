/*
 * Loads a BMP raster by passing the container, header, palette and load options, in that order,
 * together with a resource stream, to the shared script engine's nsu, and casting the result.
 */
using SelneNo;

internal static class PluginInvoker
{
    public static BmpRasterImage InvokeLoad(StreamContainer container, BmpImageHeader header, IColorPalette palette, LoadOptions loadOptions)
    {
        object[] arguments = new object[4];
        arguments[0] = container;
        arguments[1] = header;
        arguments[2] = palette;
        arguments[3] = loadOptions;
        return (BmpRasterImage)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }
}
