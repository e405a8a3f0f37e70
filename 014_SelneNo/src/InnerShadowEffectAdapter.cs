/*
 * Wraps an inner shadow effect and exposes its settings through the IColorStyle and
 * IRenderSettings accessors, forwarding each get and set straight to the effect without keeping
 * any copy. The accessor names do not match the effect properties they reach. The color is the
 * highlight color, Enabled is anti-aliasing and Visible is global light use. Width is the angle,
 * and Top, Left, Right and Bottom are distance, spread, size and noise.
 */
using SelneNo;

// Возвращает настройки эффекта внутренней тени
[Label]
internal sealed class InnerShadowEffectAdapter : IColorStyle, IRenderSettings
{
    private readonly InnerShadowEffect innerShadow;

    internal InnerShadowEffectAdapter(IBitmapRenderer effect)
    {
        // The tag is checked before the cast, so an effect of another kind fails with the format
        // exception rather than an InvalidCastException; a null effect fails at the GetTag call.
        if (effect.GetTag() != LayerEffect.InnerShadow)
            throw new PsdFormatException2(StringTable.GetString(1522725406));

        innerShadow = (InnerShadowEffect)effect;
    }

    public Color GetColor()
    {
        return innerShadow.GetHighlightColor();
    }

    public void SetColor(Color value)
    {
        innerShadow.SetHighlightColor(value);
    }

    public BlendMode GetQuality()
    {
        return innerShadow.GetQuality();
    }

    public void SetQuality(BlendMode value)
    {
        innerShadow.SetQuality(value);
    }

    public bool GetEnabled()
    {
        return innerShadow.GetUseAntialias();
    }

    public void SetEnabled(bool value)
    {
        innerShadow.SetUseAntialias(value);
    }

    public byte GetOpacity()
    {
        return innerShadow.GetOpacity();
    }

    public void SetOpacity(byte value)
    {
        innerShadow.SetOpacity(value);
    }

    public int GetWidth()
    {
        return innerShadow.GetAngle();
    }

    public void SetWidth(int value)
    {
        innerShadow.SetAngle(value);
    }

    public bool GetVisible()
    {
        return innerShadow.GetUseGlobalLight();
    }

    public void SetVisible(bool value)
    {
        innerShadow.SetUseGlobalLight(value);
    }

    public int GetTop()
    {
        return innerShadow.GetDistance();
    }

    public void SetTop(int value)
    {
        innerShadow.SetDistance(value);
    }

    public int GetLeft()
    {
        return innerShadow.GetSpread();
    }

    public void SetLeft(int value)
    {
        innerShadow.SetSpread(value);
    }

    public int GetRight()
    {
        return innerShadow.GetSize();
    }

    public void SetRight(int value)
    {
        innerShadow.SetSize(value);
    }

    public int GetBottom()
    {
        return innerShadow.GetNoise();
    }

    public void SetBottom(int value)
    {
        innerShadow.SetNoise(value);
    }
}
