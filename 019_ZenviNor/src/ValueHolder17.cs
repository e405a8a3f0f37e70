/// <summary>
/// Pairs an int index with a RenderContext3 through plain getters and setters, adding no checks of
/// its own.
/// </summary>
internal sealed class ValueHolder17 : FontTableBase
{
    private int index;

    private RenderContext3 value;

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int index)
    {
        this.index = index;
    }

    public RenderContext3 GetValue()
    {
        return value;
    }

    public void SetValue(RenderContext3 value)
    {
        this.value = value;
    }
}
