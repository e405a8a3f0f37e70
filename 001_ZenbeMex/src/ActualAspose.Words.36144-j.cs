/// <summary>
/// Threshold effect driven by one Measurement: Render hands the amount's weight, less 0.01, to the
/// block, and Convert turns each color pure white or pure black depending on whether its red
/// channel reaches 255 times that weight.
/// </summary>
internal sealed class ThresholdEffect : ShapeApplierBase
{
    private readonly Measurement m_amount;

    public ThresholdEffect(Measurement amount, IThemeResolver resolver)
        : base(resolver)
    {
        m_amount = amount;
    }

    public override void Render(BlockNode block, ImageFormat3 format, IParagraphLayout layout)
    {
        ((IBorderPainter)NodeFactory.Create(new KindMarkerElement(), bene)).Render(block, format, layout);
        // The weight is lowered by 0.01 before it is passed on, so a weight of 0.5 is sent as
        // 0.49.
        block.dzqj().ecco((float)m_amount.Weight() - 0.01f);
    }

    public override ColorValue2 Convert(ColorValue2 color, IParagraphLayout layout)
    {
        ColorValue2 c = Combiner.crcc(color, ImageFilters.djce());
        // The cut-off is on the 0–255 scale, so a weight of 0.5 gives efpq(127.5).
        int value = MathUtil.efpq(255d * m_amount.Weight());
        // Red values at or above the cut-off give white and lower ones give black; the first
        // component of the result is copied from c.dicf().
        if (c.GetRed() >= value)
            return new ColorValue2(c.dicf(), 255, 255, 255);
        else
            return new ColorValue2(c.dicf(), 0, 0, 0);
    }

    public override DefaultPropertyValue GetDefaultValue()
    {
        return DefaultPropertyValue.Threshold;
    }
}
