/*
 * Wraps a PSD image source that needs a ZeroLengthBlock among its resources and fails construction
 * without one. Requested pixels come back with their color channels inverted.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class PaletteWithResource : ImageSourceBase
{
    [JsonProperty]
    private ZeroLengthBlock nvrtResource;

    internal PaletteWithResource(PsdHeader header, ResourceBase[] resources)
        : base(header, null, resources)
    {
        SetResources(resources);
        FindInvertResource(resources);
    }

    /// <summary>
    /// Records offset and anchor as the left/top and right/bottom edges, passes the pixels to
    /// SaveArgb32Pixels, then inverts them in place and returns the same array.
    /// </summary>
    internal override Pair<int[], Rectangle> __n0dc689aaffe4de609c122d8b(Rectangle bitsRect, int[] bits, Point offset, Point anchor)
    {
        SetRight(anchor.X);
        SetLeft(offset.X);
        SetTop(offset.Y);
        SetBottom(anchor.Y);

        SaveArgb32Pixels(new Rectangle(0, 0, bitsRect.Width, bitsRect.Height), bits);

        InvertArgbPixels(bits);

        return new Pair<int[], Rectangle>(bits, bitsRect);
    }

    internal void InvertArgbPixels(int[] bits)
    {
        for (int i = 0; i < bits.Length; ++i)
        {
            ColorConverter.IntToArgb(bits[i], out byte r, out byte g, out byte b, out byte alpha);
            // Only red, green and blue are complemented, so red 0x10 becomes 0xEF; alpha is kept.
            bits[i] = ColorConverter.PackArgb((byte)~r, (byte)~g, (byte)~b, alpha);
        }
    }

    private void FindInvertResource(ResourceBase[] resources)
    {
        foreach (ResourceBase resource in resources)
        {
            // If several blocks match, the last one is kept.
            if (resource is ZeroLengthBlock rsb)
            {
                nvrtResource = rsb;
            }
        }

        if (nvrtResource == null)
        {
            // The object is disposed before the exception, since the constructor will not
            // complete.
            Dispose();
            throw new ResourceException2(StringDecoder.DecodeString(312973356));
        }
    }
}
