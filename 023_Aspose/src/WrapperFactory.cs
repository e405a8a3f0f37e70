/// <summary>
/// Chooses the Wrapper subclass by argument type: QueryWrapper for ItemAction, HandleWrapper2 for
/// HandleInput.
/// </summary>
internal static class WrapperFactory
{
    public static Wrapper Wrap(ItemAction action)
    {
        return new QueryWrapper(action);
    }

    public static Wrapper Wrap(HandleInput input)
    {
        return new HandleWrapper2(input);
    }
}
