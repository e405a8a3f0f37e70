/// <summary>
/// Base resampler that can carry ImageResizeSettings. ApplyFilterToRows uses them to run a legacy
/// filter over a block of 64-bit pixels and writes the filtered buffers back into the same array.
/// Without settings, or when no filter is created, the input array is returned untouched.
/// </summary>
internal abstract class PartialArgbResizer : ResampleFilter
{
    private SelneNo.ImageResizeSettings resizeSettings;

    // Constructors
    public PartialArgbResizer(int width, int height, int newWidth, int newHeight, SelneNo.IPartialArgb64PixelLoader loader, MemoryTracker tracker) : base(width, height, newWidth, newHeight, loader, tracker) { }

    // Methods
    public SelneNo.ImageResizeSettings GetResizeSettings()
    {
        return resizeSettings;
    }

    public void SetResizeSettings(SelneNo.ImageResizeSettings settings)
    {
        resizeSettings = settings;
    }

    protected long[] ApplyFilterToRows(SelneNo.Rectangle rectangle, long[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        if (GetResizeSettings() == null) return pixels;
        CachedRowFilter filter = (CachedRowFilter)ImageFilter.CreateLegacyFilter(GetResizeSettings().FilterType);
        if (filter == null) return pixels;
        try
        {
            filter.SetBounds(rectangle);
            System.Collections.Generic.IEnumerable<BoundedBuffer2> buffers = filter.ReadRegion(rectangle, pixels);
            // If ReadRegion yields nothing, every row the filter holds is copied instead.
            if (buffers == null) buffers = filter.GetAllRows();
            foreach (BoundedBuffer2 buffer in buffers)
            {
                SelneNo.Rectangle bounds = buffer.GetBounds();
                // Buffers spanning the full width are copied in one block: with a buffer top of
                // 12, a rectangle top of 10 and width 100, copying starts at index 200.
                if (bounds.Left == rectangle.Left && buffer.GetBounds().Width == rectangle.Width)
                {
                    System.Array.Copy(buffer.GetValues(), 0, pixels, (buffer.GetBounds().Top - rectangle.Top) * rectangle.Width, buffer.GetBounds().Width * buffer.GetBounds().Height);
                    continue;
                }

                // Narrower buffers are copied row by row, offset by the distance between the
                // buffer's left edge and the rectangle's left edge.
                for (int row = 0; row < buffer.GetBounds().Height; row++)
                {
                    System.Array.Copy(buffer.GetValues(), row * buffer.GetBounds().Width, pixels, ((row + buffer.GetBounds().Top - rectangle.Top) * rectangle.Width) + buffer.GetBounds().Left - rectangle.Left, buffer.GetBounds().Width);
                }
            }
        }
        finally
        {
            // Runs even if reading or copying throws, so the filter is always released.
            filter.Dispose();
        }
        return pixels;
    }
}
