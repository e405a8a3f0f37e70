using System;
using System.Web;
using System.Collections;
using System.IO;

#region ZenbeMex.Core.0.cs
/// <summary>
/// Holds one simple CSS selector split into parent, tag, id, class and pseudo parts; Parse builds
/// it from text, IsValid checks which combinations are allowed, and the Matches methods test for an
/// exact shape of present and absent parts.
/// </summary>
internal sealed class CssSelector
{
    private readonly string parent;
    private readonly string tag;
    private readonly string id;
    private readonly string className;
    private readonly string pseudo;
    internal CssSelector(string parent, string tag, string id, string className, string pseudo)
    {
        this.parent = parent;
        this.tag = tag;
        this.id = id;
        this.className = className;
        this.pseudo = pseudo;
    }
    /// <summary>
    /// The checks in IsValid refer to this table by position: the first entry has its own rule, and
    /// the sixth and seventh entries restrict the tag.
    /// </summary>
    private static readonly string[] SupportedPseudos = new string[7] { StringTable.cgza(1247620130), StringTable.cgza(1247609498), StringTable.cgza(1247609515), StringTable.cgza(1247733868), StringTable.cgza(1247614663), StringTable.cgza(1247103720), StringTable.cgza(1247609335) };
    private static readonly char[] CombinatorChars = new char[] { '>', '+', '~' };
    /// <summary>
    /// Parts are peeled from the right end: pseudo after ':', then class after '.', then id after
    /// '#', and what remains is the tag. Tracing "p#x.y:z" (length 7): pseudo "z" leaves length 5,
    /// class "y" leaves 3, id "x" leaves 1, tag "p". Each ExtractPart call uses the first
    /// occurrence of its marker, so "a:b:c" yields pseudo "b:c".
    /// </summary>
    internal static CssSelector Parse(string selector)
    {
        int length = selector.Length;
        string className;
        int spaceIndex;

        string pseudo, id;
        string parent = string.Empty;
        // Only the last space splits off the parent, so "div ul li" gives parent "div ul" and
        // selector "li". A leading space (index 0) is not split.
        spaceIndex = selector.LastIndexOf(' ');
        if (spaceIndex > 0)
        {
            // A '>', '+' or '~' anywhere before the last space yields a selector whose parts are
            // all empty strings. Combinators after the last space are not checked here.
            if (selector.IndexOfAny(CombinatorChars, 0, spaceIndex) >= 0)
                return new CssSelector(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            parent = selector.Substring(0, spaceIndex);
            selector = selector.Substring(spaceIndex + 1);
            // From here on, length is the end of the part still to be parsed, and each extraction
            // trims its part and marker off that end.
            length = selector.Length;
        }
        pseudo = ExtractPart(selector, length, ':');
        if (pseudo.Length > 0)
            length -= pseudo.Length + 1;
        className = ExtractPart(selector, length, '.');
        if (className.Length > 0)
            length -= className.Length + 1;
        id = ExtractPart(selector, length, '#');
        if (id.Length > 0)
            length -= id.Length + 1;
        string tag = string.Empty;
        // Each extraction only succeeds when its marker lies before the current length, so length
        // cannot go below zero here.
        if (length >= 0)
            tag = selector.Substring(0, length);
        // Only the class is lower-cased; tag, id and pseudo keep their case, so callers of the
        // Matches methods must pass class names in lower case.
        className = className.ToLowerInvariant();
        return new CssSelector(parent, tag, id, className, pseudo);
    }
    /// <summary>
    /// Each part is tested with StringHelper.dwlf before its content rule applies. Out-of-order
    /// markers end up here: "p.y#x" parses with class "y#x" and no id, which the '#' check on the
    /// class rejects.
    /// </summary>
    internal bool IsValid()
    {
        if (IsEmpty())
            return false;
        if (StringHelper.dwlf(Tag()) && !Identifiers.csoc(Tag()))
            return false;
        if (StringHelper.dwlf(Id()) && Id().IndexOf('#') >= 0)
            return false;
        if (StringHelper.dwlf(ClassName()))
        {
            if (ClassName().IndexOf('.') >= 0 || ClassName().IndexOf('#') >= 0)
                return false;
        }
        if (StringHelper.dwlf(Pseudo()))
        {
            if (ArrayHelper.craj(SupportedPseudos, Pseudo()) < 0)
                return false;
            // The first supported pseudo is only accepted when tag, id and class all fail dwlf.
            if (Pseudo() == StringTable.cgza(1247620130))
            {
                if (StringHelper.dwlf(Tag()) || StringHelper.dwlf(Id()) || StringHelper.dwlf(ClassName()))
                    return false;
            }
            // The sixth and seventh supported pseudos allow no tag other than one specific tag
            // value.
            if (Pseudo() == StringTable.cgza(1247103720) || Pseudo() == StringTable.cgza(1247609335))
            {
                if (StringHelper.dwlf(Tag()) && Tag() != StringTable.cgza(1247024265))
                    return false;
            }
        }
        // A selector passing dwlf for both id and class is rejected.
        if (StringHelper.dwlf(Id()) && StringHelper.dwlf(ClassName()))
            return false;
        return true;
    }
    internal bool IsEmpty()
    {
        return HasParts(false, false, false, false);
    }
    internal bool MatchesTag(string tagName)
    {
        return HasParts(true, false, false, false) && Tag() == tagName;
    }
    internal bool MatchesTagAndClassWithPseudo(string tagName, string name)
    {
        return HasParts(true, false, true, true) && Tag() == tagName && ClassName() == name;
    }
    internal bool MatchesClass(string name)
    {
        return HasParts(false, false, true, false) && ClassName() == name;
    }
    internal bool MatchesClassWithPseudo(string name)
    {
        return HasParts(false, false, true, true) && ClassName() == name;
    }
    internal bool MatchesPseudo(string name)
    {
        return HasParts(false, false, false, true) && Pseudo() == name;
    }
    internal bool MatchesTagAndClassOnly(string tagName, string name)
    {
        return HasParts(true, false, true, false) && Tag() == tagName && ClassName() == name;
    }
    internal bool MatchesTagWithClass(string tagName)
    {
        return HasParts(true, false, true, false) && Tag() == tagName;
    }
    internal bool MatchesTagAndPseudo(string tagName, string name)
    {
        return HasParts(true, false, false, true) && Tag() == tagName && Pseudo() == name;
    }
    /// <summary>
    /// Unlike the other Matches methods, this one needs the tag to equal tagName and at least one
    /// of id, class or pseudo to pass dwlf; with allowClass false, a class that passes dwlf
    /// disqualifies the selector.
    /// </summary>
    internal bool MatchesTagWithAnyPart(string tagName, bool allowClass)
    {
        if (!allowClass)
        {
            if (HasValue(ClassName(), true))
                return false;
        }
        return Tag() == tagName && (HasValue(Id(), true) || HasValue(ClassName(), true) || HasValue(Pseudo(), true));
    }
    internal string Parent()
    {
        return this.parent;
    }
    internal string Tag()
    {
        return this.tag;
    }
    internal string Id()
    {
        return this.id;
    }
    internal string ClassName()
    {
        return this.className;
    }
    internal string Pseudo()
    {
        return this.pseudo;
    }
    /// <summary>
    /// Returns the text between the first marker and end, or an empty string when the marker is
    /// missing or lies at or after end.
    /// </summary>
    private static string ExtractPart(string selector, int end, char marker)
    {
        int index = selector.IndexOf(marker);
        if (index >= 0 && index < end)
            return selector.Substring(index + 1, end - index - 1);
        return string.Empty;
    }
    /// <summary>
    /// Each flag states the dwlf result that part must have, so the test fixes an exact shape
    /// rather than a minimum, for example HasParts(true, false, true, false) rejects a selector
    /// that also has a pseudo.
    /// </summary>
    private bool HasParts(bool hasTag, bool hasId, bool hasClass, bool hasPseudo)
    {
        return HasValue(Tag(), hasTag) && HasValue(Id(), hasId) && HasValue(ClassName(), hasClass) && HasValue(Pseudo(), hasPseudo);
    }
    private static bool HasValue(string value, bool expected)
    {
        return StringHelper.dwlf(value) == expected;
    }
}

#endregion

#region ZenbeMex.Core.1.cs
/// <summary>
/// Ordered list of DataEntry items that is treated as immutable: WithEntry, WithoutEntry and the
/// merges return new lists and never change the input.
/// </summary>
internal sealed class EntryList : EntryBase
{
    private readonly System.Collections.Generic.IList<DataEntry> entries;
    public EntryList(byte[] fontData) : this(new System.IO.MemoryStream(fontData, false))
    { }

