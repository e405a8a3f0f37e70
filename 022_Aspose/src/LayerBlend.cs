/// <summary>
/// Holds a layer's blend mode, defaulting to RgbColor.Default, and its opacity, each with a getter
/// and setter method pair. No range is enforced on opacity.
/// </summary>
internal sealed class LayerBlend
{
    private float opacity;
    private RgbColor blendMode = RgbColor.Default;
    
    
    
    public LayerBlend(RgbColor blendMode, float opacity)
    {
        this.blendMode = blendMode;
        this.opacity = opacity;
    }

    
    public RgbColor BlendMode()
    {
        return this.blendMode;
    }
    

    public void BlendMode(RgbColor value)
    {
        this.blendMode = value;
    }

    
    public float Opacity()
    {
        return this.opacity;
    }

    public void Opacity(float value)
    {
        this.opacity = value;
    }
}
