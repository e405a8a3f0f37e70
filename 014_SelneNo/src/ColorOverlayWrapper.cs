[TagAttribute]
internal sealed class ColorOverlayWrapper : ILayerProperties
{
    private ColorOverlayEffect colorOverlay;

    /// <summary>
    /// Checks the reported effect type before casting. A non-overlay effect raises a resource error
    /// instead of an invalid cast.
    /// </summary>
    internal ColorOverlayWrapper(EffectDescriptor effect)
    {
        if (effect.Type != LayerEffectType.ColorOverlay)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312977563));
        }

        // Holds the same effect object, not a copy. Every member below reads and writes that
        // effect directly.
        this.colorOverlay = (ColorOverlayEffect)effect;
    }

    /// <summary>
    /// Gets the overlay color.
    /// </summary>
    public SelneNo.Color GetColor()
    {
        return this.colorOverlay.Color;
    }

    /// <summary>
    /// Sets the overlay color.
    /// </summary>
    public void SetColor(SelneNo.Color value)
    {
        this.colorOverlay.Color = value;
    }

    /// <summary>
    /// Gets or sets the effects blend mode.
    /// </summary>
    public BlendModeKind BlendMode
    {
        get
        {
            return this.colorOverlay.BlendMode;
        }

        set
        {
            this.colorOverlay.BlendMode = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the effect is enabled.
    /// </summary>
    public bool IsVisible
    {
        get
        {
            return this.colorOverlay.EffectEnabled;
        }

        set
        {
            this.colorOverlay.EffectEnabled = value;
        }
    }

    /// <summary>
    /// Gets or sets the opacity.
    /// </summary>
    public byte Opacity
    {
        get
        {
            return this.colorOverlay.Opacity;
        }

        set
        {
            this.colorOverlay.Opacity = value;
        }
    }
}
