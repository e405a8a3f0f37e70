/// <summary>
/// Holds two fixed object identifiers as static read-only instances shared by all callers.
/// </summary>
internal abstract class OidConstants
{
    public static readonly ObjectIdentifier SchemeOid = new ObjectIdentifier("1.2.410.200004.1.4");
    public static readonly ObjectIdentifier ProfileOid = new ObjectIdentifier("1.2.410.200004.7.1.1.1");
}
