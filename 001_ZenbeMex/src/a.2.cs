/*
 * Turns an element tree into encoded bytes, reads and writes a fixed-layout binary picture record
 * and maps it to and from a drawing shape, and deep-copies a drawing builder. TreeWriter recurses
 * through WriteNode, which writes each element's attributes before its children and turns
 * indenting off inside one named element for its whole subtree. ShapeRecord3 is built either from
 * a reader or from a shape; Write lays its fields out in the order the reading constructor
 * consumes them, and ApplyToShape pushes the stored goal size, scale, crop and borders back onto a
 * shape. NodeCloner copies every child through one shared map of cloned objects, then flattens the
 * result once.
 */
#pragma warning disable 109, 114, 219, 429, 168, 162

internal static class TreeWriter {
    /// <summary>
    /// The stream is disposed in the finally block even when writing throws; a failure propagates
    /// and no partial bytes are returned.
    /// </summary>
    internal static byte[] WriteToBytes(ElementNode5 node, global::System.Text.Encoding encoding, bool indent) {
        global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
        try {
            IndentedXmlWriter writer = new IndentedXmlWriter(stream, encoding, indent);
            WriteNode(node, writer);
            // Flushing must come before ToArray, or output still buffered in the writer would be
            // missing from the returned bytes.
            writer.FlushWriter();
            return stream.ToArray();
        } finally {
            stream.Dispose();
        }
    }
    /// <summary>
    /// Text nodes are handed to WriteTextNode; any other node gets a start tag, its attributes, its
    /// children in order and an end tag.
    /// </summary>
    static void WriteNode(ElementNode5 node, IndentedXmlWriter writer) {
        if (node.IsTextNode()) {
            WriteTextNode(node, writer);
        } else {
            writer.WriteStartElement(node.GetName());
            WriteAttributes(node, writer);
            // The indent setting is saved before it may be switched off and restored after
            // EndElement. Only this element's subtree is affected, and nested elements each put
            // back the state they found.
            bool wasIndented = writer.IsIndented();
            if (node.GetName() == StringTable2.Lookup(-2076721033)) {
                writer.SetIndented(false);
            }

            foreach (ElementNode5 child in node.GetChildren3()) {
                WriteNode(child, writer);
            }

            writer.EndElement();
            writer.SetIndented(wasIndented);
        }
    }
    static void WriteAttributes(ElementNode5 node, IndentedXmlWriter writer) {
        // Keys are copied and sorted, so attribute order does not depend on how the node stores
        // them.
        global::System.Collections.Generic.List<string> keys = new global::System.Collections.Generic.List<string>(node.GetEntryKeys());
        keys.Sort();
        foreach (string key in keys) {
            // The style key is skipped here because WriteStyleAttribute writes it separately, from
            // a property bag rather than from this entry.
            if (key == StringTable2.Lookup(-2076937115)) {
                continue;
            }

            NameValuePair entry = node.GetAttributeEntry(key);
            if (entry != null) {
                // Only for one element name and one attribute key, and only when the value names
                // an entry in the node's binaries, are the bytes embedded. The format string
                // receives the detected format's display name and the Base64 of the data;
                // otherwise the stored value is written unchanged.
                if (node.GetBinaries() != null && node.GetName() == StringTable2.Lookup(-2076718242) && key == StringTable2.Lookup(-2076936368) && node.GetBinaries().ContainsKey(entry.GetValue())) {
                    byte[] data = node.GetBinaries()[entry.GetValue()];
                    ImageFormat3 format = ImageCodecHelper.DetectFormat(data);
                    string dataUri = string.Format(StringTable2.Lookup(-2076939797), (object) ControlKindTable.GetDisplayName(format), (object) global::System.Convert.ToBase64String(data));
                    writer.WriteAttribute(entry.GetName(), dataUri);
                } else {
                    writer.WriteAttribute(entry.GetName(), entry.GetValue());
                }
            }
        }

        // Style is written after all sorted entries and before the value attributes, so it never
        // appears at its sorted position.
        WriteStyleAttribute(node, writer);
        WriteValueAttributes(node, writer);
    }
    /// <summary>
    /// The node's own attributes are used if it has a style entry, or is a body node that is not
    /// the root body, and they are non-empty. Otherwise the parent's attributes are used, but only
    /// when the node has no style entry. A node with a style entry but empty own attributes gets no
    /// style attribute.
    /// </summary>
    static void WriteStyleAttribute(ElementNode5 node, IndentedXmlWriter writer) {
        PropertyBag5 style = null;
        if ((node.HasAttribute(StringTable2.Lookup(-2076937115)) || node.IsBodyNode() && !node.IsRootBody()) && node.GetAttributes().GetCount() > 0) {
            style = node.GetAttributes();
        } else if (!node.HasAttribute(StringTable2.Lookup(-2076937115)) && node.GetParentAttributes().GetCount() > 0) {
            style = node.GetParentAttributes();
        }

        if (style != null) {
            writer.WriteAttribute(StringTable2.Lookup(-2076937115), style.ToStyleString());
        }
    }
    /// <summary>
    /// Each value becomes an attribute named by a fixed prefix plus its key, in sorted key order;
    /// null values are returned early and empty keys are skipped.
    /// </summary>
    static void WriteValueAttributes(ElementNode5 node, IndentedXmlWriter writer) {
        if (node.GetValues() == null) {
            return;
        }

        global::System.Collections.Generic.List<string> keys = new global::System.Collections.Generic.List<string>(node.GetValues().Keys);
        keys.Sort();
        foreach (string key in keys) {
            if (!string.IsNullOrEmpty(key)) {
                string attributeName = StringTable2.Lookup(-2076721792) + key;
                string value = node.GetValues()[key];
                // On non-body nodes, a value equal to this one lookup string is left out; body
                // nodes write every value.
                if (node.IsBodyNode() || !(value == StringTable2.Lookup(-2076717281))) {
                    writer.WriteAttribute(attributeName, value);
                }
            }
        }
    }
    /// <summary>
    /// Text is escaped first, so the whitespace passes below only see the escaped form.
    /// </summary>
    static void WriteTextNode(ElementNode5 node, IndentedXmlWriter writer) {
        string text = EscapeXml(node.GetText2());
        bool isPreformatted = node.IsTextNode() && node.GetOwnerElement() != null && (node.GetOwnerElement().GetName() == StringTable2.Lookup(-2076721033) || node.GetOwnerElement().GetName() == StringTable2.Lookup(-2076721100));
        // Bidi-layout text and text owned by either of two named elements are written raw, keeping
        // every space and line break.
        if (CssValueParser.IsBidiLayout(node) || isPreformatted) {
            writer.WriteRaw(text);
        } else {
            // With indenting on, leading spaces become tabs; with it off, line breaks and tabs are
            // removed and space runs are squeezed.
            text = writer.IsIndented() ? IndentText(text) : CollapseWhitespace(text);
            bool hasLineBreak = text.Contains(StringTable2.Lookup(-2076895631));
            writer.WriteText(text, hasLineBreak);
        }
    }
    /// <summary>
    /// Each line's leading spaces become one tab per four spaces plus the remainder, e.g. 10 spaces
    /// become two tabs and two spaces. Text is trimmed first, and the last line, having no newline,
    /// is indented the same way.
    /// </summary>
    static string IndentText(string text) {
        int capacity = text.Length;
        global::System.Text.StringBuilder line;
        global::System.Text.StringBuilder result = new global::System.Text.StringBuilder(capacity);
        line = new global::System.Text.StringBuilder(capacity);
        int leadingSpaces = 0;
        int index;
        bool atLineStart = true;
        // Trimming drops the first line's leading spaces and any trailing newline, so the first
        // line gets no tabs and the last line is finished after the loop.
        text = text.Trim();
        char current;
        string source = text;
        for (index = 0; index < source.Length; index++) {
            current = source[index];
            // Only spaces count toward indentation; a tab or any other character ends the run, and
            // later spaces on that line are copied as they are.
            if (atLineStart && current == ' ') {
                leadingSpaces++;
            } else {
                atLineStart = false;
                line.Append(current);
                // The newline has already been appended to the line, so it is emitted together
                // with the line's indentation and text; a line of only spaces yields indentation
                // plus the newline.
                if (current == '\n') {
                    if (line.Length > 0) {
                        int tabCount = leadingSpaces / 4;
                        if (tabCount > 0) {
                            result.Append('\t', tabCount);
                        }

                        int spaceCount = leadingSpaces % 4;
                        if (spaceCount > 0) {
                            result.Append(' ', spaceCount);
                        }

                        result.Append(line);
                    }

                    leadingSpaces = 0;
                    atLineStart = true;
                    line.Length = 0;
                }
            }
        }

        if (line.Length > 0) {
            result.Append('\t', leadingSpaces / 4).Append(' ', leadingSpaces % 4);
            result.Append(line);
        }

        return result.ToString();
    }
    /// <summary>
    /// CR, LF and tab are dropped outright rather than turned into spaces, leading spaces are
    /// skipped, and a run of spaces becomes one space only if a non-space follows. For example, "
    /// a \n  b  " becomes "a b", while "a\nb" becomes "ab".
    /// </summary>
    static string CollapseWhitespace(string text) {
        char current;
        uint pendingSpaces;
        int index;
        global::System.Text.StringBuilder result = new global::System.Text.StringBuilder(text.Length);
        pendingSpaces = 0u;
        bool atStart = true;
        string source = text;
        for (index = 0; index < source.Length; index++) {
            current = source[index];
            if (current != '\r' && current != '\n' && current != '\t') {
                if (!atStart || current != ' ') {
                    if (current == ' ') {
                        pendingSpaces++;
                    } else {
                        if (pendingSpaces > 0u) {
                            result.Append(' ');
                        }

                        result.Append(current);
                        pendingSpaces = 0u;
                        atStart = false;
                    }
                }
            }
        }

        return result.ToString();
    }
    /// <summary>
    /// Each of five characters is replaced by its lookup string, and continue skips the plain
    /// append below; every other character is copied unchanged.
    /// </summary>
    static string EscapeXml(string text) {
        global::System.Text.StringBuilder result = new global::System.Text.StringBuilder(text.Length);
        string source = text;
        for (int index = 0; index < source.Length; index++) {
            char current = source[index];
            switch (current) {
                case '>': {
                    result.Append(StringTable2.Lookup(-2076957791));
                    continue;
                }
                case '<': {
                    result.Append(StringTable2.Lookup(-2076957772));
                    continue;
                }
                case '&': {
                    result.Append(StringTable2.Lookup(-2076957768));
                    continue;
                }
                case '\'': {
                    result.Append(StringTable2.Lookup(-2076665314));
                    continue;
                }
                case '\"': {
                    result.Append(StringTable2.Lookup(-2076195108));
                    continue;
                }
            }

            result.Append(current);
        }

        return result.ToString();
    }
}

