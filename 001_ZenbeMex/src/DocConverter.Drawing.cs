/*
 * Reads drawing-shape markup from the host's reader into shape objects. FindShapes walks a
 * container's child elements and passes each to ReadShapeElement, which picks a shape kind from
 * the element's local name and calls ReadShapeAttributes. That method applies the element's
 * attributes, settles its type from a number or a registered template, and then reads child
 * elements such as stroke, path, handles, text box and nested shapes, recursing for groups. Most
 * values are stored on the shape under numeric keys through SetShapeAttr. Image references whose
 * bytes are not yet available are queued on the host and retried by ResolvePendingImages after
 * each element, so one shared pending map links calls across the document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Holds only static helpers apart from FindShapes, which is the IShapeFinder entry point. All
/// state travels through the IShapeHost: its reader, its document, its depth counter, its
/// registries of shapes and templates, and its pending-image map.
/// </summary>
internal sealed class VmlShapeReader : ShapeAttributeWriter, IShapeFinder
{
    /// <summary>
    /// Separators for connection-point lists, used by ApplyConnectPoints, where either a comma or a
    /// semicolon may divide the coordinates.
    /// </summary>
    private static readonly char[] SeparatorChars = new char[] { ',', ';' };
    /// <summary>
    /// Quote characters trimmed from both ends of a text-path font value in ApplyTextPathStyle, so
    /// a quoted and an unquoted name end up stored the same way.
    /// </summary>
    private static readonly char[] QuoteChars = new char[] { '\"', '\'' };

    /// <summary>
    /// Reads two step values from the container element's attributes, returns to the element and
    /// reads every child as a shape. It then attaches image data to the first shape and snaps that
    /// shape's size to the step grid. Duplicate shape instances are skipped with a Contains check.
    /// </summary>
    public IList<ShapeBase> FindShapes(IShapeHost host)
    {
        List<ShapeBase> shapes = new List<ShapeBase>();
        ReaderBase2 reader = host.GetReader();
        // A step of zero means the attribute was absent or zero, and the size snapping below is
        // then skipped for that axis.
        int horizontalStep = 0;
        int verticalStep = 0;
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076670212))
            {
                horizontalStep = reader.ValueInt();
            }
            else if (name == StringTable2.Lookup(-2076670226))
            {
                verticalStep = reader.ValueInt();
            }
        }

        // The attribute loop leaves the reader on an attribute node, so it must return to the
        // element before the element's name can be read. That name is the stop marker for
        // ReadUntilElement.
        reader.MoveToElement();
        string elementName = reader.GetLocalName();
        while (reader.ReadUntilElement(elementName))
        {
            ShapeBase shape = ReadShapeElement(host);
            // ReadShapeElement returns null for templates, embedded images, OLE objects and
            // unknown elements, so only real shapes are collected.
            if (shape != null && !shapes.Contains(shape))
                shapes.Add(shape);
        }

        // Only the first shape, and only when it is a Shape rather than a group, takes an image
        // from the host's reference for it. A null reference leaves its image untouched.
        if (shapes.Count > 0 && shapes[0] is Shape)
        {
            Shape firstShape = (Shape)shapes[0];
            string imageReference = host.GetImageReference(firstShape);
            if (imageReference != null)
            {
                firstShape.ImageData.SetImageBytesInternal(host.GetImageData(imageReference));
            }
        }

        if (shapes.Count > 0)
        {
            ShapeBase first = shapes[0];
            if (horizontalStep > 0)
            {
                // Converts the width to twentieths, rounds it to a multiple of step/1000 and
                // converts back. Example: width 100 and step 30000 give 2000/30000*1000 = 66.67,
                // which rounds to 67, and 67*30000/1000/20 = 100.5. The difference of 0.5 exceeds
                // 0.1, so the width becomes 100.5.
                double width = Math.Round(first.Width * 20d / horizontalStep * 1000d) * horizontalStep / 1000d / 20d;
                // Differences of 0.1 or less are left alone. For example, width 100 with step 360
                // snaps to about 100.008, and the original width is kept.
                if (Math.Abs(width - first.Width) > 0.1)
                    first.SetWidthInternal(width);
            }

            if (verticalStep > 0)
            {
                // Same snapping as the width, applied to the height with the vertical step.
                double height = Math.Round(first.Height * 20d / verticalStep * 1000d) * verticalStep / 1000d / 20d;
                if (Math.Abs(height - first.Height) > 0.1)
                    first.SetHeightInternal(height);
            }
        }

        return shapes;
    }

    /// <summary>
    /// Builds a throwaway Shape, applies the current element's attributes and children to it, and
    /// returns only its property map. ReadShapeElement registers that map as a template that later
    /// shapes can reference by id.
    /// </summary>
    internal static DrawingDefaults CreateShape(IShapeHost host)
    {
        Shape shape = new Shape(host.GetDocument());
        ReadShapeAttributes(host, shape);
        DrawingDefaults properties = shape.GetShapeProperties();
        return properties;
    }

    /// <summary>
    /// Reads a defaults element. A new rectangle is first set as the document's shape defaults, so
    /// every attribute read afterwards changes those defaults in place. Child elements are told
    /// apart by local name and, for one name, by namespace prefix; all other children are skipped
    /// whole.
    /// </summary>
    internal static void ReadShapeTree(IShapeHost host)
    {
        Shape shape = new Shape(host.GetDocument(), ShapeType.Rectangle);
        host.GetDocument().SetShapeDefaults(shape);
        ReaderBase2 reader = host.GetReader();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076657398)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076657384))
            {
                host.ReadEmbeddedImage();
            }
            else if (name == StringTable2.Lookup(-2076357280))
            {
                if (reader.GetPrefix() == StringTable2.Lookup(-2076887482))
                    ReadFillDefaults(host, shape);
                else if (reader.GetPrefix() == StringTable2.Lookup(-2076887474))
                {
                    ReadShapeAttributes(host, shape);
                }
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Reads default fill attributes onto the given shape. One attribute value is ignored when it
    /// equals a specific keyword; otherwise it is parsed as a colour code. A second attribute is
    /// resolved through the host's image data.
    /// </summary>
    private static void ReadFillDefaults(IShapeHost host, ShapeBase shape)
    {
        ReaderBase2 reader = host.GetReader();
        while (reader.HasAttributes())
        {
            string value = reader.GetValue();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076431457))
            {
                if (value != StringTable2.Lookup(-2076885174))
                {
                    shape.SetShapeAttr(385, SpecifierCodec.ParseCode(value));
                }
            }
            else if (name == StringTable2.Lookup(-2076357280))
            {
                shape.SetShapeAttr(4110, host.GetImageData(value));
            }
        }
    }

    /// <summary>
    /// Dispatches on the current element's local name. Template elements are parsed with
    /// CreateShape, checked with ValidateShapeTemplate, and registered on the host under their id;
    /// they produce no shape. Group, generic, rectangle, round-rectangle, line and ellipse elements
    /// create the matching object before ReadShapeAttributes runs, so ShapeType checks inside it
    /// (such as the line checks) already see the right type.
    /// </summary>
    internal static ShapeBase ReadShapeElement(IShapeHost host)
    {
        string name;
        ShapeBase shape = null;
        ReaderBase2 reader = host.GetReader();
        name = reader.GetLocalName();
        if (name == StringTable2.Lookup(-2076635427))
        {
            DrawingDefaults template;
            // The id may be null when the attribute is missing. The template is then registered
            // under that null id.
            string id = ((XmlReaderWrapper)reader).GetAttribute(StringTable2.Lookup(-2076903949), null);
            template = CreateShape(host);
            ValidateShapeTemplate(template);
            host.RegisterShapeType(id, template);
        }
        else if (name == StringTable2.Lookup(-2076657384))
        {
            host.ReadEmbeddedImage();
        }
        else if (name == StringTable2.Lookup(-2076354928))
        {
            shape = new GroupShape(host.GetDocument());
            ReadShapeAttributes(host, shape);
        }
        else if (name == StringTable2.Lookup(-2076308451) || name == StringTable2.Lookup(-2076760236) || name == StringTable2.Lookup(-2076718242))
        {
            shape = new Shape(host.GetDocument());
            ReadShapeAttributes(host, shape);
        }
        else if (name == StringTable2.Lookup(-2076717074))
        {
            shape = new Shape(host.GetDocument(), ShapeType.Rectangle);
            ReadShapeAttributes(host, shape);
        }
        else if (name == StringTable2.Lookup(-2076657403))
        {
            shape = new Shape(host.GetDocument(), ShapeType.RoundRectangle);
            ReadShapeAttributes(host, shape);
        }
        else if (name == StringTable2.Lookup(-2076795550))
        {
            shape = new Shape(host.GetDocument(), ShapeType.Line);
            ReadShapeAttributes(host, shape);
        }
        else if (name == StringTable2.Lookup(-2076799220))
        {
            shape = new Shape(host.GetDocument(), ShapeType.Ellipse);
            ReadShapeAttributes(host, shape);
        }
        else if (name == StringTable2.Lookup(-2076657355))
        {
            shape = ReadImageElement(host);
        }
        else if (name == StringTable2.Lookup(-2076657318))
        {
            shape = ChildShapeBuilder.ReadObject(host);
        }
        else if (name == StringTable2.Lookup(-2077033537))
        {
            shape = ChildShapeBuilder.ReadControl(host);
        }
        else if (name == StringTable2.Lookup(-2076670314))
        {
            ChildShapeBuilder.ReadOleObject(host);
        }
        else
        {
            reader.SkipToEnd();
        }

        // Runs after every element, including skipped ones, so images queued while reading this
        // element are loaded as soon as their data is available.
        ResolvePendingImages(host);
        return shape;
    }

    /// <summary>
    /// Drops the type entry at key 4155 from a template whose geometry does not fit the built-in
    /// template for that type. This happens when the template has no vertices but these properties
    /// do, when the template has handles but these properties do not, or when both have vertices of
    /// different lengths (for example 4 against 6). If the type is unset or has no built-in
    /// template, nothing changes.
    /// </summary>
    private static void ValidateShapeTemplate(DrawingDefaults properties)
    {
        object shapeType = properties[4155];
        DrawingDefaults template = null;
        if (shapeType != null)
        {
            template = ShapeNameResolver.GetShapeTemplate((ShapeType)shapeType);
        }

        if (template == null)
            return;
        CoordinatePair[] templateVertices = (CoordinatePair[])template.GetValueOrDefault(325);
        CoordinatePair[] vertices = (CoordinatePair[])properties.GetValueOrDefault(325);
        StyleFlags[] templateHandles = (StyleFlags[])template.GetValueOrDefault(341);
        StyleFlags[] handles = (StyleFlags[])properties.GetValueOrDefault(341);
        if (templateVertices == null && vertices != null || templateHandles != null && handles == null)
            properties.Remove(4155);
        if (templateVertices != null && vertices != null && templateVertices.Length != vertices.Length)
            properties.Remove(4155);
    }

    /// <summary>
    /// Builds an image shape with fixed preset attributes (inline wrap, no flip and several flags)
    /// before reading child elements. Each recognised child's text content is stored under its own
    /// key, and unknown children are skipped.
    /// </summary>
    private static Shape ReadImageElement(IShapeHost host)
    {
        Shape shape = new Shape(host.GetDocument());
        shape.SetShapeTypeInternal(ShapeType.Image);
        shape.SetShapeAttr(959, false);
        shape.SetShapeAttr(508, false);
        shape.SetShapeAttr(4097, WrapType.Inline);
        shape.SetShapeAttr(127, true);
        shape.SetShapeAttr(4096, FlipOrientation.None);
        shape.SetShapeAttr(4103, StringTable2.Lookup(-2076829780));
        shape.SetShapeAttr(958, true);
        shape.SetShapeAttr(951, false);
        shape.SetShapeAttr(952, true);
        ReaderBase2 reader = host.GetReader();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076657355)))
        {
            string text = reader.ReadText();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076356730))
            {
                shape.SetShapeAttr(922, text);
                // The raw text is always stored at 922. The parsed kind is stored at 920 only when
                // it is recognised, so an unknown value leaves any earlier kind in place.
                BlipIndex blipIndex = EnumTextMapper2.ParseFillKind(text);
                if (blipIndex != BlipIndex.Unknown)
                    shape.SetShapeAttr(920, blipIndex);
            }
            else if (name == StringTable2.Lookup(-2076657328))
            {
                shape.SetShapeAttr(919, text);
            }
            else if (name == StringTable2.Lookup(-2076657331))
            {
                shape.SetShapeAttr(910, text);
            }
            else
            {
                reader.SkipToEnd();
            }
        }

        return shape;
    }

    /// <summary>
    /// Core reader for one shape element, working in three stages. First the attribute loop stores
    /// simple values and collects id, shape id, type number, type reference and the line end points
    /// in locals. Then the post-processing below applies line geometry, type, numbering and
    /// registration. Finally the child-element loop reads sub-elements until the element closes,
    /// and bounds are updated if needed.
    /// </summary>
    internal static void ReadShapeAttributes(IShapeHost host, ShapeBase shape)
    {
        string name, value;
        ReaderBase2 reader = host.GetReader();
        string elementName = reader.GetLocalName();
        string id = null;
        string shapeId = null;
        string shapeTypeNumber = null;
        string typeReference = null;
        MeasurementValue[] fromPoint = null;
        MeasurementValue[] toPoint = null;
        while (reader.HasAttributes())
        {
            value = reader.GetValue();
            name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076903949))
            {
                id = value;
            }
            else if (name == StringTable2.Lookup(-2076657284))
            {
                shapeId = value;
            }
            else if (name == StringTable2.Lookup(-2076657303))
            {
                shapeTypeNumber = value;
            }
            else if (name == StringTable2.Lookup(-2076907344))
            {
                typeReference = value;
            }
            else if (name == StringTable2.Lookup(-2076657305))
            {
                // This attribute is deliberately ignored, without a warning.
                continue;
            }
            else if (name == StringTable2.Lookup(-2076657251))
            {
                shape.SetShapeAttr(1280, EnumTextMapper2.ParseCykKind(value));
            }
            else if (name == StringTable2.Lookup(-2076939426))
            {
                shape.SetShapeAttr(897, value);
            }
            else if (name == StringTable2.Lookup(-2076937115))
            {
                // The style attribute can set Left, Top, Width and Height, which ApplyLinePoints
                // reads after the loop when from/to are absent. That is why line geometry is
                // applied only once all attributes have been read.
                ApplyStyle(shape, value, host, reader);
            }
            else if (name == StringTable2.Lookup(-2076638952))
            {
                shape.SetShapeAttr(4106, CreateBorder(value));
            }
            else if (name == StringTable2.Lookup(-2076635443))
            {
                shape.SetShapeAttr(4107, CreateBorder(value));
            }
            else if (name == StringTable2.Lookup(-2076638973))
            {
                shape.SetShapeAttr(4108, CreateBorder(value));
            }
            else if (name == StringTable2.Lookup(-2076635401))
            {
                shape.SetShapeAttr(4109, CreateBorder(value));
            }
            else if (name == StringTable2.Lookup(-2076657194))
            {
                SetBooleanKeyword(shape, 944, value);
            }
            else if (name == StringTable2.Lookup(-2076657650))
            {
                SetBooleanKeyword(shape, 950, value);
            }
            else if (name == StringTable2.Lookup(-2076657212))
            {
                if (StringHelper.IsValid(value))
                {
                    // Origin values are parsed as two integers with a default of 0, so a value
                    // with one number sets only the X part from the text.
                    int[] origin = UnitFormatter.ParseIntArray(value, 0, 2);
                    shape.CoordOrigin = new Point(origin[0], origin[1]);
                }
            }
            else if (name == StringTable2.Lookup(-2076657632))
            {
                // Parsed with a default of 1000, so a missing component becomes 1000.
                int[] size = UnitFormatter.ParseIntArray(value, 1000, 2);
                Size coordSize = new Size(size[0], size[1]);
                shape.SetCoordSizeInternal(coordSize);
            }
            else if (name == StringTable2.Lookup(-2076311782))
            {
                ApplyAdjustments(shape, value);
            }
            else if (name == StringTable2.Lookup(-2076937315))
            {
                ApplyPath(shape, value);
            }
            else if (name == StringTable2.Lookup(-2076308426))
            {
                ApplyPolylinePoints(shape, value);
            }
            else if (name == StringTable2.Lookup(-2076657245))
            {
                SetBooleanKeyword(shape, 827, value);
            }
            else if (name == StringTable2.Lookup(-2076715305) || name == StringTable2.Lookup(-2076323710))
            {
                SetBooleanKeyword(shape, 443, value);
            }
            else if (name == StringTable2.Lookup(-2076624102))
            {
                // One value fills up to three entries: the colour code at 385, a colour triple at
                // 414 when one parses, and a signed modifier at 416 when it is nonzero.
                shape.SetShapeAttr(385, SpecifierCodec.ParseCode(value));
                ColorValue2 fillColor = SpecifierCodec.ParseTriple(value);
                if (fillColor != null)
                {
                    shape.SetShapeAttr(414, fillColor);
                }

                int fillModifier = SpecifierCodec.ParseSigned(value);
                if (fillModifier != 0)
                    shape.SetShapeAttr(416, fillModifier);
            }
            else if (name == StringTable2.Lookup(-2076625723))
            {
                // The attribute is read as an integer and cast straight to the enum, without
                // checking that the value is defined.
                shape.SetShapeAttr(777, (ChoiceSetFifteen)reader.ValueInt());
            }
            else if (name == StringTable2.Lookup(-2076625675))
            {
                shape.SetShapeAttr(778, (ChoiceSetThree)reader.ValueInt());
            }
            else if (name == StringTable2.Lookup(-2076657600))
            {
                shape.SetShapeAttr(771, EnumTextMapper2.ParseImageKind(value));
            }
            else if (name == StringTable2.Lookup(-2076657548))
            {
                SetBooleanKeyword(shape, 508, value);
            }
            else if (name == StringTable2.Lookup(-2076657174))
            {
                // Same three-part split as the fill colour above, stored at 448, 473 and 475.
                shape.SetShapeAttr(448, SpecifierCodec.ParseCode(value));
                ColorValue2 strokeColor = SpecifierCodec.ParseTriple(value);
                if (strokeColor != null)
                {
                    shape.SetShapeAttr(473, strokeColor);
                }

                int strokeModifier = SpecifierCodec.ParseSigned(value);
                if (strokeModifier != 0)
                    shape.SetShapeAttr(475, strokeModifier);
            }
            else if (name == StringTable2.Lookup(-2076657613))
            {
                ApplyLineWidth(shape, value);
            }
            else if (name == StringTable2.Lookup(-2076657490))
            {
                SetBooleanKeyword(shape, 505, value);
            }
            else if (name == StringTable2.Lookup(-2076936368))
            {
                shape.SetShapeAttr(898, value);
            }
            else if (name == StringTable2.Lookup(-2076934990))
            {
                shape.SetShapeAttr(4120, value);
            }
            else if (name == StringTable2.Lookup(-2076873805))
            {
                shape.SetShapeAttr(909, value);
            }
            else if (name == StringTable2.Lookup(-2076890631))
            {
                SetBooleanKeyword(shape, 945, value);
            }
            else if (name == StringTable2.Lookup(-2076244932))
            {
                SetBooleanKeyword(shape, 956, value);
            }
            else if (name == StringTable2.Lookup(-2076657562))
            {
                SetBooleanKeyword(shape, 826, value);
            }
            else if (name == StringTable2.Lookup(-2076625132))
            {
                shape.SetShapeAttr(772, EnumTextMapper2.ParseBorderKind(value));
            }
            else if (name == StringTable2.Lookup(-2076657272))
            {
                shape.SetShapeAttr(773, EnumTextMapper2.ParseBorderKind(value));
            }
            else if (name == StringTable2.Lookup(-2076657441))
            {
                shape.SetShapeAttr(774, EnumTextMapper2.ParseBorderKind(value));
            }
            else if (name == StringTable2.Lookup(-2076906007))
            {
                SetBooleanKeyword(shape, 948, value);
            }
            else if (name == StringTable2.Lookup(-2076657221))
            {
                SetBooleanKeyword(shape, 946, value);
            }
            else if (name == StringTable2.Lookup(-2076657584))
            {
                SetBooleanKeyword(shape, 947, value);
            }
            else if (name == StringTable2.Lookup(-2076657225))
            {
                if (StringHelper.IsValid(value))
                    shape.SetShapeAttr(915, (int)NumberFormatter3.ParseDouble(value));
            }
            else if (name == StringTable2.Lookup(-2076657520))
            {
                shape.SetShapeAttr(916, EnumTextMapper2.ParseRuleAlignment(value));
            }
            else if (name == StringTable2.Lookup(-2076326874))
            {
                if (shape.ShapeType == ShapeType.Line)
                {
                    // From/to points are kept only when the shape is already a line. The unit used
                    // for unit-less numbers depends on whether the shape is nested in a group.
                    fromPoint = ParseParts(value, GetDefaultUnit(host));
                }
            }
            else if (name == StringTable2.Lookup(-2076326829))
            {
                if (shape.ShapeType == ShapeType.Line)
                {
                    toPoint = ParseParts(value, GetDefaultUnit(host));
                }
            }
            else if (name == StringTable2.Lookup(-2076657534))
            {
                ApplyArcSize(shape, value);
            }
            else if (name == StringTable2.Lookup(-2076657464))
            {
                // Reads the value again from the reader instead of using the local copy.
                // ParsePoints returns null when no coordinate pair is found, and then key 899 is
                // left unset.
                CoordinatePair[] points = ParsePoints(reader.GetValue());
                if (points != null)
                {
                    shape.SetShapeAttr(899, points);
                }
            }
            else if (name == StringTable2.Lookup(-2076657640))
            {
                // The text is stored as its UTF-8 bytes, not as a string.
                shape.SetShapeAttr(780, System.Text.Encoding.UTF8.GetBytes(value));
            }
            else if (name == StringTable2.Lookup(-2076657476))
            {
                ReadBase64Data(shape, value, reader);
            }
            else
            {
                reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(StringTable2.Lookup(-2076666409), reader.GetLocalName()));
            }
        }

        // Group depth above zero means the shape is a child of a group, so the line coordinates
        // stay in group units instead of being converted to points.
        ApplyLinePoints(fromPoint, toPoint, shape, (host.GetDepth() > 0));
        // An explicit type number takes priority over a type reference. When both are absent, the
        // type comes only from how ReadShapeElement constructed the shape.
        if (StringHelper.IsValid(shapeTypeNumber))
            ApplyShapeType(shape, shapeTypeNumber);
        else if (StringHelper.IsValid(typeReference))
        {
            DrawingDefaults template = host.FindGroup(typeReference);
            // If the referenced template carries a type, only that type is copied and the
            // template's other entries are not merged.
            if (template != null && template.ContainsKey(4155))
            {
                shape.SetShapeAttr(4155, template[4155]);
            }
            else
            {
                if (template != null)
                {
                    // Template entries are copied first and the shape's own entries second, so
                    // values set on the shape overwrite template values with the same key.
                    DrawingDefaults merged = new DrawingDefaults();
                    template.CopyEntriesTo(merged);
                    shape.GetShapeProperties().CopyEntriesTo(merged);
                    shape.SetShapeProperties(merged);
                }

                // The reference text itself is then parsed for a type. A recognised prefix gives
                // CustomShape; otherwise a trailing number is used if the resolver knows it.
                ApplyShapeType(shape, typeReference);
                if (template != null)
                {
                    ValidateShapeTemplate(shape.GetShapeProperties());
                }
            }
        }

        // When a separate shape id exists, it supplies the number at 4124 and the id becomes the
        // display name. Otherwise the id's trailing number is used for 4124 and Name stays unset.
        if (StringHelper.IsValid(shapeId))
        {
            SetShapeNumber(shape, 4124, shapeId);
            if (StringHelper.IsValid(id))
            {
                shape.Name = id;
            }
        }
        else if (StringHelper.IsValid(id))
        {
            SetShapeNumber(shape, 4124, id);
        }

        if (StringHelper.IsValid(id))
        {
            // Shapes are registered under their id, so later references such as connectors can
            // find them. A second shape with the same id is passed to RegisterShape again under
            // that id.
            host.RegisterShape(id, shape);
        }

        // A group element may have picked up the image type from a template or type number. It is
        // forced back to Group so that the child loop below reads nested shapes.
        if (shape.NodeType == NodeType.GroupShape && shape.ShapeType == ShapeType.Image)
        {
            shape.SetShapeTypeInternal(ShapeType.Group);
        }

        // alreadyRead is set when ReadTextBox leaves the reader on the next element. The next pass
        // then uses that element without calling ReadUntilElement again, which would skip it.
        bool hasElement = true;
        bool alreadyRead = false;
        while (true)
        {
            if (!alreadyRead)
                hasElement = reader.ReadUntilElement(elementName);
            if (!hasElement)
                break;
            alreadyRead = false;
            name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076903874))
            {
                ReadBinaryData(shape, host);
            }
            else if (name == StringTable2.Lookup(-2076657384))
            {
                host.ReadEmbeddedImage();
            }
            else if (name == StringTable2.Lookup(-2076715305))
            {
                ShapeGroupWriter.Read(shape, host);
            }
            else if (name == StringTable2.Lookup(-2076718708))
            {
                ReadStroke(shape, host);
            }
            else if (name == StringTable2.Lookup(-2076656869) || name == StringTable2.Lookup(-2076656885))
            {
                // Image data on a group is ignored. For a shape, the type changes only when image
                // bytes were actually loaded and the shape was still NonPrimitive.
                if (shape.IsGroup)
                    continue;
                Shape imageShape = (Shape)shape;
                ReadImageData(imageShape, host);
                if (!imageShape.HasImage)
                    continue;
                if (shape.ShapeType == ShapeType.NonPrimitive)
                {
                    shape.SetShapeAttr(4155, ShapeType.CustomShape);
                }
            }
            else if (name == StringTable2.Lookup(-2076656853))
            {
                ReadSignatureLine(shape, reader);
            }
            else if (name == StringTable2.Lookup(-2077014539))
            {
                ConnectorWriter.Read(shape, reader);
            }
            else if (name == StringTable2.Lookup(-2076310642))
            {
                ShapeAttributeApplier.ApplyShapeAttributes(shape, reader);
            }
            else if (name == StringTable2.Lookup(-2076656801))
            {
                ReadFormulas(shape, reader);
            }
            else if (name == StringTable2.Lookup(-2076937315))
            {
                ReadPath(shape, reader);
            }
            else if (name == StringTable2.Lookup(-2076244186))
            {
                ReadTextPath(shape, reader);
            }
            else if (name == StringTable2.Lookup(-2076657409))
            {
                ReadHandles(shape, reader);
            }
            else if (name == StringTable2.Lookup(-2076406104))
            {
                ReadLockAttributes(shape, reader);
            }
            else if (name == StringTable2.Lookup(-2076354998))
            {
                // The text-box reader reports whether it has already advanced to the next element;
                // see alreadyRead above.
                alreadyRead = ReadTextBox(host, shape);
            }
            else if (name == StringTable2.Lookup(-2076666837))
            {
                TextBoxWriter.Read(shape, reader);
            }
            else if (name == StringTable2.Lookup(-2076657431))
            {
                ReadCallout(shape, reader);
            }
            else if (name == StringTable2.Lookup(-2076316681))
            {
                ReadWrap(shape, reader);
            }
            else if (name == StringTable2.Lookup(-2076656824))
            {
                shape.SetShapeAttr(4099, true);
            }
            else if (name == StringTable2.Lookup(-2076656837))
            {
                ReadBorder(shape, 4106, reader);
            }
            else if (name == StringTable2.Lookup(-2076656769))
            {
                ReadBorder(shape, 4107, reader);
            }
            else if (name == StringTable2.Lookup(-2076656786))
            {
                ReadBorder(shape, 4108, reader);
            }
            else if (name == StringTable2.Lookup(-2076656749))
            {
                ReadBorder(shape, 4109, reader);
            }
            else
            {
                if (shape.ShapeType == ShapeType.Group)
                {
                    // Nesting is capped at 500 levels, and deeper children are dropped. Depth is
                    // raised before the recursive read and lowered after it, so GetDepth reflects
                    // the current level, which unit choices and line coordinates depend on.
                    if (host.GetDepth() < 500)
                    {
                        IShapeHost groupHost = host;
                        groupHost.SetDepth(groupHost.GetDepth() + 1);
                        ShapeBase child = ReadShapeElement(host);
                        if (child != null)
                        {
                            shape.AppendChildInternal(child);
                        }

                        groupHost.SetDepth(groupHost.GetDepth() - 1);
                    }
                }
                else
                {
                    reader.SkipToEnd();
                }
            }
        }

        // Runs after every child is read, so bounds take nested shapes and geometry into account.
        // Pending images are resolved once more before returning.
        if (shape.NeedsBoundsUpdate())
            shape.UpdateBounds();
        ResolvePendingImages(host);
    }

    /// <summary>
    /// Gives the default unit for unit-less values: one unit at the top level (depth 0 or below),
    /// another inside groups. ParseLength uses the same pair of units.
    /// </summary>
    private static string GetDefaultUnit(IShapeHost host)
    {
        if (host.GetDepth() <= 0)
            return StringTable2.Lookup(-2076939424);
        else
            return StringTable2.Lookup(-2076874063);
    }

    /// <summary>
    /// Decodes base64 into key 781. A FormatException is turned into a warning and the attribute is
    /// left unset, so bad data does not stop the read.
    /// </summary>
    private static void ReadBase64Data(ShapeBase shape, string value, ReaderBase2 reader)
    {
        try
        {
            shape.SetShapeAttr(781, Convert.FromBase64String(value));
        }
        catch (FormatException)
        {
            reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Shapes, StringTable2.Lookup(-2076656767));
        }
    }

    /// <summary>
    /// A unit-less width is stored as points truncated to an integer, so 1.75 becomes 1. Widths
    /// with units go through SetOptionalFlag instead.
    /// </summary>
    private static void ApplyLineWidth(ShapeBase shape, string value)
    {
        MeasurementValue width = new MeasurementValue(value);
        if (width.IsUnitless())
        {
            shape.SetShapeAttr(459, (int)width.GetPoints());
            return;
        }

        SetOptionalFlag(shape, 459, width);
    }

    /// <summary>
    /// Turns from/to points into the line's position, size and vertex order. Example inside a
    /// group: from (100,50) to (20,80) gives Left 20, Top 50, width -80, height 30. Width becomes
    /// 80 and height 30, and the vertices become (21600,0) and (0,21600). They are stored because
    /// width is negative, marking that the line runs from right to left.
    /// </summary>
    private static void ApplyLinePoints(MeasurementValue[] fromPoint, MeasurementValue[] toPoint, ShapeBase shape, bool isGroupChild)
    {
        if (shape.ShapeType != ShapeType.Line)
            return;
        CoordinatePair[] vertices = (CoordinatePair[])shape.GetShapeAttr(325);
        // Reuses existing vertices when there are at least two, so the two entries written below
        // replace the first two. Otherwise a fresh pair is made.
        if (vertices == null || vertices.Length < 2)
        {
            vertices = new CoordinatePair[2];
        }

        CoordinatePair start = GetLinePoint(fromPoint, true, isGroupChild, shape);
        CoordinatePair end = GetLinePoint(toPoint, false, isGroupChild, shape);
        int minY = start.GetY().GetValue() < end.GetY().GetValue() ? start.GetY().GetValue() : end.GetY().GetValue();
        int minX = start.GetX().GetValue() < end.GetX().GetValue() ? start.GetX().GetValue() : end.GetX().GetValue();
        // At the top level coordinates are in units and are converted to points. Inside a group
        // they are used as they are.
        shape.Left = isGroupChild ? minX : UnitConverter.UnitsToPoints(minX);
        shape.Top = isGroupChild ? minY : UnitConverter.UnitsToPoints(minY);
        int width = end.GetX().GetValue() - start.GetX().GetValue();
        shape.SetWidthInternal(Math.Abs(isGroupChild ? width : UnitConverter.UnitsToPoints(width)));
        int height = end.GetY().GetValue() - start.GetY().GetValue();
        shape.SetHeightInternal(Math.Abs(isGroupChild ? height : UnitConverter.UnitsToPoints(height)));
        vertices[0] = new CoordinatePair(width < 0 ? 21600 : 0, height < 0 ? 21600 : 0);
        vertices[1] = new CoordinatePair(width >= 0 ? 21600 : 0, height >= 0 ? 21600 : 0);
        // A line running left-to-right and top-to-bottom matches the default vertex order, so
        // vertices are written only when a direction is reversed.
        if (width < 0 || height < 0)
        {
            shape.SetShapeAttr(325, vertices);
        }
    }

    /// <summary>
    /// Chooses a default for the point before parsing it. The start defaults to 0; the end defaults
    /// to 1000 inside groups or 50 points converted to units at the top level. Position and size
    /// already set on the shape replace these defaults, and a parsed absolute component replaces
    /// both.
    /// </summary>
    private static CoordinatePair GetLinePoint(MeasurementValue[] point, bool isStart, bool isGroupChild, ShapeBase shape)
    {
        int defaultValue = isGroupChild ? 1000 : UnitConverter.PointsToUnits(50d);
        defaultValue = isStart ? 0 : defaultValue;
        int defaultX = GetLineX(isStart, shape, defaultValue, isGroupChild);
        int defaultY = GetLineY(isStart, shape, defaultValue, isGroupChild);
        BorderLine2 x = GetPointComponent(point, defaultX, 0, isGroupChild);
        BorderLine2 y = GetPointComponent(point, defaultY, 1, isGroupChild);
        return new CoordinatePair(x, y);
    }

    private static int GetLineX(bool isStart, ShapeBase shape, int defaultValue, bool isGroupChild)
    {
        DrawingDefaults properties = shape.GetShapeProperties();
        if (isStart)
        {
            // The start X comes from Left only when key 4129 is present; otherwise the default is
            // used.
            if (!properties.HasKey(4129))
                return defaultValue;
            return ConvertCoordinate(shape.Left, isGroupChild);
        }
        else
        {
            // The end X needs both 4129 and 4131 before Left + Width is used.
            if (!properties.HasKey(4129) || !properties.HasKey(4131))
                return defaultValue;
            return ConvertCoordinate(shape.Left + shape.Width, isGroupChild);
        }
    }

    private static int GetLineY(bool isStart, ShapeBase shape, int defaultValue, bool isGroupChild)
    {
        DrawingDefaults properties = shape.GetShapeProperties();
        if (isStart)
        {
            // Same rule on the vertical axis: key 4130 for the start, and 4130 plus 4132 for the
            // end.
            if (!properties.HasKey(4130))
                return defaultValue;
            return ConvertCoordinate(shape.Top, isGroupChild);
        }
        else
        {
            if (!properties.HasKey(4130) || !properties.HasKey(4132))
                return defaultValue;
            return ConvertCoordinate(shape.Top + shape.Height, isGroupChild);
        }
    }

    /// <summary>
    /// Top-level values in points become units. Group-child values are turned into integer
    /// coordinates with MathUtil.ToIntCoordinate.
    /// </summary>
    private static int ConvertCoordinate(double value, bool isGroupChild)
    {
        if (!isGroupChild)
            return UnitConverter.PointsToUnits(value);
        return MathUtil.ToIntCoordinate(value);
    }

    /// <summary>
    /// Falls back to the default when the array is missing, when it has too few components (for
    /// example only X was given and Y is asked for), or when the component is not an absolute
    /// length. Top-level values keep their own dimension; nested ones become rounded points.
    /// </summary>
    private static BorderLine2 GetPointComponent(MeasurementValue[] point, int defaultValue, int index, bool isGroupChild)
    {
        if (point == null)
            return new BorderLine2(defaultValue);
        if (index > point.Length - 1)
            return new BorderLine2(defaultValue);
        MeasurementValue component = point[index];
        if (!component.IsAbsoluteLength())
            return new BorderLine2(defaultValue);
        if (!isGroupChild)
            return point[index].ToDimension();
        return new BorderLine2(MathUtil.RoundToInt(component.GetPoints()));
    }

    private static void ReadSignatureLine(ShapeBase shape, ReaderBase2 reader)
    {
        // The flag at 1980 is set first, so it stays true unless an attribute later in the loop
        // sets it to false.
        shape.SetShapeAttr(1980, true);
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076325249))
            {
                // This attribute is skipped without a warning. Unknown attributes produce
                // UnexpectedContent warnings instead.
                continue;
            }
            else if (name == StringTable2.Lookup(-2076656677))
            {
                shape.SetShapeAttr(1927, reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076656683))
            {
                shape.SetShapeAttr(1981, reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076903949))
            {
                shape.SetShapeAttr(1921, reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076656647))
            {
                shape.SetShapeAttr(1983, reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076657131))
            {
                shape.SetShapeAttr(1922, reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076657152))
            {
                shape.SetShapeAttr(1980, reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076657099))
            {
                shape.SetShapeAttr(1926, reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076657069))
            {
                shape.SetShapeAttr(1982, reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076657026))
            {
                shape.SetShapeAttr(1928, reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076656669))
            {
                shape.SetShapeAttr(1923, reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076657043))
            {
                shape.SetShapeAttr(1924, reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076657002))
            {
                shape.SetShapeAttr(1925, reader.GetValue());
            }
            else
            {
                reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.Shapes, string.Format(StringTable2.Lookup(-2076794710), reader.GetLocalName()));
            }
        }
    }

    /// <summary>
    /// Collects every regex match and pairs them in order as X and Y. An odd trailing token is
    /// dropped, and no pairs at all yields null. Example: five tokens give two points.
    /// </summary>
    private static CoordinatePair[] ParsePoints(string text)
    {
        Regex regex = new Regex(StringTable2.Lookup(-2076656973));
        MatchCollection matches = regex.Matches(text);
        string[] values = new string[matches.Count];
        int i;
        for (i = 0; i < matches.Count; i++)
        {
            values[i] = matches[i].Value;
        }

        CoordinatePair[] points = new CoordinatePair[values.Length / 2];
        for (int j = 0; j < values.Length / 2; j++)
        {
            points[j] = new CoordinatePair(CoordinateParser.ParseValue(values[2 * j]), CoordinateParser.ParseValue(values[2 * j + 1]));
        }

        if (points.Length == 0)
            return null;
        return points;
    }

    /// <summary>
    /// Takes the trailing number of the text. int.MinValue means no number was found, and nothing
    /// is stored. For the type key 4155 the number must also name a known shape type, so unknown
    /// type numbers leave the type unchanged.
    /// </summary>
    private static void SetShapeNumber(ShapeBase shape, int key, string text)
    {
        int number = ValueConverter8.ParseTrailingNumber(text);
        if (number == int.MinValue || key == 4155 && ShapeNameResolver.GetShapeName((ShapeType)number) == null)
            return;
        shape.SetShapeAttr(key, number);
    }

    /// <summary>
    /// Applies each style entry in order. The wrap type is set to Inline at the end unless one
    /// specific key/value pair was seen, which sets WrapType.None instead.
    /// </summary>
    private static void ApplyStyle(ShapeBase shape, string style, IShapeHost host, ReaderBase2 reader)
    {
        NameValueSpec[] entries = ParseStyle(style);
        bool isInline = true;
        for (int i = 0; i < entries.Length; i++)
        {
            string key = entries[i].GetKey();
            string value = entries[i].GetValue();
            if (key == StringTable2.Lookup(-2076936298) && value == StringTable2.Lookup(-2076936313))
            {
                shape.SetShapeAttr(4097, WrapType.None);
                isInline = false;
            }

            ApplyStyleProperty(shape, key, value, host, reader);
        }

        if (isInline)
            shape.SetShapeAttr(4097, WrapType.Inline);
    }

    /// <summary>
    /// Handles one style key. Group children read lengths in the nested unit and top-level shapes
    /// in points. Position keys default to 0 and size keys to 50.25 when the value is not an
    /// absolute length.
    /// </summary>
    private static void ApplyStyleProperty(ShapeBase shape, string key, string value, IShapeHost host, ReaderBase2 reader)
    {
        bool isGroupChild = host.GetDepth() > 0;
        if (key == StringTable2.Lookup(-2076939414) || key == StringTable2.Lookup(-2076441875))
        {
            shape.Top = ParseLength(value, 0d, !isGroupChild);
        }
        else if (key == StringTable2.Lookup(-2076939395) || key == StringTable2.Lookup(-2076441935))
        {
            shape.Left = ParseLength(value, 0d, !isGroupChild);
        }
        else if (key == StringTable2.Lookup(-2076904362))
        {
            shape.SetWidthInternal(ParseLength(value, 50.25, !isGroupChild));
        }
        else if (key == StringTable2.Lookup(-2076904322))
        {
            shape.SetHeightInternal(ParseLength(value, 50.25, !isGroupChild));
        }
        else if (key == StringTable2.Lookup(-2076638721))
        {
            shape.SetShapeAttr(4, ParseRotation(value));
        }
        else if (key == StringTable2.Lookup(-2076789002))
        {
            // The parsed flip is OR-ed with any flip already stored, so separate flip entries add
            // up instead of replacing each other.
            FlipOrientation flip = EnumTextMapper2.ParseFlipOrientation(value);
            if (shape.GetShapeAttr(4096) != null)
            {
                flip |= (FlipOrientation)shape.GetShapeAttr(4096);
            }

            shape.SetShapeAttr(4096, flip);
        }
        else if (key == StringTable2.Lookup(-2076324768))
        {
            SetBooleanFromChoice(shape, 958, StringTable2.Lookup(-2076936620), StringTable2.Lookup(-2076434265), value);
        }
        else if (key == StringTable2.Lookup(-2076940081))
        {
            // One keyword maps to 0. Other values are parsed as long and clamped into the int
            // range.
            int zOrder = StringHelper.AreEqual(value, StringTable2.Lookup(-2076768867)) ? 0 : NumericHelper.ClampToInt(NumberFormatter3.ParseLong(value));
            // A negative z-order also sets the flag at 954.
            if (zOrder < 0)
            {
                shape.SetShapeAttr(954, true);
            }

            // A WordMlReader host keeps the raw z-order. Other hosts offset it by the shape's
            // BehindText flag. The shape is then added to the host's z-order list.
            shape.ZOrder = host is WordMlReader ? zOrder : NumericHelper.OffsetByFlag(zOrder, shape.BehindText);
            host.AddToZOrder(shape);
        }
        else if (key == StringTable2.Lookup(-2076656977))
        {
            SetBooleanKeyword(shape, 953, value);
        }
        else if (key == StringTable2.Lookup(-2076656901))
        {
            SetBooleanFromText(shape, 900, value);
        }
        else if (key == StringTable2.Lookup(-2076656922))
        {
            SetBooleanFromText(shape, 901, value);
        }
        else if (key == StringTable2.Lookup(-2076656338))
        {
            SetBooleanFromText(shape, 902, value);
        }
        else if (key == StringTable2.Lookup(-2076656278))
        {
            SetBooleanFromText(shape, 903, value);
        }
        else if (key == StringTable2.Lookup(-2076656312))
        {
            shape.SetShapeAttr(911, WordEnumMappings.ParseHorizontalAlignment(value));
        }
        else if (key == StringTable2.Lookup(-2076656245))
        {
            shape.SetShapeAttr(912, WordEnumMappings.ParseRelativeHorizontalPosition(value));
        }
        else if (key == StringTable2.Lookup(-2076656382))
        {
            shape.SetShapeAttr(913, WordEnumMappings.ParseVerticalAlignment(value));
        }
        else if (key == StringTable2.Lookup(-2076656212))
        {
            // Unrecognised values fall back to Paragraph.
            shape.SetShapeAttr(914, WordEnumMappings.ParseRelativeVerticalPositionWithDefault(value, RelativeVerticalPosition.Paragraph));
        }
        else if (key == StringTable2.Lookup(-2076656185))
        {
            shape.SetShapeAttr(133, EnumTextMapper2.ParseTextBoxWrapMode(value));
        }
        else if (key == StringTable2.Lookup(-2076656150))
        {
            shape.SetShapeAttr(135, EnumTextMapper2.ParseTextBoxAnchor(value));
        }
        else if (key == StringTable2.Lookup(-2076656610))
        {
            shape.SetShapeAttr(1986, NumberFormatter3.ParseNumber(value));
        }
        else if (key == StringTable2.Lookup(-2076656943))
        {
            shape.SetShapeAttr(1987, NumberFormatter3.ParseNumber(value));
        }
        else if (key == StringTable2.Lookup(-2076656633))
        {
            shape.SetShapeAttr(1984, NumberFormatter3.ParseNumber(value));
        }
        else if (key == StringTable2.Lookup(-2076656593))
        {
            shape.SetShapeAttr(1985, NumberFormatter3.ParseNumber(value));
        }
        else if (key == StringTable2.Lookup(-2076656554))
        {
            shape.SetShapeAttr(1988, WordEnumMappings.ParseRelativeHorizontalSize(value));
        }
        else if (key == StringTable2.Lookup(-2076656515))
        {
            shape.SetShapeAttr(1989, WordEnumMappings.ParseRelativeVerticalSize(value));
        }
        else if (key == StringTable2.Lookup(-2076430212) || key == StringTable2.Lookup(-2076936298))
        {
            // These keys are known and handled elsewhere, such as the wrap check in ApplyStyle, so
            // they are skipped without a warning.
            return;
        }
        else
        {
            reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(StringTable2.Lookup(-2076666409), reader.GetLocalName()));
        }
    }

    /// <summary>
    /// Stores decoded base64 data at 1792 and a boolean at 1855 that is true only when the value
    /// equals one keyword. Other attributes are ignored silently.
    /// </summary>
    private static void ReadBinaryData(ShapeBase shape, IShapeHost host)
    {
        ReaderBase2 reader = host.GetReader();
        while (reader.HasAttributes())
        {
            string value = reader.GetValue();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076873754))
            {
                shape.SetShapeAttr(1792, Convert.FromBase64String(value));
            }
            else if (name == StringTable2.Lookup(-2076270647))
            {
                shape.SetShapeAttr(1855, value == StringTable2.Lookup(-2076887458));
            }
        }
    }

    private static void ReadStroke(ShapeBase shape, IShapeHost host)
    {
        string name, value;
        ReaderBase2 reader = host.GetReader();
        while (reader.HasAttributes())
        {
            value = reader.GetValue();
            name = reader.GetLocalName();
            // Either of two attribute names resolves through the host's image data. A value with
            // no data stores null at 4111.
            if (name == StringTable2.Lookup(-2076903949) || name == StringTable2.Lookup(-2076939928))
            {
                byte[] imageBytes = host.GetImageData(value);
                shape.SetShapeAttr(4111, imageBytes);
            }
            else if (name == StringTable2.Lookup(-2077014266))
            {
                shape.SetShapeAttr(508, reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076873805))
            {
                // Set only when no value is stored at 454 yet, so an earlier value wins.
                if (shape.GetShapeProperties().GetValue(454) == null)
                {
                    shape.SetShapeAttr(454, value);
                }
            }
            else if (name == StringTable2.Lookup(-2076904382))
            {
                shape.SetShapeAttr(448, SpecifierCodec.ParseCode(value));
            }
            else if (name == StringTable2.Lookup(-2076656485))
            {
                shape.SetShapeAttr(470, EnumTextMapper2.ParseJoinStyle(value));
            }
            else if (name == StringTable2.Lookup(-2076656501))
            {
                shape.SetShapeAttr(462, EnumTextMapper2.ParseDashStyle(value));
            }
            else if (name == StringTable2.Lookup(-2076623522))
            {
                shape.SetShapeAttr(461, EnumTextMapper2.ParseShapeLineStyle(value));
            }
            else if (name == StringTable2.Lookup(-2076671712))
            {
                // Same three-part colour split as the fill: code at 450, triple at 477 and a
                // nonzero modifier at 479.
                shape.SetShapeAttr(450, SpecifierCodec.ParseCode(value));
                ColorValue2 color = SpecifierCodec.ParseTriple(value);
                if (color != null)
                {
                    shape.SetShapeAttr(477, color);
                }

                int modifier = SpecifierCodec.ParseSigned(value);
                if (modifier != 0)
                    shape.SetShapeAttr(479, modifier);
            }
            else if (name == StringTable2.Lookup(-2076656453))
            {
                shape.SetShapeAttr(471, EnumTextMapper2.ParseEndCap(value));
            }
            else if (name == StringTable2.Lookup(-2076656458))
            {
                ApplyLineWidth(shape, value);
            }
            else if (name == StringTable2.Lookup(-2076656413))
            {
                shape.SetShapeAttr(465, EnumTextMapper2.ParseArrowType(value));
            }
            else if (name == StringTable2.Lookup(-2076624663))
            {
                shape.SetShapeAttr(452, EnumTextMapper2.ParseGradientKind(value));
            }
            else if (name == StringTable2.Lookup(-2076656479))
            {
                shape.SetShapeAttr(464, EnumTextMapper2.ParseArrowType(value));
            }
            else if (name == StringTable2.Lookup(-2076656432))
            {
                shape.SetShapeAttr(466, EnumTextMapper2.ParseArrowWidth(value));
            }
            else if (name == StringTable2.Lookup(-2076656390))
            {
                shape.SetShapeAttr(467, EnumTextMapper2.ParseArrowLength(value));
            }
            else if (name == StringTable2.Lookup(-2076655844))
            {
                shape.SetShapeAttr(468, EnumTextMapper2.ParseArrowWidth(value));
            }
            else if (name == StringTable2.Lookup(-2076655872))
            {
                shape.SetShapeAttr(469, EnumTextMapper2.ParseArrowLength(value));
            }
            else if (name == StringTable2.Lookup(-2076431958))
            {
                SetOptionalValue(shape, 449, value);
            }
            else
            {
                reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(StringTable2.Lookup(-2076666409), reader.GetLocalName()));
            }
        }
    }

    /// <summary>
    /// Reads image-data attributes. Whether an id or relationship attribute exists is checked up
    /// front, because a third reference attribute counts only when neither is present, whatever the
    /// attribute order.
    /// </summary>
    private static void ReadImageData(Shape shape, IShapeHost host)
    {
        string name, value;
        ReaderBase2 reader = host.GetReader();
        bool hasId = ((XmlReaderWrapper)reader).GetAttribute(StringTable2.Lookup(-2076903949), null) != null;
        bool hasRelationship = ((XmlReaderWrapper)reader).GetAttribute(StringTable2.Lookup(-2076939928), null) != null;
        ColorValue2 color;
        while (reader.HasAttributes())
        {
            value = reader.GetValue();
            name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076903949))
            {
                // The id attribute counts as an image reference only with one namespace prefix.
                // Ids with other prefixes are ignored.
                if (reader.GetPrefix() == StringTable2.Lookup(-2076887506))
                {
                    ApplyImageReference(host, value, shape);
                }
            }
            else if (name == StringTable2.Lookup(-2076939928))
            {
                ApplyImageReference(host, value, shape);
            }
            else if (name == StringTable2.Lookup(-2076875575))
            {
                if (!hasId && !hasRelationship)
                {
                    ApplyImageReference(host, value, shape);
                }
            }
            else if (name == StringTable2.Lookup(-2076936368))
            {
                shape.SetShapeAttr(4104, host.ResolveLink(value));
            }
            else if (name == StringTable2.Lookup(-2076873805))
            {
                shape.SetShapeAttr(4103, value);
            }
            else if (name == StringTable2.Lookup(-2076670490))
            {
                SetOptionalValue(shape, 256, value);
            }
            else if (name == StringTable2.Lookup(-2076670960))
            {
                SetOptionalValue(shape, 257, value);
            }
            else if (name == StringTable2.Lookup(-2076670969))
            {
                SetOptionalValue(shape, 258, value);
            }
            else if (name == StringTable2.Lookup(-2076670928))
            {
                SetOptionalValue(shape, 259, value);
            }
            else if (name == StringTable2.Lookup(-2076670944))
            {
                shape.SetShapeAttr(263, SpecifierCodec.ParseCode(value));
            }
            else if (name == StringTable2.Lookup(-2076670896))
            {
                SetOptionalValue(shape, 264, value);
            }
            else if (name == StringTable2.Lookup(-2076670899))
            {
                SetOptionalValue(shape, 265, value);
            }
            else if (name == StringTable2.Lookup(-2077026932))
            {
                SetOptionalValue(shape, 266, value);
            }
            else if (name == StringTable2.Lookup(-2076670852))
            {
                SetBooleanKeyword(shape, 317, value);
            }
            else if (name == StringTable2.Lookup(-2076670868))
            {
                SetBooleanKeyword(shape, 318, value);
            }
            else if (name == StringTable2.Lookup(-2076670818))
            {
                shape.SetShapeAttr(268, SpecifierCodec.ParseCode(value));
            }
            else if (name == StringTable2.Lookup(-2076670836))
            {
                color = SpecifierCodec.ParseCode(value);
                // Packs the colour with red in the low byte. Example: R 0x12, G 0x34, B 0x56 gives
                // 0x563412.
                int colorValue = (color.GetBlue() << 16) + (color.GetGreen() << 8) + color.GetRed();
                shape.SetShapeAttr(282, colorValue);
            }
            else
            {
                reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(StringTable2.Lookup(-2076666409), reader.GetLocalName()));
            }
        }
    }

    /// <summary>
    /// External links are resolved and stored at 4104. Otherwise, if the host has no data for the
    /// reference yet, the shape is queued as pending; if it has data, the bytes are set directly.
    /// </summary>
    private static void ApplyImageReference(IShapeHost host, string reference, Shape shape)
    {
        if (StringHelper.IsValid(reference) && host.IsExternalLink(reference))
            shape.SetShapeAttr(4104, host.ResolveLink(reference));
        else if (host.GetImageData(reference) == null)
        {
            host.AddPendingImage(shape, reference);
        }
        else
        {
            shape.ImageData.SetImageBytesInternal(host.GetImageData(reference));
        }
    }

    /// <summary>
    /// Parses every matching child's equation into a formula. Children without a non-empty equation
    /// are skipped, and other children are skipped whole. The array is stored even when empty,
    /// replacing any earlier formulas.
    /// </summary>
    private static void ReadFormulas(ShapeBase shape, ReaderBase2 reader)
    {
        List<FlagHolder> formulas = new List<FlagHolder>();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076656801)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076887042))
            {
                string equation = reader.GetAttribute(StringTable2.Lookup(-2076671067), string.Empty);
                if (StringHelper.IsValid(equation))
                    formulas.Add(ParseFormula(equation));
            }
            else
            {
                reader.SkipToEnd();
            }
        }

        FlagHolder[] result = formulas.ToArray();
        shape.SetShapeAttr(342, result);
    }

    /// <summary>
    /// Splits on single spaces: the first part is the operation and up to three operands follow. An
    /// integer operand is stored as it is; any other operand is resolved by ParseFormulaOperand and
    /// sets flag 32, 64 or 128 for the first, second or third operand. Two spaces in a row give an
    /// empty part, which is not an integer and goes to ParseFormulaOperand.
    /// </summary>
    private static FlagHolder ParseFormula(string equation)
    {
        string[] parts = equation.Split(' ');
        FlagHolder formula = new FlagHolder();
        formula.Operation = EnumTextMapper2.ParseLineKind(parts[0]);
        if (parts.Length > 1)
        {
            string argument = parts[1];
            if (!NumberFormatter3.IsInteger(argument))
            {
                formula.Flags = formula.Flags | 32;
                formula.Position = ParseFormulaOperand(argument);
            }
            else
            {
                formula.Position = NumberFormatter3.ToInteger(argument);
            }
        }

        if (parts.Length > 2)
        {
            string argument = parts[2];
            if (!NumberFormatter3.IsInteger(argument))
            {
                formula.Flags = formula.Flags | 64;
                formula.Limit = ParseFormulaOperand(argument);
            }
            else
            {
                formula.Limit = NumberFormatter3.ToInteger(argument);
            }
        }

        if (parts.Length > 3)
        {
            string argument = parts[3];
            if (!NumberFormatter3.IsInteger(argument))
            {
                formula.Flags = formula.Flags | 128;
                formula.Offset = ParseFormulaOperand(argument);
            }
            else
            {
                formula.Offset = NumberFormatter3.ToInteger(argument);
            }
        }

        return formula;
    }

    private static int ParseFormulaOperand(string operand)
    {
        // Matching is case-insensitive because the operand is lower-cased first.
        operand = operand.ToLower();
        if (operand == StringTable2.Lookup(-2076670707))
            return 320;
        if (operand == StringTable2.Lookup(-2076670657))
            return 321;
        if (operand == StringTable2.Lookup(-2076904362))
            return 322;
        if (operand == StringTable2.Lookup(-2076904322))
            return 323;
        if (operand == StringTable2.Lookup(-2076624503))
            return 339;
        if (operand == StringTable2.Lookup(-2076624507))
            return 340;
        if (operand == StringTable2.Lookup(-2076655829))
            return 508;
        if (operand == StringTable2.Lookup(-2076655749))
            return 1271;
        if (operand == StringTable2.Lookup(-2076655762))
            return 1272;
        if (operand == StringTable2.Lookup(-2076655732))
            return 1273;
        if (operand == StringTable2.Lookup(-2076655694))
            return 1276;
        if (operand == StringTable2.Lookup(-2076655781))
            return 1277;
        if (operand == StringTable2.Lookup(-2076655797))
            return 1278;
        if (operand == StringTable2.Lookup(-2076655715))
            return 1279;
        // For an operand that passes this prefix test, leading '@' characters are trimmed and the
        // rest is parsed. A remainder of 3 gives 1027.
        if (operand.StartsWith(StringTable2.Lookup(-2076961153), StringComparison.Ordinal))
        {
            return NumberFormatter3.ParseInt(operand.TrimStart('@')) + 1024;
        }

        if (operand.StartsWith(StringTable2.Lookup(-2076957806), StringComparison.Ordinal))
        {
            // Same pattern with '#' and an offset of 327, so a remainder of 2 gives 329.
            return NumberFormatter3.ParseInt(operand.TrimStart('#')) + 327;
        }

        // Any other operand throws, so one bad formula stops the read of the whole formulas
        // element.
        throw new InvalidOperationException(StringTable2.Lookup(-2076670559));
    }

    private static void ReadPath(ShapeBase shape, ReaderBase2 reader)
    {
        while (reader.HasAttributes())
        {
            string value = reader.GetValue();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076671026))
            {
                SetBooleanKeyword(shape, 507, value);
            }
            else if (name == StringTable2.Lookup(-2076670984))
            {
                SetBooleanKeyword(shape, 383, value);
            }
            else if (name == StringTable2.Lookup(-2076670997))
            {
                SetBooleanKeyword(shape, 380, value);
            }
            else if (name == StringTable2.Lookup(-2076671004))
            {
                SetBooleanKeyword(shape, 378, value);
            }
            else if (name == StringTable2.Lookup(-2076655709))
            {
                SetBooleanOrFallback(shape, 379, value, false);
            }
            else if (name == StringTable2.Lookup(-2076671431))
            {
                SetBooleanKeyword(shape, 382, value);
            }
            else if (name == StringTable2.Lookup(-2076671453))
            {
                SetBooleanKeyword(shape, 381, value);
            }
            else if (name == StringTable2.Lookup(-2076671406))
            {
                // Two integers with a default of 0, stored separately at 339 and 340.
                int[] limo = UnitFormatter.ParseIntArray(value, 0, 2);
                shape.SetShapeAttr(339, limo[0]);
                shape.SetShapeAttr(340, limo[1]);
            }
            else if (name == StringTable2.Lookup(-2076655663))
            {
                shape.SetShapeAttr(344, EnumTextMapper2.ParseStrokeKind(value));
            }
            else if (name == StringTable2.Lookup(-2076655673))
            {
                ApplyConnectPoints(shape, value);
            }
            else if (name == StringTable2.Lookup(-2076655627))
            {
                ApplyConnectAngles(shape, value);
            }
            else if (name == StringTable2.Lookup(-2076671351))
            {
                ApplyTextBoxRects(shape, value);
            }
            else if (name == StringTable2.Lookup(-2076887474))
            {
                ApplyPath(shape, value);
            }
            else
            {
                reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(StringTable2.Lookup(-2076666409), reader.GetLocalName()));
            }
        }
    }

    /// <summary>
    /// Pairs the split values into points; an odd trailing value is dropped. The array is always
    /// stored, even when it is empty.
    /// </summary>
    private static void ApplyConnectPoints(ShapeBase shape, string text)
    {
        string[] values = text.Split(VmlShapeReader.SeparatorChars);
        CoordinatePair[] points = new CoordinatePair[values.Length / 2];
        for (int i = 0; i < values.Length / 2; i++)
        {
            points[i] = new CoordinatePair(CoordinateParser.ParseValue(values[2 * i]), CoordinateParser.ParseValue(values[2 * i + 1]));
        }

        shape.SetShapeAttr(337, points);
    }

    /// <summary>
    /// Each comma-separated angle goes through ParseRotation, so a value that is not points-like
    /// becomes 0 rather than failing.
    /// </summary>
    private static void ApplyConnectAngles(ShapeBase shape, string text)
    {
        string[] values = text.Split(',');
        int[] angles = new int[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            angles[i] = ParseRotation(values[i]);
        }

        shape.SetShapeAttr(338, angles);
    }

    /// <summary>
    /// Rectangles are separated by semicolons and their edges by commas. A rectangle without
    /// exactly four parts stays a default ProtectionKey but still keeps its place in the array.
    /// </summary>
    private static void ApplyTextBoxRects(ShapeBase shape, string text)
    {
        string[] rectTexts = text.Split(';');
        ProtectionKey[] rects = new ProtectionKey[rectTexts.Length];
        for (int i = 0; i < rects.Length; i++)
        {
            string[] parts = rectTexts[i].Split(',');
            ProtectionKey rect = new ProtectionKey();
            if (parts.Length == 4)
            {
                rect.Left = CoordinateParser.ParseValue(parts[0]);
                rect.Top = CoordinateParser.ParseValue(parts[1]);
                rect.Right = CoordinateParser.ParseValue(parts[2]);
                rect.Bottom = CoordinateParser.ParseValue(parts[3]);
            }

            rects[i] = rect;
        }

        shape.SetShapeAttr(343, rects);
    }

    private static void ReadTextPath(ShapeBase shape, ReaderBase2 reader)
    {
        // Both flags default to true before the attributes are read, and an attribute can then
        // clear either one.
        shape.SetShapeAttr(241, true);
        shape.SetShapeAttr(245, true);
        while (reader.HasAttributes())
        {
            string value = reader.GetValue();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2077014266))
            {
                SetBooleanKeyword(shape, 241, value);
            }
            else if (name == StringTable2.Lookup(-2076937115))
            {
                ApplyTextPathStyle(shape, value);
            }
            else if (name == StringTable2.Lookup(-2076671170))
            {
                SetBooleanKeyword(shape, 245, value);
            }
            else if (name == StringTable2.Lookup(-2076671185))
            {
                SetBooleanKeyword(shape, 246, value);
            }
            else if (name == StringTable2.Lookup(-2076671196))
            {
                SetBooleanKeyword(shape, 247, value);
            }
            else if (name == StringTable2.Lookup(-2076671146))
            {
                SetBooleanKeyword(shape, 249, value);
            }
            else if (name == StringTable2.Lookup(-2076734161))
            {
                shape.SetShapeAttr(192, value);
            }
            else
            {
                reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(StringTable2.Lookup(-2076666409), reader.GetLocalName()));
            }
        }
    }

    /// <summary>
    /// Applies text-path style entries. Unknown keys are ignored without a warning, unlike the
    /// shape style reader.
    /// </summary>
    private static void ApplyTextPathStyle(ShapeBase shape, string style)
    {
        NameValueSpec[] entries = ParseStyle(style);
        for (int i = 0; i < entries.Length; i++)
        {
            string value = entries[i].GetValue();
            string key = entries[i].GetKey();
            if (key == StringTable2.Lookup(-2076939887))
            {
                shape.SetShapeAttr(197, value.Trim(VmlShapeReader.QuoteChars));
            }
            else if (key == StringTable2.Lookup(-2076936242))
            {
                // The size is parsed with a default of 36 in the nested unit and stored as fixed
                // point.
                shape.SetShapeAttr(195, UnitConverter.ToFixedPoint(ParseLength(value, 36d, false)));
            }
            else if (key == StringTable2.Lookup(-2076939897))
            {
                SetBooleanFromChoice(shape, 251, StringTable2.Lookup(-2076720490), StringTable2.Lookup(-2076939930), value);
            }
            else if (key == StringTable2.Lookup(-2076939850))
            {
                SetBooleanFromChoice(shape, 250, StringTable2.Lookup(-2076720487), StringTable2.Lookup(-2076939930), value);
            }
            else if (key == StringTable2.Lookup(-2076426632))
            {
                SetBooleanFromChoice(shape, 254, StringTable2.Lookup(-2076430710), StringTable2.Lookup(-2076939930), value);
            }
            else if (key == StringTable2.Lookup(-2076432196))
            {
                // One key sets one of two flags, chosen by value. Other values set neither.
                if (value == StringTable2.Lookup(-2076358240))
                    shape.SetShapeAttr(252, true);
                else if (value == StringTable2.Lookup(-2076430743))
                    shape.SetShapeAttr(255, true);
            }
            else if (key == StringTable2.Lookup(-2076671212))
            {
                SetBooleanFromChoice(shape, 253, StringTable2.Lookup(-2076768867), StringTable2.Lookup(-2076939930), value);
            }
            else if (key == StringTable2.Lookup(-2076671896))
            {
                shape.SetShapeAttr(194, EnumTextMapper2.ParseTextPathAlignment(value));
            }
            else if (key == StringTable2.Lookup(-2076671762))
            {
                SetBooleanFromChoice(shape, 244, StringTable2.Lookup(-2076671926), StringTable2.Lookup(-2076656103), value);
            }
            else if (key == StringTable2.Lookup(-2076671749))
            {
                SetOptionalValue(shape, 196, value);
            }
            else if (key == StringTable2.Lookup(-2076671838))
            {
                SetBooleanKeyword(shape, 243, value);
            }
            else if (key == StringTable2.Lookup(-2076671792))
            {
                SetBooleanKeyword(shape, 240, value);
            }
            else if (key == StringTable2.Lookup(-2076671866))
            {
                SetBooleanKeyword(shape, 248, value);
            }
            else if (key == StringTable2.Lookup(-2076671843))
            {
                SetBooleanKeyword(shape, 242, value);
            }
        }
    }

    /// <summary>
    /// Collects one handle for each matching child and skips all others. The array at 341 is what
    /// ValidateShapeTemplate compares against a template's handles.
    /// </summary>
    private static void ReadHandles(ShapeBase shape, ReaderBase2 reader)
    {
        List<StyleFlags> handles = new List<StyleFlags>();
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076657409)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076887050))
            {
                handles.Add(ReadHandle(reader));
            }
            else
            {
                reader.SkipToEnd();
            }
        }

        StyleFlags[] result = handles.ToArray();
        shape.SetShapeAttr(341, result);
    }

    private static StyleFlags ReadHandle(ReaderBase2 reader)
    {
        // Bounds start at int.MinValue and int.MaxValue, so an axis with no range attribute is
        // unbounded.
        StyleFlags handle = new StyleFlags();
        handle.MinX = new BorderLine2(int.MinValue);
        handle.MaxX = new BorderLine2(int.MaxValue);
        handle.MinY = new BorderLine2(int.MinValue);
        handle.MaxY = new BorderLine2(int.MaxValue);
        while (reader.HasAttributes())
        {
            string value = reader.GetValue();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076936298))
            {
                // The position splits on a comma into X and Y offsets.
                BoundaryPair position = ParseHandlePosition(value);
                handle.PositionX = position.First();
                handle.PositionY = position.Second();
            }
            else if (name == StringTable2.Lookup(-2076665278))
            {
                handle.IsSwitched = true;
            }
            else if (name == StringTable2.Lookup(-2076671323))
            {
                handle.IsLastColumn = true;
                CoordinatePair center = ParseHandleRange(value);
                handle.CenterX = center.GetX();
                handle.CenterY = center.GetY();
            }
            else if (name == StringTable2.Lookup(-2076259602))
            {
                handle.IsFirstColumn = true;
                CoordinatePair center = ParseHandleRange(value);
                handle.CenterX = center.GetX();
                handle.CenterY = center.GetY();
            }
            else if (name == StringTable2.Lookup(-2076671279))
            {
                handle.IsCompact = true;
                CoordinatePair range = ParseHandleRange(value);
                handle.MinX = range.GetX();
                handle.MaxX = range.GetY();
            }
            else if (name == StringTable2.Lookup(-2076671289))
            {
                handle.IsHeaderRow = true;
                CoordinatePair range = ParseHandleRange(value);
                handle.MinX = range.GetX();
                handle.MaxX = range.GetY();
            }
            else if (name == StringTable2.Lookup(-2076671246))
            {
                // This range writes the Y bounds, while the two before it write the X bounds.
                handle.IsHeaderRow = true;
                CoordinatePair range = ParseHandleRange(value);
                handle.MinY = range.GetX();
                handle.MaxY = range.GetY();
            }
        }

        return handle;
    }

    private static BoundaryPair ParseHandlePosition(string text)
    {
        string[] parts = text.Split(',');
        return new BoundaryPair(ParseOffsetValue(parts[0]), ParseOffsetValue(parts[1]));
    }

    private static CoordinatePair ParseHandleRange(string text)
    {
        string[] parts = text.Split(',');
        return new CoordinatePair(ParseHandleValue(parts[0]), ParseHandleValue(parts[1]));
    }

    /// <summary>
    /// Three keywords give reference values 0, 1 and 2. For '@'-prefixed text the parsed number
    /// plus 3 is used, and for '#'-prefixed text the number plus 256, all flagged as references.
    /// Plain numbers are constants flagged false.
    /// </summary>
    private static BorderLine2 ParseHandleValue(string text)
    {
        if (text == StringTable2.Lookup(-2076671251))
            return new BorderLine2(0, true);
        if (text == StringTable2.Lookup(-2076670689))
            return new BorderLine2(1, true);
        if (text == StringTable2.Lookup(-2076873741))
            return new BorderLine2(2, true);
        if (text.StartsWith(StringTable2.Lookup(-2076961153), StringComparison.Ordinal))
            return new BorderLine2(NumberFormatter3.ParseInt(text.TrimStart('@')) + 3, true);
        if (text.StartsWith(StringTable2.Lookup(-2076957806), StringComparison.Ordinal))
            return new BorderLine2(NumberFormatter3.ParseInt(text.TrimStart('#')) + 256, true);
        return new BorderLine2(NumberFormatter3.ParseInt(text), false);
    }

    /// <summary>
    /// Same keywords and prefixes as ParseHandleValue, but kept as a kind plus a raw number instead
    /// of an offset index.
    /// </summary>
    private static OffsetValue ParseOffsetValue(string text)
    {
        if (text == StringTable2.Lookup(-2076671251))
            return new OffsetValue(OffsetKind.Center, 0);
        if (text == StringTable2.Lookup(-2076670689))
            return new OffsetValue(OffsetKind.TopLeft, 0);
        if (text == StringTable2.Lookup(-2076873741))
            return new OffsetValue(OffsetKind.BottomRight, 0);
        if (text.StartsWith(StringTable2.Lookup(-2076961153), StringComparison.Ordinal))
            return new OffsetValue(OffsetKind.Formula, NumberFormatter3.ParseInt(text.TrimStart('@')));
        if (text.StartsWith(StringTable2.Lookup(-2076957806), StringComparison.Ordinal))
            return new OffsetValue(OffsetKind.Adjustment, NumberFormatter3.ParseInt(text.TrimStart('#')));
        return new OffsetValue(OffsetKind.Constant, NumberFormatter3.ParseInt(text));
    }

    /// <summary>
    /// Reads lock attributes into boolean keys. Unknown attributes are ignored without a warning.
    /// </summary>
    private static void ReadLockAttributes(ShapeBase shape, ReaderBase2 reader)
    {
        while (reader.HasAttributes())
        {
            string value = reader.GetValue();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076670813))
            {
                SetBooleanKeyword(shape, 120, value);
            }
            else if (name == StringTable2.Lookup(-2076670767))
            {
                SetBooleanKeyword(shape, 124, value);
            }
            else if (name == StringTable2.Lookup(-2076721033))
            {
                SetBooleanKeyword(shape, 125, value);
            }
            else if (name == StringTable2.Lookup(-2076635427))
            {
                SetBooleanKeyword(shape, 828, value);
            }
            else if (name == StringTable2.Lookup(-2076327214))
            {
                SetBooleanKeyword(shape, 127, value);
            }
        }
    }

    /// <summary>
    /// Applies the style and inset attributes first, then lets the host read the text content. The
    /// returned flag tells ReadShapeAttributes that the reader already sits on the next element.
    /// </summary>
    private static bool ReadTextBox(IShapeHost host, ShapeBase shape)
    {
        ReaderBase2 reader = host.GetReader();
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076937115))
            {
                ApplyTextBoxStyle(shape, reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076996653))
            {
                ApplyTextBoxInsets(shape, reader.GetValue());
            }
        }

        return host.ReadShapeContent(shape);
    }

    /// <summary>
    /// Layout flow and direction are gathered across all entries before anything is stored, because
    /// they combine. One specific flow with one specific direction gives BottomToTop; any other
    /// flow is parsed on its own. A direction without a flow has no effect.
    /// </summary>
    private static void ApplyTextBoxStyle(ShapeBase shape, string style)
    {
        string layoutFlow, value, key;
        NameValueSpec[] entries = ParseStyle(style);
        layoutFlow = null;
        string direction = null;
        for (int i = 0; i < entries.Length; i++)
        {
            value = entries[i].GetValue();
            key = entries[i].GetKey();
            if (key == StringTable2.Lookup(-2076656118))
            {
                layoutFlow = value;
            }
            else if (key == StringTable2.Lookup(-2076656072))
            {
                direction = value;
            }
            else if (key == StringTable2.Lookup(-2076656090))
            {
                SetBooleanKeyword(shape, 190, value);
            }
            else if (key == StringTable2.Lookup(-2076656062))
            {
                // Leading and trailing '#' characters are trimmed before the value is stored.
                shape.SetShapeAttr(142, value.Trim('#'));
            }
        }

        if (layoutFlow != null)
        {
            if (layoutFlow == StringTable2.Lookup(-2076309165) && direction == StringTable2.Lookup(-2076656021))
            {
                shape.SetShapeAttr(136, LayoutFlow.BottomToTop);
            }
            else
            {
                shape.SetShapeAttr(136, EnumTextMapper2.ParseLayoutFlow(layoutFlow));
            }
        }
    }

    private static void ReadCallout(ShapeBase shape, ReaderBase2 reader)
    {
        while (reader.HasAttributes())
        {
            string value = reader.GetValue();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076325249))
            {
                // This attribute is skipped without a warning.
                continue;
            }
            else if (name == StringTable2.Lookup(-2076907344))
            {
                shape.SetShapeAttr(832, EnumTextMapper2.ParseTextFlowKind(value));
            }
            else if (name == StringTable2.Lookup(-2076323362))
            {
                SetBooleanFromText(shape, 833, value);
            }
            else if (name == StringTable2.Lookup(-2076790293))
            {
                shape.SetShapeAttr(834, EnumTextMapper2.ParseAnchorKind(value));
            }
            else if (name == StringTable2.Lookup(-2076272243))
            {
                shape.SetShapeAttr(835, EnumTextMapper2.ParseNogKind(value));
            }
            else if (name == StringTable2.Lookup(-2076274848))
            {
                SetBooleanFromText(shape, 836, value);
            }
            else if (name == StringTable2.Lookup(-2076744240))
            {
                SetBooleanFromText(shape, 837, value);
            }
            else if (name == StringTable2.Lookup(-2077014266))
            {
                SetBooleanKeyword(shape, 889, value);
            }
            else if (name == StringTable2.Lookup(-2076666945))
            {
                SetBooleanKeyword(shape, 890, value);
            }
            else if (name == StringTable2.Lookup(-2076666961))
            {
                SetBooleanKeyword(shape, 891, value);
            }
            else if (name == StringTable2.Lookup(-2076666914))
            {
                SetBooleanKeyword(shape, 892, value);
            }
            else if (name == StringTable2.Lookup(-2076666935))
            {
                SetBooleanKeyword(shape, 893, value);
            }
            else if (name == StringTable2.Lookup(-2076666940))
            {
                SetBooleanKeyword(shape, 894, value);
            }
            else if (name == StringTable2.Lookup(-2076666891))
            {
                SetBooleanKeyword(shape, 895, value);
            }
            else
            {
                reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(StringTable2.Lookup(-2076666409), reader.GetLocalName()));
            }
        }
    }

    private static void ReadWrap(ShapeBase shape, ReaderBase2 reader)
    {
        while (reader.HasAttributes())
        {
            string value = reader.GetValue();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076907344))
            {
                WrapType wrapType = EnumTextMapper2.ParseWrapType(value);
                // A type is written when none is stored yet or the stored one is not Inline, so an
                // Inline set earlier by the style is kept.
                if (!shape.GetShapeProperties().ContainsKey(4097) || shape.WrapType != WrapType.Inline)
                {
                    shape.SetShapeAttr(4097, wrapType);
                }
            }
            else if (name == StringTable2.Lookup(-2076655969))
            {
                shape.SetShapeAttr(4098, EnumTextMapper2.ParseWrapSide(value));
            }
        }
    }

    /// <summary>
    /// Gets or creates the Border stored under the given key, storing a new one first so that the
    /// attribute updates below change the stored instance.
    /// </summary>
    private static void ReadBorder(ShapeBase shape, int key, ReaderBase2 reader)
    {
        DrawingDefaults properties = shape.GetShapeProperties();
        Border border = (Border)properties.GetValue(key);
        if (border == null)
        {
            border = new Border();
            properties.SetValue(key, border);
        }

        while (reader.HasAttributes())
        {
            string value = reader.GetValue();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076907344))
            {
                border.SetLineStyleInternal(EnumTextMapper2.ParseLineStyle(value));
            }
            else if (name == StringTable2.Lookup(-2076904362))
            {
                // The value is divided by 8, so 12 becomes a width of 1.5.
                border.SetLineWidthInternal(NumberFormatter3.ParseDouble(value) / 8d);
                border.RefreshLineWidth();
            }
            else if (name == StringTable2.Lookup(-2077014539))
            {
                border.Shadow = value == StringTable2.Lookup(-2076887458);
            }
        }
    }

    /// <summary>
    /// The border is created with only its colour set from the parsed code. ReadBorder fills in
    /// style and width later, if a matching child element appears.
    /// </summary>
    private static Border CreateBorder(string text)
    {
        Border border = new Border();
        border.SetColorInternal(SpecifierCodec.ParseCode(text));
        return border;
    }

    /// <summary>
    /// The i-th non-empty value goes to key 327 + i. Example: "5400,,300" sets 327 to 5400 and 329
    /// to 300, and leaves 328 unchanged.
    /// </summary>
    private static void ApplyAdjustments(ShapeBase shape, string text)
    {
        if (!StringHelper.IsValid(text))
            return;
        string[] values = text.Split(',');
        for (int i = 0; i < values.Length; i++)
        {
            string value = values[i];
            if (value != string.Empty)
                shape.SetShapeAttr(327 + i, NumberFormatter3.ParseInt(value));
        }
    }

    /// <summary>
    /// CoordinateParser splits the path text into segments, stored at 326, and coordinates, stored
    /// at 325. An empty or invalid text leaves both unchanged.
    /// </summary>
    private static void ApplyPath(ShapeBase shape, string text)
    {
        if (!StringHelper.IsValid(text))
            return;
        CoordinateParser parser = new CoordinateParser(text);
        shape.SetShapeAttr(326, parser.GetSegments());
        shape.SetShapeAttr(325, parser.GetCoordinates());
    }

    /// <summary>
    /// Pairs the parsed values into points; an odd trailing value is dropped. Builds 2n+1 segments:
    /// a MoveTo, then LineTo and NoFill taking turns, then an End. Example with three points:
    /// MoveTo, LineTo, NoFill, LineTo, NoFill, LineTo, End.
    /// </summary>
    private static void ApplyPolylinePoints(ShapeBase shape, string text)
    {
        if (!StringHelper.IsValid(text))
            return;
        MeasurementValue[] values = ParseParts(text);
        CoordinatePair[] points = new CoordinatePair[values.Length / 2];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new CoordinatePair(values[2 * i].ToDimension(), values[2 * i + 1].ToDimension());
        }

        shape.SetShapeAttr(325, points);
        PathSegment3[] segments = new PathSegment3[points.Length * 2 + 1];
        segments[0] = new PathSegment3(PathCommand.MoveTo, 0);
        for (int i = 1; i < segments.Length - 1; i++)
        {
            if (MathUtil.IsEven(i))
                segments[i] = new PathSegment3(PathCommand.NoFill, 0);
            else
                segments[i] = new PathSegment3(PathCommand.LineTo, 1);
        }

        segments[segments.Length - 1] = new PathSegment3(PathCommand.End, 0);
        shape.SetShapeAttr(326, segments);
    }

    /// <summary>
    /// Fills keys 129 to 132 in order from the comma-separated parts. It stops when the parts run
    /// out, and any parts after the fourth are ignored. Example: "1pt,2pt" sets only 129 and 130.
    /// </summary>
    private static void ApplyTextBoxInsets(ShapeBase shape, string text)
    {
        string[] values = text.Split(',');
        int index = 0;
        int lastIndex = values.Length - 1;
        for (int key = 129; key <= 132; key++)
        {
            ApplyInset(shape, key, values[index]);
            if (++index > lastIndex)
                return;
        }
    }

    private static void ApplyInset(ShapeBase shape, int key, string text)
    {
        MeasurementValue inset = new MeasurementValue(text);
        // A part that is not an absolute length is skipped, but the next part still goes to the
        // next key.
        if (!inset.IsAbsoluteLength())
            return;
        // A unit-less number is stored rounded as it is. Values with units are converted to EMUs.
        int value = inset.IsUnitless() ? MathUtil.RoundToInt(NumberFormatter3.ParseDouble(text)) : inset.GetEmus();
        shape.SetShapeAttr(key, value);
    }

    /// <summary>
    /// The unit for unit-less values is chosen by usePoints. Any value that is not an absolute
    /// length falls back to the given default.
    /// </summary>
    private static double ParseLength(string text, double defaultValue, bool usePoints)
    {
        MeasurementValue length = new MeasurementValue(text, usePoints ? StringTable2.Lookup(-2076939424) : StringTable2.Lookup(-2076874063));
        if (!length.IsAbsoluteLength())
            return defaultValue;
        return length.GetPoints();
    }

    private static int ParseRotation(string text)
    {
        MeasurementValue rotation = new MeasurementValue(text);
        // Only points-like values are converted, to 16.16 fixed point through GetFixed16. Anything
        // else becomes 0.
        if (!rotation.IsPointsLike())
            return 0;
        return rotation.GetFixed16();
    }

    /// <summary>
    /// Splits the style on semicolons and parses each entry. Entries for which NameValueSpec.Parse
    /// returns null are then removed.
    /// </summary>
    private static NameValueSpec[] ParseStyle(string style)
    {
        string[] parts = style.Split(';');
        NameValueSpec[] entries = new NameValueSpec[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            entries[i] = NameValueSpec.Parse(parts[i]);
        }

        return RemoveNulls(entries);
    }

    /// <summary>
    /// Moves non-null entries to the front of the same array, then copies that prefix into a new
    /// array of the exact size. The input array is changed in the process.
    /// </summary>
    private static NameValueSpec[] RemoveNulls(NameValueSpec[] entries)
    {
        int count = 0;
        int i;
        for (i = 0; i < entries.Length; i++)
        {
            if (entries[i] != null)
            {
                entries[count++] = entries[i];
            }
        }

        NameValueSpec[] result = new NameValueSpec[count];
        for (int j = 0; j < result.Length; j++)
        {
            result[j] = entries[j];
        }

        return result;
    }

    /// <summary>
    /// A whole number is read as a percentage and a fixed-point value as a fraction; any other form
    /// leaves the shape unchanged. The fraction is multiplied by the shape's arc-size base and
    /// rounded into key 327. For example, 0.25 of a base of 21600 gives 5400.
    /// </summary>
    private static void ApplyArcSize(ShapeBase shape, string text)
    {
        MeasurementValue arcSize = new MeasurementValue(text);
        double fraction;
        if (arcSize.IsEmuLike())
            fraction = arcSize.GetWholeNumber() / 100.0;
        else if (arcSize.IsPixelsLike())
            fraction = UnitConverter.FromFixedPoint(arcSize.GetFixedOrWhole());
        else
            return;
        int adjustment = MathUtil.RoundToInt(fraction * shape.GetArcSizeBase());
        shape.SetShapeAttr(327, adjustment);
    }

    /// <summary>
    /// A recognised prefix marks the shape as CustomShape outright. Other text goes through
    /// SetShapeNumber, which stores the type only when its trailing number names a known type.
    /// </summary>
    private static void ApplyShapeType(ShapeBase shape, string text)
    {
        if (text.StartsWith(StringTable2.Lookup(-2076655952), StringComparison.Ordinal))
        {
            shape.SetShapeAttr(4155, ShapeType.CustomShape);
            return;
        }

        SetShapeNumber(shape, 4155, text);
    }

    /// <summary>
    /// Tries every pending shape. Resolved ones are collected first and removed after the loop,
    /// because removing entries from a Dictionary while enumerating its keys would throw.
    /// </summary>
    private static void ResolvePendingImages(IShapeHost host)
    {
        Dictionary<ShapeBase, string> pending = host.GetReader().GetShapeNames();
        if (pending.Count == 0)
        {
            return;
        }

        List<ShapeBase> resolved = new List<ShapeBase>();
        foreach (ShapeBase shape in pending.Keys)
        {
            if (LoadPendingImage(host, shape, pending[shape]))
            {
                resolved.Add(shape);
            }
        }

        foreach (ShapeBase shape in resolved)
        {
            pending.Remove(shape);
        }

        resolved.Clear();
    }

    /// <summary>
    /// External references are loaded through the resolved link, and internal ones come from the
    /// host's image data after normalisation. When no bytes are found, an external reference still
    /// counts as done and leaves the pending map, while an internal one stays pending for the next
    /// call.
    /// </summary>
    private static bool LoadPendingImage(IShapeHost host, ShapeBase shape, string reference)
    {
        bool isExternal = host.IsExternalLink(reference);
        byte[] imageBytes = isExternal ? ByteArrayHelper2.LoadResourceBytes(host.ResolveLink(reference), host.GetDocument()) : ImageHolder.NormalizeImage(host.GetImageData(reference));
        if (imageBytes == null || imageBytes.Length == 0)
            return isExternal;
        shape.SetShapeAttr(4110, imageBytes);
        return true;
    }
}
