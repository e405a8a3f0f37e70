/*
 * Reads shape placement and wrapping properties from a reader state into a ShapeBase and, when the
 * shape's group closes, turns what was collected into bounds, coordinate space and attributes.
 * ShapeAnchorHandler keeps raw placement numbers and a lazily created GroupLayout while properties
 * arrive. It hands nested shape, group-property and text contexts to itself or to child handlers.
 * It then asks the shape builder to apply the result. StreamExportWriter serializes a set of
 * indices through a compact or expanded serializer. BibliographyXmlWriter writes a bibliography as
 * XML bytes into a custom XML part, reusing the given part when the document already holds it.
 */
using System;
using System.IO;

using ZenbeMex.Drawing;

/// <summary>
/// Reads the placement, wrapping and anchoring properties of a shape.
/// </summary>
internal sealed class ShapeAnchorHandler : FieldHandlerBase
{
    /// <summary>
    /// Shape that every property, bound and attribute read here is written to. Nested shape
    /// contexts return this same handler, so they write to this shape too.
    /// </summary>
    readonly ShapeBase _groupShape;

    /// <summary>
    /// When false, FinishShape skips ApplyShapeProperties. ResetPositioning clears it after
    /// applying the properties once itself.
    /// </summary>
    bool _topLevel;

    /// <summary>
    /// _cleft, _ctop, _cxa and _cya are filled by ReadShapeProperty from four named properties and
    /// stay 0 when a property never arrives. CreateShapeInternal passes them to SetTopLevelBounds
    /// only for a top-level shape, in the order _cleft, _cxa, _ctop, _cya.
    /// </summary>
    private int _cleft;

    private int _ctop;

    private int _cxa;

    private int _cya;

    /// <summary>
    /// Created on the first group-properties child context and reused for any later one. It stays
    /// null when no such context occurs, in which case CreateShapeInternal stops after setting the
    /// top-level bounds.
    /// </summary>
    private GroupLayout _shapeProp;

    /// <summary>
    /// True between BeginShapeCapture and FinishShape for a plain shape context. While it is set,
    /// ReadShapeProperty hands properties of a non-placeholder shape to the base handler instead of
    /// reading them here.
    /// </summary>
    private bool _isCreateRtfShape;

    /// <summary>
    /// Initializes new intance of <see cref="ShapeAnchorHandler"/> class
    /// </summary>
    internal ShapeAnchorHandler(RtfReaderState state, ShapeBase groupShape, bool topLevel)
        : base(state)
    {
        // All four placement counters start at zero, so a shape that receives none of those
        // properties gets bounds built from 0, 0, 0, 0.
        _groupShape = groupShape;
        _topLevel = topLevel;
        _cleft = 0;
        _ctop = 0;
        _cxa = 0;
        _cya = 0;
    }

    /// <summary>
    /// A pending text state is recorded on the shape first, whatever the context. For a plain shape
    /// context, the builder creates the shape and BeginShape runs before the capture flag is set.
    /// The shape type defaults to Rectangle only when attribute 4155 is absent, so a value already
    /// present is not overwritten. Every other context goes to the base handler.
    /// </summary>
    internal override void BeginShapeCapture(ValueBuffer value)
    {
        if (ReaderState.GetIsTextPending())
        {
            _groupShape.SetPendingText(true);
        }

        if (GetContext().GetKind() == CompatMode.Shape)
        {
            GetShapeBuilder().CreateShape();
            BeginShape();
            _isCreateRtfShape = true;

            if (!_groupShape.GetShapeAttributes().Contains(4155))
            {
                _groupShape.SetShapeType(ShapeType.Rectangle);
            }
        }
        else
        {
            base.BeginShapeCapture(value);
        }
    }

