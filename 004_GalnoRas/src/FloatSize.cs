/// <summary>
/// A size with float width and height
/// </summary>
internal sealed class FloatSize
{
    // Width value
    private float _width;

    // Height value
    private float _height;
    /// <summary>
    /// Values pass through the setters unchecked, so negative and NaN sizes are stored as given.
    /// </summary>
    internal FloatSize(float width, float height) {
        this.Width(width);
        this.Height(height);
    }
    internal float Width() {
        return this._width;
    }
    internal void Width(float value) {
        this._width = value;
    }
    internal float Height() {
        return this._height;
    }
    internal void Height(float value) {
        this._height = value;
    }
}
