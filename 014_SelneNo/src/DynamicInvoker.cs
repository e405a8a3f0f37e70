/*
 * Creates a BMP image loader by packing the stream, bitmap file, palette and load options into a
 * positional argument array. It passes that array, with an opened resource and a string key, to a
 * method on a Resources object and casts the result.
 */
using SelneNo;

internal static class DynamicInvoker
{
    public static BmpImageLoaderBase Create(StreamContainer streamContainer, BitmapFile ifdOffsetTable, IColorPalette colorPalette,
        LoadOptions loadOptions)
    {
        var arguments = new object[4];
        arguments[0] = streamContainer;
        arguments[1] = ifdOffsetTable;
        arguments[2] = colorPalette;
        arguments[3] = loadOptions;
        return (BmpImageLoaderBase)Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd()
            .cxrw(Resources.OpenResource(), "]f%])1,CTb", arguments);
    }
}
