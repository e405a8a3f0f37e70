/// <summary>
/// Holds the object identifier of the role attribute as one shared static value.
/// </summary>
internal sealed class RoleOids
{
    public static readonly ObjectIdentifier RoleAttributeId = new ObjectIdentifier ( "2.5.4.72" );
}
