using SelneNo;
#if NET10_0_OR_GREATER
#nullable enable
#endif

[Tag]
internal sealed class InnerShadowEffect : IShapeStyle, ILayerProperties
{
    private readonly ShadowEffect _innerShadowEffect;

    /// <param name="effect"></param>
    /// <exception cref="ResourceException2"></exception>
    internal InnerShadowEffect(EffectDescriptor effect)
    {
        if (effect.Type != LayerEffectType.InnerShadow)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312977563));
        }

        _innerShadowEffect = (ShadowEffect) effect;
    }

    public Color GetBackground()
    {
        return _innerShadowEffect.Color;
    }

    public void SetBackground(Color value)
    {
        _innerShadowEffect.Color = value;
    }

    public BlendModeKind BlendMode
    {
        get { return _innerShadowEffect.BlendMode; }
        set { _innerShadowEffect.BlendMode = value; }
    }

    public bool IsVisible
    {
        get { return _innerShadowEffect.EffectEnabled; }
        set { _innerShadowEffect.EffectEnabled = value; }
    }

    public byte Opacity
    {
        get { return _innerShadowEffect.Opacity; }
        set { _innerShadowEffect.Opacity = value; }
    }

    public int GetLeft()
    {
        return _innerShadowEffect.Angle;
    }

    public void SetLeft(int value)
    {
        _innerShadowEffect.Angle = value;
    }

    public bool GetUseGlobalLight()
    {
        return _innerShadowEffect.UseGlobalLight;
    }

    public void SetVisible(bool value)
    {
        _innerShadowEffect.UseGlobalLight = value;
    }

    public int GetDistance()
    {
        return _innerShadowEffect.Distance;
    }

    public void SetDistance(int value)
    {
        _innerShadowEffect.Distance = value;
    }

    public int GetSpread()
    {
        return _innerShadowEffect.Spread;
    }

    public void SetRight(int value)
    {
        _innerShadowEffect.Spread = value;
    }

    public int GetBottom()
    {
        return _innerShadowEffect.Size;
    }

    public void SetBottom(int value)
    {
        _innerShadowEffect.Size = value;
    }

    public int GetOpacity()
    {
        return _innerShadowEffect.Noise;
    }

    public void SetOpacity(int value)
    {
        _innerShadowEffect.Noise = value;
    }

}
