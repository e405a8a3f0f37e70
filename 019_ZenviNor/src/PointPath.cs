/*
 * Path shape whose closed and filled states are flag bits 14 and 11 of the base shape, with its
 * mode kept by the base. The point array is stored and returned as the same reference, so a
 * caller's edits to it change the path.
 */
using ZenviNor;

internal sealed class PointPath : ShapeBase3
{
    private PointF[] _points;

    public bool IsClosed()
    {
        return GetFlag(14);
    }

    public void SetClosed(bool value)
    {
        SetFlag(14, value);
    }

    public bool IsFilled()
    {
        return GetFlag(11);
    }

    public void SetFilled(bool value)
    {
        SetFlag(11, value);
    }

    public byte GetMode()
    {
        return GetModeValue();
    }

    public void SetMode(byte value)
    {
        SetModeValue(value);
    }

    public PointF[] GetPoints()
    {
        return _points;
    }

    public void SetPoints(PointF[] value)
    {
        _points = value;
    }
}
