/// <summary>
/// Binds a ParserBase to an IColorSpaceResolver target, which serves as its token source and its
/// name. The target's item at index 1 feeds values, error records and attribute callbacks. Every
/// constructor goes through SetTarget, so parser state is reset before the target is used.
/// </summary>
internal class SourceStateAdapter : ParserBase
{
    protected internal IColorSpaceResolver Target;

    public SourceStateAdapter(IColorSpaceResolver target)
    {
        SetTarget(target);
    }

    public SourceStateAdapter(IColorSpaceResolver target, ParserState state) : base(state)
    {
        SetTarget(target);
    }

    public override void ResetState()
    {
        base.ResetState();
        // When a target is present, its offset is set to 0 along with the base state.
        if (Target != null)
        {
            Target.SetOffset(0);
        }
    }

    protected override object ReadValue(IIndexProvider provider)
    {
        return ((IColorSpaceResolver)provider).GetColorSpaceByIndex(1);
    }

    protected override object RecoverValue(IIndexProvider provider, ImageLoadException error, int tokenType, GrammarSymbol symbol)
    {
        string message;
        // An Unset token type gets a fixed message; any other token type gets a message that
        // includes the token's name from GetTokenNames.
        if (tokenType == LayoutConstants.Unset)
        {
            message = StringTable.GetString(1522929107);
        }
        else
        {
            message = StringTable.GetString(1522929103) + GetTokenNames()[tokenType] + StringTable.GetString(1522931391);
        }

        IndexedRecord2 record = new IndexedRecord2(tokenType, message);
        IRegion region = ((IColorSpaceResolver)provider).GetColorSpaceByIndex(1);
        // If the item at index 1 has an Unset tag, the item at index -1 supplies the position
        // instead; the record takes its X and Y and a width of 0.
        if (region.GetTag() == LayoutConstants.Unset)
        {
            region = ((IColorSpaceResolver)provider).GetColorSpaceByIndex(-1);
        }

        record.level = region.GetX();
        record.SetY(region.GetY());
        record.SetWidth(0);
        return record;
    }

    public virtual IColorSpaceResolver GetTarget()
    {
        return Target;
    }

    public virtual void SetTarget(IColorSpaceResolver target)
    {
        // Clearing Target before ResetState means the reset changes neither the old target's
        // offset nor the new one's.
        Target = null;
        ResetState();
        Target = target;
    }

    public override string Name
    {
        // Requires a target; with none set, this dereferences null.
        get { return Target.GetLabel(); }
    }

    public override IIndexProvider GetTokenSource()
    {
        return Target;
    }

    public virtual void AddNamedEntry(string name, int index)
    {
        base.OnAttributeSet(name, index, Target.GetColorSpaceByIndex(1));
    }

    public virtual void AddNamedValue(string name, int index)
    {
        base.OnAttributeChanged(name, index, Target.GetColorSpaceByIndex(1));
    }
}
