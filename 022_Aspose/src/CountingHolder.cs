/// <summary>
/// Holds an integer position set by SetPosition and returned by Version. The explicit nxw member
/// returns ely.Counter.
/// </summary>
internal sealed class CountingHolder : IPositionSetter
{
    internal CountingHolder()
        : base()
    {
    }

    ely IPositionSetter.nxw()
    {
        return ely.Counter;
    }

    public int Version()
    {
        return this.position;
    }

    public void SetPosition(int value)
    {
        this.position = value;
    }

    private int position;
}
