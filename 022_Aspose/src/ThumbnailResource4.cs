using Aspose.PSD.FileFormats.Psd.Resources;

/// <summary>
/// Thumbnail resource whose color data is stored in planes.
/// </summary>
internal sealed class ThumbnailResource4 : ThumbnailBaseResource
{
    public ThumbnailResource4()
    {
    }

    /// <summary>
    /// Gets the resource ID.
    /// </summary>
    /// <value>The resource ID.</value>
    public override int LanguageId()
    {
        return 1033;
    }

    protected override ThumbnailResource CreateResource()
    {
        return new Thumbnail4Resource();
    }

    protected override int[] ReadPlanarColors(byte[] thumb, int length)
    {
        var imageData = new int[length];
        for (var i = 0; i < length; i++)
        {
            // Pixel bytes start after a 28-byte header, with blue, green, then red planes each
            // length bytes long; thumb needs at least 28 + 3 × length bytes.
            var blue = thumb[28 + i];
            var green = thumb[28 + i + length];
            var red = thumb[28 + i + (length * 2)];
            // Alpha is forced to 255; for red 1, green 2, blue 3 the value is 0xFF010203.
            imageData[i] = unchecked((int)0xff000000) | (red << 16) | (green << 8) | blue;
        }

        return imageData;
    }
}
