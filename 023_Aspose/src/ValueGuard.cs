/// <summary>
/// Throws through ArgumentGuard on null, otherwise returns Checks.Verify's result.
/// </summary>
internal static class ValueGuard
{
    public static T RequireNonNull<T>(T value)
    {
        ArgumentGuard.ThrowIfNull((object)value, ResourceStrings.GetString(-1405626499));
        return Checks.Verify<T>(value);
    }
}
