/// <summary>
/// Forwards each call to the engine from LicenseEngineProvider.GetEngine, with the provider's
/// context and a string key naming the target. It casts the returned object to the method's result
/// type; BindTarget also passes this instance.
/// </summary>
sealed class ReflectionBridge
{
    internal SessionState BindTarget(string value, string text)
    {
        return (SessionState)LicenseEngineProvider.GetEngine().Invoke(LicenseEngineProvider.GetContext(), "T/JP`1GU\\M", new object[] { this, value, text });
    }

    internal static decimal GetDecimalValue()
    {
        return (decimal)LicenseEngineProvider.GetEngine().Invoke(LicenseEngineProvider.GetContext(), "k;G1S1GU\\N", null);
    }

    internal static decimal GetDecimalLimit()
    {
        return (decimal)LicenseEngineProvider.GetEngine().Invoke(LicenseEngineProvider.GetContext(), "c8IO:1GU\\N", null);
    }
}
