internal sealed class ModeHolder2
{
    private LayerMode mode;

    public ModeHolder2()
    {
        // New holders start in single smart-object mode.
        this.mode = LayerMode.SingleSmartObject;
    }

    public LayerMode GetMode()
    {
        LayerMode localVar00 = this.mode;
        return localVar00;
    }

    public void SetMode(LayerMode localVar00)
    {
        this.mode = localVar00;
    }
}
