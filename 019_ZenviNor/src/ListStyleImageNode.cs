internal sealed partial class ListStyleImageNode : StyleBase
{
    internal static ListStyleImageNode FromStyle(CssStyle style)
    {
        return new ListStyleImageNode(style);
    }
    public ValueExpression GetListStyleImage()
    {
        // Looks up the list-style-image property through dpqs and wraps the result.
        return ValueExpression.Create(dpqs(CssProperty.ListStyleImage));
    }
}
