/// <summary>
/// Pairs an ArgbColor with a float scale; code in the same assembly can reset the color, but the
/// scale is fixed once constructed.
/// </summary>
[Label]
internal sealed class LayerScale
{
    private ArgbColor layer;
    private float scale;

    public LayerScale(ArgbColor layer, float scale)
    {
        this.SetLayer(layer);
        this.SetScale(scale);
    }

    public ArgbColor GetLayer()
    {
        return this.layer;
    }

    internal void SetLayer(ArgbColor value)
    {
        this.layer = value;
    }

    public float GetScale()
    {
        return this.scale;
    }

    private void SetScale(float value)
    {
        this.scale = value;
    }
}