internal sealed class ShapeRecord3 {
    internal int ShapeId;
    internal int FormatVersion;
    internal PictureType ShapeKind;
    private readonly int extentX;
    private readonly int extentY;
    private readonly int metafileHandle;
    private InlineObjectKind inlineKind;
    private readonly byte[] header;
    private readonly int goalWidth;
    private readonly int goalHeight;
    private readonly int cropLeft;
    private readonly int cropTop;
    private readonly int cropRight;
    private readonly int cropBottom;
    private readonly int borderLineStyle;
    private readonly bool frameEmpty;
    private readonly bool isBitmap;
    private readonly bool drawHatch;
    private readonly bool hasError;
    private readonly int bitsPerPixel;
    private readonly int originX;
    private readonly int originY;
    private readonly int propertyCount;
    private readonly int scaleX;
    private readonly int scaleY;
    /// <summary>
    /// When true, the reading constructor formats the parsed fields, and the decoded header for
    /// shape or bitmap kinds, into a trace builder.
    /// </summary>
    internal static bool DebugTrace;

    /// <summary>
    /// A scale of 1000 means a ratio of one, as the shape constructor computes scale as size ratio
    /// times 1000.
    /// </summary>
    internal ShapeRecord3() {
        FormatVersion = 68;
        scaleX = 1000;
        scaleY = 1000;
    }

