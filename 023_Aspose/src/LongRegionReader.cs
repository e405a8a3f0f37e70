/*
 * Moves long pixel values between caller arrays and a SourceImage. Fill stores a buffer into the
 * image, and Compose reads a region into a target and then runs a processing step on it. When the
 * image exposes Data, both copy arrays directly: one block when the region spans full rows, row by
 * row otherwise. Without Data they fall back to block or region helpers.
 */
using System;
using System.Collections;

internal sealed class LongRegionReader : ChannelTransform<long>
{
    public LongRegionReader(bool ownsSource, SourceImage source) : base(ownsSource, source)
    {
    }

    private SourceImage GetSourceImage()
    {
        return (SourceImage)image;
    }

    public override void Fill(IntRect rect, long[] buffer)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596835168));
        }

        // The rectangle is clipped first, so the buffer is checked against the clipped area only.
        rect = ImageBase.ClipRectangle(rect, image.GetWidth(), image.GetHeight());
        if (buffer.Length < rect.GetWidth() * rect.GetHeight())
        {
            throw new BaseDetailException(string.Format(ResourceCache.Lookup(596835281), rect.GetWidth() * rect.GetHeight(), buffer.Length));
        }

        int left = rect.Left();
        int right = rect.Right();
        int top = rect.Top();
        int width = rect.GetWidth();
        int height = rect.GetHeight();

        // Full rows are contiguous, so one copy starting at top * width is enough, since width
        // equals the image width here.
        if (left == 0 && right == image.GetWidth())
        {
            if (GetSourceImage().Data != null)
            {
                long count = (long)width * (long)height;
                long start = (long)top * (long)width;
                ArrayCopier.Copy<long>(buffer, 0L, GetSourceImage().Data, start, count);
                return;
            }

            // Without Data, the length passed also multiplies by samplesPerPixel.
            int length = width * height * samplesPerPixel;
            WriteBlock(buffer, length, top, width);
            return;
        }

        if (GetSourceImage().Data != null)
        {
            // Offsets use long arithmetic to avoid int overflow. With image width 100 and a rect
            // at (10,5) of width 20, row 0 lands at 510 and each following row 100 further on.
            long offset = (long)top * (long)image.GetWidth() + left;
            for (int row = 0; row < height; row++)
            {
                ArrayCopier.Copy<long>(buffer, (long)row * (long)width, GetSourceImage().Data, offset, width);
                offset += image.GetWidth();
            }
            return;
        }

        WriteRegion(buffer, left, top, width, height);
    }

    protected override ChannelTransform<long>.CopyResult Compose(CopyStepBase step, IntRect rect, IEnumerable target)
    {
        ChannelTransform<long>.CopyResult result = null;
        int left = rect.Left();
        int top = rect.Top();
        int height = rect.GetHeight();
        int width = rect.GetWidth();

        if (left == 0 && width == image.GetWidth())
        {
            if (GetSourceImage().Data != null)
            {
                long count = (long)width * (long)height;
                long start = (long)top * (long)width;
                ArrayCopier.Copy<long>(GetSourceImage().Data, start, target as long[], 0L, count);
            }
            else
            {
                int length = width * height * samplesPerPixel;
                ReadBlock(target as long[], length, top, width, ref result);
            }
        }
        else if (GetSourceImage().Data != null)
        {
            long offset = (long)top * (long)image.GetWidth() + left;
            for (int row = 0; row < height; row++)
            {
                ArrayCopier.Copy<long>(GetSourceImage().Data, offset, target as long[], (long)row * (long)width, width);
                offset += image.GetWidth();
            }
        }
        else
        {
            ReadRegion(target as long[], left, top, width, height, ref result);
        }

        // A non-null result from ReadBlock or ReadRegion is returned at once, skipping every
        // processing step.
        if (result != null)
        {
            return result;
        }

        // An IArrayFilter works on the long array directly. Otherwise an int target gets the color
        // map and the plain step, while a long target has the step wrapped in IntToLongConverter.
        // The end point lies one past the last column and row.
        IArrayFilter filter = step as IArrayFilter;
        if (filter != null)
        {
            filter.Apply(rect, target as long[], new PackedPoint(left, top), new PackedPoint(left + width, top + height));
        }
        else
        {
            if (image.ColorMap != null && target is int[])
            {
                ChannelTransform<long>.ApplyColorMap(target as int[], image.ColorMap);
            }

            if (target is long[])
            {
                IntToLongConverter converter = new IntToLongConverter(step);
                converter.Apply(rect, target as long[], new PackedPoint(left, top), new PackedPoint(left + width, top + height));
            }
            else
            {
                step.Process(rect, target as int[], new PackedPoint(left, top), new PackedPoint(left + width, top + height));
            }
        }

        return result;
    }
}
