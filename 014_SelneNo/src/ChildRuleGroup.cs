/*
 * Rule node that owns a single ChildNodeWrapper2 child and collects each accepted wrapper's writer
 * into a DrawingContext. items starts out null, so ResetState or SetItems must run before Accept
 * receives a wrapper.
 */
#pragma warning disable 1591

internal sealed class ChildRuleGroup : ChainedRuleBase
{
    #region Fields

    /// <summary>
    /// The collected items
    /// </summary>
    private DrawingContext items;

    #endregion

    #region Constructors

    public ChildRuleGroup(DecodeContext context) : base(context, null)
    {
        // The child receives this group as its parent. The array is created as ChainedRuleBase[]
        // and typed as PatternNode[]; because of array covariance, storing any other PatternNode
        // in it throws ArrayTypeMismatchException.
        PatternNode[] children = new ChainedRuleBase[] { new ChildNodeWrapper2(context, this, true, true) };
        SetChildren(children);
        boow = new byte[0][];
        boov = new byte[0][];
    }

    #endregion

    #region Public methods and operators

    public DrawingContext GetItems()
    {
        return items;
    }

    public void SetItems(DrawingContext value)
    {
        items = value;
    }

    public override void ResetState()
    {
        SetItems(new DrawingContext());
        base.ResetState();
    }

    public override void Accept(object value)
    {
        var wrapper = value as ChildNodeWrapper2;
        if (wrapper != null)
        {
            GetItems().Add(wrapper.GetWriter());
        }
        base.Accept(value);
    }

    #endregion

    #region Methods

    protected override void Advance(int value)
    {
        base.Advance(value);
    }

    #endregion
}