    internal EntryList(System.Collections.Generic.IList<DataEntry> fontTables)
    {
        this.entries = fontTables;
    }

    public EntryList(System.IO.Stream stream)
    {
        this.entries = new System.Collections.Generic.List<DataEntry>();
        // Both Primary and Secondary are accepted as the first kind. The first entry is read with
        // its glyph and per-table lists, then further entries are read while csij reports
        // Secondary.
        ISourceRecord source = ISourceRecord.csie(stream);
        ChunkKind2 kind = source.csil();
        {
            switch (kind)
            {
                case ChunkKind2.Primary:
                case ChunkKind2.Secondary:
                    {
                        HeaderEntry fontDirectoryHeader = ReadHeader(source);
                        Descriptor header = EntryBase.agua(source);
                        System.Collections.Generic.IList<Attribute3> dataTables = EntryBase.agub(source);
                        System.Collections.Generic.IList<Annotation> dataGlyphs;
                        System.Collections.Generic.IList<Descriptor> dataTableHeaders;
                        System.Collections.Generic.IList<System.Collections.Generic.IList<Attribute3>> dataTablesForTables;
                        EntryBase.agua(source, out dataGlyphs, out
                            dataTableHeaders, out dataTablesForTables);
                        this.entries.Add(new DataEntry(fontDirectoryHeader, header, dataTables
                            , dataGlyphs, dataTableHeaders, dataTablesForTables)
                        );
                        while (source.csij() == ChunkKind2.Secondary)
                        {
                            this.entries.Add(ReadEntry(source));
                        }
                        break;
                    }

                default:
                    {
                        throw new System.IO.IOException(StringTable.cgza(1246074169) + ((int)kind)
                            .ToString(StringTable.cgza(1247031785)));
                    }
            }
        }
    }

