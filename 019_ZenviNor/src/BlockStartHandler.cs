/// <summary>
/// Opens a nested element for a pending name that contains "polygon". The new node is added as a
/// child of the top entry and then pushed, so later content nests under it, and a fresh ParseToken
/// is installed. IsReady always returns false.
/// </summary>
internal sealed class BlockStartHandler : IReadinessChecker
{
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReady()
    {
        return false;
    }

    public bool TryRead(ParseState3 state, ref HandlerChain chain)
    {
        if (state.GetEntries() == null)
        {
            return false;
        }
        if (state.GetEntries().Count <= 0)
        {
            return false;
        }
        if (state.GetNames() == null)
        {
            return false;
        }
        if (state.GetNames().Count <= 0)
        {
            return false;
        }
        // The name is consumed here and stays off the stack even when the check below rejects it.
        string text = state.GetNames().Pop();
        if (!text.Contains("polygon"))
        {
            return false;
        }
        ElementNode node = new ElementNode();
        // Trims spaces, then a trailing '{', then spaces again, so " polygon {" becomes "polygon".
        node.SetName(text.Trim().TrimEnd(new char[]
        {
            '{'
        }).Trim());
        state.GetEntries().Peek().GetChildren().Add(node);
        state.GetEntries().Push(node);
        state.SetFormatter(new ParseToken());
        return true;
    }
}
