/// <summary>
/// Replaces a shape group with an image whose pixels are capped by a mask built from the same
/// shapes. Transform splits the group at markers and renders the first part to bytes. It builds a
/// mask from that part at a resolution chosen through copt(), then BlendMasks clamps the image
/// against the mask. The result is a new group: the blended image at the first part's bounds,
/// followed by the second part when there is one.
/// </summary>
internal sealed class ImageTransformer : ImageFilterBase
{
    private readonly AmountRecord amount;

    public ImageTransformer(AmountRecord amountRecord, FilterContext context)
        : base(context)
    {
        amount = amountRecord;
    }

    public override ShapeGroup Transform(ShapeGroup group)
    {
        // When efpr is true for the amount, the group passes through unchanged and nothing is
        // rendered.
        if (MathUtil.efpr(amount.Amount()))
        {
            return group;
        }

        ShapeGroup[] parts = NodeSplitVisitor.SplitAtMarkers(group, (LineStyle2)32768);
        byte[] image = cops(parts[0], 200f, ColorValue2.Auto);
        // A null render also returns the input group unchanged.
        if (image == null)
        {
            return group;
        }

        byte[] mask = this.CreateMask(parts[0]);
        byte[] blended = BlendMasks(image, mask, false);

        Border3 border;
        System.Drawing.RectangleF bounds = cops().dtwu(parts[0]);
        border = new Border3(bounds.Location, bounds.Size, blended);
        ShapeGroup result = new ShapeGroup(null);
        result.ahsr(border);
        // parts[1] may be null, in which case the result holds only the image.
        if (parts[1] != null)
        {
            result.ahsr(parts[1]);
        }

        return result;
    }

    private byte[] CreateMask(ShapeGroup group)
    {
        // There are three cases: when aehz() is true, ImageEffects builds the mask directly;
        // otherwise a nonzero aeht() renders at 96 and zero renders at 48.
        if (copt().aehz())
        {
            return ImageEffects.ProcessBytes(cops(group), cops(amount.Amount()), ColorValue2.dhwv, copu());
        }
        else if (copt().aeht() != 0)
        {
            return this.CreateMask(group, 96f);
        }

        return this.CreateMask(group, 48f);
    }

    private byte[] CreateMask(ShapeGroup group, float resolution)
    {
        ShapeGroup rendered = StyleRenderer.Render(group, (float)amount.Amount(), false);

        double scale = resolution / 96f;
        int radius = cops(amount.Amount() * scale);
        // The radius scales by resolution/96, so at 48 an amount of 4 gives cops(2.0). When the
        // radius is 2 or less and efpg(resolution, 96f) is false, the mask is built at 96 with the
        // unscaled amount instead.
        if (radius <= 2 && !MathUtil.efpg(resolution, 96f))
        {
            resolution = 96f;
            radius = cops(amount.Amount());
        }

        using (Bitmap2 bitmap = new Bitmap2(cops(rendered, resolution, ColorValue2.diax)))
        {
            ColorRange range = new ColorRange(ColorValue2.diax, 0);
            bitmap.cvfz(range);

            BlockNode block = new BlockNode(bitmap);
            block.dzqg(radius, false, true);

            return block.dzqh();
        }
    }

    internal static byte[] BlendMasks(byte[] imageBytes, byte[] maskBytes, bool invert)
    {
        byte[] result;

        using (Bitmap2 source = new Bitmap2(imageBytes))
        {
            int i;

            using (Bitmap2 target = new Bitmap2(source.cbow(), source.cbox()))
            {
                using (Bitmap2 mask = new Bitmap2(maskBytes))
                {
                    System.Drawing.Rectangle sourceRect = new System.Drawing.Rectangle(0, 0, mask.cbow(), mask.cbox());
                    System.Drawing.Rectangle targetRect = new System.Drawing.Rectangle(0, 0, target.cbow(), target.cbox());

                    mask.cvfz(sourceRect, target, targetRect);
                }

                PixelBuffer maskPixels;
                PixelBuffer sourcePixels;

                maskPixels = target.cvgm();
                sourcePixels = source.cvgm();

                int count = maskPixels.dmjg();

                for (i = 0; i < count; ++i)
                {
                    // Each source byte is capped at the mask byte, or at 255 minus it when invert
                    // is set. A source of 200 with a mask of 120 becomes 120; with invert the cap
                    // is 135, so it becomes 135.
                    byte limit = invert ? (byte)(255 - maskPixels.dmjf(i)) : maskPixels.dmjf(i);
                    if (sourcePixels.dmjf(i) > limit)
                    {
                        sourcePixels.dmjf(i, limit);
                    }
                }

                maskPixels.dmjf();
                sourcePixels.dmjf();
            }

            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                source.cvfz(stream, (ImageFormat3)6);
                result = StreamUtil.ReadAllBytes(stream);
            }
        }

        return result;
    }
}
