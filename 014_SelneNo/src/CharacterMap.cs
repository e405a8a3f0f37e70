/*
 * Translates between a font's character codes and glyph names. Get picks a name for a code by
 * combining a shared default encoding table with a name-to-code map. GetNameToCodeMap builds that
 * map once from the code-to-name table, and both lazy members are created under separate locks.
 */
#pragma warning disable CS1591

using Aspose.Font;
///<summary>
/// Maps character codes of a font to glyph names and back.
///</summary>
internal sealed class CharacterMap : IHandleTable, IGlyphLookup
{
    private NameToCodeMap nameToCode;
    private FontTypeface typeface;
    private CodeTable codeToName;
    private IEncodingTable defaultTable;
    private object defaultTableLock = new object();
    private object nameToCodeLock = new object();

    internal CharacterMap(FontTypeface font)
    {
        codeToName = new CodeTable();
        typeface = font;
    }

    internal CodeTable GetCodeToNameMap()
    {
        return codeToName;
    }

    /// <summary>
    /// Double-checked lazy creation: the lock is taken only while the field is still null, and
    /// SetDefaultTable can replace the table at any time.
    /// </summary>
    internal IEncodingTable GetDefaultTable()
    {
        if (defaultTable == null)
        {
            lock (defaultTableLock)
            {
                if (defaultTable == null)
                {
                    defaultTable = DefaultGlyphLookup.vai();
                }
            }
        }

        return defaultTable;
    }

    internal void SetDefaultTable(IEncodingTable table)
    {
        defaultTable = table;
    }

    public ValueObjectBase Find(uint code)
    {
        string name = (GetCodeToNameMap().ContainsKey((int)code)) ? GetCodeToNameMap()[(int)code] : null;
        return new Label(name);
    }

    public ValueObjectBase Resolve(GlyphContext context, uint code)
    {
        throw new System.NotSupportedException();
    }

    public void Remap(uint oldCode, uint newCode)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Only Label values are looked up, and their code is cut to 16 bits; any other value returns
    /// 0.
    /// </summary>
    public uint Add(ValueObjectBase value)
    {
        Label label = value as Label;
        if (label != null)
        {
            return (ushort)GetDefaultTable().GetCode(label.GetText());
        }

        return 0;
    }

    /// <summary>
    /// Tries each name the default table lists for the code and returns the first one this font
    /// maps to a nonzero code. If none qualifies, the default label is returned.
    /// </summary>
    public ValueObjectBase Get(uint code)
    {
        int count = GetDefaultTable().GetCodeIndex(code);
        for (int index = 0; index < count; index++)
        {
            string symbol = GetDefaultTable().GetSymbolAt(code, index);
            if (GetNameToCodeMap().ContainsKey(symbol) && GetNameToCodeMap()[symbol] != 0)
            {
                return new Label(symbol);
            }
        }

        return Label.GetDefault();
    }

    public NameToCodeMap GetNameToCodeMap()
    {
        if (nameToCode == null)
        {
            lock (nameToCodeLock)
            {
                if (nameToCode == null)
                {
                    // Only codes 0 to 255 are scanned, and null names are skipped. When several
                    // codes share a name, the lowest code wins. The map is built once, so later
                    // edits to the code-to-name table are not reflected.
                    NameToCodeMap map = new NameToCodeMap();
                    for (int code = 0; code < 256; code++)
                    {
                        if (GetCodeToNameMap().ContainsKey(code) && GetCodeToNameMap()[code] != null && !map.ContainsKey(GetCodeToNameMap()[code]))
                        {
                            map.Add(GetCodeToNameMap()[code], code);
                        }
                    }
                    nameToCode = map;
                }
            }
        }

        return nameToCode;
    }
}
