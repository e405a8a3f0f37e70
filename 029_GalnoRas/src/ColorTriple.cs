/// <summary>
/// Holds an immutable hue, saturation and lightness triple. IsBlack tests all three for exact zero,
/// as in Black, and ReduceLightness returns a new triple in which only lightness is scaled down.
/// </summary>
internal struct ColorTriple
{
    private readonly float _hue;
    private readonly float _saturation;
    private readonly float _lightness;

    internal ColorTriple(float hue, float saturation, float lightness)
    {
        _hue = hue;
        _saturation = saturation;
        _lightness = lightness;
    }

    public static readonly ColorTriple Black = new ColorTriple(0f, 0f, 0f);

    internal float GetHue()
    {
        return _hue;
    }

    internal float GetSaturation()
    {
        return _saturation;
    }

    internal float GetLightness()
    {
        return _lightness;
    }

    internal bool IsBlack()
    {
        return _hue == 0f && _saturation == 0f && _lightness == 0f;
    }

    public ColorTriple ReduceLightness(int percent)
    {
        // Subtracts percent hundredths of the lightness, so 0.8 at 25 gives 0.8 - 0.008 × 25 =
        // 0.6. Nothing is clamped, so a percent above 100 gives a negative lightness.
        float lightness = GetLightness() - GetLightness() / 100f * percent;
        return new ColorTriple(GetHue(), GetSaturation(), lightness);
    }
}