    /// <summary>
    /// Group, group-instance and result contexts build the final geometry and attributes first.
    /// They then apply them through the builder only when the handler is top-level, the shape is
    /// not the document's background shape, the shape is not in a header or footer, and the shape
    /// is not a placeholder closing in a result context. A placeholder closing in a group context
    /// is still applied. A plain shape context is closed by the builder and clears the capture
    /// flag.
    /// </summary>
    internal override void FinishShape()
    {
        switch (GetContext().GetKind())
        {
            case CompatMode.ShapeGroup:
            case CompatMode.ShapeGroupInstance:
            case CompatMode.ShapeResult:
                CreateShapeInternal();
                if (!(_groupShape.IsPlaceholder() && GetContext().GetKind() == CompatMode.ShapeResult) && _topLevel && _groupShape != GetDocument().BackgroundShape &&
                    !_groupShape.IsInHeaderFooter())
                {
                    GetShapeBuilder().ApplyShapeProperties();
                }

                break;
            case CompatMode.Shape:
                GetShapeBuilder().FinishShape();
                _isCreateRtfShape = false;
                break;
            default:
                base.FinishShape();
                break;
        }
    }

    /// <summary>
    /// Top-level bounds come from the four counters and are set even when no group properties were
    /// read. Normalize runs before any GroupLayout getter, so the coordinate origin, coordinate
    /// size, child bounds and text below are all read from its normalized state. Groups get a
    /// coordinate origin and size. Nested shapes get child bounds in place of the counters.
    /// </summary>
    private void CreateShapeInternal()
    {
        if (_groupShape.IsTopLevel)
        {
            ShapeGeometry4.SetTopLevelBounds(_groupShape, _cleft, _cxa, _ctop, _cya);
        }

        if (_shapeProp == null)
        {
            return;
        }

        _shapeProp.Normalize();

        if (_groupShape.IsGroup)
        {
            _groupShape.CoordOrigin = new System.Drawing.Point(
                _shapeProp.GetCoordOriginX(), _shapeProp.GetCoordOriginY());
            _groupShape.SetCoordSize(new System.Drawing.Size(
                _shapeProp.GetCoordSizeWidth(), _shapeProp.GetCoordSizeHeight()));
        }

        if (!_groupShape.IsTopLevel)
        {
            ShapeGeometry4.SetChildBounds(_groupShape, _shapeProp.GetChildLeft(), _shapeProp.GetChildTop(),
                _shapeProp.GetChildRight(), _shapeProp.GetChildBottom());
        }

        // Non-empty text goes to attribute 4104 when the layout reports its alternate key, and to
        // 4103 otherwise. Null or empty text sets neither attribute.
        if (StringHelper.HasText(_shapeProp.GetTextValue()))
        {
            if (_shapeProp.IsAlternateKey())
            {
                GetAttributes().SetValue(4104, _shapeProp.GetTextValue());
            }
            else
            {
                GetAttributes().SetValue(4103, _shapeProp.GetTextValue());
            }
        }

        TextRunCodec.ApplyDefaults(_groupShape.GetShapeAttributes());

        // Attribute 1980 is set to true only when it is absent, so an existing value, false
        // included, is kept.
        if (_groupShape.IsSignatureLine && !_groupShape.GetShapeAttributes().Contains(1980))
        {
            _groupShape.SetAttribute(1980, true);
        }
    }

