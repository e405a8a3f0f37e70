/*
 * Wraps an ITabCollection as a colour series whose bin transform rescales integer samples. For
 * element kind 3, each cell of the region that dyeh measures is shifted against a range of 2^width
 * and doubled. Kind 4 is measured but not transformed, and any other kind is returned as given.
 * The constructor, which CreateSeries calls, rejects any dyeg other than 1 or 3 before the series
 * can be used. ToString lists dyeg and, for each index below it, the content height and width that
 * dyeh reports.
 */
using System;
using System.Text;

//-----------------------------------------------------------------------------------

internal sealed class BinShiftSeries : ColorSeriesBase
{
    //-----------------------------------------------------------------------------------

    protected internal BinShiftSeries(ITabCollection source, RangeOptions options)
        : base(source, options)
    {
        // The check runs after the base constructor, so it tests the dyeg value left by base
        // construction, and a bad value stops the object from being created.
        ValidateComponentCount();
    }

    //-----------------------------------------------------------------------------------

    public static ITabCollection CreateSeries(ITabCollection source, RangeOptions options)
    {
        return new BinShiftSeries(source, options);
    }

    private void ValidateComponentCount()
    {
        // Only 1 or 3 is accepted; any other value is logged at level 3 and then thrown as a
        // DocumentException.
        if (dyeg != 1 && dyeg != 3)
        {
            string message = StringTable.cgza(1247434779) + dyeg + StringTable.cgza(1247436766);
            Logger2.ensa().boiw(3, message);
            throw new DocumentException(message);
        }
    }

    public override DataVector TransformBinsInternal(DataVector data, int index)
    {
        int value, i;
        IntGrid grid;
        double range;

        int kind = data.ElementKind();
        // The range is 2 raised to the outer width that dyeh reports for this index, so a width of
        // 8 gives 256.
        range = Math.Pow(2, ((IIndexCollection) dyeh).ItemOuterWidth(index));

        // With a width of 8 the offset is 96; the (int) casts below truncate it, as they do
        // range/2.
        double offset = range * 3 / 8;

        // The steps below reduce to 2*value + range/2 - 2*offset after truncation. For range 256,
        // 0 becomes -64 and 100 becomes 136. A cast to IntGrid fails if the measured region is
        // some other type.
        if (kind == 3)
        {
            grid = (IntGrid) dyeh.MeasureRegion(data, index);

            for (i = 0; i < grid.Cells.Length; i++)
            {
                value = grid.Cells[i];
                value += (int) (range / 2);
                value -= (int) offset;
                value *= 2;
                value -= (int) (range / 2);
                grid.Cells[i] = value;
            }

            data = grid;
        }
        else if (kind == 4)
        {
            // Kind 4 is logged at level 2 and only measured, with no shift applied.
            Logger2.ensa().boiw(2, StringTable.cgza(1247436743));
            data = (RawSeries) dyeh.MeasureRegion(data, index);
        }

        return data;
    }

    public override DataVector TransformBins(DataVector data, int index)
    {
        // Both entry points share a single implementation.
        return TransformBinsInternal(data, index);
    }

    public override string ToString()
    {
        StringBuilder header = new StringBuilder(StringTable.cgza(1247434891));
        header.Append(Convert.ToString(dyeg));

        StringBuilder components = new StringBuilder();
        // One block is appended per index from 0 up to dyeg - 1, so the text holds one or three
        // blocks after validation.
        for (int i = 0; i < dyeg; i++)
        {
            components.Append(StringTable.cgza(1247106617));
            components.Append(StringTable.cgza(1247436701));
            components.Append(Convert.ToString(i));
            components.Append(StringTable.cgza(1247436684));
            components.Append(((IIndexCollection) dyeh).ItemContentHeight(i));
            components.Append(StringTable.cgza(1247083913));
            components.Append(((IIndexCollection) dyeh).ItemContentWidth(i));
            components.Append(')');
            // dydr closes each block and also follows the header, so it separates every part of
            // the text.
            components.Append(dydr);
        }

        StringBuilder result = new StringBuilder(StringTable.cgza(1247436650));
        result.Append(header);
        result.Append(dydr);
        result.Append(components);
        result.Append(StringTable.cgza(1247106617));
        return result.Append(']').ToString();
    }
}

//-----------------------------------------------------------------------------------