    /// <summary>
    /// Assumes at least one entry; callers such as MergeWithOptions rely on this.
    /// </summary>
    public DataEntry GetFirst()
    {
        return this.entries[0];
    }

    /// <summary>
    /// Linear search that returns the first entry with a matching ecoj id, or null when none
    /// matches.
    /// </summary>
    public DataEntry FindById(long id)
    {
        foreach (DataEntry entry in this.entries)
        {
            if (id == entry.ecoj())
            {
                return entry;
            }
        }
        return null;
    }

    public DataEntry FindByDigest(byte[] digest)
    {
        foreach (DataEntry entry in this.entries)
        {
            if (entry.ecoe(digest))
            {
                return entry;
            }
        }
        return null;
    }

    public byte[] ToBytes()
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        this.WriteTo(stream);
        return stream.ToArray();
    }

    public void WriteTo(System.IO.Stream stream)
    {
        if (stream == null)
            throw new System.ArgumentNullException(StringTable.cgza(1246074105));
        // Entries are written back to back in list order with nothing between them.
        foreach (DataEntry entry in this.entries)
        {
            entry.ecoe(stream);
        }
    }

    public static EntryList WithEntry(EntryList list, DataEntry entry)
    {
        System.Collections.Generic.List<DataEntry> items =
            new System.Collections.Generic.List<DataEntry>(list.entries);
        bool replaced = false;
        bool hasPrimary = false;
        // Every entry with the same ecoj id is replaced; the loop does not stop at the first
        // match. The ecom check reads the entry before any replacement.
        for (int i = 0; i != items.Count; i++)
        {
            DataEntry existing = items[i];
            if (existing.ecoj() == entry.ecoj())
            {
                replaced = true;
                items[i] = entry;
            }
            if (existing.ecom())
            {
                hasPrimary = true;
            }
        }
        // The single-ecom rule is only enforced when adding. A new ecom entry goes to the front,
        // and any other new entry is appended at the end.
        if (!replaced)
        {
            if (entry.ecom())
            {
                if (hasPrimary)
                {
                    throw new System.ArgumentException(StringTable.cgza(1246074102));
                }
                items.Insert(0, entry);
            }
            else
            {
                items.Add(entry);
            }
        }
        return new EntryList(items);
    }

