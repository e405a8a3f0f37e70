/// <summary>
/// A scale of kind Link that multiplies values by its amount only for layout size 2, and reports
/// that amount as a numeric "link" element.
/// </summary>
internal sealed class ScaleConverter : ScaleBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ScaleConverter"/> class.
    /// </summary>
    public ScaleConverter()
    {
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override ScaleKind GetScaleKind() => ScaleKind.Link;

    protected override ScalarBase CreateClone()
    {
        var link = new ScaleConverter();
        return link;
    }

    protected override double ScaleValue(double item, int layoutSize)
    {
        // Example: with an amount of 1.5, 10 becomes 15 when layoutSize is 2; any other size
        // returns 10.
        if (layoutSize != 2)
            return item;

        return item * this.GetAmount();
    }

    public override void WriteReport(string operatorName, AttributeWriter2 diagram)
    {
        ScalarBase.WriteNumericElement("link", operatorName, this.GetAmount(), diagram);
    }
}
