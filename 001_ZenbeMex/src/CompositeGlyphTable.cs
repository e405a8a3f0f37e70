/*
 * Subsets a font's glyph program tables and rebuilds their binary layout. The constructor loads
 * the private dictionary and, when it has one, the local subroutine index. MapGlyphs walks each
 * requested glyph's charstring to mark the glyphs and subroutines in use, following composite
 * accent and base references, and then shrinks those indexes. BuildClusters produces one cached
 * outline per glyph. Serialize's three steps must run in order because the offsets depend on sizes
 * settled in the step before.
 */
using System;
using System.Collections.Generic;

internal sealed class CompositeGlyphTable : SectionLinkerBase
{
    private readonly OperatorDictionary privateDict;
    private BinaryLookup localSubrs;
    private readonly NumberSourceFactory encoding;

    public CompositeGlyphTable(BinaryReader2 reader, BinaryBlock header, BinaryLookup nameIndex,
        OperatorDictionary topDict, BinaryLookup stringIndex, BinaryLookup globalSubrs,
        BinaryLookup charStrings, RunLengthTable charset, NumberSourceFactory encoding)
        : base(header, nameIndex, topDict, stringIndex, globalSubrs, charStrings, charset)
    {
        this.encoding = encoding;
        // A zero private offset means there is no private dictionary, which this table requires,
        // so construction fails.
        if (topDict.GetPrivateOffset() == 0)
        {
            throw new InvalidOperationException(StringTable.GetString(1247023133));
        }
        reader.Seek(topDict.GetPrivateOffset());
        byte[] privateData = reader.ReadBytes(topDict.GetPrivateSize());
        privateDict = DictCodec.Parse(privateData);
        // The local subroutine offset is relative to the start of the private dictionary, hence
        // the sum; a zero offset leaves localSubrs null, and later methods check for that.
        if (privateDict.GetSubrsOffset() != 0)
        {
            reader.Seek(topDict.GetPrivateOffset() + privateDict.GetSubrsOffset());
            localSubrs = reader.ReadIndex();
        }
    }

    public override void MapGlyphs(IndexedList<int> glyphs)
    {
        ChangeCounter usedGlyphs = new ChangeCounter(glyphs.GetCount());
        ChangeCounter usedGlobalSubrs = new ChangeCounter(GlobalSubrs.GetCount());
        ChangeCounter usedLocalSubrs = new ChangeCounter(localSubrs != null ? localSubrs.GetCount() : 0);
        for (int i = 0; i < glyphs.GetCount(); i++)
        {
            CollectGlyph(glyphs.GetValueAt(i), usedGlyphs, usedGlobalSubrs, usedLocalSubrs);
        }
        SetCharStrings(SectionLinkerBase.SubsetIndex(GetCharStrings(), usedGlyphs, SectionLinkerBase.GlyphPlaceholder, false));
        GlobalSubrs = SectionLinkerBase.SubsetIndex(GlobalSubrs, usedGlobalSubrs, SectionLinkerBase.SubrPlaceholder, false);
        localSubrs = SectionLinkerBase.SubsetIndex(localSubrs, usedLocalSubrs, SectionLinkerBase.SubrPlaceholder, true);
    }

    private void CollectGlyph(int glyph, ChangeCounter usedGlyphs, ChangeCounter usedGlobalSubrs, ChangeCounter usedLocalSubrs)
    {
        // FindGlyph yields -1 for a component it cannot resolve, so negative ids end the recursion
        // quietly.
        if (glyph < 0)
        {
            return;
        }
        usedGlyphs[glyph] = glyph;
        byte[] data = GetCharStrings().GetItem(glyph);
        // The sink records the subroutines the charstring calls into the two counters and captures
        // a composite reference if one occurs.
        NodeSinkAdapter sink = new NodeSinkAdapter(usedGlobalSubrs, usedLocalSubrs);
        ReachabilityCheck check = new ReachabilityCheck(data, localSubrs, GlobalSubrs, sink);
        check.Run();
        // A charstring that fails to run is still marked as used, but its components are not
        // followed.
        if (check.HasFailed())
        {
            return;
        }
        if (sink.HasNode())
        {
            // Both components of a composite are kept, accent first, and each may itself be a
            // composite.
            CollectGlyph(FindGlyph(sink.GetNode().GetAccentCode()), usedGlyphs, usedGlobalSubrs, usedLocalSubrs);
            CollectGlyph(FindGlyph(sink.GetNode().GetBaseCode()), usedGlyphs, usedGlobalSubrs, usedLocalSubrs);
        }
    }

    private int FindGlyph(int code)
    {
        // Codes reach glyphs in two steps: the standard encoding maps the code to a SID, then a
        // linear scan of the charset pairs maps that SID to a glyph. A SID of 0 counts as
        // unmapped. A pair with key 120 and value 7 makes a code whose SID is 120 resolve to glyph
        // 7; a SID with no matching pair gives -1.
        int sid = StandardEncoding.GetSid(code);
        if (sid == 0)
        {
            return -1;
        }
        for (int i = 0; i < GetCharset().GetSymbols().GetCount(); i++)
        {
            if (GetCharset().GetSymbols().GetKeyAt(i) == sid)
            {
                return GetCharset().GetSymbols().GetValueAt(i);
            }
        }
        return -1;
    }

