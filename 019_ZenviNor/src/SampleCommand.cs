/// <summary>
/// Registered entity whose code is 42 and whose label comes from resource strings.
/// </summary>
internal sealed class SampleCommand : RegisteredEntity
{
    internal override double GetCode()
    {
        return 42d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452443);
    }
}
