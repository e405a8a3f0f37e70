/*
 * Counter subclass that holds a single Point, read and replaced through plain accessors.
 */
using ZenviNor;

internal sealed class PositionHolder : CounterBase
{
    private Point _position;

    public Point GetPosition() => _position;

    public void SetPosition(Point value)
    {
        _position = value;
    }
}
