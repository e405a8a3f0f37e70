/// <summary>
/// Handles TokenNode elements. The factory method creates an empty token, and ProcessEntity passes
/// the token to the object on top of the state's stack, if there is one, before running the base
/// processing.
/// </summary>
internal sealed class ScopeStartRule : Matrix4Writer
{
    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new TokenNode();
    }

    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        TokenNode token = default(TokenNode);
        if (state == null)
        {
            return false;
        }
        token = element as TokenNode;
        if (token == null)
        {
            return false;
        }
        if (state.GetStack().Count > 0)
        {
            state.GetStack().Peek().emlm(token);
        }
        return base.ProcessEntity(state, element);
    }
}
