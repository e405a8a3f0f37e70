/// <summary>
/// Stores an index, a name, eight float adjustment channels (alpha, red, green, blue, hue,
/// saturation, brightness, contrast) and a visibility flag. The float constructor keeps the
/// channels as given, while the int constructor first passes each channel through
/// LayoutMath.ApplyTwentyFourPercent. Index and name have no setters, so they stay fixed after
/// construction; every other value can be replaced. WithFactor and CloneStyle both build a new
/// record through the float constructor, so the int conversion is never applied a second time to
/// values that are already converted, and the copy carries the same visibility flag.
/// </summary>
internal sealed class CadStyleRecord : IColorAdjustment
{
        private int _index;
        private string _name;
        private float _alpha;
        private float _red;
        private float _green;
        private float _blue;
        private float _hue;
        private float _saturation;
        private float _brightness;
        private float _contrast;
        private bool _visible;

    public CadStyleRecord(int index, string name, float alpha, float red, float green, float blue, float hue, float saturation, float brightness, float contrast, bool visible)
    {
        _index = index;
        _name = name;
        _alpha = alpha;
        _red = red;
        _green = green;
        _blue = blue;
        _hue = hue;
        _saturation = saturation;
        _brightness = brightness;
        _contrast = contrast;
        _visible = visible;
    }

    public CadStyleRecord(int index, string name, int alpha, int red, int green, int blue, int hue, int saturation, int brightness, int contrast, bool visible)
    {
        _index = index;
        _name = name;
        _alpha = LayoutMath.ApplyTwentyFourPercent(alpha);
        _red = LayoutMath.ApplyTwentyFourPercent(red);
        _green = LayoutMath.ApplyTwentyFourPercent(green);
        _blue = LayoutMath.ApplyTwentyFourPercent(blue);
        _hue = LayoutMath.ApplyTwentyFourPercent(hue);
        _saturation = LayoutMath.ApplyTwentyFourPercent(saturation);
        _brightness = LayoutMath.ApplyTwentyFourPercent(brightness);
        _contrast = LayoutMath.ApplyTwentyFourPercent(contrast);
        _visible = visible;
    }

    public int GetIndex()
    {
        return _index;
    }

    public string GetName()
    {
        return _name;
    }

    public float GetAlpha()
    {
        return _alpha;
    }

    public void SetAlpha(float alpha)
    {
        this._alpha = alpha;
    }

    public float GetRed()
    {
        return _red;
    }

    public void SetRed(float red)
    {
        this._red = red;
    }

    public float GetGreen()
    {
        return _green;
    }

    public void SetGreen(float green)
    {
        this._green = green;
    }

    public float GetBlue()
    {
        return _blue;
    }

    public void SetBlue(float blue)
    {
        this._blue = blue;
    }

    public float GetHue()
    {
        return _hue;
    }

    public void SetHue(float hue)
    {
        this._hue = hue;
    }

    public float GetSaturation()
    {
        return _saturation;
    }

    public void SetSaturation(float saturation)
    {
        this._saturation = saturation;
    }

    public float GetBrightness()
    {
        return _brightness;
    }

    public void SetBrightness(float brightness)
    {
        this._brightness = brightness;
    }

    public float GetContrast()
    {
        return _contrast;
    }

    public void SetContrast(float contrast)
    {
        this._contrast = contrast;
    }

    public bool IsVisible()
    {
        return _visible;
    }

    public void SetVisible(bool visible)
    {
        this._visible = visible;
    }

    public IColorAdjustment WithFactor(float dimscaleFloat) {
		float f = 1;
		return new CadStyleRecord(_index, _name, _alpha * f, _red * f, _green * f, _blue * f, _hue * f, _saturation * f, _brightness * f, _contrast * f, _visible);
    }

internal object CloneStyle()
{
    return new CadStyleRecord(this._index, this._name, this._alpha, this._red, this._green, this._blue, this._hue, this._saturation, this._brightness, this._contrast, this._visible);
}

}
