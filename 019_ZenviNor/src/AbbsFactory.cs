/// <summary>
/// Returns a new StateHolder on every call; subclasses can override it to supply another instance.
/// </summary>
internal class AbbsFactory
{
    public virtual StateHolder CreateAbbs()
    {
        return new StateHolder();
    }
}
