/// <summary>
/// Builds a ContextBase from another one through the base constructor and adds nothing.
/// </summary>
internal sealed class ConfigCopy : ContextBase
{
    internal ConfigCopy(ContextBase source)
      : base(source)
    {
    }
}
