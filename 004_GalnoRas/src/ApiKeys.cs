/// <summary>
/// Exposes six static strings, each set once, when the class is first used, from the GetId result
/// of a different NistOidRegistry entry, so callers read fixed identifier strings rather than the
/// registry objects.
/// </summary>
internal sealed class ApiKeys
{
    public static readonly string PrimaryKey = NistOidRegistry.NistSignatureArc7Oid.GetId();

    public static readonly string SecondaryKey = NistOidRegistry.NistSignatureArc27Oid.GetId();

    public static readonly string TertiaryKey = NistOidRegistry.NistSignatureArc47Oid.GetId();

    public static readonly string QuaternaryKey = NistOidRegistry.NistSignatureArc6Oid.GetId();

    public static readonly string QuinaryKey = NistOidRegistry.NistSignatureAlgorithmOid.GetId();

    public static readonly string SenaryKey = NistOidRegistry.NistSignatureArc46Oid.GetId();
}
