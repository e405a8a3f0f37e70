/*
 * Applies PNG row filtering before handing rows to an inner IRenderOptions2. WriteRows filters the
 * source one row at a time and passes each row on as a one-row rectangle. It checks the ambient
 * toggle between rows so the work can be interrupted. FilterRow chooses the filter from the
 * configured type; Adaptive tries all five filters and keeps the one with the smallest byte sum.
 * Each row is width bytes taken from source at offset width * row, preceded by a filter-type byte.
 */
using System;

using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Png;

internal sealed partial class PngRowFilterWriter : IRenderOptions2
{
    private readonly IRenderOptions2 inner;

    private readonly int height;

    private readonly int stride;

    private readonly PngFilterType filter;

    private readonly int width;

    public PngRowFilterWriter(IRenderOptions2 innerCodec, int bmpWidth, int bmpHeight, int bmpStride, PngFilterType filter)
    {
        inner = innerCodec;
        width = bmpWidth;
        height = bmpHeight;
        stride = bmpStride;
        this.filter = filter;
    }

    public IRenderOptions2 GetInner()
    {
        return inner;
    }

    public void WriteRows(ZenviNor.Rectangle sourceRectangle, byte[] source, ZenviNor.Point pointFrom, ZenviNor.Point pointTo)
    {
        IToggleable toggle = AmbientContextHolder.GetCurrent();
        // When the source height differs from the image height, row 0 always uses filter None, and
        // only the later rows use the configured filter.
        if (height != sourceRectangle.Height)
        {
            byte[] array = FilterNone(source, 0);
            inner.WriteRows(new ZenviNor.Rectangle(0, 0, width, 1), array, pointFrom, pointTo);
            for (int i = 1; i < sourceRectangle.Height; i++)
            {
                // If the toggle is set, an OperationInterruptedException is thrown, and rows
                // already passed to inner stay written.
                if (toggle != null && toggle.IsToggled())
                {
                    throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                }

                array = FilterRow(source, i);
                inner.WriteRows(new ZenviNor.Rectangle(0, i, width, 1), array, pointFrom, pointTo);
            }
        }
        else
        {
            for (int j = 0; j < sourceRectangle.Height; j++)
            {
                if (toggle != null && toggle.IsToggled())
                {
                    throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                }

                byte[] source2 = FilterRow(source, j);
                inner.WriteRows(new ZenviNor.Rectangle(0, j, width, 1), source2, pointFrom, pointTo);
            }
        }
    }

    internal byte[] FilterRow(byte[] source, int sourceOffset)
    {
        switch (filter)
        {
            case PngFilterType.None:
                return FilterNone(source, sourceOffset);
            case PngFilterType.Sub:
                return FilterSub(source, sourceOffset);
            case PngFilterType.Up:
                return FilterUp(source, sourceOffset);
            case PngFilterType.Avg:
                return FilterAvg(source, sourceOffset);
            case PngFilterType.Paeth:
                return FilterPaeth(source, sourceOffset);
            case PngFilterType.Adaptive:
                return FilterAdaptive(source, sourceOffset);
            default:
                // Any filter value not listed throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    private byte[] FilterAdaptive(byte[] source, int bytesSourceOffset)
    {
        byte[][] array = new byte[5][];
        array[0] = FilterNone(source, bytesSourceOffset);
        array[1] = FilterSub(source, bytesSourceOffset);
        array[2] = FilterUp(source, bytesSourceOffset);
        array[3] = FilterAvg(source, bytesSourceOffset);
        array[4] = FilterPaeth(source, bytesSourceOffset);
        int i = 0;
        int num = 0;
        int best = 0;
        int j;
        // Sums start at index 1 to skip the filter-type byte, and each byte counts as 0 to 255.
        // The strict < keeps the earlier filter on a tie, so None wins an equal sum.
        for (j = 1; j < array[0].Length; j++)
        {
            num += array[0][j];
        }

        for (i = 1; i < array.Length; i++)
        {
            int num2 = 0;
            for (j = 1; j < array[i].Length; j++)
            {
                num2 += array[i][j];
            }

            if (num2 < num)
            {
                num = num2;
                best = i;
            }
        }

        return array[best];
    }

    private byte[] FilterNone(byte[] source, int bytesSourceOffset)
    {
        int num = width;
        // One extra byte holds the filter type; e.g. with width 4, row 2 copies source[8..11] into
        // array[1..4].
        byte[] array = new byte[num + 1];
        Array.Copy(source, num * bytesSourceOffset, array, 1, num);
        array[0] = 0;
        return array;
    }
}
