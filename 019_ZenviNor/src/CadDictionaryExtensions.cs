/// <summary>
/// Adds a dictionary entry by appending the name to EntryNames and pairing the soft owner with the
/// Cad360 attribute in EntrySoftOwners, so each call grows both lists by one item.
/// </summary>
internal static class CadDictionaryExtensions {
    internal static void AddEntry(this ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionaryBase dictionary, string name, string softOwner) {
        dictionary.EntryNames.Add(name);
        dictionary.EntrySoftOwners.Add(new System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.Cad.CadEntityAttribute, string>(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad360, softOwner));
    }
}
