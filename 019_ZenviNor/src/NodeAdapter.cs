/// <summary>
/// NodeAdapter connects a parser base to an IItemSet session. It supplies the session as the parser
/// input and source name, and rewinds it on reset. It builds error entries from the item at offset
/// 1, or from the item at -1 when the first one's id is ParseSentinels.NoneValue.
/// </summary>
internal class NodeAdapter : MemoParserBase
{
    protected internal IItemSet session;

    public override void ResetState()
    {
        base.ResetState();
        if (session != null)
        {
            session.Seek(0);
        }
    }

    protected override object GetEmptyResult(ICounterState input)
    {
        return ((IItemSet)input).GetItemAt(1);
    }

    /// <summary>
    /// The message names the expected rule unless expectedType is the NoneValue sentinel. subCode
    /// and revision come from the chosen item, and flags start at 0.
    /// </summary>
    protected override object CreateResult(ICounterState input, ReferenceResolutionException error, int expectedType, BitSet2 follow)
    {
        string text = null;
        if (expectedType == ParseSentinels.NoneValue)
        {
            text = ResourceStrings2.GetString(-923329120);
        }
        else
        {
            text = ResourceStrings2.GetString(-923329092) + GetRuleNames()[expectedType] + ResourceStrings2.GetString(-923330420);
        }
        ReferenceEntry entry = new ReferenceEntry(expectedType, text);
        IIdentityProperties current = ((IItemSet)input).GetItemAt(1);
        if (current.GetId() == ParseSentinels.NoneValue)
        {
            current = ((IItemSet)input).GetItemAt(-1);
        }
        entry.subCode = current.GetSubCode();
        entry.SetRevision(current.GetRevision());
        entry.SetFlags(0);
        return entry;
    }

    public virtual IItemSet GetSession()
    {
        return session;
    }

    public virtual void SetSession(IItemSet value)
    {
        // Clearing session before ResetState keeps the old session from being rewound; the new
        // session is assigned without a rewind.
        session = null;
        ResetState();
        session = value;
    }

    public override string GetSourceName()
    {
        return session.GetLabel();
    }

    public override ICounterState GetInput()
    {
        return session;
    }

    public virtual void Append(string ruleName, int ruleIndex)
    {
        base.OnNamedValueSet(ruleName, ruleIndex, session.GetItemAt(1));
    }

    public virtual void Prepend(string ruleName, int ruleIndex)
    {
        base.OnNamedValueChanged(ruleName, ruleIndex, session.GetItemAt(1));
    }
}