    public override NodeList2<Brush4> BuildClusters(IndexList glyphs)
    {
        // Outlines are keyed by glyph id, so repeated ids and shared components are loaded only
        // once.
        NodeList2<Brush4> outlines = new NodeList2<Brush4>(glyphs.GetLength());
        for (int i = 0; i < glyphs.GetLength(); i++)
        {
            LoadOutline(glyphs[i], outlines);
        }
        return outlines;
    }

    private void LoadOutline(int glyph, NodeList2<Brush4> outlines)
    {
        // An existing key stops reloading, even when it holds null, so a failed glyph is not
        // retried.
        if (outlines.ContainsKey(glyph))
        {
            return;
        }
        // Ids past the end of the index get no entry at all, while failures store null.
        if (glyph >= GetCharStrings().GetCount())
        {
            return;
        }
        byte[] data = GetCharStrings().GetItem(glyph);
        GraphicsStateHolder state = new GraphicsStateHolder();
        ReachabilityCheck check = new ReachabilityCheck(data, localSubrs, GlobalSubrs, state);
        check.Run();
        Brush4 outline;
        if (check.HasFailed())
        {
            outline = null;
        }
        else if (state.HasActivePen())
        {
            outline = ComposeOutline(state.GetActivePen(), outlines);
        }
        else
        {
            outline = state.GetCurrentMatrix();
        }
        outlines[glyph] = outline;
    }

    private Brush4 ComposeOutline(BezierPath composite, NodeList2<Brush4> outlines)
    {
        int accentGlyph = FindGlyph(composite.GetAccentCode());
        int baseGlyph = FindGlyph(composite.GetBaseCode());
        // An unresolved component, or a component whose outline failed, makes the whole composite
        // null.
        if (accentGlyph < 0 || baseGlyph < 0)
        {
            return null;
        }
        LoadOutline(accentGlyph, outlines);
        LoadOutline(baseGlyph, outlines);
        if (outlines[accentGlyph] == null || outlines[baseGlyph] == null)
        {
            return null;
        }
        // The cached outlines are cloned so the translation below does not alter the stored accent
        // or base entries.
        Brush4 accent = outlines[accentGlyph].Clone();
        Brush4 baseOutline = outlines[baseGlyph].Clone();
        // For accentX 250, side bearing 50 and accentY 300, the accent is translated by (200,
        // -300) and the base is left in place.
        float offsetX = (float)(composite.GetAccentX() - composite.GetSideBearing());
        float offsetY = (float)composite.GetAccentY();
        accent.Transform(new AffineMatrix(1f, 0f, 0f, 1f, offsetX, -offsetY));
        Brush4 result = new Brush4();
        result.GetFigures().AddRange((IEnumerable<PathFigure>)baseOutline.GetFigures());
        result.GetFigures().AddRange((IEnumerable<PathFigure>)accent.GetFigures());
        return result;
    }

    public override void Serialize(ByteWriter output)
    {
        // Prepare removes dictionary entries for absent tables before UpdateOffsets measures
        // sizes. WriteTables must then emit the tables in the order UpdateOffsets assumed.
        Prepare();
        UpdateOffsets();
        WriteTables(output);
    }

    public override bool IsComposite()
    {
        return false;
    }

    private void Prepare()
    {
        TopDict.SetEncodingOffset(0);
        if (GetCharset() == null)
        {
            TopDict.RemoveCharset();
        }
        if (localSubrs == null)
        {
            privateDict.RemoveSubrs();
        }
    }

    private void UpdateOffsets()
    {
        // Tables are placed back to back: header, name index, a one-entry index holding the top
        // dictionary, string index, global subroutines, encoding data, optional charset,
        // charstrings, private dictionary, and local subroutines. For example, sizes 4, 10, 30, 20
        // and 5 put the encoding data at 69.
        int topDictSize = TopDict.GetEncodedSize();
        int topDictIndexSize = BinaryLookup.ComputeSize(1, topDictSize);
        int encodingOffset = Header.GetLength() + NameIndex.GetSize() + topDictIndexSize
            + StringIndex.GetSize() + GlobalSubrs.GetSize();
        TopDict.SetEncodingOffset(GetContext().Resolve(encodingOffset));
        // Count gives the length of the encoding data, so the charset starts right after it.
        int charsetOffset = encodingOffset + GetContext().Count();
        int charsetLength = 0;
        if (GetCharset() != null)
        {
            TopDict.SetCharsetOffset(charsetOffset);
            charsetLength = GetCharset().GetLength();
        }
        TopDict.SetCharStringsOffset(charsetOffset + charsetLength);
        TopDict.SetPrivateOffset(TopDict.GetCharStringsOffset() + GetCharStrings().GetSize());
        TopDict.SetPrivateSize(privateDict.GetEncodedSize());
        if (localSubrs != null)
        {
            // Local subroutines follow the private dictionary directly, and their offset is
            // relative to its start, so the offset equals the private size.
            privateDict.SetSubrsOffset(TopDict.GetPrivateSize());
        }
    }

    private void WriteTables(ByteWriter output)
    {
        BinaryWriter3 writer = new BinaryWriter3(output);
        Header.Write(writer);
        NameIndex.Write(writer);
        WriteTopDict(writer);
        StringIndex.Write(writer);
        GlobalSubrs.Write(writer);
        GetContext().Apply(writer);
        if (GetCharset() != null)
        {
            GetCharset().WriteTo(writer);
        }
        GetCharStrings().Write(writer);
        privateDict.WriteTo(output);
        if (localSubrs != null)
        {
            localSubrs.Write(writer);
        }
    }

    internal NumberSourceFactory GetContext()
    {
        return encoding;
    }
}
