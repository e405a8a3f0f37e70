/*
 * Represents a font whose glyph outlines are built on demand by running an interpreter over byte
 * ranges of a face's root layer. Names are set only through the Assign methods, because the public
 * setters throw. Find takes a key and resolves it to a glyph index, going through a name-to-code
 * and code-to-glyph mapping when the key is a name. GetGlyphByIndex then picks a face, slices that
 * glyph's bytes and renders them into a new Drawable. The primary face must be set before any
 * glyph, count or width call, since each of these reads it.
 */
using System;
using System.Collections.Generic;

internal class CodeSource : DocumentBase
{
    private string familyName;
    private string styleName;
    private string fullName;
    private RenderContext2 primaryFace;
    private RenderContext2[] faces;
    /// <summary>
    /// Recomputed from the full name in AssignFullName, and None until then.
    /// </summary>
    private FontFlags flags;
    private GlyphMetricsProvider metricsProvider;
    private ShapeBuffers shapeBuffers;
    private FontCharacterMap characterMap;
    private FontDescriptor2 descriptor;
    private LocaleTable headerTable;
    private LocaleTable footerTable;
    private System.Collections.Generic.List<int> glyphIndices;
    /// <summary>
    /// Separate locks guard the lazy creation of the header and footer tables.
    /// </summary>
    private readonly object headerLock = new object();
    private readonly object footerLock = new object();

    internal CodeSource(FontDescriptor2 descriptor)
    {
        metricsProvider = new GlyphMetricsProvider(this);
        shapeBuffers = new ShapeBuffers();
        characterMap = new FontCharacterMap(this);
        this.descriptor = descriptor;
        flags = FontFlags.None;
        glyphIndices = new System.Collections.Generic.List<int>();
    }

    internal ShapeBuffers GetCharMap()
    {
        return shapeBuffers;
    }

    internal RenderContext2[] GetFaces()
    {
        return faces;
    }

    internal void SetFaces(RenderContext2[] value)
    {
        faces = value;
    }

    internal RenderContext2 GetPrimaryFace()
    {
        return primaryFace;
    }

    internal void SetPrimaryFace(RenderContext2 value)
    {
        primaryFace = value;
    }

    internal System.Collections.Generic.List<int> GetGlyphIndices()
    {
        return glyphIndices;
    }

    public override FontFormat GetSection()
    {
        return FontFormat.CFF;
    }

    public override string GetFooter()
    {
        return styleName;
    }

    public override void SetFooter(string value)
    {
        // Names are read-only from outside; AssignStyleName is the way to set this value.
        throw new NotSupportedException();
    }

    internal void AssignStyleName(string value)
    {
        styleName = value;
    }

    public override string GetHeader()
    {
        return familyName;
    }

    public override void SetHeader(string value)
    {
        throw new NotSupportedException();
    }

    internal void AssignFamilyName(string value)
    {
        familyName = value;
    }

    public override LocaleTable GetLeftMargin()
    {
        // Double-checked creation. The unlocked test skips the lock once the table exists, and the
        // locked test stops two threads that both saw null from each building a table. A null
        // family name gives the table an empty string.
        if (headerTable == null)
        {
            lock (headerLock)
            {
                if (headerTable == null)
                {
                    headerTable =
                        new LocaleTable(GetHeader() != null ? GetHeader() : string.Empty);
                }
            }
        }

        return headerTable;
    }

    internal override void Header(LocaleTable value)
    {
        headerTable = value;
    }

    public override LocaleTable GetRightMargin()
    {
        if (footerTable == null)
        {
            lock (footerLock)
            {
                if (footerTable == null)
                {
                    // Built the same way as the left-margin table, from GetHeader, or from an
                    // empty string when that is null.
                    footerTable = new LocaleTable(
                        GetHeader() != null ? GetHeader() : string.Empty);
                }
            }
        }

        return footerTable;
    }

    internal override void Footer(LocaleTable value)
    {
        footerTable = value;
    }

    public override string GetTitle()
    {
        return fullName;
    }

    public override void SetTitle(string value)
    {
        throw new NotSupportedException();
    }

    internal void AssignFullName(string value)
    {
        fullName = value;
        // Flags are derived from the full name, so setting a new name also replaces any earlier
        // flags.
        flags = DocumentBase.ParseOptions(fullName);
    }

    public override FontFlags GetBody()
    {
        return flags;
    }

    public bool HasLongMetrics()
    {
        // Returns the fixed-pitch setting of the primary face.
        return GetPrimaryFace().GetSettings().IsFixedPitch();
    }

    public override int GetPageCount()
    {
        return GetPrimaryFace().GetRootLayer().GetSegmentCount();
    }

    public override IGeometryCalculator GetStyle()
    {
        return metricsProvider;
    }

    public override IHandleTable GetCreator()
    {
        return characterMap;
    }

