/// <summary>
/// Plain holder of an integer index, a Brush2 kept as the layer and a StreamBundle kept as the
/// style, each with a getter and setter and no checks or derived values.
/// </summary>
internal sealed class LayerRecord2 : FontTableBase
{
    private int index;
    private Brush2 layer;
    private StreamBundle style;

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }

    public Brush2 GetLayer()
    {
        return this.layer;
    }

    public void SetLayer(Brush2 value)
    {
        this.layer = value;
    }

    public StreamBundle GetStyle()
    {
        return this.style;
    }

    public void SetStyle(StreamBundle value)
    {
        this.style = value;
    }
}
