/*
 * Wraps an effect descriptor, accepting only one whose Type is 0, and exposes its drop-shadow
 * fields through interface getters and setters whose names often differ from the fields they
 * reach. Background maps to Color, left to Angle, visible to UseGlobalLight, top to Distance,
 * right to Spread, bottom to Size and the int opacity to Noise. Every accessor goes straight to
 * the wrapped effect, and the adapter keeps no state of its own.
 */
using System;

[Tag]
internal sealed class LayerEffectAdapter : IShapeStyle, ILayerProperties
{
    /// <summary>
    /// Sole state; every member reads or writes this object.
    /// </summary>
    private readonly DropShadowEffect2 effect;

    internal LayerEffectAdapter(EffectDescriptor descriptor)
    {
        // Any Type other than 0 throws before the field is assigned. The cast goes through object,
        // so an instance that is not a DropShadowEffect2 would fail with InvalidCastException.
        if (descriptor.Type != 0)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312977563));
        }
        effect = (DropShadowEffect2)(object)descriptor;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public SelneNo.Color GetBackground()
    {
        return effect.Color;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetBackground(SelneNo.Color color)
    {
        effect.Color = color;
    }

    public BlendModeKind BlendMode
    {
        get
        {
            return effect.BlendMode;
        }
        set
        {
            effect.BlendMode = value;
        }
    }

    public bool IsVisible
    {
        get
        {
            return effect.EffectEnabled;
        }
        set
        {
            effect.EffectEnabled = value;
        }
    }

    public byte Opacity
    {
        get
        {
            return effect.Opacity;
        }
        set
        {
            effect.Opacity = value;
        }
    }

    /// <summary>
    /// Left is the shadow Angle, not a position.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public int GetLeft()
    {
        return effect.Angle;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetLeft(int value)
    {
        effect.Angle = value;
    }

    /// <summary>
    /// This pair reaches UseGlobalLight; IsVisible above is the one bound to EffectEnabled.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool GetVisible()
    {
        return effect.UseGlobalLight;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetVisible(bool value)
    {
        effect.UseGlobalLight = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetTop()
    {
        return effect.Distance;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetTop(int value)
    {
        effect.Distance = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetRight()
    {
        return effect.Spread;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetRight(int value)
    {
        effect.Spread = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetBottom()
    {
        return effect.Size;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetBottom(int value)
    {
        effect.Size = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetOpacity()
    {
        return effect.Noise;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOpacity(int value)
    {
        // Noise must be in 0..100 inclusive: 100 is stored, while -1 or 101 throws and leaves
        // Noise unchanged.
        if (value < 0 || value > 100)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312977494));
        }
        effect.Noise = value;
    }

    public bool GetKnocksOut()
    {
        return effect.KnocksOut;
    }

    public void SetKnocksOut(bool value)
    {
        effect.KnocksOut = value;
    }
}
