/*
 * Turns raw image rows into PNG-filtered rows and passes each one to an inner loader as a one-row
 * rectangle. Every output row is one filter-type byte followed by rowLength bytes. Rows are
 * checked for interruption through the thread's InterruptMonitor. FilterRow picks the filter from
 * filterType, and the adaptive case tries all five filters.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Png;
using Aspose.PSD.Multithreading;

internal sealed partial class PngFilteringLoader : IPartialRawDataLoader
{

    public PngFilteringLoader(IPartialRawDataLoader loader, int rowLength, int totalHeight, int pixelSize, PngFilterType filterType)
    {
        this.innerLoader = loader;
        this.rowLength = rowLength;
        this.totalHeight = totalHeight;
        this.pixelSize = pixelSize;
        this.filterType = filterType;
    }

    public IPartialRawDataLoader GetInnerLoader()
    {
        return this.innerLoader;
    }

    public void Process(Rectangle rectangle, byte[] data, Point start, Point end)
    {
        // Read once per call; when it is null, interruption is never checked.
        InterruptMonitor threadLocalInstance = InterruptMonitor.ThreadLocalInstance;
        // When the rectangle height differs from the total height, row 0 is sent unfiltered and
        // without an interrupt check, and the remaining rows use the configured filter.
        if (this.totalHeight != rectangle.Height)
        {
            byte[] array = this.FilterNone(data, 0);
            // Rectangles start at y 0 and use the row index within this call, not rectangle.Y.
            this.innerLoader.Process(new Rectangle(0, 0, this.rowLength, 1), array, start, end);
            for (int i = 1; i < rectangle.Height; i++)
            {
                if (threadLocalInstance != null && threadLocalInstance.IsInterrupted)
                {
                    throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
                }

                array = this.FilterRow(data, i);
                this.innerLoader.Process(new Rectangle(0, i, this.rowLength, 1), array, start, end);
            }
            return;
        }

        for (int j = 0; j < rectangle.Height; j++)
        {
            if (threadLocalInstance != null && threadLocalInstance.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
            }

            byte[] array2 = this.FilterRow(data, j);
            this.innerLoader.Process(new Rectangle(0, j, this.rowLength, 1), array2, start, end);
        }
    }

    public void Process(Rectangle rectangle, byte[] data, Point start, Point end, LoadOptions loadOptions)
    {
        // The load options are ignored.
        this.Process(rectangle, data, start, end);
    }

    internal byte[] FilterRow(byte[] data, int row)
    {
        switch (this.filterType)
        {
        case PngFilterType.None:
            return this.FilterNone(data, row);
        case PngFilterType.Sub:
            return this.FilterSub(data, row);
        case PngFilterType.Up:
            return this.FilterUp(data, row);
        case PngFilterType.Avg:
            return this.FilterAverage(data, row);
        case PngFilterType.Paeth:
            return this.FilterPaeth(data, row);
        case PngFilterType.Adaptive:
            return this.FilterAdaptive(data, row);
        default:
            // Values outside the six handled filter types throw.
            throw new ArgumentOutOfRangeException();
        }
    }

    private byte[] FilterAdaptive(byte[] data, int row)
    {
        byte[][] array = new byte[5][];
        array[0] = this.FilterNone(data, row);
        array[1] = this.FilterSub(data, row);
        array[2] = this.FilterUp(data, row);
        array[3] = this.FilterAverage(data, row);
        array[4] = this.FilterPaeth(data, row);
        int num = 0;
        int num2 = 0;
        // Sums start at 1 to skip the type byte and add each byte as 0 to 255. The strict
        // comparison keeps the earlier filter on ties, so None wins ties, and sums of None 900,
        // Sub 400 and Up 400 pick Sub.
        for (int i = 1; i < array[0].Length; i++)
        {
            num2 += (int)array[0][i];
        }

        for (int j = 1; j < 5; j++)
        {
            int num3 = 0;
            for (int k = 1; k < array[j].Length; k++)
            {
                num3 += (int)array[j][k];
            }

            if (num3 < num2)
            {
                num2 = num3;
                num = j;
            }
        }

        return array[num];
    }

    private byte[] FilterNone(byte[] data, int row)
    {
        int num = this.rowLength;
        // Row r starts at rowLength * r: with rowLength 6, row 2 copies bytes 12 to 17 after the
        // type byte 0.
        byte[] array = new byte[num + 1];
        Array.Copy(data, num * row, array, 1, num);
        array[0] = 0;
        return array;
    }

    private readonly IPartialRawDataLoader innerLoader;

    private readonly int totalHeight;

    private readonly int pixelSize;

    private readonly PngFilterType filterType;

    private readonly int rowLength;
}
