/*
 * Exposes an ItemHelper row through ResourceAccessorBase, turning its members into bounds, cell
 * values, timestamps and a format; GetStyle returns the same AlertData as GetFormat.
 */
using System;

internal sealed class RowDataAdapter : ResourceAccessorBase
{
    internal readonly ItemHelper rowSource;

    public RowDataAdapter(ItemHelper rowSource)
    {
        this.rowSource = rowSource;
    }

    public DateRange GetBounds()
    {
        return new DateRange(rowSource.bxhk());
    }

    public object GetCellValue()
    {
        CellInfo info = rowSource.bxhl();
        // pea() chooses the result: 0 gives null, 1 wraps peb() in a TimestampValue, and every
        // other value gives an EmptyCellValue.
        if (info.pea() == 0)
        {
            return null;
        }
        if (info.pea() == 1)
        {
            return new TimestampValue(EffectGroup.Wrap(info.peb()));
        }
        return new EmptyCellValue();
    }

    public DateTime GetDateTime()
    {
        return rowSource.bxhm().rzr();
    }

    public TimestampHolder GetOptionalDateTime()
    {
        if (rowSource.bxhn() != null)
        {
            return new TimestampHolder(rowSource.bxhn().rzr());
        }
        return null;
    }

    public AlertData GetFormat()
    {
        return rowSource.bxho();
    }

    protected override AlertData GetStyle()
    {
        return GetFormat();
    }
}
