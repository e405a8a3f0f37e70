/// <summary>
/// Combines two searchers the way a descendant selector does: GetText joins their texts with a
/// space, and Matches requires the second part to match the given config, then walks back through
/// GetPrevious for any node whose GetParent is NodeKind2.Element that the first part matches with a
/// null name.
/// </summary>
internal sealed class CombinedSelector : CompositeNode
{
    public CombinedSelector(ITextSearcher leftSelector, ITextSearcher rightSelector)
        : base(leftSelector, rightSelector)
    {
    }

    public override int GetStart()
    {
        return 13;
    }

    public override string GetText()
    {
        return GetFirstPart().GetText() + " " + GetSecondPart().GetText();
    }

	public override bool Matches(IScopedConfig config, string name)
    {
        if(!GetSecondPart().Matches(config, name))
        {
            return false;
        }

        IConfigNode parentNode = config.GetPrevious();
        while (parentNode != null)
        {
            if (parentNode.GetParent() == NodeKind2.Element)
            {
                if(GetFirstPart().Matches((IScopedConfig)parentNode, null))
                {
                    return true;
                }
            }
            parentNode = parentNode.GetPrevious();
        }
        return false;
    }
}
