/// <summary>
/// Returns sets of used names and aliases, and an Asn1Factory for an ItemKey2.
/// </summary>
internal interface IStringSetProvider
{
    System.Collections.Generic.ISet<string> GetUsedNames();

    System.Collections.Generic.ISet<string> Aliases();

    Asn1Factory FindEntry(ItemKey2 key);
}
