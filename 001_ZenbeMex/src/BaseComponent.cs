internal abstract class BaseComponent
{
    /// <summary>
    /// Protected, so only derived types can create instances.
    /// </summary>
    protected BaseComponent()
    {
    }
}
