/// <summary>
/// Render settings whose constructor sets a white background, with an added X and Y offset that
/// stays 0 until set. WriteImage copies caller options into one of these before rasterizing.
/// </summary>
internal sealed class RenderSettings11 : RenderSettings2
{
    private float offsetX;
    private float offsetY;

    public RenderSettings11()
    {
        this.SetBackground(ZenviNor.Color.White);
    }

    public float GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(float value)
    {
        this.offsetX = value;
    }

    public float GetOffsetY()
    {
        return this.offsetY;
    }

    public void SetOffsetY(float value)
    {
        this.offsetY = value;
    }
}
