/// <summary>
/// Base for components that can be switched on or off.
/// </summary>
internal class ComponentBase
{
    public ComponentBase()
    {
        // Components start enabled, and only subclasses can switch them off.
        IsEnabled = true;
    }

    /// <summary>
    /// Gets a value indicating whether the component is enabled.
    /// </summary>
    public bool IsEnabled
    {
        get;
        protected set;
    }

    public virtual void Initialize()
    {
    }

    internal void ShowMessage(string message, string[] args)
    {
        // This does not display the message. It hands it to SignatureErrors.ThrowFormatted.
        SignatureErrors.ThrowFormatted(message, args);
    }
}
