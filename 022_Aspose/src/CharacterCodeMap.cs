/*
 * Maps character codes to glyph names. A code-to-name table is held in codeTable. A reverse
 * name-to-code map over codes 0–255 and a name codec are each created lazily on first use, under
 * their own lock. Lookups by code either read the table directly or try the codec's candidate
 * names against the reverse map.
 */
using Aspose.Font;
using System.Threading;

internal sealed class CharacterCodeMap : IGlyphTable, INameMapProvider
{
    private Aspose.Font.NameToCodeMap nameMap;
    private ReportItemBase owner;
    private CodeStringMap codeTable;
    private ITextCodec codec;
    private object codecLock = new object();
    private object nameMapLock = new object();

    internal CharacterCodeMap(ReportItemBase parent)
    {
        this.codeTable = new CodeStringMap();
        this.owner = parent;
    }

    internal CodeStringMap CodeTable()
    {
        return this.codeTable;
    }
    internal ITextCodec NameTable()
    {
        // Double-checked creation: the unlocked test skips the lock once the codec exists. The
        // second test inside the lock stops two threads from both creating one.
        if (codec == null)
        {
            object obj = this.codecLock;
            Monitor.Enter(obj);
            try
            {
                if (codec == null)
                {
                    codec = GlyphNameMap.CreateCodec();
                }
            }
            finally
            {
                Monitor.Exit(obj);
            }
        }
        return codec;
    }

    internal void CodeTable(ITextCodec value)
    {
        // Replaces the codec that NameTable() returns. Setting it before first use means the
        // lazily created one is never built.
        codec = value;
    }

    public EquatableKey GetEntryById(uint code)
    {
        // A missing code gives a token with a null name rather than throwing.
        string name = CodeTable().ContainsKey((int)code) ? this.CodeTable()[(int)code] : null;
        return new NamedToken(name);
    }

    public EquatableKey GetEntryBySource(IGlyphSource decoder, uint length)
    {
        throw new System.NotSupportedException();
    }

    public void SetOffset(uint code, uint gid)
    {
        throw new System.NotSupportedException();
    }

    public uint GetOffset(EquatableKey glyph)
    {
        NamedToken token = glyph as NamedToken;
        if (token != null)
        {
            // The parsed code is cut to its low 16 bits. Any key that is not a NamedToken maps to
            // 0.
            return (ushort)NameTable().ParseCode(token.GetText());
        }
        return 0;
    }

    public EquatableKey GetEntry(uint code)
    {
        int count = NameTable().GetNameCount(code);
        for (int i = 0; i < count; i++)
        {
            string name = NameTable().FormatCode(code, i);
            // The first candidate name found in the name map with a nonzero code wins. A name
            // whose code is 0 is never returned here.
            if (GetNameMap().ContainsKey(name) && GetNameMap()[name] != 0)
            {
                return new NamedToken(name);
            }
        }
        return NamedToken.GetEmpty();
    }

    public NameToCodeMap GetNameMap()
    {
        if (nameMap == null)
        {
            object obj = this.nameMapLock;
            Monitor.Enter(obj);
            try
            {
                if (nameMap == null)
                {
                    NameToCodeMap map = new NameToCodeMap();
                    for (int i = 0; i < 256; i++)
                    {
                        // Only codes 0–255 are scanned. When two codes share a name, the lower
                        // code is kept.
                        if (CodeTable().ContainsKey(i) && CodeTable()[i] != null && !map.ContainsKey(CodeTable()[i]))
                        {
                            map.Add(CodeTable()[i], i);
                        }
                    }
                    // The map is stored only after it is fully built.
                    nameMap = map;
                }
            }
            finally
            {
                Monitor.Exit(obj);
            }
        }
        return nameMap;
    }
}