    /// <summary>
    /// Fields are read in their fixed order. The 16-bit flags word packs the border line style in
    /// bits 0–3, four booleans in bits 4–7 and the bits per pixel in the high byte. For example,
    /// 0x0421 gives line style 1, isBitmap true and 4 bits per pixel.
    /// </summary>
    internal ShapeRecord3(global::System.IO.BinaryReader reader) : this() {
        ShapeId = reader.ReadInt32();
        FormatVersion = reader.ReadUInt16();
        ShapeKind = (PictureType) reader.ReadUInt16();
        extentX = reader.ReadUInt16();
        extentY = reader.ReadUInt16();
        metafileHandle = reader.ReadUInt16();
        // These 14 bytes are kept raw and only decoded on demand, as ShapeInfo or BitmapInfo
        // depending on ShapeKind; both read exactly 14 bytes.
        header = reader.ReadBytes(14);
        goalWidth = reader.ReadUInt16();
        goalHeight = reader.ReadUInt16();
        scaleX = reader.ReadUInt16();
        scaleY = reader.ReadUInt16();
        cropLeft = reader.ReadInt16();
        cropTop = reader.ReadInt16();
        cropRight = reader.ReadInt16();
        cropBottom = reader.ReadInt16();
        int flags = reader.ReadUInt16();
        borderLineStyle = flags & 15;
        frameEmpty = (flags & 16) != 0;
        isBitmap = (flags & 32) != 0;
        drawHatch = (flags & 64) != 0;
        hasError = (flags & 128) != 0;
        bitsPerPixel = (flags & 65280) >> 8;
        // Version 58 borders use the legacy reader and every other version uses the current one.
        // The border objects already exist here because field initializers run before the
        // constructor body.
        if (FormatVersion == 58) {
            BorderReader.ReadLegacyBorder(reader, borderTop);
            BorderReader.ReadLegacyBorder(reader, borderLeft);
            BorderReader.ReadLegacyBorder(reader, borderBottom);
            BorderReader.ReadLegacyBorder(reader, borderRight);
        } else {
            BorderReader.ReadBorder(reader, borderTop);
            BorderReader.ReadBorder(reader, borderLeft);
            BorderReader.ReadBorder(reader, borderBottom);
            BorderReader.ReadBorder(reader, borderRight);
        }

        originX = reader.ReadInt16();
        originY = reader.ReadInt16();
        propertyCount = reader.ReadInt16();
        if (DebugTrace) {
            global::System.Text.StringBuilder trace = new global::System.Text.StringBuilder(StringTable2.Lookup(-2076353910));
            trace.AppendFormat(StringTable2.Lookup(-2076353864), new object[]{ShapeKind, extentX, extentY, metafileHandle});
            if (ShapeKind == PictureType.Shape) {
                ShapeRecord3.ShapeInfo shapeInfo = this.GetShapeInfo();
                trace.AppendFormat(StringTable2.Lookup(-2076353856), new object[]{shapeInfo.Kind, shapeInfo.Left, shapeInfo.Count, shapeInfo.Size});
            }

            if (ShapeKind == PictureType.Bitmap) {
                ShapeRecord3.BitmapInfo bitmapInfo = this.GetBitmapInfo();
                trace.AppendFormat(StringTable2.Lookup(-2076353270), new object[]{bitmapInfo.Type, bitmapInfo.MappingMode, bitmapInfo.ExtentX, bitmapInfo.ExtentY, bitmapInfo.Width, bitmapInfo.Height, bitmapInfo.Stride});
            }

            trace.AppendFormat(StringTable2.Lookup(-2076353177), (object) flags);
            trace.AppendFormat(StringTable2.Lookup(-2076353131), new object[]{goalWidth, goalHeight, scaleX, scaleY});
            trace.AppendFormat(StringTable2.Lookup(-2076353116), new object[]{cropLeft, cropTop, cropRight, cropBottom});
            trace.AppendFormat(StringTable2.Lookup(-2076353513), (object) originX, (object) originY, (object) propertyCount);
        }
    }

