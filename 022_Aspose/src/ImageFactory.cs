/*
 * Creates a ColorPaletteImage by passing the stream container, BMP file and palette, in that
 * order, to the resource host's ardl call.
 */
using Aspose.PSD;
internal static class ImageFactory
{
	public static ColorPaletteImage CreateInstance(StreamContainer sc, BmpFile bmpFile, IColorPalette paletteTable)
	{
		object[] arguments = new object[3];
		arguments[0] = sc;
		arguments[1] = bmpFile;
		arguments[2] = paletteTable;
		return (ColorPaletteImage)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "i_icU;c6I\\", arguments);
	}
}
