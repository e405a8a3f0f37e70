/*
 * Builds a lookup from GUID to string, where each string carries its own key as the 32 hexadecimal
 * digits it starts with. The constructor fills the table from StringTable entries, picking one of
 * two first entries by PlatformInfo.IsSandboxed() and then adding a fixed list. Every entry goes
 * through AddEntry, which parses the prefix and lets a later string replace an earlier one with
 * the same GUID. Lookups through the indexer fall back to the entry stored under Guid.Empty when
 * the requested GUID is absent.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// Contains entries keyed by the GUID at their start.
/// </summary>
internal sealed class StringRegistry
{
    /// <summary>
    /// The key is the parsed Guid, not the prefix text, so prefixes that differ only in letter case
    /// land on one entry; the value is the whole string, prefix included.
    /// </summary>
    private readonly Dictionary<Guid, string> mEntries = new Dictionary<Guid, string>();

    /// <summary>
    /// Nothing in this class removes entries, so after construction the table changes only through
    /// further AddEntry calls.
    /// </summary>
    internal StringRegistry()
    {
        // Exactly one of these two entries is added, chosen by the IsSandboxed() result; since it
        // goes in first, any later entry with the same GUID would replace it.
        if (!PlatformInfo.IsSandboxed())
        {
            AddEntry(StringTable.GetString(1247503194));
        }
        else
        {
            AddEntry(StringTable.GetString(1247502966));
        }

        // Order matters only where strings share a GUID, because the one added last is kept; any
        // malformed string stops the constructor with the exception AddEntry raises.
        AddEntry(StringTable.GetString(1247502732));
        AddEntry(StringTable.GetString(1247502443));
        AddEntry(StringTable.GetString(1247504210));
        AddEntry(StringTable.GetString(1247503958));
        AddEntry(StringTable.GetString(1247503668));
        AddEntry(StringTable.GetString(1247503417));
        AddEntry(StringTable.GetString(1247501083));
        AddEntry(StringTable.GetString(1247500814));
        AddEntry(StringTable.GetString(1247500534));
        AddEntry(StringTable.GetString(1247502298));
        AddEntry(StringTable.GetString(1247502030));
        AddEntry(StringTable.GetString(1247501750));
        AddEntry(StringTable.GetString(1247501470));
        AddEntry(StringTable.GetString(1247499146));
        AddEntry(StringTable.GetString(1247498855));
        AddEntry(StringTable.GetString(1247498697));
        AddEntry(StringTable.GetString(1247498548));
        AddEntry(StringTable.GetString(1247498373));
        AddEntry(StringTable.GetString(1247500176));
        AddEntry(StringTable.GetString(1247499906));
        AddEntry(StringTable.GetString(1247499638));
        AddEntry(StringTable.GetString(1247499375));
        AddEntry(StringTable.GetString(1247497055));
        AddEntry(StringTable.GetString(1247496763));
        AddEntry(StringTable.GetString(1247496492));
        AddEntry(StringTable.GetString(1247496247));
        AddEntry(StringTable.GetString(1247498003));
        AddEntry(StringTable.GetString(1247497719));
        AddEntry(StringTable.GetString(1247497546));
        AddEntry(StringTable.GetString(1247497283));
        AddEntry(StringTable.GetString(1247494964));
        AddEntry(StringTable.GetString(1247494678));
        AddEntry(StringTable.GetString(1247494384));
        AddEntry(StringTable.GetString(1247496150));
        AddEntry(StringTable.GetString(1247495860));
        AddEntry(StringTable.GetString(1247495576));
        AddEntry(StringTable.GetString(1247495343));
        AddEntry(StringTable.GetString(1247493020));
        AddEntry(StringTable.GetString(1247492731));
        AddEntry(StringTable.GetString(1247492435));
        AddEntry(StringTable.GetString(1247492173));
        AddEntry(StringTable.GetString(1247493941));
        AddEntry(StringTable.GetString(1247493710));
        AddEntry(StringTable.GetString(1247493418));
        AddEntry(StringTable.GetString(1247493135));
        AddEntry(StringTable.GetString(1247490885));
        // This ID is also passed earlier in the list; a repeat is harmless to AddEntry because it
        // replaces an existing key instead of calling Add, which would throw.
        AddEntry(StringTable.GetString(1247497283));
        AddEntry(StringTable.GetString(1247490712));
        AddEntry(StringTable.GetString(1247490443));
        AddEntry(StringTable.GetString(1247490159));
        AddEntry(StringTable.GetString(1247491905));
        AddEntry(StringTable.GetString(1247491611));
        AddEntry(StringTable.GetString(1247491333));
        AddEntry(StringTable.GetString(1247488991));
        AddEntry(StringTable.GetString(1247488707));
        AddEntry(StringTable.GetString(1247488425));
        AddEntry(StringTable.GetString(1247488143));
        AddEntry(StringTable.GetString(1247489896));
        AddEntry(StringTable.GetString(1247489617));
        AddEntry(StringTable.GetString(1247489338));
        AddEntry(StringTable.GetString(1247489062));
        AddEntry(StringTable.GetString(1247486723));
        AddEntry(StringTable.GetString(1247486439));
        AddEntry(StringTable.GetString(1247486146));
        AddEntry(StringTable.GetString(1247487924));
        AddEntry(StringTable.GetString(1247487635));
        AddEntry(StringTable.GetString(1247487344));
        AddEntry(StringTable.GetString(1247487068));
        AddEntry(StringTable.GetString(1247484749));
        AddEntry(StringTable.GetString(1247484492));
        AddEntry(StringTable.GetString(1247484220));
        AddEntry(StringTable.GetString(1247483923));
        AddEntry(StringTable.GetString(1247485725));
        AddEntry(StringTable.GetString(1247485422));
        AddEntry(StringTable.GetString(1247485132));
        AddEntry(StringTable.GetString(1247484982));
        AddEntry(StringTable.GetString(1247482769));
        AddEntry(StringTable.GetString(1247482488));
        AddEntry(StringTable.GetString(1247482305));
        AddEntry(StringTable.GetString(1247482024));
        AddEntry(StringTable.GetString(1247483788));
        AddEntry(StringTable.GetString(1247483490));
        AddEntry(StringTable.GetString(1247483209));
        AddEntry(StringTable.GetString(1247482918));
        AddEntry(StringTable.GetString(1247480579));
        AddEntry(StringTable.GetString(1247480295));
        AddEntry(StringTable.GetString(1247480007));
        AddEntry(StringTable.GetString(1247481756));
        AddEntry(StringTable.GetString(1247481485));
        AddEntry(StringTable.GetString(1247481216));
        AddEntry(StringTable.GetString(1247480955));
        AddEntry(StringTable.GetString(1247478629));
        AddEntry(StringTable.GetString(1247478338));
        AddEntry(StringTable.GetString(1247478173));
        AddEntry(StringTable.GetString(1247477874));
        AddEntry(StringTable.GetString(1247479635));
        AddEntry(StringTable.GetString(1247479412));
        AddEntry(StringTable.GetString(1247479183));
        AddEntry(StringTable.GetString(1247478880));
        AddEntry(StringTable.GetString(1246034745));
        AddEntry(StringTable.GetString(1246034479));
        AddEntry(StringTable.GetString(1246034170));
        AddEntry(StringTable.GetString(1246035942));
        AddEntry(StringTable.GetString(1246035651));
        AddEntry(StringTable.GetString(1246035494));
        AddEntry(StringTable.GetString(1246035222));
    }

    internal void AddEntry(string entry)
    {
        // The Guid constructor accepts 32 hex digits without hyphens or braces; Substring throws
        // ArgumentOutOfRangeException for strings shorter than 32 characters, the Guid constructor
        // throws FormatException for non-hex digits, and nothing here catches either.
        Guid guid = new Guid(entry.Substring(0, 32));
        // Checking first keeps Dictionary.Add from throwing ArgumentException on a repeated GUID;
        // the else branch overwrites instead, so the last string added for a GUID wins.
        if (!mEntries.ContainsKey(guid))
        {
            mEntries.Add(guid, entry);
        }
        else
        {
            mEntries[guid] = entry;
        }
    }

    /// <summary>
    /// Returns the entry by GUID, or the entry stored under the empty GUID.
    /// </summary>
    internal string this[Guid guid]
    {
        get
        {
            // A missing GUID does not raise an error here; callers receive the fallback entry.
            if (mEntries.ContainsKey(guid))
            {
                return mEntries[guid];
            }
            else
            {
                // If no entry is stored under Guid.Empty either, this second lookup throws
                // KeyNotFoundException.
                return mEntries[Guid.Empty];
            }
        }
    }
}
