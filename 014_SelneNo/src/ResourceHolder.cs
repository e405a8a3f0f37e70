internal sealed partial class ResourceHolder : ValueNodeBase
{
    /// <summary>
    /// Both modes are readonly, so only a constructor can assign them; the getters just return
    /// them.
    /// </summary>
    private readonly ParseMode primary;
    private readonly ParseMode secondary;

    internal static ResourceHolder Create(ValueBase value)
    {
        return new ResourceHolder(value);
    }

    public ParseMode GetPrimary()
    {
        return primary;
    }

    public ParseMode GetSecondary()
    {
        return secondary;
    }
}
