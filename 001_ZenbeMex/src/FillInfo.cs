/// <summary>
/// Holds a fill style and a container node; GetFill creates and keeps a DefaultFillFormat whenever
/// no fill is stored, even after SetFill(null), while GetContainer returns null until SetContainer
/// is called.
/// </summary>
internal sealed class FillInfo
{
    private FillStyle3 _fill;

    private ContainerNode _container;

    public FillInfo()
    {
    }

    internal FillStyle3 GetFill()
    {
        if (this._fill == null)
        {
            this._fill = new DefaultFillFormat();
        }
        return this._fill;
    }

    internal void SetFill(FillStyle3 value)
    {
        this._fill = value;
    }

    internal ContainerNode GetContainer()
    {
        return this._container;
    }

    internal void SetContainer(ContainerNode value)
    {
        this._container = value;
    }
}
