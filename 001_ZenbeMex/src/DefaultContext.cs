/// <summary>
/// Options object built with base value 0 and no other setup.
/// </summary>
internal sealed class DefaultContext : BaseOptions
{
    internal DefaultContext() : base(0)
    {
    }
}