    /// <summary>
    /// The checks run in this order: horizontal rule first, then WordArt, then shape type. Of all
    /// the cases, only a link-only image gets ShapeFile.
    /// </summary>
    internal ShapeRecord3(global::ZenbeMex.Drawing.ShapeBase shape) : this() {
        if (shape.IsHorizontalRule) {
            ShapeKind = PictureType.Shape;
            inlineKind = shape.ShapeType == global::ZenbeMex.Drawing.ShapeType.Image ? InlineObjectKind.HorizontalRuleImage : InlineObjectKind.HorizontalRuleShape;
        } else if (shape.IsWordArt) {
            ShapeKind = PictureType.Shape;
            inlineKind = InlineObjectKind.InlineWordArt;
        } else {
            switch (shape.ShapeType) {
                case global::ZenbeMex.Drawing.ShapeType.OleObject:
                case global::ZenbeMex.Drawing.ShapeType.OleControl: {
                    ShapeKind = PictureType.Shape;
                    inlineKind = InlineObjectKind.InlineOleObject;
                    break;
                }
                case global::ZenbeMex.Drawing.ShapeType.Image: {
                    global::ZenbeMex.Drawing.Shape image = (global::ZenbeMex.Drawing.Shape) shape;
                    ShapeKind = image.ImageData.IsLinkOnly ? PictureType.ShapeFile : PictureType.Shape;
                    inlineKind = InlineObjectKind.InlineImage8;
                    break;
                }
                default: {
                    ShapeKind = PictureType.Shape;
                    inlineKind = InlineObjectKind.InlineShape;
                    break;
                }
            }
        }

        // Top-level shapes convert points to twips; other shapes store their width and height
        // truncated to int without conversion.
        if (shape.IsTopLevel) {
            goalWidth = UnitConverter.PointsToTwips(shape.Width);
            goalHeight = UnitConverter.PointsToTwips(shape.Height);
        } else {
            goalWidth = (int) shape.Width;
            goalHeight = (int) shape.Height;
        }

        DrawingDefaults attributes = shape.GetShapeAttributes();
        borderTop = (global::ZenbeMex.Border) attributes.GetValueOrDefault(4106);
        borderLeft = (global::ZenbeMex.Border) attributes.GetValueOrDefault(4107);
        borderBottom = (global::ZenbeMex.Border) attributes.GetValueOrDefault(4108);
        borderRight = (global::ZenbeMex.Border) attributes.GetValueOrDefault(4109);
        // Scale is the rotated bounds size over the shape size times 1000, rounded. For example,
        // bounds of 200×100 at 90° become 100×200, and with a shape width of 100 that gives scaleX
        // 1000.
        global::System.Drawing.SizeF rotatedSize = RotateSize(shape.GetBoundsSize(), shape.Rotation);
        scaleX = (int) global::System.Math.Round(rotatedSize.Width / shape.Width * 1000d);
        scaleY = (int) global::System.Math.Round(rotatedSize.Height / shape.Height * 1000d);
    }

