/// <summary>
/// Holds the paper size and printable area of a page as a ResultBase tagged ValueKind5.Bounds, and
/// exposes the six values through positional getters. The constructor stores the six floats in
/// argument order. GetFirstValue through GetSixthValue return them in that same order: paper width,
/// paper height, printable width, printable height, printable origin X and printable origin Y.
/// ToString prints them in getter order and formats the numbers with WeightedOwner.Culture.
/// </summary>
internal sealed class BoundsBox : ResultBase
{
    private readonly float paperWidth;
    private readonly float paperHeight;
    private readonly float printableAreaWidth;
    private readonly float printableAreaHeight;
    private readonly float printableAreaOriginX;
    private readonly float printableAreaOriginY;
    public BoundsBox(float paperWidth, float paperHeight, float printableAreaWidth, float printableAreaHeight, float printableAreaOriginX, float printableAreaOriginY) 
            : base(ValueKind5.Bounds)
    {
        this.paperWidth = paperWidth;
        this.paperHeight = paperHeight;
        this.printableAreaWidth = printableAreaWidth;
        this.printableAreaHeight = printableAreaHeight;
        this.printableAreaOriginX = printableAreaOriginX;
        this.printableAreaOriginY = printableAreaOriginY;
    }
    public float GetSixthValue()
    {
        return this.printableAreaOriginY;
    }
    public float GetFifthValue()
    {
        return this.printableAreaOriginX;
    }
    public float GetFourthValue()
    {
        return this.printableAreaHeight;
    }
    public float GetThirdValue()
    {
        return this.printableAreaWidth;
    }
    public float GetSecondValue()
    {
        return this.paperHeight;
    }
    public float GetFirstValue()
    {
        return this.paperWidth;
    }
    public override string ToString()
    {
        return string.Format(WeightedOwner.Culture, "h:{0}, w:{1}, ai_h:{2}, ai_w:{3}, ai_x:{4}, ai_y:{5}", new object[6] { this.GetFirstValue(), this.GetSecondValue(), this.GetThirdValue(), this.GetFourthValue(), this.GetFifthValue(), this.GetSixthValue() });
    }
}
