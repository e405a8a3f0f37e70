internal sealed class FixedOutputSource : OutputProvider
{
    readonly Brush m_brush;

    public FixedOutputSource(ColorValue color)
    {
        // One brush is made here, and the same instance is returned for every request.
        m_brush = new SolidBrush(color);
    }

    public override Brush GetOutput(OutputRequest request)
    {
        return m_brush;
    }
}