    public override GlyphKind GetRoot()
    {
        return GlyphKind.OpenType;
    }

    public override FontDescriptor2 GetFont()
    {
        return descriptor;
    }

    internal override IDualCollection ResolveContext()
    {
        return new ForwardingDocumentElement(this);
    }

    public override Drawable Find(ValueObjectBase key)
    {
        // A numeric key is treated as a glyph index and a label as a glyph name; any other key
        // type throws.
        if (key is UIntValue index)
        {
            return GetGlyphByIndex(index.GetValue());
        }

        if (key is Label label)
        {
            return GetGlyphByName(label.GetText());
        }

        throw new GlyphException(StringTable.GetString(1523042239));
    }

    public Drawable GetGlyphByName(string name)
    {
        int glyphIndex = FindGlyphIndex(name);
        // -1 is the not-found marker from FindGlyphIndex, so a missing name gives null rather than
        // an exception.
        if (glyphIndex != -1)
        {
            return GetGlyphByIndex((uint)glyphIndex);
        }

        return null;
    }

    internal int FindGlyphIndex(string name)
    {
        FontCharacterMap map = GetCreator() as FontCharacterMap;
        if (map != null)
        {
            Aspose.Font.NameToCodeMap nameToCode = map.GetNameToCodeMap();
            // Two steps: the name gives a code, then the creator table maps that code, cast to
            // ushort, to the glyph index. A name missing from the map, or a creator that is not a
            // FontCharacterMap, gives -1.
            if (nameToCode.ContainsKey(name))
            {
                UIntValue glyph = (UIntValue)GetCreator().Find((ushort)nameToCode[name]);
                return (int)glyph.GetValue();
            }
        }

        return -1;
    }

    public Drawable GetGlyphByIndex(uint glyphId)
    {
        RenderContext2 face;
        ProcessorHandler handler;
        double scaleFactor = 0.0;
        face = GetPrimaryFace();
        byte faceIndex;
        // When subfaces exist, the primary face's viewport chooses the face for this glyph, and an
        // index at or past the end of the array keeps the primary face. For example, with 2 faces,
        // a face index of 2 falls back to the primary face.
        if (faces != null && faces.Length != 0)
        {
            faceIndex = GetPrimaryFace().GetViewport().GetFaceIndex((int)glyphId);
            if (faceIndex < faces.Length)
            {
                face = faces[faceIndex];
            }
        }

        scaleFactor = SafeValueAccessors.GetFirstIntValue(face);
        SegmentInfo segments = face.GetRootLayer();
        int offset, length;
        // Offset and length locate this glyph's bytes inside the layer's shared buffer, and only
        // that slice is handed to the interpreter.
        segments.GetRange((int)glyphId, out offset, out length);
        handler = new ProcessorHandler(face.GetSettings().GetInterpreterMode());
        Drawable glyph = new Drawable();
        GlyphRenderer3 renderer = new GlyphRenderer3(handler, this, face, glyph);
        handler.SetRenderer(renderer);
        // The scale value is stored on the target before the program runs, so rendering starts
        // from it.
        renderer.GetTarget().SetX(scaleFactor);
        handler.Run(new ByteSegmentBuffer(segments.GetBuffer(), offset, length));
        OutlineRuntime.Register(1);

        return glyph;
    }

    public override ValueObjectBase[] GetAll()
    {
        // Keys are the indices 0 to count-1 of the primary face's root layer; a count of 3 gives
        // keys 0, 1 and 2.
        ValueObjectBase[] keys = new ValueObjectBase[GetPrimaryFace().GetRootLayer().GetSegmentCount()];
        int position = 0;
        for (int i = 0; i < GetPrimaryFace().GetRootLayer().GetSegmentCount(); i++)
        {
            keys[position] = new UIntValue((uint)i);
            position++;
        }

        return keys;
    }

    public override DocumentBase Build(FontFormat format)
    {
        // Only conversion to TTF is accepted, and the reader obtained from the service locator
        // does the work.
        if (format != FontFormat.TTF)
        {
            throw new CssException();
        }

        return ServiceLocator.Instance().GetReader().Convert(this).GetResult();
    }

    internal ushort[] GetIndexOffsets()
    {
        return GetPrimaryFace().GetCanvas().GetCharset();
    }

    internal double GetAdvanceWidth(int index)
    {
        // The index is a position in the canvas glyph-id array, not a glyph id. An index out of
        // range returns -1 instead of throwing.
        if (index < 0 || GetPrimaryFace().GetCanvas().GetGlyphIds().Length <= index)
        {
            return -1;
        }

        // The width is whatever X the renderer leaves on the glyph, so each call renders the
        // glyph's whole outline.
        Drawable glyph = GetGlyphByIndex((uint)GetPrimaryFace().GetCanvas().GetGlyphIds()[index]);
        return glyph.GetX();
    }
}
