/*
 * Produces a ShapeGroup holding one image. The target size comes from the layout service and empty
 * dimensions are filled in. The source stream is rewound and resized, and the result gets a
 * transform mapping its own bounds onto the layout service's rectangle. Any exception is logged as
 * a warning and marks the reader completed. In that case the group holds ImageCodecHelper's
 * profile image without that transform.
 */
using System;
using System.Drawing;

internal sealed class ThumbnailProvider : FieldReaderBase
{
    public ThumbnailProvider(LayoutContext4 context)
        : base(context, false)
    {
    }

    protected override ShapeGroup CreateState()
    {
        try
        {
            SizeF size = new SizeF(GetLayoutService().cqzw(), GetLayoutService().cqzx());
            size = NormalizeSize(size);
            // Resizing reads from the stream's current position, so rewinding makes it start at
            // the first byte even if the stream was read before.
            GetLayoutService().cqzn().Position = 0L;
            byte[] imageBytes = ImageDownscaler.ResizeImageStream(GetLayoutService().cqzn(), size, GetContext().IsVisible(), GetContext().Metrics());
            SizeF imageSize = (SizeF)ImageCodecHelper.LoadFromBytes(imageBytes).bezh();
            ShapeGroup group = CreateGroup(imageBytes, imageSize);
            group.bcgj(TransformMatrix.elfp(new RectangleF(PointF.Empty, imageSize), (RectangleF)GetLayoutService().craa()));
            return group;
        }
        catch (Exception ex)
        {
            GetContext().Layout().beti(LogLevel.Warning, LogCategory.Image, StringTable2.Lookup(-2076939707), ex.Message);
            SetCompleted(true);
            byte[] fallbackBytes = ImageCodecHelper.LoadProfileBytes();
            SizeF fallbackSize = (SizeF)ImageCodecHelper.LoadFromBytes(fallbackBytes).bezh();
            return CreateGroup(fallbackBytes, fallbackSize);
        }
    }

    private static ShapeGroup CreateGroup(byte[] imageBytes, SizeF size)
    {
        Border3 border = new Border3(PointF.Empty, size, imageBytes);
        ShapeGroup group = new ShapeGroup(null);
        group.ahsr(border);
        return group;
    }

    /// <summary>
    /// A dimension counts as empty when MathUtil.efpi returns true for it. One empty side copies
    /// the other, e.g. a flagged width with height 50 gives 50×50, and two empty sides give 96×96.
    /// </summary>
    private static SizeF NormalizeSize(SizeF size)
    {
        bool widthZero = MathUtil.efpi(size.Width);
        bool heightZero = MathUtil.efpi(size.Height);
        if (widthZero && !heightZero)
        {
            return new SizeF(size.Height, size.Height);
        }

        if (!widthZero & heightZero)
        {
            return new SizeF(size.Width, size.Width);
        }

        if (widthZero)
        {
            return new SizeF(96f, 96f);
        }

        return size;
    }
}
