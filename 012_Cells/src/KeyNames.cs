/// <summary>
/// Holds five object identifiers that the static constructor builds once, before first use. Root
/// comes from a pooled string, and Child1 to Child4 each append a different pooled suffix to Root's
/// string form, so every child string begins with the root's.
/// </summary>
internal abstract class KeyNames
{
    public static readonly ObjectIdentifier Root;
    public static readonly ObjectIdentifier Child1;
    public static readonly ObjectIdentifier Child2;
    public static readonly ObjectIdentifier Child3;
    public static readonly ObjectIdentifier Child4;

    static KeyNames()
    {
        KeyNames.Root = new ObjectIdentifier(StringPool.Lookup(-188348407));
        KeyNames.Child1 = new ObjectIdentifier(KeyNames.Root.ToString() + StringPool.Lookup(-188341521));
        KeyNames.Child2 = new ObjectIdentifier(KeyNames.Root.ToString() + StringPool.Lookup(-188341514));
        KeyNames.Child3 = new ObjectIdentifier(KeyNames.Root.ToString() + StringPool.Lookup(-188341549));
        KeyNames.Child4 = new ObjectIdentifier(KeyNames.Root.ToString() + StringPool.Lookup(-188341542));
    }
}
