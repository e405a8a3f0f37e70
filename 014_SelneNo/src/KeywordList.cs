using System.Collections.Generic;

/// <summary>
/// A list of keyword prefixes.
/// </summary>
internal sealed class KeywordList : PrefixMatcher2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="KeywordList" /> class.
    /// </summary>
    public KeywordList()
    {
        // Replaces any prefix list the base class set up, with exactly five entries.
        this.prefixes = new List<string>
                                { 
                                    StringTable.GetString(1523056360), 
                                    StringTable.GetString(1523056347), 
                                    StringTable.GetString(1523056308), 
                                    StringTable.GetString(1523056289), 
                                    StringTable.GetString(1523056298)
                                };
    }
}
