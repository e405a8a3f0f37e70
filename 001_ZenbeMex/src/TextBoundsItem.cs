/// <summary>
/// Layout item holding a text string at a point, with zero-size bounds at that point. It counts as
/// blank when the text is null, empty or whitespace, or when the position is (0,0). Visitors
/// receive it through Accept.
/// </summary>
internal class TextBoundsItem : LayoutItem
{
    private readonly string text;
    public TextBoundsItem(System.Drawing.PointF position, string text)
    {
        this.text = text;
        SetPosition(position);
        SetBounds(new System.Drawing.RectangleF(GetPosition(), System.Drawing.SizeF.Empty));
    }
    public string GetText()
    {
        return text;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsBlank()
    {
        if (string.IsNullOrWhiteSpace(this.GetText()))
        {
            return true;
        }
        return GetPosition().IsEmpty;
    }
    public override void Accept(UpdateContext context)
    {
        context.Visit(this);
    }
}