    /// <summary>
    /// Drops every entry sharing the given entry's ecoj id and returns null instead of an unchanged
    /// list when none was found.
    /// </summary>
    public static EntryList WithoutEntry(EntryList list, DataEntry entry)
    {
        int count = list.entries.Count;
        System.Collections.Generic.List<DataEntry> remaining;
        bool found;
        long id = entry.ecoj();
        remaining = new System.Collections.Generic.List<DataEntry>(count);
        found = false;
        foreach (DataEntry existing in list.entries)
        {
            if (existing.ecoj() == id)
            {
                found = true;
                continue;
            }
            remaining.Add(existing);
        }
        if (!found)
        {
            return null;
        }
        else
        {
            return new EntryList(remaining);
        }
    }

    internal static HeaderEntry ReadHeader(ISourceRecord source)
    {
        // csik can yield objects of other types; anything that is not a HeaderEntry ends the read
        // with an IOException naming the object.
        IOutputObject obj = source.csik();
        HeaderEntry header = obj as HeaderEntry;
        if (!(obj is HeaderEntry))
        {
            throw new System.IO.IOException(StringTable.cgza(1246076162) + obj);
        }
        return header;
    }

    /// <summary>
    /// Secondary entries carry only header, descriptor and attributes, unlike the first entry built
    /// in the stream constructor.
    /// </summary>
    internal static DataEntry ReadEntry(ISourceRecord source)
    {
        HeaderEntry header = ReadHeader(source);
        Descriptor descriptor = EntryBase.agua(source);
        System.Collections.Generic.IList<Attribute3> attributes = EntryBase.agub(source);
        return new DataEntry(header, descriptor, attributes);
    }

    public static EntryList Merge(EntryList first, EntryList second)
    {
        return MergeWithOptions(first, second, false, false);
    }

    public static EntryList MergeWithOptions(EntryList first, EntryList second,
        bool hasVerticalTable, bool hasNotVerticalTable)
    {
        // The first entry of second must accept ecok of the first entry of first; otherwise an
        // ArgumentException is thrown.
        if (!second.GetFirst().ecoe(first.GetFirst().ecok()))
        {
            throw new System.ArgumentException(StringTable.cgza(1246074033));
        }

        {
            // Starts with every id in second; ids combined with an entry of first are removed,
            // leaving only the entries unique to second.
            System.Collections.Generic.HashSet<long> subset = new System.Collections.Generic.HashSet<long>();
            foreach (DataEntry g in second.entries)
            {
                subset.Add(g.ecoj());
            }

            System.Collections.Generic.List<DataEntry> result =
                new System.Collections.Generic.List<DataEntry>();

            // Entries of first keep their order, and shared ids are combined by DataEntry.ecoe.
            // For example, first ids [1, 2] and second ids [2, 3] give [1, combined 2, 3].
            foreach (DataEntry a in first.entries)
            {
                DataEntry b = second.FindById(a.ecoj());
                if (b != null)
                {
                    result.Add(DataEntry.ecoe(a, b,
                        hasVerticalTable, hasNotVerticalTable));
                    subset.Remove(a.ecoj());
                }
                else
                {
                    result.Add(a);
                }
            }

            // These entries are appended in HashSet enumeration order, which need not match their
            // order in second. With duplicate ids in second, only the first entry for each id is
            // taken.
            foreach (long g in subset)
            {
                result.Add(second.FindById(g));
            }

            return new EntryList(result);
        }
    }
}
#endregion
