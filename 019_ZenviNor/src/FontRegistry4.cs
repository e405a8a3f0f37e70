/*
 * Turns font requests into loaded layouts, using entries read from a set of resource bundles. The
 * constructor reads every bundle once into a linked list sorted by key. GetFont then builds a
 * table of matching loaded entries for each requested name and caches it in fontTables. FindFont,
 * FindFontByChar, FindDefaultFont and FindAnyFont all end in GetFont, each with different names.
 * FindFontByChar also needs a character-to-file map, built from every entry on first use. Writes
 * to fontTables, charFonts and failedFonts happen under syncRoot, while lookups read without the
 * lock and check again inside it before loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class FontRegistry4
{
    // Fields
    private readonly LinkedList<FontEntry> fontEntries;
    /// <summary>
    /// Character-to-file-name map used by FindFontByChar. It is null until first built, and Reset
    /// sets it back to null so the next lookup rebuilds it.
    /// </summary>
    private Dictionary<char, HashSet<string>> charFonts;
    /// <summary>
    /// Names whose family lookup failed in TryGetFamilyName, compared case-insensitively. Nothing
    /// removes them, and Reset does not clear them, so a failed name is never tried again.
    /// </summary>
    private readonly Hashtable failedFonts = System.Collections.Specialized.CollectionsUtil.CreateCaseInsensitiveHashtable();
    private readonly object syncRoot = new object();
    /// <summary>
    /// Per-name cache of KeyedItemTable, keyed case-insensitively. A table is stored even when no
    /// entry matched, so that name is not scanned again. A name whose load threw is not stored and
    /// is loaded again on the next call.
    /// </summary>
    private readonly IDictionary fontTables = CaseInsensitiveDictionaryFactory.CreateCaseInsensitiveTable();
    // Constructors
    internal FontRegistry4(StreamSource3[] bundles)
    {
        fontEntries = LoadEntries(bundles);
    }

    // Methods
    [PortableAttribute(false)]
    private LinkedList<FontEntry> LoadEntries(ICollection<StreamSource3> collection)
    {
        // Entries are keyed by aiky(), and the first entry for a key is kept. A later entry with
        // the same key replaces the stored one only when its ailc() is true, so bundle order
        // decides between equal keys.
        Dictionary<string, FontEntry> dictionary = new Dictionary<string, FontEntry>();
        foreach (var bundle in collection)
        {
            // A bundle whose reading throws is skipped without notice, and the remaining bundles
            // are still read.
            try
            {
                ResourceFileReader shxReader = new ResourceFileReader(bundle);
                FontEntry[] shapes = shxReader.ReadResourceNodes();
                if (shapes != null)
                {
                    foreach (FontEntry shape in shapes)
                    {
                        if (!dictionary.ContainsKey(shape.aiky()) || shape.ailc())
                        {
                            dictionary[shape.aiky()] = shape;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        // Sorted by key with the default string comparer. This order decides how LoadFontTable
        // adds matches, how FindAnyFont tries fonts and how BuildCharMap scans entries.
        return new LinkedList<FontEntry>((FontEntry[])System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.OrderBy(dictionary, k => k.Key), p => p.Value)));
    }

    /// <summary>
    /// FindDefaultFont tries these names in this order, and the first that resolves wins.
    /// </summary>
    private static readonly string[] defaultFontNames = new string[]
    {
        ResourceStrings2.GetString(-923522113), ResourceStrings2.GetString(-923316577), ResourceStrings2.GetString(-923522058), ResourceStrings2.GetString(-922972407), ResourceStrings2.GetString(-922972389),
        ResourceStrings2.GetString(-922976021), ResourceStrings2.GetString(-923577061), ResourceStrings2.GetString(-922976007), ResourceStrings2.GetString(-923310916)
    };
    /// <summary>
    /// Tries the name as given first. Only when that yields nothing does it look for an alternate
    /// name. A fixed set of names each map to one alternate. For any other name, and only when
    /// findUnicodeFont is set, TryGetFamilyName supplies the family name of a font face.
    /// findCompatibleFont is passed to GetFont on both attempts, and null is returned when neither
    /// resolves.
    /// </summary>
    public TextLayout5 FindFont(string fontName, FontStyle3 style, bool findUnicodeFont, bool findCompatibleFont)
    {
        TextLayout5 aikyOrDefault = GetFont(fontName, style, findCompatibleFont);
        string fileName = null;
        if (aikyOrDefault == null)
        {
            if (fontName == ResourceStrings2.GetString(-923452484))
            {
                fileName = ResourceStrings2.GetString(-923316577);
            }
            else
            {
                if (fontName == ResourceStrings2.GetString(-923522551))
                {
                    fileName = ResourceStrings2.GetString(-923522054);
                }
                else
                {
                    if (fontName == ResourceStrings2.GetString(-923522531))
                    {
                        fileName = ResourceStrings2.GetString(-923522101);
                    }
                    else
                    {
                        if (fontName == ResourceStrings2.GetString(-923522077))
                        {
                            fileName = ResourceStrings2.GetString(-923522082);
                        }
                        else
                        {
                            if (fontName == ResourceStrings2.GetString(-923522058))
                            {
                                fileName = ResourceStrings2.GetString(-923522130);
                            }
                            else
                            {
                                if (fontName == ResourceStrings2.GetString(-923521255))
                                {
                                    fileName = ResourceStrings2.GetString(-923310933);
                                }
                                else
                                {
                                    if (findUnicodeFont)
                                    {
                                        this.TryGetFamilyName(fontName, out fileName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Retries only when a non-empty alternate was found; a failed family lookup leaves
            // fileName null.
            if (BinaryUtil.IsNonEmpty(fileName))
            {
                aikyOrDefault = GetFont(fileName, style, findCompatibleFont);
            }
        }
        return aikyOrDefault;
    }

    /// <summary>
    /// Picks one file that covers the character and resolves it by name. Returns null in two cases:
    /// no scanned entry lists the character, or strong is set and the preferred file for the
    /// original type does not cover it.
    /// </summary>
    public TextLayout5 FindFontByChar(char symbol, FontStyle3 style, string originalFontType, bool strong)
    {
        TextLayout5 result = null;
        Dictionary<char, HashSet<string>> map = this.charFonts;
        // The lock is taken only while the map is missing. BuildCharMap checks again under the
        // same reentrant lock, so concurrent first callers build the map once.
        if (map == null)
        {
            lock (this.syncRoot)
            {
                this.BuildCharMap();
                map = this.charFonts;
            }
        }
        if (map.ContainsKey(symbol))
        {
            HashSet<string> hashSet = map[symbol];
            string fileName = string.Empty;
            // For this original font type one file is preferred. With strong set, its absence ends
            // the lookup instead of falling through to the general order.
            if (originalFontType == ResourceStrings2.GetString(-922976041))
            {
                if (hashSet.Contains(ResourceStrings2.GetString(-923522113)))
                {
                    fileName = ResourceStrings2.GetString(-923522113);
                }
                else
                {
                    if (strong)
                    {
                        return null;
                    }
                }
            }
            // General preference order over the files that contain the character. If none of the
            // listed names is present, the first name the set enumerates is used, and a HashSet
            // does not define that order.
            if (fileName == string.Empty)
            {
                if (hashSet.Contains(ResourceStrings2.GetString(-923316577)))
                {
                    fileName = ResourceStrings2.GetString(-923316577);
                }
                else
                {
                    if (hashSet.Contains(ResourceStrings2.GetString(-923522113)))
                    {
                        fileName = ResourceStrings2.GetString(-923522113);
                    }
                    else
                    {
                        if (hashSet.Contains(ResourceStrings2.GetString(-922976039)))
                        {
                            fileName = ResourceStrings2.GetString(-922976039);
                        }
                        else
                        {
                            if (hashSet.Contains(ResourceStrings2.GetString(-923522054)))
                            {
                                fileName = ResourceStrings2.GetString(-923522054);
                            }
                            else
                            {
                                if (hashSet.Contains(ResourceStrings2.GetString(-923522101)))
                                {
                                    fileName = ResourceStrings2.GetString(-923522101);
                                }
                                else
                                {
                                    if (hashSet.Contains(ResourceStrings2.GetString(-923522082)))
                                    {
                                        fileName = ResourceStrings2.GetString(-923522082);
                                    }
                                    else
                                    {
                                        if (hashSet.Contains(ResourceStrings2.GetString(-923522130)))
                                        {
                                            fileName = ResourceStrings2.GetString(-923522130);
                                        }
                                        else
                                        {
                                            using (HashSet<string>.Enumerator enumerator = hashSet.GetEnumerator())
                                            {
                                                while (enumerator.MoveNext())
                                                {
                                                    fileName = enumerator.Current;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Both flags are false, so there is no family-name lookup and GetFont may fall back to
            // Find with false.
            result = this.FindFont(fileName, style, false, false);
        }
        return result;
    }

    /// <summary>
    /// Checks once without the lock and again inside it, so a name recorded by another thread while
    /// this one waited is not tried again. Successful family names are not cached; each call builds
    /// a new FontFace.
    /// </summary>
    private bool TryGetFamilyName(string fontName, out string font)
    {
        if (this.failedFonts.Contains(fontName))
        {
            font = null;
            return false;
        }
        lock (this.syncRoot)
        {
            if (this.failedFonts.Contains(fontName))
            {
                font = null;
                return false;
            }
            // An empty name is recorded as failed without building a FontFace.
            if (string.IsNullOrEmpty(fontName))
            {
                this.failedFonts.Add(fontName, fontName);
                font = null;
                return false;
            }
            try
            {
                FontFace fontFace = new FontFace(fontName);
                font = fontFace.GetFamilyName();
                return true;
            }
            catch (Exception)
            {
                // Any exception from building the face or reading its family name marks the name
                // as failed for the life of this registry.
                this.failedFonts.Add(fontName, fontName);
                font = null;
                return false;
            }
        }
    }
    /// <summary>
    /// Walks defaultFontNames in order, allowing the looser Find fallback, and returns the first
    /// hit, or null when none loads.
    /// </summary>
    public TextLayout5 FindDefaultFont(FontStyle3 style)
    {
        for (int i = 0; i < defaultFontNames.Length; i++)
        {
            var fileName = defaultFontNames[i];
            TextLayout5 aikyOrDefault = this.GetFont(fileName, style, false);
            if (aikyOrDefault != null)
            {
                return aikyOrDefault;
            }
        }
        return null;
    }

    /// <summary>
    /// Tries each entry's aikw() name in sorted order. It accepts the first layout that is not
    /// compact and whose TryRegisterFont returns true, and every table loaded along the way stays
    /// cached. If none qualifies, it resolves one fixed name without those two checks, which may
    /// still give null.
    /// </summary>
    public TextLayout5 FindAnyFont()
    {
        var current = this.fontEntries.First;
        while (current != null)
        {
            TextLayout5 aikyOrDefault = GetFont(current.Value.aikw(), FontStyle3.Regular, false);
            if (aikyOrDefault != null)
            {
                if (!aikyOrDefault.GetIsCompact() && aikyOrDefault.TryRegisterFont())
                {
                    return aikyOrDefault;
                }
            }
            current = current.Next;
        }
        return GetFont(ResourceStrings2.GetString(-923577061), FontStyle3.Regular, false);
    }

    /// <summary>
    /// Returns the aiky() keys in sorted entry order; after Reset the list is empty.
    /// </summary>
    public List<string> GetFontNames()
    {
        if (fontEntries == null)
        {
            return null;
        }
        List<string> list = new List<string>();
        var current = this.fontEntries.First;
        while (current != null)
        {
            list.Add(current.Value.aiky());
            current = current.Next;
        }
        return list;
    }

    /// <summary>
    /// Clears the entry list and the character map, but not fontTables or failedFonts. Tables
    /// cached before the call keep answering GetFont. Names not yet cached now load and cache empty
    /// tables.
    /// </summary>
    public void Reset()
    {
        lock (this.syncRoot)
        {
            if (this.fontEntries != null)
            {
                this.fontEntries.Clear();
                this.charFonts = null;
            }
        }
    }

    /// <summary>
    /// Returns the cached table for a name, or null when GetFont has not stored one; it never
    /// loads.
    /// </summary>
    internal KeyedItemTable GetFamily(string fontShapeKey)
    {
        return (KeyedItemTable)this.fontTables[fontShapeKey];
    }

    [PortableAttribute(false)]
    private TextLayout5 GetFont(string fontName, FontStyle3 style, bool findFonts)
    {
        KeyedItemTable ncrypRShxFontShapes = (KeyedItemTable)this.fontTables[fontName];
        if (ncrypRShxFontShapes == null)
        {
            lock (this.syncRoot)
            {
                ncrypRShxFontShapes = (KeyedItemTable)this.fontTables[fontName];
                if (ncrypRShxFontShapes == null)
                {
                    try
                    {
                        ncrypRShxFontShapes = this.LoadFontTable(fontName);
                        this.fontTables[fontName] = ncrypRShxFontShapes;
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
        }
        // Find with true is tried first, and Find with false only when findFonts is false. Passing
        // true limits the result to the first lookup.
        TextLayout5 aikyOrDefault = ncrypRShxFontShapes.Find(style, true);
        if (aikyOrDefault == null && !findFonts)
        {
            aikyOrDefault = ncrypRShxFontShapes.Find(style, false);
        }
        return aikyOrDefault;
    }
    
    /// <summary>
    /// Collects every entry that belongs to the name, loading each match from its bundle here. An
    /// entry whose aikw() matches the name through NameMatcher.diyw is added only if its loaded
    /// layout also lists the name as an alias. Failing that, an entry is added without the alias
    /// check when the base name of its aiku() matches the requested base name through the same diyw
    /// call. An exception from any load reaches GetFont, which then caches nothing for the name.
    /// </summary>
    private KeyedItemTable LoadFontTable(string fontName)
    {
        KeyedItemTable ncrypRShxFontShapes = new KeyedItemTable(fontName);
        var current = this.fontEntries.First;
        while (current != null)
        {
            bool flag = false;
            bool searchInFontAlias = false;
            if (!NameMatcher.diyw(fontName, current.Value.aikw()))
            {
                if (current.Value.aiku() != null)
                {
                    string fontBaseName = GetBaseName(current.Value.aiku());
                    if (NameMatcher.diyw(FontRegistry4.GetBaseName(fontName), fontBaseName))
                    {
                        flag = true;
                        searchInFontAlias = true;
                    }
                }
            }
            else
            {
                flag = true;
            }
            if (flag)
            {
                ResourceFileReader shxReader = new ResourceFileReader(current.Value.aila());
                TextLayout5 fontModel = shxReader.Load(current.Value.aiky());
                if (searchInFontAlias || fontModel.ContainsAlias(fontName))
                {
                    ncrypRShxFontShapes.Add(fontModel);
                }
            }
            current = current.Next;
        }
        return ncrypRShxFontShapes;
    }

    /// <summary>
    /// Drops the directory, the extension and then trailing underscores. For example, "abc__.shx"
    /// becomes "abc__", whose last non-underscore is at index 2, so "abc" is returned. A name made
    /// only of underscores, such as "___", comes back unchanged because no other character is
    /// found.
    /// </summary>
    private static string GetBaseName(string fileName)
    {
        string text = System.IO.Path.GetFileNameWithoutExtension(fileName);
        int num = -1;
        int num2 = text.Length - 1;
        while (num2 >= 0)
        {
            if (text[num2] != '_')
            {
                num = num2;
                break;
            }
            num2--;
        }
        if (num < 0)
        {
            return text;
        }
        return text.Substring(0, num + 1);
    }

    /// <summary>
    /// Built lazily under the lock; the null check inside guards against a second thread that was
    /// waiting. The map is stored only when complete, so lock-free readers never see it half
    /// filled.
    /// </summary>
    private void BuildCharMap()
    {
        object obj = this.syncRoot;
        lock (obj)
        {
            LinkedListNode<FontEntry> linkedListNode;
            if (this.charFonts == null)
            {
                Dictionary<char, HashSet<string>> map = new Dictionary<char, HashSet<string>>();
                // Holds the aikw() of the last entry that loaded. Only an entry directly after it
                // with the same aikw() is skipped; a repeat further down the list is loaded again.
                string fileName = string.Empty;
                linkedListNode = this.fontEntries.First;
                while (linkedListNode != null)
                {
                    FontEntry fileBundli = linkedListNode.Value;
                    if (fileName != fileBundli.aikw())
                    {
                        // A failing entry is skipped and fileName keeps its old value, so the next
                        // entry with the same aikw() is still tried.
                        try
                        {
                            ResourceFileReader shxReader = new ResourceFileReader(linkedListNode.Value.aila());
                            TextLayout5 fontModel = shxReader.Load(fileBundli.aiky());
                            if (fontModel != null)
                            {
                                // Layouts with a color scheme are loaded but add no characters.
                                if (!fontModel.HasColorScheme())
                                {
                                    char[] array = fontModel.GetWidthMap().dyvu();
                                    for (int i = 0; i < array.Length; i++)
                                    {
                                        char c = array[i];
                                        this.AddCharFont(map, c, fileBundli.aikw());
                                    }
                                }
                                // Every successful load empties fontTables, so after the map is
                                // built GetFont reloads any name it is asked for.
                                this.fontTables.Clear();
                                fileName = fileBundli.aikw();
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    linkedListNode = linkedListNode.Next;
                }
                this.charFonts = map;
            }
        }
    }

    /// <summary>
    /// Adds fileName to the set for charCode, creating the set on first use. Names are interned so
    /// all sets share one instance per distinct name, and a name already present is left as is.
    /// </summary>
    private void AddCharFont(Dictionary<char, HashSet<string>> map, char charCode, string fileName)
    {
        HashSet<string> hashSet = null;
        string item = string.Intern(fileName);
        if (map.ContainsKey(charCode))
        {
            hashSet = map[charCode];
            if (!hashSet.Contains(item))
            {
                hashSet.Add(item);
                return;
            }
        }
        else
        {
            hashSet = new HashSet<string>();
            hashSet.Add(item);
            map.Add(charCode, hashSet);
        }
    }
}
