/// <summary>
/// Column entry in a contiguous vertical layout, built with `int.MaxValue` as its base limit.
/// `TCfiFg` matches another entry only when it is also a column, has the same `y()` value, and both
/// `QUJiFO()` and `z()` are false on this entry. `TCfiFu` wraps `y()` in a new `YCc`.
/// </summary>
internal sealed class MCc : TCf
{
    public MCc(xCf owner, int position) : base(owner, position, 2147483647)
    {
    }

    internal override UCf TCfiFu()
    {
        return new YCc(y());
    }

    internal override bool TCfiFg(TCf other)
    {
        if (TCfiFx() != other.TCfiFx())
        {
            return false;
        }
        if (QUJiFO())
        {
            return false;
        }
        if (y() != other.y())
        {
            return false;
        }

        return !z();
    }

    internal override kCf TCfiFx()
    {
        return kCf.Col;
    }

    internal override lCf TCfiFk()
    {
        return lCf.ContiguousVert;
    }

    internal override lCf TCfiFS()
    {
        return lCf.MaxValue;
    }

    protected override bool TCfiFw()
    {
        return !QUJiFO();
    }

    protected override int TCfiFr()
    {
        return int.MaxValue;
    }
}
