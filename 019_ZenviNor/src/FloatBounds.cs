/// <summary>
/// Holds four floats given as left, top, right and bottom, and exposes them as X, Y, Width and
/// Height. Each accessor reads or writes one field directly, with no arithmetic between them.
/// </summary>
internal sealed class FloatBounds : CloneableBase
{
    private float left;

    private float top;

    private float right;

    private float bottom;

    public FloatBounds(float l, float t, float r, float b)
    {
        this.left = l;
        this.top = t;
        this.right = r;
        this.bottom = b;
    }

    public override object Clone()
    {
        FloatBounds newBounds = new FloatBounds(this.left, this.top, this.right, this.bottom);
        // ThisParentEntity must be set before cloning, because it is cloned and cast to
        // DrawingState2.
        newBounds.ThisParentEntity = (DrawingState2)ThisParentEntity.Clone();
        return newBounds;
    }

    public float GetX()
    {
        return this.left;
    }

    public void SetX(float value)
    {
        this.left = value;
    }

    public float GetY()
    {
        return this.top;
    }

    public void SetY(float value)
    {
        this.top = value;
    }

    /// <summary>
    /// Returns the stored right value as given, not right minus left.
    /// </summary>
    public float GetWidth()
    {
        return this.right;
    }

    public void SetWidth(float value)
    {
        this.right = value;
    }

    public float GetHeight()
    {
        return this.bottom;
    }

    public void SetHeight(float value)
    {
        this.bottom = value;
    }
}
