/// <summary>
/// Reads planar color samples.
/// </summary>
[TagAttribute]
internal sealed class PlanarColorDecoder : EmbeddedImageReader
{
    public override int FormatCode() => 1033;

    protected override EmbeddedThumbnail __n12edbd8875d6538393b9dcde() => new DefaultSerializedObject();

    /// <summary>
    /// Reads planar blue, green and red samples into opaque 32-bit colors.
    /// </summary>
    /// <param name="data">The image bytes data</param>
    /// <param name="count">Pixel count in image.</param>
    /// <returns>The pixel colors.</returns>
    protected override int[] ReadPlanarPixels(byte[] data, int count)
    {
        int[] palette = new int[count];

        for (int i = 0; i < count; i++)
        {
            // Three planes of count bytes each follow a 28-byte offset: blue, then green, then
            // red. data must hold at least 28 + 3 * count bytes.
            int indexMult = 28 + i;
            byte blue = data[indexMult];
            byte green = data[indexMult + count];
            byte red = data[indexMult + count * 2];
            // Alpha is fixed at 0xFF, so every color is opaque.
            palette[i] = unchecked((int)0xff000000) | red << 16 | green << 8 | blue;
        }

        return palette;
    }
}