    /// <summary>
    /// Width and height are swapped only when the normalized angle, truncated to int, is 90 or 270.
    /// So -90 and 90.5 swap, and 45 does not.
    /// </summary>
    internal static global::System.Drawing.SizeF RotateSize(global::System.Drawing.SizeF size, double rotation) {
        global::System.Drawing.SizeF result = size;
        switch ((int) NormalizeAngle(rotation)) {
            case 90:
            case 270: {
                result = new global::System.Drawing.SizeF(size.Height, size.Width);
                break;
            }
            case 0:
            case 180:
            default: {
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// C# % keeps the dividend's sign, so negative remainders are shifted up into 0 to 360. For
    /// example, -450 gives -90, which becomes 270.
    /// </summary>
    static double NormalizeAngle(double angle) {
        double remainder = angle % 360d;
        if (!(remainder < 0d)) {
            return remainder;
        }

        return 360d + remainder;
    }

    internal void Write(global::System.IO.BinaryWriter writer) {
        writer.Write(ShapeId);
        // Version 58 is written as 68 to match the non-legacy border layout written below, so
        // reading this record back takes the current border path.
        writer.Write((ushort) (FormatVersion == 58 ? 68 : FormatVersion));
        writer.Write((ushort) (int) ShapeKind);
        writer.Write((ushort) extentX);
        writer.Write((ushort) extentY);
        writer.Write((ushort) metafileHandle);
        // The 14-byte header slot is written as the 4-byte inline kind followed by 10 zero bytes,
        // keeping the record's size. The header bytes read in are not written back.
        writer.Write((uint) (int) inlineKind);
        writer.Write(0u);
        writer.Write((ushort) 0);
        writer.Write(0u);
        // Casting to ushort or short wraps values outside the 16-bit range instead of failing.
        writer.Write((ushort) goalWidth);
        writer.Write((ushort) goalHeight);
        writer.Write((ushort) scaleX);
        writer.Write((ushort) scaleY);
        writer.Write((short) cropLeft);
        writer.Write((short) cropTop);
        writer.Write((short) cropRight);
        writer.Write((short) cropBottom);
        // Flags are rebuilt in the same bit layout the reading constructor decodes, with bits per
        // pixel shifted back into the high byte.
        int flags = 0;
        flags |= borderLineStyle;
        flags |= frameEmpty ? 16 : 0;
        flags |= isBitmap ? 32 : 0;
        flags |= drawHatch ? 64 : 0;
        flags |= hasError ? 128 : 0;
        flags |= bitsPerPixel << 8;
        writer.Write((ushort) flags);
        BorderReader.WriteBorder(borderTop, writer, false);
        BorderReader.WriteBorder(borderLeft, writer, false);
        BorderReader.WriteBorder(borderBottom, writer, false);
        BorderReader.WriteBorder(borderRight, writer, false);
        writer.Write((short) originX);
        writer.Write((short) originY);
        writer.Write((short) propertyCount);
    }

    /// <summary>
    /// For each axis, the rotated goal is divided by the goal minus both crops and multiplied by
    /// 1000; a zero goal uses the stored scale instead. The stored scale is then divided by that
    /// result, and zero results fall back to 1. For example, goal 1440 with no crop and scaleX 500
    /// gives 1000, then 0.5, so the width is 720 twips.
    /// </summary>
    internal void ApplyToShape(global::ZenbeMex.Drawing.ShapeBase shape) {
        global::System.Drawing.SizeF rotatedSize = RotateSize(new global::System.Drawing.SizeF((float) goalWidth, (float) goalHeight), shape.Rotation);
        double scaledWidth = goalWidth == 0 ? scaleX : rotatedSize.Width / (goalWidth - cropLeft - cropRight) * 1000f;
        double scaledHeight = goalHeight == 0 ? scaleY : rotatedSize.Height / (goalHeight - cropTop - cropBottom) * 1000f;
        scaledWidth = MathUtil.IsZero(scaledWidth) ? 1d : scaleX / scaledWidth;
        scaledHeight = MathUtil.IsZero(scaledHeight) ? 1d : scaleY / scaledHeight;
        scaledWidth = MathUtil.IsZero(scaledWidth) ? 1d : scaledWidth;
        scaledHeight = MathUtil.IsZero(scaledHeight) ? 1d : scaledHeight;
        // At 90 or 270 degrees the factors are crossed, so width uses the height factor and height
        // uses the width factor.
        int angle = (int) NormalizeAngle(shape.Rotation);
        bool isSideways = angle == 90 || angle == 270;
        double width = ClampTwips(goalWidth * (isSideways ? scaledHeight : scaledWidth));
        double height = ClampTwips(goalHeight * (isSideways ? scaledWidth : scaledHeight));
        // The height is set before the width, then the size change is applied, and borders are
        // applied only after that.
        shape.SetHeightCore(UnitConverter.TwipsToPoints(height));
        shape.SetWidthCore(UnitConverter.TwipsToPoints(width));
        shape.ApplySizeChange();
        // Each border is paired with its own attribute key and the color key whose value is moved
        // onto it.
        ApplyBorder(borderLeft, shape, 4107, 924);
        ApplyBorder(borderTop, shape, 4106, 923);
        ApplyBorder(borderRight, shape, 4109, 926);
        ApplyBorder(borderBottom, shape, 4108, 925);
    }

    /// <summary>
    /// Values above 31680 are replaced by 15, not limited to 31680; 31680 itself passes through
    /// unchanged.
    /// </summary>
    static double ClampTwips(double value) {
        if (!(value > 31680d)) {
            return value;
        }

        return 15d;
    }

    /// <summary>
    /// A color stored under colorKey is moved onto the border and removed from the attributes, so
    /// afterwards it is carried only by the border stored under borderKey.
    /// </summary>
    static void ApplyBorder(global::ZenbeMex.Border border, global::ZenbeMex.Drawing.ShapeBase shape, int borderKey, int colorKey) {
        DrawingDefaults attributes = shape.GetShapeAttributes();
        if (attributes.HasKey(colorKey)) {
            border.SetColorValue((ColorValue2) attributes.GetValue(colorKey));
            attributes.Remove(colorKey);
        }

        attributes.SetValue(borderKey, border);
    }

    /// <summary>
    /// The raw header is decoded as ShapeInfo for the three shape kinds. Nil, metafile and bitmap
    /// kinds give null, and any other value throws.
    /// </summary>
    ShapeInfo GetShapeInfo() {
        switch (ShapeKind) {
            case PictureType.ShapeFileNoData:
            case PictureType.Shape: 
            case PictureType.ShapeFile: {
                return new ShapeRecord3.ShapeInfo(header);
            } 
            case PictureType.Nil:
            case PictureType.Metafile8:
            case PictureType.Bitmap: {
                return null;
            }
            default: {
                throw new global::System.InvalidOperationException(StringTable2.Lookup(-2076353498));
            }
        }
    }

    /// <summary>
    /// Only the bitmap kind decodes the header; the other known kinds give null, and unknown kinds
    /// throw.
    /// </summary>
    BitmapInfo GetBitmapInfo() {
        switch (ShapeKind) {
            case PictureType.Bitmap: {
                return new ShapeRecord3.BitmapInfo(header);
            } 
            case PictureType.Nil:
            case PictureType.Metafile8:
            case PictureType.ShapeFileNoData:
            case PictureType.Shape: 
            case PictureType.ShapeFile: {
                return null;
            }
            default: {
                throw new global::System.InvalidOperationException(StringTable2.Lookup(-2076353498));
            }
        }
    }

    /// <summary>
    /// A single non-zero goal dimension is enough to count as sized.
    /// </summary>
    internal bool HasSize() {
        if (goalWidth == 0 && goalHeight == 0) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Each record starts with four border objects; the reading constructor fills these, and the
    /// shape constructor replaces them with the shape's borders.
    /// </summary>
    private readonly global::ZenbeMex.Border borderTop = new global::ZenbeMex.Border();
    private readonly global::ZenbeMex.Border borderLeft = new global::ZenbeMex.Border();
    private readonly global::ZenbeMex.Border borderBottom = new global::ZenbeMex.Border();
    private readonly global::ZenbeMex.Border borderRight = new global::ZenbeMex.Border();

    /// <summary>
    /// Seven 16-bit fields, exactly filling the 14-byte header of a bitmap record.
    /// </summary>
    private sealed class BitmapInfo {
        internal readonly int Type;
        internal readonly int MappingMode;
        internal readonly int ExtentX;
        internal readonly int ExtentY;
        internal readonly int Width;
        internal readonly int Height;
        internal readonly int Stride;

        internal BitmapInfo(byte[] data) {
            global::System.IO.BinaryReader reader = new global::System.IO.BinaryReader(new global::System.IO.MemoryStream(data));
            Type = reader.ReadUInt16();
            MappingMode = reader.ReadUInt16();
            ExtentX = reader.ReadUInt16();
            ExtentY = reader.ReadUInt16();
            Width = reader.ReadUInt16();
            Height = reader.ReadUInt16();
            Stride = reader.ReadUInt16();
        }
    }

    /// <summary>
    /// Fields of 4, 4, 2 and 4 bytes fill the 14-byte header; Count is read as a signed 16-bit
    /// value.
    /// </summary>
    private sealed class ShapeInfo {
        internal readonly InlineObjectKind Kind;
        internal readonly int Left;
        internal readonly int Count;
        internal readonly int Size;

        internal ShapeInfo(byte[] data) {
            global::System.IO.BinaryReader reader = new global::System.IO.BinaryReader(new global::System.IO.MemoryStream(data));
            Kind = (InlineObjectKind) reader.ReadInt32();
            Left = reader.ReadInt32();
            Count = reader.ReadInt16();
            Size = reader.ReadInt32();
        }
    }
}

internal static class NodeCloner {
    public static DrawingBuilder Clone(DrawingBuilder source) {
        return CloneTree(source, false);
    }

    /// <summary>
    /// One dictionary is passed to the shell clone and to every child clone, so each call can see
    /// the copies already made. The flag reaches TransformVisitor.Attach as its first option, and
    /// Clone passes false.
    /// </summary>
    public static DrawingBuilder CloneTree(DrawingBuilder source, bool flag) {
        global::System.Collections.Generic.Dictionary<object, object> clonedNodes = new global::System.Collections.Generic.Dictionary<object, object>();
        DrawingBuilder result = source.CloneShell(false, clonedNodes);
        for (int index = 0; index < source.GetCount(); index++) {
            Drawable child = source[index].Clone(clonedNodes);
            TransformVisitor.Attach(child, flag, true, true);
            result.Add(child);
        }

        // Flattening runs once, after every cloned child has been attached and added.
        ListFlattener.Process(result);
        return result;
    }
}
