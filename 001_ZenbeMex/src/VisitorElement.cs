/// <summary>
/// A field run whose layout step passes itself to the visitor's aztd method.
/// </summary>
internal sealed class VisitorElement : FieldRun
{
    internal VisitorElement(LayoutEntity2 symbol) : base(symbol)
    {
    }

    internal override void Layout(DocumentVisitor4 visitor)
    {
        visitor.aztd(this);
    }
}
