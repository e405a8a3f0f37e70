/// <summary>
/// Matches a node whose attribute named by GetName() holds a token equal to GetArgument(),
/// splitting the value with FontSizeCalculator.bkhp. Names accepted by ChildNode.dpxj compare with
/// StringHelper.brpv, others with ==. A missing attribute gives false, and so does a source where
/// dzrv() holds without dzrw().
/// </summary>
internal sealed class TokenListMatcher: FieldDescriptorBase2
{
    internal TokenListMatcher(FieldContext6 d, string e, string x)
        : base(d, e, StringTable2.Lookup(-2076439862), x)
    {
    }

    internal override bool IsMatch(INode2 d, MatchContext e)
    {
        if (GetSource().dzrv() && !GetSource().dzrw())
        {
            return false;
        }

        string text = d.GetAttribute(GetName());
        if (text == null)
        {
            return false;
        }

        string[] array = FontSizeCalculator.bkhp(text);
        for (int i = 0; i < array.Length; i++)
        {
            if (ChildNode.dpxj(GetName()))
            {
                if (StringHelper.brpv(GetArgument(), array[i]))
                {
                    return true;
                }
            }
            else if (GetArgument() == array[i])
            {
                return true;
            }
        }

        return false;
    }
}
