/*
 * Holds two fixed lists of name, canonical name and category triples, all built from StringTable
 * when the type is first used.
 */
using System.Collections.Generic;

internal static partial class NameMappingTables
{
    /// <summary>
    /// Entries come in pairs where an alias and its canonical name both carry the same canonical
    /// name and category, so either name yields the same target. Some canonical names appear only
    /// in a self-mapping.
    /// </summary>
    private static readonly IList<NameMapping> primaryMappings = new List<NameMapping>()
    {
        new NameMapping(StringTable.DecodeString(2109270146), StringTable.DecodeString(2109270230), StringTable.DecodeString(2109270245)),
        new NameMapping(StringTable.DecodeString(2109270230), StringTable.DecodeString(2109270230), StringTable.DecodeString(2109270245)),
        new NameMapping(StringTable.DecodeString(2109270074), StringTable.DecodeString(2109270095), StringTable.DecodeString(2109271939)),
        new NameMapping(StringTable.DecodeString(2109270095), StringTable.DecodeString(2109270095), StringTable.DecodeString(2109271939)),
        new NameMapping(StringTable.DecodeString(2109272017), StringTable.DecodeString(2109272042), StringTable.DecodeString(2109271870)),
        new NameMapping(StringTable.DecodeString(2109272042), StringTable.DecodeString(2109272042), StringTable.DecodeString(2109271870)),
        new NameMapping(StringTable.DecodeString(2109271884), StringTable.DecodeString(2109271683), StringTable.DecodeString(2109271765)),
        new NameMapping(StringTable.DecodeString(2109271785), StringTable.DecodeString(2109271785), StringTable.DecodeString(2109271585)),
        new NameMapping(StringTable.DecodeString(2109271683), StringTable.DecodeString(2109271683), StringTable.DecodeString(2109271765)),
        new NameMapping(StringTable.DecodeString(2109271675), StringTable.DecodeString(2109271675), StringTable.DecodeString(2109271439))
    };

    /// <summary>
    /// Same pattern as the primary list: one alias pair that shares a target and category, plus one
    /// self-mapping with its own category.
    /// </summary>
    private static readonly IList<NameMapping> secondaryMappings = new List<NameMapping>()
    {
        new NameMapping(StringTable.DecodeString(2109271517), StringTable.DecodeString(2109271323), StringTable.DecodeString(2109271376)),
        new NameMapping(StringTable.DecodeString(2109271403), StringTable.DecodeString(2109271403), StringTable.DecodeString(2109271210)),
        new NameMapping(StringTable.DecodeString(2109271323), StringTable.DecodeString(2109271323), StringTable.DecodeString(2109271376))
    };

    internal sealed partial class NameMapping
    {
        private string name;
        private string canonicalName;
        private string category;

        /// <summary>
        /// Values are stored through the setters rather than directly in the fields.
        /// </summary>
        public NameMapping(string name, string canonicalName, string category)
        {
            SetName(name);
            SetCanonicalName(canonicalName);
            SetCategory(category);
        }
    }
}