    /// <summary>
    /// Names are matched in two steps. A switch on length, and for lengths 7, 10 and 12 a second
    /// switch on one character, narrows the candidates before an exact comparison. For example, a
    /// 10-character name whose sixth character is 'y' is compared with two names only: one sets key
    /// 914 to Paragraph and the other to Page. A null name, or one matching no candidate, falls
    /// through to ApplyRelativePosition.
    /// </summary>
    internal override void ReadShapeProperty(ValueBuffer value)
    {
        // While a plain shape is being captured, a non-placeholder's properties go wholly to the
        // base handler. Placeholders are still read here.
        if (_isCreateRtfShape && !_groupShape.IsPlaceholder())
        {
            base.ReadShapeProperty(value);
            return;
        }

        string txt = value.GetAsString();

        if (txt != null)
        {
            switch (txt.Length)
            {
                case 7:
                    switch (txt[4])
                    {
                        case 'l':
                            if (txt == StringTable.GetString(1247290969))
                            {
                                if (!_groupShape.IsPlaceholder())
                                {
                                    _groupShape.SetAnchorValue(value.ParseInt());
                                }

                                // The name is consumed even for a placeholder, whose anchor value
                                // is left unchanged, so it never reaches ApplyRelativePosition.
                                return;
                            }

                            break;
                        case 's':
                            if (txt == StringTable.GetString(1247290935))
                            {
                                // Recognized and ignored: returning keeps this name away from
                                // ApplyRelativePosition.
                                return;
                            }

                            break;
                        case 't':
                            if (txt == StringTable.GetString(1247290955))
                            {
                                _ctop = value.ParseInt();
                                return;
                            }

                            break;
                        case 'w':
                            if (txt == StringTable.GetString(1247290949))
                            {
                                _groupShape.WrapSide = (WrapSide)value.ParseInt();
                                return;
                            }

                            break;
                    }

                    break;
                case 10:
                    switch (txt[5])
                    {
                        case 'o':
                            if (txt == StringTable.GetString(1247290882))
                            {
                                _cya = value.ParseInt();
                                return;
                            }

                            break;
                        case 'x':
                            if (txt == StringTable.GetString(1247290865))
                            {
                                // Key 912 holds RelativeHorizontalPosition values and key 914
                                // holds RelativeVerticalPosition values. The names in this switch
                                // either set one of these keys or remove it.
                                GetAttributes().SetValue(912, RelativeHorizontalPosition.Page);
                                return;
                            }

                            break;
                        case 'y':
                            if (txt == StringTable.GetString(1247290848))
                            {
                                GetAttributes().SetValue(914, RelativeVerticalPosition.Paragraph);
                                return;
                            }

                            if (txt == StringTable.GetString(1247290839))
                            {
                                GetAttributes().SetValue(914, RelativeVerticalPosition.Page);
                                return;
                            }

                            break;
                    }

                    break;
                case 12:
                    switch (txt[6])
                    {
                        case 'c':
                            if (txt == StringTable.GetString(1247290822))
                            {
                                GetAttributes().SetValue(912, RelativeHorizontalPosition.Column);
                                return;
                            }

                            break;
                        case 'm':
                            if (txt == StringTable.GetString(1247290795))
                            {
                                GetAttributes().SetValue(912, RelativeHorizontalPosition.Margin);
                                return;
                            }

                            if (txt == StringTable.GetString(1247290776))
                            {
                                GetAttributes().SetValue(914, RelativeVerticalPosition.Margin);
                                return;
                            }

                            break;
                        case 'i':
                            if (txt == StringTable.GetString(1247290765))
                            {
                                // Removing the key undoes any horizontal position set by an
                                // earlier property, leaving the attribute absent.
                                GetAttributes().Remove(912);
                                return;
                            }

                            if (txt == StringTable.GetString(1247290738))
                            {
                                GetAttributes().Remove(914);
                                return;
                            }

                            break;
                    }

                    break;
                case 8:
                    if (txt == StringTable.GetString(1247290913))
                    {
                        _cleft = value.ParseInt();
                        return;
                    }

                    break;
                case 9:
                    if (txt == StringTable.GetString(1247290898))
                    {
                        _cxa = value.ParseInt();
                        return;
                    }

                    break;
                case 5:
                    if (txt == StringTable.GetString(1247290727))
                    {
                        _groupShape.ZOrder = value.ParseInt();
                        return;
                    }

                    break;
                case 11:
                    if (txt == StringTable.GetString(1247290707))
                    {
                        // Recognized and ignored, like the 7-character case above.
                        return;
                    }

                    break;
                case 6:
                    if (txt == StringTable.GetString(1247290689))
                    {
                        // Once the wrap type is Inline, this property never changes it. Any other
                        // wrap type is replaced by the parsed value.
                        if (_groupShape.WrapType != WrapType.Inline)
                        {
                            _groupShape.WrapType = (WrapType)value.ParseInt();
                        }

                        return;
                    }

                    break;
                case 14:
                    if (txt == StringTable.GetString(1247290684))
                    {
                        // Set from the name alone; the value is not read.
                        _groupShape.AnchorLocked = true;
                        return;
                    }

                    break;
            }
        }

        ApplyRelativePosition(value);
    }

