/// <summary>
/// Matches one or two consecutive ValueKind3 items from an argument list and forms an ocr pair from
/// them, trying the two-item form first. The first item must pass IsParenthesis and any second item
/// must pass IsParenthesis2. MatchAt hands the candidate items to epna, while BuildPair forms the
/// pair directly from a list of one or two items.
/// </summary>
internal sealed class PairRule : OperandParser
{
    internal PairRule()
        : base(StringTable2.Lookup(-2076439274), false, new ocr(ValueKind3.cjdb, ValueKind3.cjdb))
    {
    }

    internal override PropertyItem2 MatchAt(ArgumentList3 args, int index, bool arrangeNeeded, bool complementaryNeeded, out int charsUsed)
    {
        // charsUsed stays 0 on every path that returns null.
        charsUsed = 0;
        if (index >= args.fbjo())
            return null;

        PropertyItem2 entity = null;
        // The two-item form is tried first, so when it succeeds the longer match wins over the
        // single item.
        if (IsParenthesis(args[index]) && index + 1 < args.fbjo() && IsParenthesis2(args[index + 1]))
        {
            entity = epna(new ArgumentList3(new ValueKind3[] { args[index], args[index + 1] }), arrangeNeeded, complementaryNeeded);
            if (entity != null)
                charsUsed = 2;
        }
        // This fallback also runs when the pair passed the item checks but epna returned null.
        if (entity == null && IsParenthesis(args[index]))
        {
            entity = epna(new ArgumentList3(new ValueKind3[] { args[index] }), arrangeNeeded, complementaryNeeded);
            if (entity != null)
                charsUsed = 1;
        }
        return entity;
    }

    internal override PropertyItem2 CreateNode(bool needArrange)
    {
        return new NamedAttribute(dxnp(), new ocr(ValueKind3.cjcx, ValueKind3.cjcx), needArrange);
    }

    protected override EvalResult BuildPair(ArgumentList3 args, bool arrangeNeeded)
    {
        EvalResult result = null;
        switch (args.fbjo())
        {
            // A single item is paired with cjeq as its second member.
            case 1:
                if (IsParenthesis(args[0]))
                    result = new ocr(args[0], ValueKind3.cjeq);
                break;
            // Lists of any other length leave result null.
            case 2:
                if (IsParenthesis(args[0]) && IsParenthesis2(args[1]))
                    result = new ocr(args[0], args[1]);
                break;
        }
        return result;
    }

    private static bool IsParenthesis(ValueKind3 c)
    {
        return c.cjkm() == ElementKind.Letter || c.cjkm() == ElementKind.Digit || c.cjki(ValueKind3.cjeo)
            || c.cjki(ValueKind3.cjeq) || c.cjki(ValueKind3.cjep)
            || c.cjkm() == ElementKind.Symbol;
    }

    /// <summary>
    /// This accepts the same kinds as IsParenthesis, except that it checks cjdx and cjdy in place
    /// of cjeo and cjep.
    /// </summary>
    private static bool IsParenthesis2(ValueKind3 c)
    {
        return c.cjkm() == ElementKind.Letter || c.cjkm() == ElementKind.Digit || c.cjki(ValueKind3.cjdx)
            || c.cjki(ValueKind3.cjeq) || c.cjki(ValueKind3.cjdy)
            || c.cjkm() == ElementKind.Symbol;
    }
}
