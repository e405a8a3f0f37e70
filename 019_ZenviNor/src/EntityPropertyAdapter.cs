/*
 * Exposes a drop-shadow effect through stroke-style and color interfaces, with every getter and
 * setter forwarding to one member of the wrapped effect. The constructor accepts a drawing state
 * only when its settings convert to 0 and then casts it to DropShadowEffect, so the adapter and
 * the state are one object and changes made through either are seen by both.
 */
using ZenviNor;

[StringValue]
internal sealed class EntityPropertyAdapter : IStrokeStyle, ColorWrapperBase
{
    private readonly DropShadowEffect effect;

    internal EntityPropertyAdapter(IDrawingState state)
    {
        if ((int)state.GetSettings() != 0)
        {
            throw new FormatException(ResourceStrings2.GetString(-923668349));
        }
        // A state whose settings are 0 but that is not a DropShadowEffect fails here with
        // InvalidCastException.
        this.effect = (DropShadowEffect)state;
    }

    public Color GetColor()
    {
        return this.effect.GetShadowColor();
    }

    public void SetColor(Color color)
    {
        this.effect.SetShadowColor(color);
    }

    public ArgbColor4 Layer
    {
        get
        {
            return this.effect.GetLayout();
        }
        set
        {
            this.effect.SetLayout(value);
        }
    }

    public bool Locked
    {
        get
        {
            return this.effect.GetIsDirty();
        }
        set
        {
            this.effect.SetIsDirty(value);
        }
    }

    /// <summary>
    /// The byte Transparency property and the int GetTransparency/SetTransparency pair are separate
    /// values: the property maps to the effect's flags, the methods to its noise amount.
    /// </summary>
    public byte Transparency
    {
        get
        {
            return this.effect.GetFlags();
        }
        set
        {
            this.effect.SetFlags(value);
        }
    }

    public int GetWidth()
    {
        return this.effect.GetAngle();
    }

    public void SetWidth(int width)
    {
        this.effect.SetAngle(width);
    }

    public bool GetIsVisible()
    {
        return this.effect.UseGlobalLight();
    }

    public void SetIsVisible(bool isVisible)
    {
        this.effect.SetUseGlobalLight(isVisible);
    }

    public int GetLineType()
    {
        return this.effect.GetDistance();
    }

    public void SetLineType(int lineType)
    {
        this.effect.SetDistance(lineType);
    }

    public int GetWeight()
    {
        return this.effect.GetChoke();
    }

    public void SetWeight(int weight)
    {
        this.effect.SetChoke(weight);
    }

    public int GetLayerIndex()
    {
        return this.effect.GetSize();
    }

    public void SetLayerIndex(int layerIndex)
    {
        this.effect.SetSize(layerIndex);
    }

    public int GetTransparency()
    {
        return this.effect.GetNoiseAmount();
    }

    public void SetTransparency(int transparency)
    {
        // Only 0 through 100 inclusive are stored; any other value throws FormatException before
        // the effect is touched.
        if (transparency < 0)
        {
            throw new FormatException(ResourceStrings2.GetString(-923668416));
        }
        if (transparency <= 100)
        {
            this.effect.SetNoiseAmount(transparency);
            return;
        }
        throw new FormatException(ResourceStrings2.GetString(-923668416));
    }

    public bool GetVisible()
    {
        return this.effect.IsLayerKnockout();
    }

    public void SetVisible(bool visible)
    {
        this.effect.SetLayerKnockout(visible);
    }
}
