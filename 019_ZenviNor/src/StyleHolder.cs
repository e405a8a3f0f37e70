/// <summary>
/// Pairs a FillStyle2 fill with a DataReadCallback stroke, each exposed through an unchecked
/// get/set method pair.
/// </summary>
internal sealed class StyleHolder
{
    private FillStyle2 fill;
    private DataReadCallback stroke;
    public FillStyle2 GetFill() => fill;
    public void SetFill(FillStyle2 value) => this.fill = value;
    public DataReadCallback GetStroke() => stroke;
    public void SetStroke(DataReadCallback value) => this.stroke = value;
}
