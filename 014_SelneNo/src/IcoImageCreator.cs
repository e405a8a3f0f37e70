/// <summary>
/// Builds a single-frame ICO image from IcoOptions, using a PNG frame when the format is PNG and a
/// BMP frame otherwise.
/// </summary>
internal sealed class IcoImageCreator : SelneNo.IImageCreator
{
    public SelneNo.Image Create(SelneNo.StreamContainer container, SelneNo.ImageOptionsBase options, int width, int height)
    {
        System.Collections.Generic.List<SelneNo.Image> imageList = new System.Collections.Generic.List<SelneNo.Image>();
        SelneNo.ImageOptions.IcoOptions iconOptions = options as SelneNo.ImageOptions.IcoOptions;
        if (iconOptions.Format == SelneNo.FileFormat.Png)
        {
            imageList.Add(new SelneNo.FileFormats.Png.PngImage(width, height, iconOptions.GetPngColorType()));
        }
        else
        {
            // BMP depths of 8 bits or less are palette-indexed, so a missing palette is rejected
            // before any frame is built; for example, 4 bpp without a palette throws, while 24 bpp
            // does not.
            if (iconOptions.BitsPerPixel <= 8 && iconOptions.Palette == null)
            {
                throw new System.ArgumentNullException(StringDecoder.DecodeString(312532503), StringDecoder.DecodeString(312532540));
            }
            imageList.Add(new SelneNo.FileFormats.Bmp.BmpImage(width, height, (ushort)iconOptions.BitsPerPixel, iconOptions.Palette));
        }
        return new SelneNo.FileFormats.Ico.IcoImage(imageList.ToArray());
    }
}
