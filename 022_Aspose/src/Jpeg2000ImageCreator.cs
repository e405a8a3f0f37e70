/*
 * Builds a Jpeg2000Image of the given width and height. The options must be Jpeg2000Options; null
 * or any other options type throws ArgumentOutOfRangeException.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
using System;

internal sealed class Jpeg2000ImageCreator : IImageCreator {
    public Jpeg2000ImageCreator()
    {
    }

    public Image Create(StreamContainer stream, ImageOptionsBase imageOptions, int width, int height)
    {
        Jpeg2000Options options = imageOptions as Jpeg2000Options;
        if (options == null)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109631788), StringTable.DecodeString(2109631835));
        }
        return new Jpeg2000Image(width, height, options);
    }
}
