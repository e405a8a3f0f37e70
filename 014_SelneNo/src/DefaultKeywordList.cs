/*
 * Prefix matcher whose constructor fills the inherited prefixes list with three strings from the
 * string table.
 */
using System.Collections.Generic;

internal sealed class DefaultKeywordList : PrefixMatcher2 {
    public DefaultKeywordList() {
        prefixes = new List<string>() { StringTable.GetString(1523056475), StringTable.GetString(1523056434), StringTable.GetString(1523056424) };
    }
}
