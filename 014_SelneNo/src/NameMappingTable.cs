/*
 * Holds two fixed tables of name mappings, each entry giving a source name, a target name and a
 * fallback, all read from the string table when the type's static fields are initialized. In both
 * tables every target also appears as a source that maps to itself with the same fallback, so
 * applying a mapping twice gives the same result as applying it once. NameEntry is a plain mutable
 * holder for one such triple.
 */
using System.Collections.Generic;

internal static class NameMappingTable
{
    /// <summary>
    /// Entries are string-table ids compared here by number only: the first two entries share
    /// target and fallback ids, and the second maps that target to itself; the other renamed
    /// targets follow the same pattern.
    /// </summary>
    private static readonly IList<NameMappingTable.NameEntry> primaryEntries = new List<NameMappingTable.NameEntry>
    {
        new NameMappingTable.NameEntry(StringTable.GetString(1523326050), StringTable.GetString(1523326014), StringTable.GetString(1523325963)),
        new NameMappingTable.NameEntry(StringTable.GetString(1523326014), StringTable.GetString(1523326014), StringTable.GetString(1523325963)),
        new NameMappingTable.NameEntry(StringTable.GetString(1523326170), StringTable.GetString(1523326097), StringTable.GetString(1523326829)),
        new NameMappingTable.NameEntry(StringTable.GetString(1523326097), StringTable.GetString(1523326097), StringTable.GetString(1523326829)),
        new NameMappingTable.NameEntry(StringTable.GetString(1523326783), StringTable.GetString(1523326730), StringTable.GetString(1523326918)),
        new NameMappingTable.NameEntry(StringTable.GetString(1523326730), StringTable.GetString(1523326730), StringTable.GetString(1523326918)),
        new NameMappingTable.NameEntry(StringTable.GetString(1523326864), StringTable.GetString(1523326573), StringTable.GetString(1523326523)),
        new NameMappingTable.NameEntry(StringTable.GetString(1523326711), StringTable.GetString(1523326711), StringTable.GetString(1523326671)),
        new NameMappingTable.NameEntry(StringTable.GetString(1523326573), StringTable.GetString(1523326573), StringTable.GetString(1523326523)),
        new NameMappingTable.NameEntry(StringTable.GetString(1523326597), StringTable.GetString(1523326597), StringTable.GetString(1523325265))
    };

    /// <summary>
    /// Smaller table with the same pattern: one renaming entry, plus entries that map a name to
    /// itself.
    /// </summary>
    private static readonly IList<NameMappingTable.NameEntry> secondaryEntries = new List<NameMappingTable.NameEntry>
    {
        new NameMappingTable.NameEntry(StringTable.GetString(1523325219), StringTable.GetString(1523325413), StringTable.GetString(1523325372)),
        new NameMappingTable.NameEntry(StringTable.GetString(1523325045), StringTable.GetString(1523325045), StringTable.GetString(1523325002)),
        new NameMappingTable.NameEntry(StringTable.GetString(1523325413), StringTable.GetString(1523325413), StringTable.GetString(1523325372))
    };

    /// <summary>
    /// Setters accept any value, including null, and the constructor routes through them.
    /// </summary>
    internal sealed class NameEntry
    {
        private string source;

        private string target;

        private string fallback;

        public NameEntry(string source, string target, string fallback)
        {
            SetSource(source);
            SetTarget(target);
            SetFallback(fallback);
        }

        public string GetSource()
        {
            return source;
        }

        public void SetSource(string source)
        {
            this.source = source;
        }

        public string GetTarget()
        {
            return target;
        }

        public void SetTarget(string target)
        {
            this.target = target;
        }

        public string GetFallback()
        {
            return fallback;
        }

        public void SetFallback(string fallback)
        {
            this.fallback = fallback;
        }
    }
}
