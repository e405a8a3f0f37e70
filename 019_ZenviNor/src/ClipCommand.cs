/// <summary>
/// Registered entity whose code is 27 and whose label comes from resource strings.
/// </summary>
internal sealed class ClipCommand : RegisteredEntity
{
    internal override double GetCode()
    {
        return 27d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452554);
    }
}
