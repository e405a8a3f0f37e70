/// <summary>
/// Numeric axis node of kind Fixed that is never mandatory for any block, with inverted order and
/// skipping derived from inherited state.
/// </summary>
internal sealed class FixedTypeNode : NumericAxisBase
{
    internal FixedTypeNode(Context context, int index) : base(context, index)
    {
    }

    internal override bool IsMandatory(Block3 block)
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override NodeType2 Kind()
    {
        return NodeType2.Fixed;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool HasInvertedOrder()
    {
        // Inverted only when ebcf() holds and the node in fkjs, cast to NumericAxisBase, is
        // inverted too. Short-circuiting leaves fkjs untouched when ebcf() is false.
        return ebcf() && ((NumericAxisBase)fkjs).HasInvertedOrder();
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool IsSkipped()
    {
        // Skipped exactly when aopu() returns false.
        return !aopu();
    }
}
