/// <summary>
/// Image that inverts the color channels of the pixels it reads.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class InvertedImageDecoder : PsdImageBase
{
    [Serialized]
    private DataBlock dataBlock;

    [DefaultConstructor]
    private protected InvertedImageDecoder()
    {
    }

    internal InvertedImageDecoder(PsdHeader header, ImageHeaderBase[] resources) : base(header, (SelneNo.IColorPalette)null, resources)
    {
        SetResources(resources);
        // Runs after the base constructor; if no DataBlock is among the resources, the instance is
        // disposed and construction throws.
        FindDataBlock(resources);
    }

    internal override Pair2<int[], SelneNo.Rectangle> ReadPixelRegion(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point sourcePoint, SelneNo.Point destinationPoint)
    {
        // Stores destination X as right, source X as left, source Y as top and destination Y as
        // bottom.
        SetRight(destinationPoint.X);
        SetLeft(sourcePoint.X);
        SetTop(sourcePoint.Y);
        SetBottom(destinationPoint.Y);
        // The pixels are saved before InvertColors runs, so the stored data keeps the original
        // colours while the array passed in is inverted in place and returned.
        SaveArgb32Pixels(new SelneNo.Rectangle(0, 0, rectangle.Width, rectangle.Height), pixels);
        InvertColors(pixels);
        return new Pair2<int[], SelneNo.Rectangle>(pixels, rectangle);
    }

    internal void InvertColors(int[] pixels)
    {
        for (int i = 0; i < pixels.Length; i++)
        {
            byte red, green, blue, alpha;
            ColorConverter.UnpackArgb(pixels[i], out red, out green, out blue, out alpha);
            // A bitwise NOT flips each colour byte, so red 200 becomes 55; alpha is kept
            // unchanged.
            pixels[i] = ColorConverter.PackArgb((byte)~red, (byte)~green, (byte)~blue, alpha);
        }
    }

    private void FindDataBlock(ImageHeaderBase[] resources)
    {
        foreach (ImageHeaderBase resource in resources)
        {
            // When several DataBlock resources exist, the loop keeps the last one.
            if (resource is DataBlock)
            {
                dataBlock = (DataBlock)resource;
            }
        }
        if (dataBlock == null)
        {
            Dispose();
            throw new PsdFormatException2(StringTable.GetString(1522713229));
        }
    }
}
