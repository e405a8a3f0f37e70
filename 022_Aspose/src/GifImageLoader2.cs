using System.Collections.Generic;
using System.Linq;
using Aspose.PSD;

/// <summary>
/// Represents the implementation of an image loading mechanism for the GIF image file format.
/// </summary>
internal sealed class GifImageLoader2 : ColorSpaceHolder, IImageLoader
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GifImageLoader2"/> class.
    /// </summary>
    public GifImageLoader2() {}

    /// <summary>
    /// Loads an image instance from the stream.
    /// </summary>
    /// <param name="stream">An instance of the <see cref="StreamContainer"/> with binary data of the image.</param>
    /// <param name="loadOptions">Load options to specify properties for loading the image.</param>
    /// <returns>Loaded image instance.</returns>
    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
        // read header
        GifHeader header = GifHeader.Read(stream, false);
        // read palette
        IColorPalette palette = null;
        // The global palette, when present, comes right after the header and is passed to every
        // block that is loaded.
        if (header.GetHasGlobalColorTable())
        {
            palette = GifBlockIO.ReadPalette(stream, header.GetColorTableSize());
        }

        List<IStreamSaver> images = new List<IStreamSaver>();
        GifImage figureContainer = null;
        bool endMarkerByte = false;
        //read chunks
        while (stream.Position < stream.Length)
        {
            //check the trailer byte at the last position
            if (stream.Position == stream.Length - 1)
            {
                // The last byte is checked only for the trailer value 0x3B; endMarkerByte records
                // whether it was present.
                endMarkerByte = stream.ReadByte() == 0x3B;
            }
            else
            {
                IImageProbe blockFactory = BlockFactory.CreateProbe(stream.Stream);
                // Blocks that no probe recognises must be extension blocks, starting with 0x21;
                // anything else stops the parsing and keeps the blocks read so far.
                if (blockFactory == null)
                {
                    byte[] tmp = new byte[2];
                    if (stream.Read(tmp) != 2 || tmp[0] != 0x21)
                    {
                        break;
                    }

                    //Read metadata
                    IStreamSerializer serializer = CompressionFactory.CreateSerializer(CompressionMethod2.None);
                    byte[] data = serializer.ExtractBytes(stream);
                    // The second byte, the extension label, is kept together with the raw data so
                    // that the block is preserved.
                    PayloadRecord figure = new PayloadRecord(tmp[1], data);
                    images.Add(figure);
                }
                else
                {
                    //load block
                    IStreamSaver image = blockFactory.LoadWithPalette(stream, palette);
                    // Only the first image block becomes figureContainer.
                    if (image is GifImage && figureContainer == null)
                    {
                        figureContainer = image as GifImage;
                    }
                    images.Add(image);
                }
            }
        }

        GifImage2 result = GifImage2.Create(header, images.ToArray(), palette, endMarkerByte, figureContainer);
        if (loadOptions != null && loadOptions.GetWriterParameters() != null)
        {
            result.NotifyChanged(loadOptions.GetWriterParameters());
        }
        // Frame padding runs only when the settings are at their default value.
        if (AssemblyResourceLoader.GetSettings() == default)
        {
            ResizeToMax(((CachedRasterImage2)result).GetWrappedImage());
        }
        return result;
    }

    private static void ResizeToMax(Image[] images)
    {
        // With zero frames or one frame there is nothing to match.
        if (images.Length <= 1)
        {
            return;
        }

        // The size target is the first frame's size, not the largest one found.
        Size maxSize = images[0].Size;
        for (int i = 1; i < images.Length; i++)
        {
            GifImage figure = (GifImage)images[i];
            if (figure.Width < maxSize.Width || figure.Height < maxSize.Height)
            {
                ResizeToMax(figure, maxSize);
            }
        }
    }

    private static void ResizeToMax(GifImage figure, Size size)
    {
        // First the frame grows to include its offsets, anchored at the bottom right, so that the
        // content keeps its place; then it is cropped or padded to the target size from the top
        // left, and the offsets are cleared because the shift is now baked into the pixels.
        figure.Resize(figure.GetMax() + figure.Width, figure.GetMin() + figure.Height, ResizeType.RightBottomToRightBottom);
        figure.Resize(size.Width, size.Height, ResizeType.LeftTopToLeftTop);
        figure.SetLeftOffset(0);
        figure.SetTopOffset(0);
    }
}
