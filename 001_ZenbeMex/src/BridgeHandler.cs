/// <summary>
/// A ValueConstraint whose four checks and whose initialization are each carried out by
/// EmbeddedResourceLoader2.GetInstance(). Each call passes the resource stream, a string key and an
/// argument array that holds this handler plus the HandlerInfo or LicenseState where one is given,
/// and each check result is unboxed to bool.
/// </summary>
internal sealed class BridgeHandler : ValueConstraint
{
    private LicenseState host;

    private readonly HandlerInfo[] handlerInfos;

    internal BridgeHandler(LicenseState state)
    {
        Initialize(state);
    }

    internal override bool HasValue()
    {
        // If the invoked call returns anything other than a boxed bool, the cast throws.
        return (bool)EmbeddedResourceLoader2.GetInstance().Invoke(EmbeddedResourceLoader2.GetResourceStream(), "h6=/g\\$i]u", new object[] { this });
    }

    internal override bool IsReadOnly()
    {
        return (bool)EmbeddedResourceLoader2.GetInstance().Invoke(EmbeddedResourceLoader2.GetResourceStream(), "'<naG\\$i]u", new object[] { this });
    }

    internal override bool IsNullable()
    {
        return (bool)EmbeddedResourceLoader2.GetInstance().Invoke(EmbeddedResourceLoader2.GetResourceStream(), "<Nra4\\$i]u", new object[] { this });
    }

    internal override bool CanAccept(HandlerInfo info)
    {
        return (bool)EmbeddedResourceLoader2.GetInstance().Invoke(EmbeddedResourceLoader2.GetResourceStream(), "T<PT)\\$i^!", new object[] { this, info });
    }

    /// <summary>
    /// Gets the state this handler was created for.
    /// </summary>
    internal LicenseState Host()
    {
        return host;
    }

    private void SetHost(LicenseState value)
    {
        host = value;
    }

    private void Initialize(LicenseState state)
    {
        EmbeddedResourceLoader2.GetInstance().InvokeAction(EmbeddedResourceLoader2.GetResourceStream(), "iio\\l\\$i]l", new object[] { this, state });
    }
}
