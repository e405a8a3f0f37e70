/*
 * Builds a case-insensitive table of eleven string pairs from StringTable2 entries in the static
 * constructor. Each GetAliasMap call passes that table to DictionaryHelper.czut and returns the
 * resulting string. The shown code writes the table only during type initialization.
 */
using System;
using System.Collections.Generic;

internal static class AliasTable
{
    private static readonly Dictionary<string, string> aliases;
    static AliasTable()
    {
        // OrdinalIgnoreCase makes keys that differ only in letter case collide. The indexer
        // assignments below then keep the later value instead of throwing, as Add would.
        AliasTable.aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        AliasTable.aliases[StringTable2.Lookup(-2076874129)] = StringTable2.Lookup(-2076797295);
        AliasTable.aliases[StringTable2.Lookup(-2076873460)] = StringTable2.Lookup(-2076797305);
        AliasTable.aliases[StringTable2.Lookup(-2076873286)] = StringTable2.Lookup(-2076797220);
        AliasTable.aliases[StringTable2.Lookup(-2076873328)] = StringTable2.Lookup(-2076797243);
        AliasTable.aliases[StringTable2.Lookup(-2076796960)] = StringTable2.Lookup(-2076797194);
        AliasTable.aliases[StringTable2.Lookup(-2076874083)] = StringTable2.Lookup(-2076797209);
        AliasTable.aliases[StringTable2.Lookup(-2076874138)] = StringTable2.Lookup(-2076800754);
        AliasTable.aliases[StringTable2.Lookup(-2076874063)] = StringTable2.Lookup(-2076800715);
        AliasTable.aliases[StringTable2.Lookup(-2076874092)] = StringTable2.Lookup(-2076800675);
        AliasTable.aliases[StringTable2.Lookup(-2076874128)] = StringTable2.Lookup(-2076800700);
        AliasTable.aliases[StringTable2.Lookup(-2076873300)] = StringTable2.Lookup(-2076800664);
    }
    /// <summary>
    /// Builds a fresh string from the shared table on every call, so the result reflects the table
    /// as the static constructor left it.
    /// </summary>
    internal static string GetAliasMap()
    {
        return DictionaryHelper.czut(AliasTable.aliases);
    }
}
