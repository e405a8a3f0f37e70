/// <summary>
/// Describes one property to the TypeNameReader base: a fixed name, direction Right, not hidden,
/// Auto as its kind, and a registry of known values that maps one keyword to that same Auto value.
/// </summary>
internal sealed class CommandDescriptor : TypeNameReader
{
    /// <summary>
    /// Built once by the static constructor and shared, so every instance returns the same registry
    /// object.
    /// </summary>
    private static Registry<ValueBase> knownTypes;

    static CommandDescriptor()
    {
        knownTypes = new Registry<ValueBase>();
        knownTypes.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.Auto);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312694391);
    }

    public override CssProperty GetDirection()
    {
        return CssProperty.Right;
    }

    public override bool IsHidden()
    {
        return false;
    }

    public override ValueBase GetKind()
    {
        return ValueCatalog.StandardProperties.Auto;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }
}
