/// <summary>
/// Holds a LayerMode that starts as SingleSmartObject until SetMode replaces it.
/// </summary>
internal sealed class ModeHolder2
{
    private LayerMode mode;

    public ModeHolder2()
    {
        this.mode = LayerMode.SingleSmartObject;
    }

    public LayerMode GetMode()
    {
        return this.mode;
    }

    public void SetMode(LayerMode localVar00)
    {
        this.mode = localVar00;
    }
}
