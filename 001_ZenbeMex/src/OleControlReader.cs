/*
 * Turns control and OLE object markup into Shape objects. Each method first walks the attributes
 * of the element at shapes.GetRoot(), then finds the shape by id through GetShape, and finally
 * attaches OLE data. The data comes from a related part, inline Base64, stored bytes, or a node
 * found by name. The two control readers create a new inline shape when none is found, while
 * ReadOleObject stops. Binary paths wrap the bytes in a BinaryContainer, add a ResourceText
 * holding the control name and a default FormatRecord, and hand the storage to an
 * EmbeddedObjectSource.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;

#pragma warning disable 1591

/// <summary>
/// Reads OLE controls and OLE objects into shapes.
/// </summary>
internal static class OleControlReader
{
    /// <summary>
    /// Any attribute outside the three recognized names throws ArgumentOutOfRangeException; the
    /// three values start empty when absent.
    /// </summary>
    internal static Shape ReadControl(IDocumentShapes shapes)
    {
        Shape shape;
        BinaryContainer container = null;
        string persistence;
        string name = string.Empty;
        string shapeId = string.Empty;
        string relationshipId = string.Empty;

        TokenReader3 reader = shapes.GetRoot();
        while (reader.MoveToNextAttribute())
        {
            string value = reader.GetValue();
            string attributeName = reader.GetLocalName();
            if (attributeName == StringTable.GetString(1247139446))
                relationshipId = value;
            else if (attributeName == StringTable.GetString(1247387391))
                shapeId = value;
            else if (attributeName == StringTable.GetString(1247144043))
                name = value;
            else
                throw new ArgumentOutOfRangeException(reader.GetLocalName());
        }

        // A shape not registered under this id is created as a new inline shape, so a shape is
        // returned whenever no exception occurs.
        shape = (Shape)shapes.GetShape(shapeId);
        if (shape == null)
        {
            shape = new Shape(shapes.GetDocument());
            shape.WrapType = WrapType.Inline;
        }
        shape.SetShapeType(ShapeType.OleControl);

        DocumentLoader5 loader = (DocumentLoader5)shapes;
        // The relationship id is turned into a part name through ReadText, and that part's content
        // is parsed for the persistence kind and class id attributes, each null when absent.
        DocumentSource3 part = loader.ResolvePartByName(shapes.ReadText(relationshipId));
        TokenReader3 partReader = new TokenReader3(part.GetContent());
        persistence = ((BoolParser)partReader).ReadAttribute(StringTable.GetString(1247387369), null);
        string classId = ((BoolParser)partReader).ReadAttribute(StringTable.GetString(1247387359), null);

        // Persistence picks the storage: the first value embeds the part content itself, the next
        // two load a related binary part, the next only warns of data loss and attaches nothing,
        // and anything else throws; new Guid throws if the class id was absent.
        if (persistence == StringTable.GetString(1247387337))
        {
            shape.OleFormat.SetOleData((ITextFormatter)new EmbeddedObject(part.GetContent(), StringTable.GetString(1247637657), name, new Guid(classId)));
        }
        else if (persistence == StringTable.GetString(1247387312) || persistence == StringTable.GetString(1247387291))
        {
            DocumentSource3 binaryPart = loader.ResolvePartByName(part.GetRelationshipTarget(StringTable.GetString(1247637605)));
            // The first binary kind reads the related stream as a whole storage; the second builds
            // a fresh storage for the class id and adds the stream as one named entry.
            if (persistence == StringTable.GetString(1247387312))
            {
                container = new BinaryContainer((Stream)binaryPart.GetBinaryStream());
            }
            else
            {
                container = new BinaryContainer(new Guid(classId));
                container.GetStorage().AddStream(StringTable.GetString(1247245350), binaryPart.GetBinaryStream());
            }

            ResourceText text = new ResourceText(name);
            text.WriteTo(container.GetStorage());
            FormatRecord.CreateDefault().WriteTo(container.GetStorage());
            shape.OleFormat.SetOleData((ITextFormatter)new EmbeddedObjectSource(shape.GetOwnerDocument(), container.GetStorage()));
        }
        else if (persistence == StringTable.GetString(1247387279))
        {
            reader.Warn(WarningType.DataLoss, WarningSource.Shapes, string.Format(StringTable.GetString(1247387255), reader.GetLocalName()));
        }
        else
        {
            throw new InvalidOperationException(StringTable.GetString(1247387156));
        }

        return shape;
    }

    /// <summary>
    /// Unlike ReadControl, unknown attributes only raise a warning, and two further attribute names
    /// are skipped silently; w and h are taken as pixel sizes.
    /// </summary>
    internal static Shape ReadInlineControl(IDocumentShapes shapes)
    {
        Shape shape;
        BinaryContainer container;
        string data = string.Empty;
        string name = string.Empty;
        string shapeId = string.Empty;
        string width = string.Empty;
        string height = string.Empty;
        string classId = string.Empty;

        TokenReader3 reader = shapes.GetRoot();
        while (reader.MoveToNextAttribute())
        {
            string value = reader.GetValue();
            string attributeName = reader.GetLocalName();
            if (attributeName == StringTable.GetString(1247083293))
                data = value;
            else if (attributeName == StringTable.GetString(1247144043))
                name = value;
            else if (attributeName == StringTable.GetString(1247387359))
                classId = value;
            else if (attributeName == StringTable.GetString(1247387391))
                shapeId = value;
            else if (attributeName == "w")
                width = value;
            else if (attributeName == "h")
                height = value;
            else if (attributeName == StringTable.GetString(1247139446) || attributeName == StringTable.GetString(1247103215))
                continue;
            else
                reader.WarnAttribute(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(StringTable.GetString(1247387255), reader.GetLocalName()));
        }

        shape = (Shape)shapes.GetShape(shapeId);
        if (shape == null)
        {
            shape = new Shape(shapes.GetDocument());
            shape.WrapType = WrapType.Inline;
        }
        shape.SetShapeType(ShapeType.OleControl);

        // Sizes are set only when present; text that does not parse becomes 0 before the
        // pixel-to-point conversion.
        if (StringHelper.IsNotEmpty(width))
            shape.SetWidthInternal(ConvertUtil.PixelToPoint(FormatHelper.ParseDoubleOrZero(width)));
        if (StringHelper.IsNotEmpty(height))
            shape.SetHeightInternal(ConvertUtil.PixelToPoint(FormatHelper.ParseDoubleOrZero(height)));

        container = null;
        // Data with the recognized prefix has its first 36 characters dropped and the rest decoded
        // as Base64, which throws FormatException when malformed; the class id loses a 6-character
        // prefix when it has one, and an empty class id gives Guid.Empty.
        if (data.StartsWith(StringTable.GetString(1247387089), StringComparison.Ordinal))
        {
            data = data.Substring(36);
            byte[] bytes = Convert.FromBase64String(data);
            if (classId.StartsWith(StringTable.GetString(1247387054), StringComparison.Ordinal))
                classId = classId.Substring(6);

            container = new BinaryContainer(new CompoundStorage(StringHelper.IsNotEmpty(classId) ? new Guid(classId) : Guid.Empty));
            container.GetStorage().AddStream(StringTable.GetString(1247245350), new MemoryStream(bytes));
        }
        else
        {
            // Otherwise the data attribute names stored bytes; a null from ReadData leaves the
            // container null and the shape without OLE data.
            byte[] bytes = shapes.ReadData(data);
            if (bytes != null)
                container = new BinaryContainer((Stream)new MemoryStream(bytes));
        }

        if (container != null)
        {
            ResourceText text = new ResourceText(name);
            text.WriteTo(container.GetStorage());
            FormatRecord.CreateDefault().WriteTo(container.GetStorage());
            shape.OleFormat.SetOleData((ITextFormatter)new EmbeddedObjectSource(shape.GetOwnerDocument(), container.GetStorage()));
        }

        return shape;
    }

    /// <summary>
    /// A shape not found by id ends the method with nothing changed, and the child elements are
    /// then left unread.
    /// </summary>
    internal static void ReadOleObject(IDocumentShapes shapes)
    {
        bool isLinked = false;
        string progId = null;
        string shapeId = null;
        string objectId = null;
        string sourceName = string.Empty;
        bool autoUpdate = false;
        bool showAsIcon = false;
        string relationshipId = null;

        TokenReader3 reader = shapes.GetRoot();
        while (reader.MoveToNextAttribute())
        {
            string attributeName = reader.GetLocalName();
            if (attributeName == StringTable.GetString(1247108765))
                isLinked = StringHelper.AreEqual(reader.GetValue(), StringTable.GetString(1247638014));
            else if (attributeName == StringTable.GetString(1247637991))
                progId = reader.GetValue();
            else if (attributeName == StringTable.GetString(1247637970))
                shapeId = reader.GetValue();
            else if (attributeName == StringTable.GetString(1247637964))
                showAsIcon = StringHelper.AreEqual(reader.GetValue(), StringTable.GetString(1247637933));
            else if (attributeName == StringTable.GetString(1247637799))
                objectId = reader.GetValue();
            else if (attributeName == StringTable.GetString(1247387033))
                sourceName = reader.GetValue();
            else if (attributeName == StringTable.GetString(1247637908))
                autoUpdate = StringHelper.AreEqual(reader.GetValue(), StringTable.GetString(1247637878));
            else if (attributeName == StringTable.GetString(1247139446))
                relationshipId = reader.GetValue();
            else
                reader.WarnAttribute(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(StringTable.GetString(1247387255), reader.GetLocalName()));
        }

        Shape shape = (Shape)shapes.GetShape(shapeId);
        if (shape == null)
            return;

        shape.SetShapeType(ShapeType.OleObject);
        OleFormat oleFormat = shape.OleFormat;
        oleFormat.AutoUpdate = autoUpdate;
        oleFormat.SetShowAsIcon(showAsIcon);
        if (progId != null)
            oleFormat.ProgId = progId;

        // Linked objects take their source from the relationship text when a relationship id is
        // present, else from the source-name attribute.
        if (isLinked)
        {
            if (StringHelper.IsNotEmpty(relationshipId))
                sourceName = shapes.ReadText(relationshipId);

            if (StringHelper.IsNotEmpty(sourceName))
            {
                // Only the first '!' splits: a.dat!x!y gives SourceFullName a.dat and SourceItem
                // x!y, and with no '!' SourceItem stays unset.
                string[] parts = sourceName.Split(new char[] { '!' }, 2);
                oleFormat.SourceFullName = parts[0];
                if (parts.Length > 1)
                    oleFormat.SourceItem = parts[1];
            }
        }
        else
        {
            DocumentBuilder3 builder = shapes as DocumentBuilder3;
            // Embedded data is looked up by relationship id when present, else by object id, and
            // skipped when the load options ask to ignore OLE data.
            string dataName = StringHelper.IsNotEmpty(relationshipId) ? relationshipId : objectId;
            if (builder == null || !builder.GetLoadOptions().IgnoreOleData)
            {
                ITextFormatter oleData = shapes.FindNode(dataName);
                if (oleData != null)
                {
                    // ParseIndex returns int.MinValue when the object id yields no index, and the
                    // node's level is then left as it was.
                    int level = ContentFormatter.ParseIndex(objectId);
                    if (level != int.MinValue)
                        oleData.SetLevel(level);
                    oleFormat.SetOleData(oleData);
                }
            }
        }

        while (reader.ReadChildElement(StringTable.GetString(1247386956)))
        {
            string elementName = reader.GetLocalName();
            if (elementName == StringTable.GetString(1247387019))
            {
                oleFormat.SetBorderKind(EnumTextCodec.ParseBorderKind(reader.ReadString()));
            }
            else if (elementName == StringTable.GetString(1247387012))
            {
                oleFormat.IsLocked = reader.ReadBoolean(true);
            }
            else if (elementName == StringTable.GetString(1247386986) || elementName == StringTable.GetString(1247386973))
            {
                // Only a final character from 0 to 5 sets the object level, to that digit, so ab3
                // gives 3; other endings change nothing, and empty text sets 0.
                string text = reader.ReadString();
                if (text.Length > 0)
                {
                    char last = text[text.Length - 1];
                    if (last >= '0' && last <= '5')
                        oleFormat.SetObjectLevel(last - '0');
                }
                else
                {
                    oleFormat.SetObjectLevel(0);
                }
            }
            else
            {
                reader.Warn(WarningType.MinorFormattingLoss, WarningSource.Shapes, string.Format(StringTable.GetString(1247387255), reader.GetLocalName()));
            }
        }
    }
}

#pragma warning restore 1591
