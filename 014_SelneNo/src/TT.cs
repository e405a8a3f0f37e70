/*
 * Maps glyph names, string ids, encoding positions and glyph indices to one another for a font
 * whose data comes from a CodeSource. String ids up to 390 resolve to a fixed name list built from
 * the string table, and higher ids resolve to ASCII strings held in the source's string index.
 * GetGlyphName is the shared step that every name map is built on. The name maps and the fixed
 * name list are built lazily, once, under locks. The Label-based lookups rely on the
 * DefaultGlyphLookup singleton for code-to-name and name-to-code conversion, and EmbeddedFontTable
 * wraps raw embedded font bytes as a data element.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Aspose.Font;

internal sealed class FontCharacterMap : IHandleTable, IGlyphLookup
{
    /// <summary>
    /// String-table ids for the fixed glyph names; InitGlyphNames turns the id at position i into
    /// the name for string id i.
    /// </summary>
    private static readonly int[] GlyphNameIds =
    {
        1523046821, 1522927368, 1523046827, 1523046814, 1523046799, 1523046526, 1523046509, 1523046483,
        1523046467, 1523046450, 1523046434, 1523046429, 1523046402, 1523046647, 1523046651, 1523046638,
        1523046621, 1523046593, 1523046602, 1523046588, 1523046566, 1523046570, 1523046559, 1523046528,
        1523046538, 1523047294, 1523047266, 1523047255, 1523047259, 1523047243, 1523047228, 1523047200,
        1523047190, 1523047175, 1522944367, 1523047182, 1522990473, 1522990303, 1522990208, 1523047414,
        1523047422, 1523047398, 1523047406, 1523047382, 1523047390, 1522990768, 1522989418, 1522989334,
        1522989174, 1522989155, 1523047366, 1522989294, 1522989216, 1522989827, 1522990079, 1523047374,
        1523047350, 1523047358, 1522989671, 1523047334, 1523047342, 1523047320, 1523047304, 1523047013,
        1523046999, 1523046982, 1523046966, 1523046974, 1523046950, 1523046958, 1523046934, 1523046942,
        1523046918, 1523046926, 1523047158, 1523047166, 1522927972, 1523047142, 1523047150, 1523047126,
        1523047134, 1523047110, 1523047118, 1523047094, 1522925827, 1523047102, 1523047078, 1523047086,
        1523047062, 1523047070, 1523047046, 1523047054, 1523045750, 1523045734, 1523045736, 1523045723,
        1523045706, 1523045669, 1523045678, 1523045663, 1523045644, 1523045878, 1523045861, 1523045867,
        1523045848, 1523045834, 1523045799, 1523045779, 1523045775, 1523045498, 1523045485, 1523045460,
        1523045467, 1523045454, 1523045438, 1523045397, 1523045381, 1523045384, 1523045607, 1523045584,
        1523045580, 1522999643, 1523045563, 1523045525, 1523045510, 1523045514, 1523046270, 1523046249,
        1523046237, 1523046208, 1523046196, 1523046180, 1523046165, 1523046174, 1523046156, 1523046393,
        1523046380, 1523046352, 1523034616, 1523046343, 1523046321, 1523046308, 1523046315, 1523046290,
        1523046287, 1523046006, 1523045991, 1523045994, 1523045977, 1523045952, 1523045939, 1523045933,
        1523045916, 1523045895, 1523046135, 1523046137, 1523046127, 1523046110, 1523046082, 1523046077,
        1523046048, 1523046032, 1523046023, 1523046027, 1523044711, 1523044689, 1523044672, 1523044660,
        1523044670, 1523044655, 1523044635, 1523044619, 1523044862, 1523044840, 1523044824, 1523044815,
        1523044787, 1523044774, 1523044759, 1523044762, 1523044468, 1523044452, 1523044459, 1523044446,
        1523044424, 1523044408, 1523044399, 1523044370, 1523044353, 1523044595, 1523044579, 1523044566,
        1523044549, 1523044552, 1523044543, 1523044521, 1523044505, 1523044492, 1523045235, 1523045219,
        1523045206, 1523045189, 1523045175, 1523045159, 1523045162, 1523045150, 1523045133, 1523045362,
        1523045345, 1523045331, 1523045315, 1523045302, 1523045285, 1523045271, 1523045255, 1523045258,
        1523044985, 1523044972, 1523044958, 1523044942, 1523044925, 1523044896, 1523044887, 1523044890,
        1523045108, 1523045092, 1523045099, 1523045086, 1523045070, 1523045053, 1523045039, 1523044999,
        1523043698, 1523043689, 1523043652, 1523043639, 1523043631, 1523043590, 1523043837, 1523043816,
        1523043781, 1523043767, 1523043745, 1523043741, 1523043726, 1523043451, 1523043413, 1523043393,
        1523043389, 1523043374, 1523043354, 1523043580, 1523043563, 1523043527, 1523043511, 1523043495,
        1523043472, 1523043456, 1523044208, 1523044192, 1523044176, 1523044160, 1523044144, 1523044128,
        1523044112, 1523044096, 1523044336, 1523044347, 1523044333, 1523044311, 1523044303, 1523044262,
        1523044252, 1523044235, 1523043962, 1523043945, 1523043932, 1523043907, 1523043894, 1523043877,
        1523043880, 1523043871, 1523043842, 1523044081, 1523044068, 1523044075, 1523044062, 1523044045,
        1523044016, 1523044007, 1523044010, 1523043993, 1523043980, 1523042675, 1523042662, 1523042645,
        1523042648, 1523042639, 1523042610, 1523042593, 1523042580, 1523042560, 1523042800, 1523042791,
        1523042774, 1523042764, 1523042745, 1523042731, 1523042693, 1523042423, 1523042403, 1523042386,
        1523042381, 1523042360, 1523042346, 1523042309, 1523042544, 1523042530, 1523042514, 1523042511,
        1523042471, 1523042455, 1523042432, 1523043186, 1523043183, 1523043164, 1523043148, 1523043129,
        1523043114, 1523043079, 1523043313, 1523043309, 1523043289, 1523043274, 1523043239, 1523043217,
        1523043203, 1523042943, 1523042920, 1523042885, 1523042871, 1523042851, 1523042847, 1523042824,
        1523043045, 1523043024, 1523043023, 1523043003, 1523042965, 1523042951, 1523041660, 1523041646,
        1523041605, 1523041588, 1523041594, 1523041558, 1523041536, 1523041778, 1523041771, 1523041734,
        1523041712, 1523041698, 1523041691, 1523041398, 1523041383, 1523041361, 1523041347, 1523041341,
        1523041322, 1523041284, 1523041523, 1523041505, 1523041491, 1523041485, 1523041471, 1523041428,
        1523041411, 1523042173, 1523042156, 1523042139, 1523042121, 1523042111, 1523042093, 1523042067,
        1523042055, 1523042056, 1523042301, 1523042273, 1523042260, 1523042266, 1523042254
    };

    /// <summary>
    /// The completion flag and child maps are only stored and handed out through the accessors
    /// below; nothing else in this class uses them.
    /// </summary>
    private bool isApplied;
    private List<FontCharacterMap> diff;
    private CodeSource cffTable;

    private NameToCodeMap builtinEncodingMap = null;
    private NameToCodeMap nameToUnicodeMap = null;
    private NameToCodeMap nameToGlyphMap = null;
    private string[] glyphNames = null;

    /// <summary>
    /// Separate lock objects for the lazily built caches; sync2 guards both the glyph index map and
    /// the name-to-code map, so those two builds wait on each other.
    /// </summary>
    private object sync1 = new object();
    private object sync2 = new object();
    private object sync3 = new object();

    internal FontCharacterMap(CodeSource source)
    {
        diff = new List<FontCharacterMap>();
        cffTable = source;
    }

    internal List<FontCharacterMap> GetChildren()
    {
        return diff;
    }

    internal bool IsCompleted()
    {
        return isApplied;
    }

    internal void SetCompleted(bool value)
    {
        isApplied = value;
    }

    /// <summary>
    /// Only a Label gets a real code, taken from the default lookup by its text; any other value,
    /// including null, yields 0.
    /// </summary>
    public uint Add(ValueObjectBase value)
    {
        Label label = value as Label;
        if (label != null)
            return DefaultGlyphLookup.GetInstance().GetCode(label.GetText());

        return 0;
    }

    /// <summary>
    /// Remap and Resolve are not supported and throw NotSupportedException on every call.
    /// </summary>
    public void Remap(uint oldCode, uint newCode)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Tries each name the default lookup lists for the code, in order, and returns the first one
    /// that sits at a nonzero position in the built-in encoding. A name found only at position 0 is
    /// skipped, and if no name qualifies the default label is returned.
    /// </summary>
    public ValueObjectBase Get(uint code)
    {
        int nameCount = DefaultGlyphLookup.GetInstance().GetNameCount(code);
        for (int i = 0; i < nameCount; i++)
        {
            string name = DefaultGlyphLookup.GetInstance().GetName(code, i);
            NameToCodeMap map = GetEncodingNameMap();
            if (map.ContainsKey(name) && map[name] != 0)
                return new Label(name);
        }
        return Label.GetDefault();
    }

    /// <summary>
    /// Reads the custom encoding's code array at the given index; any index past its end yields 0
    /// instead of throwing.
    /// </summary>
    public ValueObjectBase Find(uint code)
    {
        if (code < cffTable.GetEncodingData().GetCustomEncoding().GetCodes().Length)
            return new UIntValue(cffTable.GetEncodingData().GetCustomEncoding().GetCodes()[code]);

        return new UIntValue(0);
    }

    public ValueObjectBase Resolve(GlyphContext context, uint code)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Builds, once, a map from name to encoding position over positions 0 to 255: each position's
    /// standard encoding entry is a string id, resolved through GetGlyphName. When two positions
    /// give the same name the lower one is kept, so a name at positions 65 and 200 maps to 65. The
    /// second null check inside the lock stops another thread from rebuilding the map after the
    /// first has published it.
    /// </summary>
    public NameToCodeMap GetEncodingNameMap()
    {
        if (builtinEncodingMap == null)
        {
            lock (sync3)
            {
                if (builtinEncodingMap == null)
                {
                    NameToCodeMap map = new NameToCodeMap();
                    for (int i = 0; i < 256; i++)
                    {
                        string str1;
                        int std = cffTable.GetEncodingData().GetStandardEncoding().Codes[i];
                        str1 = GetGlyphName(std);
                        if (!map.ContainsKey(str1))
                            map.Add(str1, i);
                    }
                    // The map is filled locally and published only when complete, so a reader
                    // outside the lock never sees it half built.
                    builtinEncodingMap = map;
                }
            }
        }
        return builtinEncodingMap;
    }

    /// <summary>
    /// Maps each string id's name to the first glyph index j whose custom-encoding glyph id equals
    /// that string id; ids that no glyph uses get no entry. Each id scans the whole glyph id array,
    /// so the build costs ids times glyphs.
    /// </summary>
    public NameToCodeMap GetGlyphIndexMap()
    {
        if (nameToGlyphMap == null)
        {
            lock (sync2)
            {
                if (nameToGlyphMap == null)
                {
                    NameToCodeMap map = new NameToCodeMap();
                    // The bound is inclusive: with 3 extra strings, ids 0 to 393 are visited, and
                    // the last three read string-index entries 0, 1 and 2.
                    for (int i = 0; i <= 390 + cffTable.GetStringIndex().GetStrings().GetExtraCount(); i++)
                    {
                        ushort j;

                        string glyphName = GetGlyphName(i);
                        for (j = 0; j < cffTable.GetEncodingData().GetCustomEncoding().GetGlyphIds().Length; j++)
                        {
                            if (cffTable.GetEncodingData().GetCustomEncoding().GetGlyphIds()[j] == i)
                            {
                                map.Add(glyphName, j);
                                break;
                            }
                        }
                    }
                    nameToGlyphMap = map;
                }
            }
        }
        return nameToGlyphMap;
    }

    /// <summary>
    /// Maps every name from string id 0 through 390 plus the extra string count to its id; the
    /// indexer overwrites, so when two ids share a name the higher id wins.
    /// </summary>
    public NameToCodeMap GetNameToCodeMap()
    {
        if (nameToUnicodeMap == null)
        {
            lock (sync2)
            {
                if (nameToUnicodeMap == null)
                {
                    NameToCodeMap map = new NameToCodeMap();
                    for (int i = 0; i <= 390 + cffTable.GetStringIndex().GetStrings().GetExtraCount(); i++)
                    {
                        string glyphName = GetGlyphName(i);
                        map[glyphName] = i;
                    }
                    nameToUnicodeMap = map;
                }
            }
        }
        return nameToUnicodeMap;
    }

    /// <summary>
    /// Ids up to 390 index the fixed name list. A higher id reads string-index entry code minus
    /// 391, so id 391 is entry 0 and id 395 is entry 4, decoded as ASCII from the shared buffer at
    /// the offset and length it reports.
    /// </summary>
    public string GetGlyphName(int code)
    {
        int index1, count;
        string glyphName;

        if (code > 390)
        {
            cffTable.GetStringIndex().GetStrings().GetStringRange(code - 390 - 1, out index1, out count);
            glyphName = Encoding.ASCII.GetString(cffTable.GetStringIndex().GetStrings().GetBuffer(), index1, count);
        }
        else
        {
            glyphName = GetGlyphNames()[code];
        }
        return glyphName;
    }

    /// <summary>
    /// Creates the fixed name list on first use; the second null check under sync1 keeps two
    /// threads from both building it.
    /// </summary>
    protected string[] GetGlyphNames()
    {
        if (glyphNames == null)
        {
            lock (sync1)
            {
                if (glyphNames == null)
                {
                    InitGlyphNames();
                }
            }
        }
        return glyphNames;
    }

    private void InitGlyphNames()
    {
        // Sized for string ids 0 to 390; names are written to a local array and assigned to the
        // field only after the loop finishes.
        string[] names = new string[391];
        for (int i = 0; i < GlyphNameIds.Length; i++)
            names[i] = StringTable.GetString(GlyphNameIds[i]);
        glyphNames = names;
    }
}

/// <summary>
/// Holds raw embedded font bytes as a data element and marks its record type as an embedded font at
/// construction.
/// </summary>
[LabelAttribute]
internal sealed class EmbeddedFontTable : CadDataElement
{
    public EmbeddedFontTable(byte[] data) : base(data)
    {
        SetOwner(BinaryRecordType.EmbeddedFont);
    }
}