    /// <summary>
    /// In a plain shape context, text is dropped when the shape carries OLE data. Every other case
    /// reads it through the base handler.
    /// </summary>
    internal override void ReadShapeText(ValueBuffer value)
    {
        if (GetContext().GetKind() == CompatMode.Shape)
        {
            if (_groupShape.GetOleData() == null)
            {
                base.ReadShapeText(value);
            }
        }
        else
        {
            base.ReadShapeText(value);
        }
    }

    /// <summary>
    /// PositionMapper returns int.MinValue for a string it does not map. The horizontal mapping is
    /// tried first, and the vertical one is skipped when it succeeds, so a string both accept sets
    /// only the horizontal position. These calls set the shape's properties directly, unlike the
    /// switch above, which writes attribute keys.
    /// </summary>
    private void ApplyRelativePosition(ValueBuffer value)
    {
        int position = PositionMapper.ToHorizontalPosition(value.GetAsString());
        if (position != int.MinValue)
        {
            _groupShape.RelativeHorizontalPosition = (RelativeHorizontalPosition)position;
            return;
        }

        position = PositionMapper.ToVerticalPosition(value.GetAsString());
        if (position != int.MinValue)
        {
            _groupShape.RelativeVerticalPosition = (RelativeVerticalPosition)position;
        }
    }

    /// <summary>
    /// Nested shape and shape-instance contexts return this handler, so their properties land in
    /// the same shape and counters. Every group-property context shares one GroupLayout.
    /// </summary>
    internal override ChildHandler CreateChildHandler(ChildContext context)
    {
        switch (context.GetKind())
        {
            case CompatMode.ShapeInstance:
            case CompatMode.Shape:
                return this;
            case CompatMode.ShapeGroupProperties:
                if (_shapeProp == null)
                {
                    _shapeProp = new GroupLayout(ReaderState, _groupShape);
                }

                return _shapeProp;
            case CompatMode.ShapeText:
                // A shape that is not a text box is passed to the controller and must be a Shape,
                // or the cast throws InvalidCastException. A text box gets a controller without a
                // shape.
                if (_groupShape.ShapeType != ShapeType.TextBox)
                {
                    return new OleObjectController(ReaderState, (Shape)_groupShape);
                }

                return new OleObjectController(ReaderState);
            default:
                return base.CreateChildHandler(context);
        }
    }

    /// <summary>
    /// Applies the shape properties now and clears the top-level flag, so a later FinishShape does
    /// not apply them a second time.
    /// </summary>
    internal void ResetPositioning()
    {
        this._topLevel = false;
        GetShapeBuilder().ApplyShapeProperties();
    }

    private ShapeAttributes GetAttributes()
    {
        return _groupShape.GetShapeAttributes();
    }
}

/// <summary>
/// Writes the collected indices to a stream in compact or expanded form.
/// </summary>
internal sealed class StreamExportWriter : Builder
{
    /// <summary>
    /// Passed unchanged to PartWriter on every write.
    /// </summary>
    private readonly bool _isGroupShape;

    /// <summary>
    /// The flag is stored before Initialize runs.
    /// </summary>
    public StreamExportWriter(TextRunProperties properties, bool isGroupShape)
        : base(properties)
    {
        _isGroupShape = isGroupShape;
        Initialize();
    }

    public override void WriteCompact(Stream stream)
    {
        WriteToStreamAs(stream, new CompactSerializer());
    }

