/// <summary>
/// Stores a rectangle, passed to the base constructor, together with separate horizontal and
/// vertical scale factors. The factors can be changed later and are kept exactly as given, with no
/// range check.
/// </summary>
[System.Serializable]
internal class ScaledRectangle : UnimplementedNodeList
{
    private float scaleX;
    private float scaleY;

    public ScaledRectangle(ZenviNor.RectangleF bounds, float scaleX, float scaleY) : base(bounds)
    {
        this.scaleX = scaleX;
        this.scaleY = scaleY;
    }

    public float GetScaleX()
    {
        return scaleX;
    }

    public void SetScaleX(float value)
    {
        scaleX = value;
    }

    public float GetScaleY()
    {
        return scaleY;
    }

    public void SetScaleY(float value)
    {
        scaleY = value;
    }
}
