/// <summary>
/// Sets IsHidden on its single FlagState to whether the node's name equals one pooled string, and
/// returns that same shared instance on every call.
/// </summary>
internal sealed class FlagResolver : FilterBase
{
    private FlagState state;

    public FlagResolver()
    {
        state = new FlagState();
    }

    public FlagState ResolveFlag(Node2 node)
    {
        if (node.Name == StringPool.Lookup(-187787673))
        {
            state.IsHidden = true;
        }
        else
        {
            state.IsHidden = false;
        }

        return state;
    }
}
