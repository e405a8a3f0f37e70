/*
 * Turns a block of pixel data into one-row calls on a wrapped IPartialRawDataLoader. The bytes for
 * each row come from haf or hac and are passed on with a rectangle one row high that spans the
 * full stored width. Rows are handled strictly in order. The interrupt monitor is checked before
 * every row in one branch, and before every row after the first in the other.
 */
using System.Diagnostics;
using Aspose.PSD;
using Aspose.PSD.Multithreading;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Png;

internal sealed partial class FilteredRowLoader : IPartialRawDataLoader
{
    private readonly IPartialRawDataLoader dataLoader;
    private readonly int width;
    private readonly int bpp;
    private readonly PngFilterType filterType;
    private readonly int height;

    public FilteredRowLoader(IPartialRawDataLoader dataLoader, int width, int bpp, int height, PngFilterType filterType)
    {
        this.dataLoader = dataLoader;
        this.width = width;
        this.height = height;
        this.bpp = bpp;
        this.filterType = filterType;
    }

    /// <summary>
    /// Row rectangles start at x 0, with y equal to the row's index within this block, not the
    /// incoming rectangle's position. The start and size arguments pass through unchanged.
    /// </summary>
    public void Process(Rectangle rectangle, byte[] databytes, Point start, Point size)
    {
        // Read here, on the thread that runs Process, because the instance is thread-local.
        InterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance; // For when called in separate thread.
        if (this.height != rectangle.Height)
        {
            byte[] scanLineBytes = this.haf(databytes, 0);
            this.dataLoader.Process(new Rectangle(0, 0, this.width, 1), scanLineBytes, start, size);
            for (int i = 1; i < rectangle.Height; i++)
            {
                if ((monitor != null) && monitor.IsInterrupted)
                {
                    throw new OperationInterruptedException(StringTable.szd(1625559686));
                }
                scanLineBytes = this.hac(databytes, i);
                this.dataLoader.Process(new Rectangle(0, i, this.width, 1), scanLineBytes, start, size);
            }
        }
        else
        {
            for (int i = 0; i < rectangle.Height; i++)
            {
                if ((monitor != null) && monitor.IsInterrupted)
                {
                    throw new OperationInterruptedException(StringTable.szd(1625559686));
                }
                byte[] scanLineBytes = this.hac(databytes, i);
                this.dataLoader.Process(new Rectangle(0, i, this.width, 1), scanLineBytes, start, size);
            }
        }
    }
}