    public override void WriteExpanded(Stream stream)
    {
        WriteToStreamAs(stream, new ExpandedSerializer());
    }

    /// <summary>
    /// Always throws NotSupportedException; only the compact and expanded forms can be written.
    /// </summary>
    public override void WriteNotSupported(Stream stream)
    {
        throw new NotSupportedException(StringTable.GetString(1247144315));
    }

    /// <summary>
    /// Copies the indices into an IndexedList, storing each one under its own value, so every entry
    /// maps to itself. For indices 3, 7 and 3, slot 3 is written twice with 3 and slot 7 once with
    /// 7. PartWriter then receives the properties, the list, the stream, the chosen serializer and
    /// the group flag in one call.
    /// </summary>
    private void WriteToStreamAs(Stream stream, IStreamStore store)
    {
        IndexedList<int> list = new IndexedList<int>();

        for (int i = 0; i < GetIndices().GetCount(); i++)
        {
            int num = GetIndices().GetAt(i);

            list[num] = num;
        }

        PartWriter.WriteSimpleDocument(GetProperties(), list, stream, store, _isGroupShape);
    }

    /// <summary>
    /// Identity mapping, so index 5 stays 5, which matches the self-keyed list that WriteToStreamAs
    /// builds.
    /// </summary>
    protected override int GetIdentityIndex(int index)
    {
        return index;
    }

    public override bool IsSeekable()
    {
        return false;
    }
}

/// <summary>
/// Stores a bibliography as a custom XML part of a document.
/// </summary>
internal static class BibliographyXmlWriter
{
    /// <summary>
    /// The returned part may differ from the one passed in. A null part, or one not held by the
    /// document, is replaced by a new part that is added to the document. The whole XML is written
    /// into a memory stream, and its bytes are assigned to Data before the stream is disposed.
    /// </summary>
    internal static ZenbeMex.Markup.CustomXmlPart SaveBibliographyPart(ZenbeMex.Bibliography.Bibliography bibliography, ZenbeMex.Document doc, ZenbeMex.Markup.CustomXmlPart part)
    {
        part = GetOrCreatePart(part, doc);

        using (var memoryStream = new MemoryStream())
        {
            XmlDocumentWriter writer = new XmlDocumentWriter(memoryStream, true);
            Write(bibliography, writer);
            part.Data = StreamHelper2.ReadAllBytes(memoryStream);
        }

        return part;
    }

    private static ZenbeMex.Markup.CustomXmlPart GetOrCreatePart(ZenbeMex.Markup.CustomXmlPart part, ZenbeMex.Document doc)
    {
        // Both checks are needed: a part that belongs to no collection of this document is not
        // written to but replaced.
        if (part != null && doc.CustomXmlParts.Contains(part))
        {
            return part;
        }

        part = new ZenbeMex.Markup.CustomXmlPart();

        doc.CustomXmlParts.Add(part);

        return part;
    }

    /// <summary>
    /// Writes a root element with five attributes, two of them fixed strings and three from the
    /// bibliography's style settings. It then writes one entry per source in Sources order and
    /// closes the document.
    /// </summary>
    private static void Write(ZenbeMex.Bibliography.Bibliography bibliography, XmlDocumentWriter writer)
    {
        writer.WriteRootStartStandalone(StringTable.GetString(1247277849), false);
        writer.WriteAttribute(StringTable.GetString(1247277833), StringTable.GetString(1247277819));
        writer.WriteAttribute(StringTable.GetString(1247149411), StringTable.GetString(1247277819));
        writer.WriteAttribute(StringTable.GetString(1247277893), bibliography.BibliographyStyle);
        writer.WriteAttribute(StringTable.GetString(1247277865), bibliography.GetSelectedStyle());
        writer.WriteAttribute(StringTable.GetString(1247146974), bibliography.GetStyleName());

        foreach (ZenbeMex.Bibliography.Source source in bibliography.Sources)
        {
            SourceWriter.WriteSource(source, writer);
        }

        writer.FinishDocument();
    }
}
