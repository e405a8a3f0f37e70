/// <summary>
/// Abstract line-spacing node whose Kind is always Exact and whose Amount is the last value given
/// to SetDepth; subclasses supply Evaluate.
/// </summary>
internal abstract class ValueNodeBase : ILineSpacing
{
    public abstract AnchorResult Evaluate(TextLayoutContext context);
    protected ValueNodeBase()
    {
    }
    public KindValue Kind
    {
        get
        {
            return KindValue.Exact;
        }
    }
    public int Amount
    {
        get
        {
            return amount;
        }
    }
    public void SetDepth(int value)
    {
        amount = value;
    }
    int amount;
}
