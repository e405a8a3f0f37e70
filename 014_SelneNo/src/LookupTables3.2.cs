/// <summary>
/// Maps two named tables of 256 positions to name strings. Each table is a list of string-table ids
/// that ResolveNames turns into strings in order, with the NotDefined id filling positions that
/// have no entry of their own. CreateTable picks a table by comparing its argument against two
/// table-name strings and wraps each resolved name in a KeyHolder inside an ObjectArrayList. Lookup
/// goes from a name to a char through a lazily built dictionary of CharParser objects keyed by
/// table name, and that dictionary holds a parser only for the name CreateTable maps to the first
/// table.
/// </summary>
internal sealed class LookupTables3 {
    /// <summary>
    /// Id placed at every position that a table leaves without its own entry, so all such positions
    /// resolve to one shared string.
    /// </summary>
    private const int NotDefined = 1523046821;
    /// <summary>
    /// Cache from table name to the parser Lookup uses. It stays null until GetParsers first runs,
    /// and the same dictionary is reused after that.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, CharParser> parsers;
    public LookupTables3() {
    }
    private static System.Collections.Generic.Dictionary<string, CharParser> GetParsers() {
        if (parsers == null) {
            // Only one entry is registered, under the same name id that CreateTable maps to the
            // first table. Lookup with any other table name therefore throws KeyNotFoundException
            // from the dictionary indexer.
            parsers = new System.Collections.Generic.Dictionary<string, CharParser>(){ {StringTable.GetString(1522878114), new GlyphNameMap()} };
        }
        return parsers;
    }
    /// <summary>
    /// Converts ids to strings position by position, so names[i] comes from ids[i] and the result
    /// has the same length. The tables rely on this to keep each name at its index.
    /// </summary>
    private static string[] ResolveNames(int[] ids) {
        string[] names = new string[ids.Length];
        for (int i = 0; i < ids.Length; i++) {
            names[i] = StringTable.GetString(ids[i]);
        }
        return names;
    }
    /// <summary>
    /// Holds 256 ids in all. Positions 0 to 31 and 127 to 160 are NotDefined, and 32 to 126 hold 95
    /// entries. Positions 161 to 255 mix entries with NotDefined gaps, for example at 176, 181 and
    /// the run from 209 to 224.
    /// </summary>
    private static string[] GetFirstTable() {
        return ResolveNames(new int[] {
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            1522927368, 1523046827, 1523046814, 1523046799, 1523046526, 1523046509, 1523046483, 1523046467, 1523046450, 1523046434,
            1523046429, 1523046402, 1523046647, 1523046651, 1523046638, 1523046621, 1523046593, 1523046602, 1523046588, 1523046566,
            1523046570, 1523046559, 1523046528, 1523046538, 1523047294, 1523047266, 1523047255, 1523047259, 1523047243, 1523047228,
            1523047200, 1523047190, 1523047175, 1522944367, 1523047182, 1522990473, 1522990303, 1522990208, 1523047414, 1523047422,
            1523047398, 1523047406, 1523047382, 1523047390, 1522990768, 1522989418, 1522989334, 1522989174, 1522989155, 1523047366,
            1522989294, 1522989216, 1522989827, 1522990079, 1523047374, 1523047350, 1523047358, 1522989671, 1523047334, 1523047342,
            1523047320, 1523047304, 1523047013, 1523046999, 1523046982, 1523046966, 1523046974, 1523046950, 1523046958, 1523046934,
            1523046942, 1523046918, 1523046926, 1523047158, 1523047166, 1522927972, 1523047142, 1523047150, 1523047126, 1523047134,
            1523047110, 1523047118, 1523047094, 1522925827, 1523047102, 1523047078, 1523047086, 1523047062, 1523047070, 1523047046,
            1523047054, 1523045750, 1523045734, 1523045736, 1523045723,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            NotDefined, NotDefined,
            1523045706, 1523045669, 1523045678, 1523045663, 1523045644, 1523045878, 1523045861, 1523045867, 1523045848, 1523045834,
            1523045799, 1523045779, 1523045775, 1523045498, 1523045485, NotDefined, 1523045460, 1523045467, 1523045454, 1523045438,
            NotDefined, 1523045397, 1523045381, 1523045384, 1523045607, 1523045584, 1523045580, 1522999643, 1523045563, NotDefined,
            1523045525, NotDefined, 1523045510, 1523045514, 1523046270, 1523046249, 1523046237, 1523046208, 1523046196, 1523046180,
            NotDefined, 1523046165, 1523046174, NotDefined, 1523046156, 1523046393, 1523046380, 1523046352,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            1523034616, NotDefined, 1523046343, NotDefined, NotDefined, NotDefined, NotDefined,
            1523046321, 1523046308, 1523046315, 1523046290, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            1523046287, NotDefined, NotDefined, NotDefined, 1523046006, NotDefined, NotDefined,
            1523045991, 1523045994, 1523045977, 1523045952, NotDefined, NotDefined, NotDefined, NotDefined
        });
    }
    /// <summary>
    /// Also holds 256 ids. It has the same 32 leading NotDefined positions and the same ids at 32
    /// to 126, except at position 45. Positions 127 to 143 are NotDefined, and 144 to 255 hold
    /// entries with gaps only at 153 and 156. Some ids repeat, such as the one at both 152 and 168,
    /// so two positions can give the same name.
    /// </summary>
    private static string[] GetSecondTable() {
        return ResolveNames(new int[] {
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            1522927368, 1523046827, 1523046814, 1523046799, 1523046526, 1523046509, 1523046483, 1523046467, 1523046450, 1523046434,
            1523046429, 1523046402, 1523046647, 1523044672, 1523046638, 1523046621, 1523046593, 1523046602, 1523046588, 1523046566,
            1523046570, 1523046559, 1523046528, 1523046538, 1523047294, 1523047266, 1523047255, 1523047259, 1523047243, 1523047228,
            1523047200, 1523047190, 1523047175, 1522944367, 1523047182, 1522990473, 1522990303, 1522990208, 1523047414, 1523047422,
            1523047398, 1523047406, 1523047382, 1523047390, 1522990768, 1522989418, 1522989334, 1522989174, 1522989155, 1523047366,
            1522989294, 1522989216, 1522989827, 1522990079, 1523047374, 1523047350, 1523047358, 1522989671, 1523047334, 1523047342,
            1523047320, 1523047304, 1523047013, 1523046999, 1523046982, 1523046966, 1523046974, 1523046950, 1523046958, 1523046934,
            1523046942, 1523046918, 1523046926, 1523047158, 1523047166, 1522927972, 1523047142, 1523047150, 1523047126, 1523047134,
            1523047110, 1523047118, 1523047094, 1522925827, 1523047102, 1523047078, 1523047086, 1523047062, 1523047070, 1523047046,
            1523047054, 1523045750, 1523045734, 1523045736, 1523045723,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined, NotDefined,
            NotDefined,
            1523046006, 1523045510, 1523045514, 1523046270, 1523046249, 1523046237, 1523046208, 1523046196, 1523046180, NotDefined,
            1523046165, 1523046174, NotDefined, 1523046156, 1523046393, 1523046380, 1522679878, 1523045706, 1523045669, 1523045678,
            1523045867, 1523045644, 1523046048, 1523045861, 1523046180, 1523044635, 1523046343, 1523045799, 1523045933, 1523046651,
            1523044689, 1523046237, 1523046032, 1523048851, 1523044711, 1523044655, 1523045514, 1523045916, 1523045397, 1523045438,
            1523046174, 1523045939, 1523046290, 1523045580, 1523046082, 1523046137, 1523046027, 1523045525, 1523044824, 1523044619,
            1523044862, 1523044787, 1523044840, 1523044815, 1523034616, 1523044774, 1523044452, 1523044759, 1523044762, 1523044468,
            1523044408, 1523044459, 1523044446, 1523044424, 1522815440, 1523044399, 1523044579, 1523044370, 1523044353, 1523044566,
            1523044595, 1523044670, 1523046308, 1523044505, 1523044552, 1523044543, 1523044521, 1523044492, 1523046110, 1523045952,
            1523045159, 1523045206, 1523045189, 1523045150, 1523045175, 1523045162, 1523046287, 1523045133, 1523045315, 1523045362,
            1523045345, 1523045331, 1523045255, 1523045302, 1523045285, 1523045271, 1522815487, 1523045258, 1523044942, 1523044985,
            1523044972, 1523044925, 1523044958, 1523046077, 1523045994, 1523045092, 1523044887, 1523044890, 1523045108, 1523045099,
            1523046023, 1523045086
        });
    }
    /// <summary>
    /// Selects the id list by comparing tableName against two table-name strings. A null or unknown
    /// name matches neither and reaches the throw, which passes tableName as the exception's
    /// parameter name.
    /// </summary>
    public static ObjectArrayList CreateTable(string tableName) {
        string[] names;
        if (tableName == StringTable.GetString(1522679883)) {
            names = GetSecondTable();
        }
        else if (tableName == StringTable.GetString(1522878114)) {
            names = GetFirstTable();
        }
        else {
            throw new System.ArgumentOutOfRangeException(tableName);
        }
        // The list is created with the name count, and the loop runs to the list's own Count().
        // Each position gets a KeyHolder for the name at that same position, with both flags
        // false.
        ObjectArrayList list = new ObjectArrayList(names.Length);
        for (int i = 0; i < list.Count(); i++) {
            list[i] = new KeyHolder(names[i], false, false);
        }
        return list;
    }
    /// <summary>
    /// Maps a name back to a char through the cached parser for tableName. Only the first table's
    /// name has a parser.
    /// </summary>
    public static char Lookup(string name, string tableName) {
        return GetParsers()[tableName].ParseChar(name);
    }
}
