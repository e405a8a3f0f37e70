/*
 * Reads drawing markup from a token stream into queued shape descriptions, then turns each queued
 * description into a worksheet shape, OLE object or picture. ReadElement walks a group of
 * drawings, keeping the group on a stack while it sends each child tag to ReadObject. ReadObject
 * gathers the element's attributes into a Hashtable, builds a ShapeElement2 or one of its
 * subclasses, and appends a TextMetrics to context.PendingShapes. RenderElements must run after
 * reading: for each queued item it resolves the anchor with ResolveBounds, adjusts the position
 * for the enclosing group, creates the drawing, and then applies it through ApplyProperties and
 * ApplyStyle. The fields currentReader, currentElement, textRuns and shapeTypeName pass state from
 * ReadObject to the helper readers it calls, so one loader reads one object at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

internal sealed class ShapeLoader
{
    /// <summary>
    /// Set by ReadObject. ReadLinkInfo, ReadEmbeddedData, ReadShapeDescriptor, ReadPoints and
    /// ReadPathItem read from this field rather than taking a reader argument, so ReadObject must
    /// have run first for them to read the right stream.
    /// </summary>
    private TokenReader currentReader;
    /// <summary>
    /// Supplies the DPI, the style, style entry and font tables, the package and the workbook, for
    /// both the reading pass and the rendering pass.
    /// </summary>
    private Document2 document;
    /// <summary>
    /// The element built for the object being read. ReadObject resets it to null for each object.
    /// ReadShapeDescriptor skips its element when this is already set, and ReadArc returns it when
    /// it is already an arc.
    /// </summary>
    private ShapeElement2 currentElement;
    /// <summary>
    /// Text runs collected for the current object. Null means the object's content has not been
    /// read yet, and ReadObject uses that to decide whether it still has to call ReadTextContent.
    /// </summary>
    private ArrayList textRuns;
    /// <summary>
    /// Type name taken from a descriptor attribute by ReadShapeDescriptor. ReadObject clears it
    /// before reading a text-kind object's content and, if it is set afterwards, uses it in place
    /// of the tag as the shape type.
    /// </summary>
    private string shapeTypeName;
    /// <summary>
    /// Stack of open groups. The last entry is stored on every shape object read while that group
    /// is open, so RenderElements can place the shape relative to it.
    /// </summary>
    private List<Frame2> groupStack = new List<Frame2>();

    internal ShapeLoader(Document2 document)
    {
        this.document = document;
    }

    /// <summary>
    /// Reads a shape group and the shapes nested in it.
    /// </summary>
    internal void ReadElement(ExportContext2 context, string name, int left, int top, TokenReader reader)
    {
        // The frame is created on the worksheet's shape collection and positioned before any child
        // is read, so every child object finds it at the top of groupStack.
        Frame2 group = new Frame2(context.Worksheet.GetShapes());
        group.SetLeft(left);
        group.SetTop(top);
        // Pushing the group here and removing it after the child loop limits it to the objects
        // read inside this element.
        groupStack.Add(group);
        // Of the group's attributes only the name one is used; the others are passed over.
        // MoveToElement takes the reader back from the attribute nodes to the element, so
        // ReadStartElement can consume the start tag.
        if (reader.HasAttributes())
        {
            while (reader.MoveToNextAttribute())
            {
                if (reader.GetLocalName() == StringPool.Lookup(-187747854))
                {
                    group.SetName(reader.GetValue());
                }
            }
            reader.MoveToElement();
        }
        reader.ReadStartElement();
        // Visits each child element of the group. Every branch consumes its element, and unknown
        // tags are skipped, so the loop always moves forward.
        while (NodeLookup.ReadToElement(reader))
        {
            string tag = reader.GetLocalName();
            // A nested group recurses with the same left and top, so offsets do not build up
            // across nesting levels. The recursive call pushes and pops its own frame.
            if (tag == StringPool.Lookup(-187799918))
            {
                ReadElement(context, StringPool.Lookup(-187950629), left, top, reader);
            }
            else if (tag == StringPool.Lookup(-187826442))
            {
                // Each recognised drawing tag passes its own tag string as the kind. In ReadObject
                // a non-null kind takes the shape path, and the kind becomes the default shape
                // type.
                ReadObject(context, StringPool.Lookup(-187826442), left, top, reader, null);
            }
            else if (tag == StringPool.Lookup(-187856374))
            {
                ReadObject(context, StringPool.Lookup(-187856374), left, top, reader, null);
            }
            else if (tag == StringPool.Lookup(-187950642))
            {
                ReadObject(context, StringPool.Lookup(-187950642), left, top, reader, null);
            }
            else if (tag == StringPool.Lookup(-187845650))
            {
                // This tag alone passes a null kind. ReadObject then skips the shape path and
                // queues an item whose link, embedded data and text children are read as child
                // elements.
                ReadObject(context, null, left, top, reader, null);
            }
            else if (tag == StringPool.Lookup(-187950594))
            {
                ReadObject(context, StringPool.Lookup(-187950594), left, top, reader, null);
            }
            else if (tag == StringPool.Lookup(-187774346))
            {
                ReadObject(context, StringPool.Lookup(-187774346), left, top, reader, null);
            }
            else
            {
                // Unrecognised children are skipped whole, including their descendants.
                reader.Skip();
            }
        }
        // Pops this group after its children, so siblings that follow are not attributed to it.
        groupStack.Remove(group);
    }

    /// <summary>
    /// Reads a single drawing object and queues it for rendering.
    /// </summary>
    internal void ReadObject(ExportContext2 context, string kind, int left, int top, TokenReader reader, Hashtable attributes)
    {
        // Clearing both fields keeps the previous object's runs or element out of this one. The
        // helper readers treat null as "not read yet".
        textRuns = null;
        currentElement = null;
        // A caller may pass a pre-filled table. Because the loop below uses Hashtable.Add, such a
        // table must not already hold a key that this element's attributes also set, or Add
        // throws.
        if (attributes == null)
        {
            attributes = new Hashtable();
        }
        // Stored so that the helper readers, which use currentReader, read this same element.
        currentReader = reader;
        if (reader.HasAttributes())
        {
            while (reader.MoveToNextAttribute())
            {
                // Each recognised attribute is copied under a table key. Some are stored under a
                // different key from the attribute name, and others under the name itself.
                // Attributes with a null local name are passed over.
                string name = reader.GetLocalName();
                if (name == null)
                {
                    continue;
                }
                if (name == StringPool.Lookup(-187950673))
                {
                    // The style reference is stored here; ApplyProperties and RenderElements later
                    // look it up in document.Styles.
                    attributes.Add(StringPool.Lookup(-187939329), reader.GetValue());
                }
                else if (name == StringPool.Lookup(-187931129))
                {
                    // This reference is later looked up in document.StyleEntries to pick the font
                    // and alignment.
                    attributes.Add(StringPool.Lookup(-187939377), reader.GetValue());
                }
                else if (name == StringPool.Lookup(-187747854))
                {
                    attributes.Add(StringPool.Lookup(-187747854), reader.GetValue());
                }
                else if (name == StringPool.Lookup(-187848627))
                {
                    attributes.Add(StringPool.Lookup(-187939365), reader.ReadValue());
                }
                else if (name == "x")
                {
                    // The x and y attributes are stored as ints in pixels at document.Dpi. They
                    // become the default offsets read just after this loop.
                    attributes.Add(StringPool.Lookup(-187886137), FormatConverter.ConvertLengthToPixels(document.Dpi, reader.ReadValue()));
                }
                else if (name == "y")
                {
                    attributes.Add(StringPool.Lookup(-187830158), FormatConverter.ConvertLengthToPixels(document.Dpi, reader.ReadValue()));
                }
                else if (name == StringPool.Lookup(-187870036))
                {
                    // Width and height are stored as ints in pixels. They are unboxed with int
                    // casts when the TextMetrics is built and again in ResolveBounds, so they must
                    // be in the table by then. The arc and line branches set them from geometry.
                    attributes.Add(StringPool.Lookup(-187870036), FormatConverter.ConvertLengthToPixels(document.Dpi, reader.ReadValue()));
                }
                else if (name == StringPool.Lookup(-187869850))
                {
                    attributes.Add(StringPool.Lookup(-187869850), FormatConverter.ConvertLengthToPixels(document.Dpi, reader.ReadValue()));
                }
                else if (name == StringPool.Lookup(-187748663))
                {
                    // This value is kept as raw text. ApplyProperties parses it into
                    // element.Transform at document.Dpi.
                    attributes.Add(StringPool.Lookup(-187748663), reader.ReadValue());
                }
                else if (name == StringPool.Lookup(-187939354))
                {
                    // This value is the anchor cell name that ResolveBounds reads. The two entries
                    // that follow hold the offset strings it converts.
                    attributes.Add(StringPool.Lookup(-187939354), reader.ReadValue());
                }
                else if (name == StringPool.Lookup(-187939494))
                {
                    attributes.Add(StringPool.Lookup(-187939494), reader.ReadValue());
                }
                else if (name == StringPool.Lookup(-187939538))
                {
                    attributes.Add(StringPool.Lookup(-187939538), reader.ReadValue());
                }
                else if (name == StringPool.Lookup(-187707662))
                {
                    // This attribute is taken only when its namespace matches one fixed URI. The
                    // same local name in any other namespace is ignored.
                    if (reader.GetNamespaceUri() == StringPool.Lookup(-187939410))
                    {
                        attributes.Add(StringPool.Lookup(-187707662), reader.ReadValue());
                    }
                }
                else if (name == StringPool.Lookup(-187939534))
                {
                    attributes.Add(StringPool.Lookup(-187939534), reader.ReadValue());
                }
                else if (name == StringPool.Lookup(-187939576))
                {
                    attributes.Add(StringPool.Lookup(-187939576), reader.ReadValue());
                }
                else if (name == StringPool.Lookup(-187703789))
                {
                    attributes.Add(StringPool.Lookup(-187703789), reader.ReadValue());
                }
            }
            // Returns the reader from the attribute nodes to the element, so the content reads
            // below begin at the element itself.
            reader.MoveToElement();
        }

        // Both offsets default to 0 when the x or y entry is absent. They may be replaced below by
        // arc or line geometry.
        int offsetX = 0;
        int offsetY = 0;
        if (attributes[StringPool.Lookup(-187830158)] != null)
        {
            offsetY = (int)attributes[StringPool.Lookup(-187830158)];
        }
        if (attributes[StringPool.Lookup(-187886137)] != null)
        {
            offsetX = (int)attributes[StringPool.Lookup(-187886137)];
        }

        // A non-null kind builds an element, queues a TextMetrics and returns. Its content is
        // consumed as text, so the link and embedded-data children of the null-kind path are not
        // read.
        if (kind != null)
        {
            // The tag is the default shape type. A descriptor type name or a matching control's
            // ShapeType can replace it.
            string typeName = kind;
            if (kind == StringPool.Lookup(-187950642))
            {
                // shapeTypeName is cleared so that only a type attribute in this object's own
                // descriptor, read through ReadTextContent and ReadShapeDescriptor, can replace
                // typeName. Reading the content here leaves textRuns non-null, so it is not read
                // again below.
                shapeTypeName = null;
                ReadTextContent(attributes, reader);
                if (shapeTypeName != null)
                {
                    typeName = shapeTypeName;
                }
            }
            else if (kind == StringPool.Lookup(-187950594))
            {
                // Width and height are the absolute differences of the arc's end points, and the
                // offset is the From point, not the smaller corner. With From (10,20) and To
                // (40,5): width 30, height 15, offsets 10 and 20.
                ArcElement arc = ReadArc(reader);
                currentElement = arc;
                if (arc != null)
                {
                    float toX = arc.GetTo().X;
                    int width = (int)Math.Abs(toX - arc.GetFrom().X);
                    float toY = arc.GetTo().Y;
                    int height = (int)Math.Abs(toY - arc.GetFrom().Y);
                    attributes[StringPool.Lookup(-187870036)] = width;
                    attributes[StringPool.Lookup(-187869850)] = height;
                    offsetX = (int)arc.GetFrom().X;
                    offsetY = (int)arc.GetFrom().Y;
                }
                else
                {
                    // No arc is built for an empty element or one without attributes. Zero sizes
                    // keep the later int casts valid. ReadArc does not consume the element; the
                    // text read below does, and it skips an empty one.
                    attributes[StringPool.Lookup(-187870036)] = 0;
                    attributes[StringPool.Lookup(-187869850)] = 0;
                }
            }
            else if (kind == StringPool.Lookup(-187774346))
            {
                if (currentElement == null)
                {
                    // The four end-point attributes are converted at the screen DPI reported by
                    // UnitConverter3, not at document.Dpi.
                    LineElement line = new LineElement();
                    int dpi = UnitConverter3.GetScreenDpi();
                    line.SetStart(new PointF((float)FormatConverter.ConvertLengthToPixels((double)dpi, reader.GetAttribute(StringPool.Lookup(-187829939), null)), (float)FormatConverter.ParseLengthInPoints((double)dpi, reader.GetAttribute(StringPool.Lookup(-187829932), null))));
                    line.SetEnd(new PointF((float)FormatConverter.ConvertLengthToPixels((double)dpi, reader.GetAttribute(StringPool.Lookup(-187858914), null)), (float)FormatConverter.ParseLengthInPoints((double)dpi, reader.GetAttribute(StringPool.Lookup(-187829921), null))));
                    currentElement = line;
                    // The bounds come from a GraphicsPath holding the single segment. A horizontal
                    // or vertical line has one zero dimension, which is raised to 1 so the shape
                    // never has zero width or height.
                    GraphicsPath path = new GraphicsPath();
                    path.AddLine(line.GetStart(), line.GetEnd());
                    RectangleF bounds = ImageTextHelper.GetPathBounds(path);
                    if (bounds.Width == 0f)
                    {
                        bounds.Width = 1f;
                    }
                    if (bounds.Height == 0f)
                    {
                        bounds.Height = 1f;
                    }
                    // Adding 0.5 before truncating rounds positive sizes to the nearest int: a
                    // bounds width of 12.6 gives 13 and 12.4 gives 12. The offsets simply truncate
                    // the bounds origin.
                    attributes[StringPool.Lookup(-187870036)] = (int)(bounds.Width + 0.5f);
                    attributes[StringPool.Lookup(-187869850)] = (int)(bounds.Height + 0.5f);
                    offsetX = (int)bounds.X;
                    offsetY = (int)bounds.Y;
                }
            }
            else if (kind == StringPool.Lookup(-187829817))
            {
                if (currentElement == null)
                {
                    // A plain element labelled from the namespaced attribute, with its title read
                    // directly from an attribute on the element.
                    currentElement = new ShapeElement2();
                    currentElement.SetLabel((string)attributes[StringPool.Lookup(-187707662)]);
                    currentElement.SetTitle(reader.GetAttribute(StringPool.Lookup(-187799174), null));
                }
            }
            else if (kind == StringPool.Lookup(-187846617))
            {
                if (currentElement == null)
                {
                    // The position comes from two string entries converted at the screen DPI. Only
                    // the position is set on the new GableShape here.
                    int dpi = UnitConverter3.GetScreenDpi();
                    GableShape gable = new GableShape();
                    gable.Position = new PointF((float)FormatConverter.ConvertLengthToPixels((double)dpi, (string)attributes[StringPool.Lookup(-187939534)]), (float)FormatConverter.ConvertLengthToPixels((double)dpi, (string)attributes[StringPool.Lookup(-187939576)]));
                    currentElement = gable;
                }
            }
            else if (kind == StringPool.Lookup(-187703789))
            {
                // Looks for a LabelBase whose Id equals the attribute value, across every control
                // group. A match supplies both the element and the shape type. The break leaves
                // only the inner loop, so a match in a later group replaces an earlier one.
                foreach (object group in context.ControlGroups)
                {
                    foreach (LabelBase control in ((ControlGroup)group).Items)
                    {
                        if (control.Id == (string)attributes[StringPool.Lookup(-187703789)])
                        {
                            typeName = control.ShapeType;
                            currentElement = control;
                            break;
                        }
                    }
                }
            }

            // Fallback for any shape no branch above built, labelled from the namespaced
            // attribute, or null when that attribute is absent.
            if (currentElement == null)
            {
                currentElement = new ShapeElement2();
                currentElement.SetLabel((string)attributes[StringPool.Lookup(-187707662)]);
            }
            // RenderElements reads the element, the type name and the enclosing group back from
            // these keys. Outside any group no group entry is written, so the later lookup returns
            // null and the sheet origin is used.
            attributes[StringPool.Lookup(-187944175)] = currentElement;
            attributes[StringPool.Lookup(-187939396)] = typeName;
            if (groupStack.Count > 0)
            {
                attributes[StringPool.Lookup(-187950629)] = groupStack[groupStack.Count - 1];
            }
            // Reads the content only when no branch has read it already. After this the reader has
            // moved past the element.
            if (textRuns == null)
            {
                ReadTextContent(attributes, reader);
            }
            // The run list is stored even when empty; ApplyProperties skips an empty list.
            attributes[StringPool.Lookup(-187939448)] = textRuns;
            // Built from the caller's left and top, this object's offsets, and its height and
            // width entries. ResolveBounds and RenderElements later overwrite its position fields.
            TextMetrics metrics = new TextMetrics(left, offsetY, top, offsetX, (int)attributes[StringPool.Lookup(-187869850)], (int)attributes[StringPool.Lookup(-187870036)]);
            // The name attribute, when present, becomes the item's PrimaryText.
            if (attributes[StringPool.Lookup(-187747854)] != null)
            {
                metrics.PrimaryText = (string)attributes[StringPool.Lookup(-187747854)];
            }
            metrics.Attributes = attributes;
            // Queued for RenderElements. Returning here skips the child loop below, because the
            // element's content has already been consumed.
            context.PendingShapes.Add(metrics);
            return;
        }

        // On the null-kind path an empty element is skipped and nothing is queued.
        if (reader.IsEmptyElement())
        {
            reader.Skip();
            return;
        }
        // Queued before the children are read, so the link, embedded-data and text children fill
        // this same object through the pending reference.
        TextMetrics pending = new TextMetrics(left, offsetY, top, offsetX, (int)attributes[StringPool.Lookup(-187869850)], (int)attributes[StringPool.Lookup(-187870036)]);
        if (attributes[StringPool.Lookup(-187747854)] != null)
        {
            pending.PrimaryText = (string)attributes[StringPool.Lookup(-187747854)];
        }
        pending.Attributes = attributes;
        context.PendingShapes.Add(pending);
        reader.ReadStartElement();
        while (NodeLookup.ReadToElement(reader))
        {
            // Child tags are compared in lower case, so matching here ignores case.
            string tag = reader.GetLocalName().ToLower();
            if (tag == StringPool.Lookup(-187939737))
            {
                // A text-box child creates the text box at once, rereads the text, and applies the
                // collected attributes together with any element that a descriptor inside the text
                // set.
                SectionLocator textBox = context.Worksheet.GetShapes().AddTextBox(left, offsetY, top, offsetX, (int)attributes[StringPool.Lookup(-187869850)], (int)attributes[StringPool.Lookup(-187870036)]);
                textRuns = null;
                ReadTextContent(attributes, reader);
                attributes[StringPool.Lookup(-187939448)] = textRuns;
                ApplyProperties(textBox, attributes, currentElement);
                // Drops the last queued item, which is this object's pending entry because nothing
                // else is queued during this loop, so RenderElements does not draw the object
                // again.
                context.PendingShapes.RemoveAt(context.PendingShapes.Count - 1);
            }
            else if (tag == StringPool.Lookup(-187939724) || tag == StringPool.Lookup(-187939717))
            {
                // Either tag spelling reads link information from currentReader, which is this
                // same reader.
                pending.StyleInfo = ReadLinkInfo();
            }
            else if (tag == StringPool.Lookup(-187815425))
            {
                pending.TextFormat = ReadEmbeddedData();
            }
            else if (tag == StringPool.Lookup(-187815916))
            {
                // ReadElementString consumes the whole element, so the loop moves on to the next
                // sibling.
                pending.SecondaryText = reader.ReadElementString();
            }
            else if (tag == StringPool.Lookup(-187939766))
            {
                pending.Description = reader.ReadElementString();
            }
            else
            {
                reader.Skip();
            }
        }
    }

    /// <summary>
    /// Converts the anchor cell and offsets of a queued shape into absolute units.
    /// </summary>
    internal void ResolveBounds(ExportContext2 context, TextMetrics metrics)
    {
        // Runs only for items with a non-empty anchor cell. Other items keep the position values
        // ReadObject gave them.
        Hashtable attributes = metrics.Attributes;
        string cellName = (string)attributes[StringPool.Lookup(-187939354)];
        if (string.IsNullOrEmpty(cellName))
        {
            return;
        }
        // A sheet-qualified anchor keeps only the text after its last dot: "Sheet1.B3" becomes
        // "B3".
        int dot = cellName.LastIndexOf('.');
        if (dot != -1)
        {
            cellName = cellName.Substring(dot + 1);
        }
        int row = 0;
        int column = 0;
        // The total widths of columns 0 through column - 1 and the total heights of rows 0 through
        // row - 1 give the anchor cell's top-left corner in sheet units.
        DateConverter3.ParseCellName(cellName, out row, out column);
        string x = (string)attributes[StringPool.Lookup(-187939494)];
        string y = (string)attributes[StringPool.Lookup(-187939538)];
        int width = (int)attributes[StringPool.Lookup(-187870036)];
        int height = (int)attributes[StringPool.Lookup(-187869850)];
        int offsetX = FormatConverter.ConvertLengthToPixels(document.Dpi, x);
        int offsetY = FormatConverter.ConvertLengthToPixels(document.Dpi, y);
        int columnsWidth = context.Worksheet.GetCells().Columns.GetTotalWidth(0, column - 1);
        int rowsHeight = context.Worksheet.GetCells().GetRows().Heights.GetTotalHeight(0, row - 1);
        // Each result is the cell's edge plus the converted offset, minus the shape's own size.
        // With columns totalling 200, an x offset of 15 and a width of 50, WidthUnits is 165.
        metrics.WidthUnits = columnsWidth + offsetX - width;
        metrics.HeightUnits = rowsHeight + offsetY - height;
        // Zeroing both indexes marks the item as absolutely placed, which is the condition
        // RenderElements checks before running its group or sheet adjustment.
        metrics.FirstIndex = 0;
        metrics.SecondIndex = 0;
    }

    /// <summary>
    /// Attribute names are compared in lower case. Among the children, one tag is skipped, and any
    /// other element gives its namespace and outer XML to the link, so a later element overwrites
    /// an earlier one.
    /// </summary>
    internal LinkInfo ReadLinkInfo()
    {
        LinkInfo link = new LinkInfo();
        if (currentReader.HasAttributes())
        {
            while (currentReader.MoveToNextAttribute())
            {
                string name = currentReader.GetLocalName().ToLower();
                if (name == StringPool.Lookup(-187939745))
                {
                    link.ClassId = currentReader.GetValue();
                }
                else if (name == StringPool.Lookup(-187814886))
                {
                    // The source path has a leading marker removed by StripLeadingMarker before it
                    // is stored.
                    link.SourcePath = FormatConverter.StripLeadingMarker(currentReader.ReadValue());
                }
                else if (name == StringPool.Lookup(-187939796))
                {
                    link.Options = FormulaNames.ParseOptions(currentReader.ReadValue());
                }
                else if (name == StringPool.Lookup(-187955931))
                {
                    link.Source = FormulaNames.ParseSource(currentReader.ReadValue());
                }
                else if (name == StringPool.Lookup(-187939791))
                {
                    link.ProgId = currentReader.ReadValue();
                }
            }
            currentReader.MoveToElement();
        }
        // An empty element is consumed and the link returns with its attribute values only.
        if (currentReader.IsEmptyElement())
        {
            currentReader.Skip();
            return link;
        }
        currentReader.ReadStartElement();
        while (NodeLookup.ReadToElement(currentReader))
        {
            if (currentReader.GetLocalName() == StringPool.Lookup(-187791466))
            {
                currentReader.Skip();
            }
            else
            {
                link.NamespaceUri = currentReader.GetNamespaceUri();
                link.Content = currentReader.ReadOuterXml();
                // Empty outer XML is stored as null, so ReadLinkData treats the link as having no
                // inline content and falls back to SourcePath.
                if (link.Content == string.Empty)
                {
                    link.Content = null;
                }
            }
        }
        return link;
    }

    /// <summary>
    /// Reads the same lower-cased attribute names as ReadLinkInfo but routes them to the request's
    /// title, description, options and source, plus a file-name attribute.
    /// </summary>
    internal ExportRequest2 ReadEmbeddedData()
    {
        ExportRequest2 request = new ExportRequest2();
        string name;
        if (currentReader.HasAttributes())
        {
            while (currentReader.MoveToNextAttribute())
            {
                name = currentReader.GetLocalName().ToLower();
                if (name == StringPool.Lookup(-187939745))
                {
                    request.SetTitle(currentReader.GetValue());
                }
                else if (name == StringPool.Lookup(-187814886))
                {
                    request.SetDescription(FormatConverter.StripLeadingMarker(currentReader.ReadValue()));
                }
                else if (name == StringPool.Lookup(-187939796))
                {
                    request.SetOptions(FormulaNames.ParseOptions(currentReader.ReadValue()));
                }
                else if (name == StringPool.Lookup(-187955931))
                {
                    request.SetSource(FormulaNames.ParseSource(currentReader.ReadValue()));
                }
                else if (name == StringPool.Lookup(-187939824))
                {
                    request.FileName = currentReader.GetValue();
                }
            }
            currentReader.MoveToElement();
        }
        if (currentReader.IsEmptyElement())
        {
            currentReader.Skip();
            return request;
        }
        currentReader.ReadStartElement();
        document.Workbook.GetInternal().GetFonts().GetFont(0);
        ArrayList items = new ArrayList();
        // Reads children until the closing tag. Text nodes become unstyled runs, one child tag
        // adds runs through ReadPoints, and another child's binary segment is decoded from base64
        // into Payload. Any other element is skipped.
        while (currentReader.GetNodeType() != NodeKind2.EndElement)
        {
            currentReader.MoveToContent();
            if (currentReader.GetNodeType() != NodeKind2.Element)
            {
                if (currentReader.GetNodeType() == NodeKind2.Text)
                {
                    TextRun4 run = new TextRun4();
                    run.Name = currentReader.GetValue();
                    items.Add(run);
                }
                currentReader.Skip();
            }
            else
            {
                name = currentReader.GetLocalName().ToLower();
                if (name == StringPool.Lookup(-187791466))
                {
                    ReadPoints(items);
                }
                else if (name == StringPool.Lookup(-187939616))
                {
                    FilePathInfo content = currentReader.ReadBinarySegment();
                    request.Payload = content.DecodeBase64();
                    currentReader.ReadStartElement();
                }
                else
                {
                    currentReader.Skip();
                }
            }
        }
        // Consumes the closing tag, so the caller's loop continues with the next sibling.
        currentReader.ReadEndElement();
        request.Items = items;
        return request;
    }

    private void ReadTextContent(Hashtable attributes, TokenReader reader)
    {
        // A new list is always assigned, even for an empty element, so callers find textRuns
        // non-null afterwards. That is why ReadObject does not read the same content twice.
        textRuns = new ArrayList();
        if (reader.IsEmptyElement())
        {
            reader.Skip();
            return;
        }
        reader.ReadStartElement();
        while (reader.GetNodeType() != NodeKind2.EndElement)
        {
            reader.MoveToContent();
            // Text nodes directly under the element become runs with no font. Other non-element
            // nodes are skipped.
            if (reader.GetNodeType() != NodeKind2.Element)
            {
                if (reader.GetNodeType() == NodeKind2.Text)
                {
                    TextRun4 run = new TextRun4();
                    run.Name = reader.GetValue();
                    textRuns.Add(run);
                }
                reader.Skip();
            }
            else
            {
                string name = reader.GetLocalName().ToLower();
                if (name == StringPool.Lookup(-187791466))
                {
                    ReadPoints(textRuns);
                }
                else if (name == StringPool.Lookup(-187939598))
                {
                    // A descriptor child builds the object's Descriptor element and may set
                    // shapeTypeName, which ReadObject reads after this method returns.
                    ReadShapeDescriptor();
                }
                else if (name == StringPool.Lookup(-187815916))
                {
                    // ReadString takes the element's text and Skip then moves past it. The value
                    // is written into the attribute table, so ApplyProperties and the text-box
                    // path can use it.
                    attributes[StringPool.Lookup(-187815916)] = reader.ReadString();
                    reader.Skip();
                }
                else if (name == StringPool.Lookup(-187939766))
                {
                    attributes[StringPool.Lookup(-187939766)] = reader.ReadString();
                    reader.Skip();
                }
                else
                {
                    reader.Skip();
                }
            }
        }
        // Consumes the closing tag of the element whose content was read.
        reader.ReadEndElement();
    }

    private ArcElement ReadArc(TokenReader reader)
    {
        // An arc already present as currentElement is returned as it is. An empty element returns
        // null without consuming the element, and so does an element with no attributes.
        if (currentElement is ArcElement)
        {
            return (ArcElement)currentElement;
        }
        if (reader.IsEmptyElement())
        {
            return null;
        }
        ArcElement arc = null;
        if (reader.HasAttributes())
        {
            // The constructor takes a type attribute. Both end points are parsed as points at the
            // screen DPI, and the two angles are kept as text.
            arc = new ArcElement(reader.GetAttribute(StringPool.Lookup(-187747941), null));
            int dpi = UnitConverter3.GetScreenDpi();
            arc.SetFrom(new PointF((float)FormatConverter.ParseLengthInPoints((double)dpi, reader.GetAttribute(StringPool.Lookup(-187829939), null)), (float)FormatConverter.ParseLengthInPoints((double)dpi, reader.GetAttribute(StringPool.Lookup(-187829932), null))));
            arc.SetTo(new PointF((float)FormatConverter.ParseLengthInPoints((double)dpi, reader.GetAttribute(StringPool.Lookup(-187858914), null)), (float)FormatConverter.ParseLengthInPoints((double)dpi, reader.GetAttribute(StringPool.Lookup(-187829921), null))));
            arc.SetStartAngle(reader.GetAttribute(StringPool.Lookup(-187939638), null));
            arc.SetEndAngle(reader.GetAttribute(StringPool.Lookup(-187939676), null));
            // The start and end values are parsed only when their attributes are non-empty, so
            // absent ones keep the arc's defaults.
            if (!string.IsNullOrEmpty(reader.GetAttribute(StringPool.Lookup(-187939660), null)))
            {
                arc.SetStartValue(StringConverter.ParseInt(reader.GetAttribute(StringPool.Lookup(-187939660), null)));
            }
            if (!string.IsNullOrEmpty(reader.GetAttribute(StringPool.Lookup(-187939699), null)))
            {
                arc.SetEndValue(StringConverter.ParseInt(reader.GetAttribute(StringPool.Lookup(-187939699), null)));
            }
            arc.SetTitle(reader.GetAttribute(StringPool.Lookup(-187799174), null));
            // The transform is parsed with currentElement, which is not the arc being built, and
            // with the screen DPI as the scale.
            arc.Transform = FormatConverter.ParseTransformMatrix(currentElement, reader.GetAttribute(StringPool.Lookup(-187748663), null), (float)dpi);
        }
        return arc;
    }

    /// <summary>
    /// Applies the collected attributes, styles and geometry settings to a created shape.
    /// </summary>
    internal void ApplyProperties(CellData shape, Hashtable attributes, ShapeElement2 element)
    {
        // When the style key is present, the style found in document.Styles is applied and
        // recorded on the element. When the key is absent, fill and line are both turned off. A
        // key that names no style changes neither.
        if (attributes[StringPool.Lookup(-187939329)] != null)
        {
            PipelineStages style = (PipelineStages)document.Styles[attributes[StringPool.Lookup(-187939329)]];
            if (style != null)
            {
                ApplyStyle(shape, document, style);
                if (element != null)
                {
                    element.Style = style;
                }
            }
        }
        else
        {
            shape.GetFill().SetFillType(FillKind2.None);
            shape.GetLine().SetFillType(FillKind2.None);
        }

        // The font comes from the referenced style entry and falls back to font 0 of the workbook.
        // The entry's alignment is applied only when it has one.
        FontSpec font = null;
        if (attributes[StringPool.Lookup(-187939377)] != null)
        {
            StyleEntry entry = (StyleEntry)document.StyleEntries[attributes[StringPool.Lookup(-187939377)]];
            if (entry != null)
            {
                font = entry.Font;
                if (entry.Alignment != null)
                {
                    shape.SetAlignment(entry.Alignment.Value);
                }
            }
        }
        if (font == null)
        {
            font = document.Workbook.GetInternal().GetFonts().GetFont(0);
        }
        if (attributes[StringPool.Lookup(-187747854)] != null)
        {
            shape.SetPrimaryText((string)attributes[StringPool.Lookup(-187747854)]);
        }
        if (attributes[StringPool.Lookup(-187815916)] != null)
        {
            shape.SetSourceKey((string)attributes[StringPool.Lookup(-187815916)]);
        }
        if (attributes[StringPool.Lookup(-187939766)] != null)
        {
            shape.SetAltText((string)attributes[StringPool.Lookup(-187939766)]);
        }
        if (attributes[StringPool.Lookup(-187939365)] != null)
        {
            // The index attribute is parsed as an int before it is set.
            shape.SetIndex(StringConverter.ParseInt((string)attributes[StringPool.Lookup(-187939365)]));
        }
        if (attributes[StringPool.Lookup(-187939448)] != null)
        {
            ArrayList runs = (ArrayList)attributes[StringPool.Lookup(-187939448)];
            // Runs are applied to the text frame with the chosen font only when the list is
            // non-empty.
            if (runs.Count != 0)
            {
                ElementReader.ApplyRuns(runs, shape.GetTextFrame(), font);
            }
        }

        // All the steps that follow need an element; for a null element only the attributes above
        // are applied.
        if (element == null)
        {
            return;
        }

        if (attributes[StringPool.Lookup(-187748663)] != null)
        {
            // The transform text is parsed here at document.Dpi and replaces any transform already
            // on the element.
            element.Transform = FormatConverter.ParseTransformMatrix(element, (string)attributes[StringPool.Lookup(-187748663)], (float)document.Dpi);
        }
        Descriptor descriptor = element as Descriptor;
        // Adjustment entries are unboxed as float, so they must be stored as boxed floats. For a
        // rounded rectangle the list is cleared and the first value divided by 21600: 5400 gives
        // 0.25.
        if (descriptor != null && descriptor.Adjustments.Count > 0)
        {
            object first = descriptor.Adjustments[0];
            if (shape.GetShapeType() == ShapeKind2.RoundedRectangle)
            {
                shape.EnsureGeometry().GetAdjustValues().Clear();
                shape.EnsureGeometry().GetAdjustValues().Add(StringPool.Lookup(-187703669), (float)first / 21600f);
            }
            else if (shape.GetShapeType() == ShapeKind2.Arc && descriptor.Adjustments.Count > 1)
            {
                // Arc shapes need at least two adjustments. Negative angles are moved into range
                // by adding 360 and then scaled by 0.6: -90 becomes 270 and then 162. Values
                // already in the adjust list are not cleared here.
                float startAngle = (float)descriptor.Adjustments[1];
                float endAngle = (float)first;
                if (startAngle < 0f)
                {
                    startAngle += 360f;
                }
                if (endAngle < 0f)
                {
                    endAngle += 360f;
                }
                shape.EnsureGeometry().GetAdjustValues().Add(StringPool.Lookup(-187703640), startAngle * 0.6);
                shape.EnsureGeometry().GetAdjustValues().Add(StringPool.Lookup(-187703674), endAngle * 0.6);
            }
        }

        if (element.IsClosed())
        {
            // Closed elements copy the first run's text and the font's name, size, bold and italic
            // into the drawing properties under fixed numeric ids. A fixed substring is removed
            // from the font name first.
            shape.GetDrawingContext().GetProperties().SetValue(49344, AccessMode.Text, shape.GetFirstRunText());
            shape.GetDrawingContext().GetProperties().SetValue(49349, AccessMode.Text, font.GetName().Replace(StringPool.Lookup(-187750150), string.Empty));
            shape.GetDrawingContext().GetProperties().SetFloat(195, (float)font.GetSize());
            shape.GetDrawingContext().GetProperties().SetBit(255, 4, font.IsBold());
            shape.GetDrawingContext().GetProperties().SetBit(255, 5, font.IsItalic());
            if (descriptor != null && descriptor.Adjustments.Count > 0)
            {
                object adjustment = descriptor.Adjustments[0];
                // The adjust values are cleared again and rebuilt from the descriptor's handles.
                // This replaces anything the rounded-rectangle or arc step above added.
                shape.EnsureGeometry().GetAdjustValues().Clear();
                if (descriptor.Handles.Count == 1)
                {
                    LayoutOptions2 handle = descriptor.Handles[0];
                    if (handle.polarText == null)
                    {
                        // A handle with no polar text stores first / 21600, so 10800 gives 0.5.
                        shape.EnsureGeometry().GetAdjustValues().Add(StringPool.Lookup(-187703669), (float)adjustment / 21600f);
                    }
                    else
                    {
                        // A polar handle uses its two size values as radius and angle. Nothing is
                        // added when the extrusion is enabled.
                        float radius = handle.GetSize()[0];
                        float angle = handle.GetSize()[1];
                        if (!descriptor.GetExtrusion().Enabled)
                        {
                            if (angle < 0f)
                            {
                                angle += 360f;
                            }
                            // A negative angle gains 360, and the angle times 65536, truncated to
                            // an int, is appended to a fixed prefix: 45 degrees gives 2949120.
                            string angleText = StringPool.Lookup(-187703619) + ((int)(angle * 65536f)).ToString();
                            if (descriptor.Adjustments.Count == 1)
                            {
                                PercentValue single = new PercentValue(StringPool.Lookup(-187703669), angleText);
                                shape.EnsureGeometry().GetAdjustValues().Add(single);
                            }
                            else if (descriptor.Adjustments.Count > 1)
                            {
                                PercentValue pair = new PercentValue(StringPool.Lookup(-187703640), angleText);
                                shape.EnsureGeometry().GetAdjustValues().Add(pair);
                                // With two or more adjustments the radius is also stored as radius
                                // * 2 / 21600, so 5400 gives 0.5.
                                shape.EnsureGeometry().GetAdjustValues().Add(StringPool.Lookup(-187703674), radius * 2f / 21600f);
                            }
                        }
                    }
                }
                else if (descriptor.Handles.Count == 2)
                {
                    // With two handles the first value goes under one of two keys depending on how
                    // many adjustments exist. The second adjustment is stored as (value - 10800) /
                    // 21600, so 16200 gives 0.25.
                    shape.EnsureGeometry().GetAdjustValues().Add(descriptor.Adjustments.Count == 1 ? StringPool.Lookup(-187703669) : StringPool.Lookup(-187703640), (float)adjustment / 21600f);
                    if (descriptor.Adjustments.Count > 1)
                    {
                        adjustment = descriptor.Adjustments[1];
                        shape.EnsureGeometry().GetAdjustValues().Add(StringPool.Lookup(-187703674), ((float)adjustment - 10800f) / 21600f);
                    }
                }
            }
        }

        // The 3D settings are written only for read-only elements that are descriptors. The depth,
        // the fixed raw extents and positions of 13500, and point units are applied first.
        if (element.IsReadOnly() && descriptor != null)
        {
            Shape3DSettings extrusion = descriptor.GetExtrusion();
            ShapeElement format = shape.GetStyleFormatting().GetThreeDFormat();
            format.RightMargin((double)extrusion.Depth);
            format.ExtentXRaw(13500);
            format.ExtentYRaw(13500);
            format.ExtentUnitValue(Anchor2.Points);
            format.PosXRaw(13500);
            format.PosYRaw(13500);
            format.PosUnitValue(Anchor2.Points);
            if (extrusion.Rotation != null)
            {
                // Each rotation component is divided by 50000 and multiplied by 180, and a
                // negative result gains 360: -25000 gives -90, then 270.
                float rotationX = extrusion.Rotation[0] / 50000f * 180f;
                float rotationY = extrusion.Rotation[1] / 50000f * 180f;
                float rotationZ = extrusion.Rotation[2] / 50000f * 180f;
                if (rotationX < 0f)
                {
                    rotationX += 360f;
                }
                if (rotationY < 0f)
                {
                    rotationY += 360f;
                }
                if (rotationZ < 0f)
                {
                    rotationZ += 360f;
                }
                format.EnsureGeometry().SetRotationX(UnitConverter3.DegreesToAngle((double)rotationX));
                format.EnsureGeometry().SetRotationY(UnitConverter3.DegreesToAngle((double)rotationY));
                format.EnsureGeometry().SetRotationZ(UnitConverter3.DegreesToAngle((double)rotationZ));
            }
            float angleX = 0f;
            float angleY = 0f;
            float[] direction = extrusion.Direction;
            // The direction vector is normalised by its length, and asin of its x and y components
            // gives angles in degrees, with y negated. A direction of (1, 0, 1) has length √2 and
            // gives angleX 45 and angleY 0.
            double length = Math.Sqrt(direction[0] * direction[0] + direction[1] * direction[1] + direction[2] * direction[2]);
            angleX = (float)(180d * Math.Asin(direction[0] / length) / Math.PI);
            angleY = -(float)(180d * Math.Asin(direction[1] / length) / Math.PI);
            if (extrusion.RotationAngles != null)
            {
                // Rotation angles add their second value to X and subtract their first value from
                // Y.
                angleX += extrusion.RotationAngles[1];
                angleY += -extrusion.RotationAngles[0];
            }
            // A single +360 moves a negative angle into range, so -30 becomes 330.
            if (angleX < 0f)
            {
                angleX += 360f;
            }
            if (angleY < 0f)
            {
                angleY += 360f;
            }
            format.PaddingLeft((double)angleX);
            format.PaddingRight((double)angleY);
            format.PaddingTop(0d);
        }
    }

    [Toggle(true)]
    private void ReadShapeDescriptor()
    {
        // Only the first element per object is kept. If an element already exists, the whole
        // descriptor is skipped.
        if (currentElement != null)
        {
            currentReader.Skip();
            return;
        }
        string name;
        Descriptor descriptor = new Descriptor();
        // The element is published before its attributes are read, so it stays the object's
        // element even if reading fails partway.
        currentElement = descriptor;
        if (currentReader.HasAttributes())
        {
            while (currentReader.MoveToNextAttribute())
            {
                name = currentReader.GetLocalName();
                if (name == null)
                {
                    continue;
                }
                if (name == StringPool.Lookup(-187938956))
                {
                    descriptor.SetPath(currentReader.ReadValue());
                }
                else if (name == StringPool.Lookup(-187939004))
                {
                    descriptor.SetTextFlag(currentReader.ReadBoolean(false));
                }
                else if (name == StringPool.Lookup(-187938988))
                {
                    descriptor.GetExtrusion().Enabled = currentReader.ReadBoolean(false);
                }
                else if (name == StringPool.Lookup(-187939036))
                {
                    descriptor.FlipY = currentReader.ReadBoolean(false);
                }
                else if (name == StringPool.Lookup(-187939022))
                {
                    descriptor.GetExtrusion().AutoRotationCenter = currentReader.ReadBoolean(false);
                }
                else if (name == StringPool.Lookup(-187939064))
                {
                    // String.Split returns at least one token, so the first token is always
                    // converted to pixels as the depth. Any tokens after it are ignored.
                    string[] parts = currentReader.ReadValue().Split(new char[] { ' ' });
                    float depth = 0f;
                    if (parts.Length != 0)
                    {
                        depth = FormatConverter.ConvertLengthToPixels(document.Dpi, parts[0]);
                    }
                    descriptor.GetExtrusion().Depth = depth;
                }
                else if (name == StringPool.Lookup(-187939295))
                {
                    string text = currentReader.ReadValue();
                    if (text.EndsWith(StringPool.Lookup(-187807336)))
                    {
                        // Only values ending in the suffix are used: the text minus its last
                        // character is parsed and divided by 100, so a number part of 75 gives
                        // 0.75. Other values leave the brightness unchanged.
                        descriptor.GetExtrusion().Brightness = (float)FormatConverter.ParseDecimalValue(text.Substring(0, text.Length - 1)) / 100f;
                    }
                }
                else if (name == StringPool.Lookup(-187939270))
                {
                    descriptor.GetExtrusion().Metal = currentReader.ReadBoolean(false);
                }
                else if (name == StringPool.Lookup(-187939297))
                {
                    descriptor.GetExtrusion().LightHarsh = currentReader.ReadBoolean(false);
                }
                else if (name == StringPool.Lookup(-187939079))
                {
                    string text = currentReader.ReadValue();
                    if (text.EndsWith(StringPool.Lookup(-187807336)))
                    {
                        descriptor.GetExtrusion().FirstLightLevel = (float)FormatConverter.ParseDecimalValue(text.Substring(0, text.Length - 1)) / 100f;
                    }
                }
                else if (name == StringPool.Lookup(-187939109))
                {
                    descriptor.GetExtrusion().SecondLightHarsh = currentReader.ReadBoolean(false);
                }
                else if (name == StringPool.Lookup(-187939196))
                {
                    string text = currentReader.ReadValue();
                    if (text.EndsWith(StringPool.Lookup(-187807336)))
                    {
                        descriptor.GetExtrusion().SecondLightLevel = (float)FormatConverter.ParseDecimalValue(text.Substring(0, text.Length - 1)) / 100f;
                    }
                }
                else if (name == StringPool.Lookup(-187747941))
                {
                    // The type attribute sets both the descriptor's TypeName and shapeTypeName,
                    // which ReadObject then uses as the shape type.
                    shapeTypeName = currentReader.ReadValue();
                    descriptor.TypeName = shapeTypeName;
                }
                else if (name == StringPool.Lookup(-187826653))
                {
                    string[] values = currentReader.ReadValue().Split(new char[] { ' ' });
                    // Needs at least four space-separated integers, which become the x, y, width
                    // and height of Bounds.
                    descriptor.Bounds = new RectangleF(StringConverter.ParseInt(values[0]), StringConverter.ParseInt(values[1]), StringConverter.ParseInt(values[2]), StringConverter.ParseInt(values[3]));
                }
                else if (name == StringPool.Lookup(-187939688))
                {
                    descriptor.SetTitle(currentReader.ReadValue());
                }
                else if (name == StringPool.Lookup(-187938842))
                {
                    descriptor.FlipX = currentReader.ReadBoolean(false);
                }
                else if (name == StringPool.Lookup(-187938818))
                {
                    descriptor.ExtraText = currentReader.ReadValue();
                }
                else if (name == StringPool.Lookup(-187938871))
                {
                    // A missing second token leaves the second value at 0, so "30" gives { 30, 0
                    // }.
                    string[] parts = currentReader.ReadValue().Split(new char[] { ' ' });
                    float first = 0f;
                    float second = 0f;
                    if (parts.Length != 0)
                    {
                        first = (float)FormatConverter.ParseDecimalValue(parts[0]);
                        if (parts.Length > 1)
                        {
                            second = (float)FormatConverter.ParseDecimalValue(parts[1]);
                        }
                    }
                    descriptor.GetExtrusion().RotationAngles = new float[] { first, second };
                }
                else if (name == StringPool.Lookup(-187938898))
                {
                    string[] parts = currentReader.ReadValue().Split(new char[] { ' ' });
                    float first = 0f;
                    float second = 0f;
                    if (parts.Length != 0)
                    {
                        // Both values are lengths converted to pixels at document.Dpi, unlike the
                        // rotation angles, which are parsed as plain decimals.
                        first = FormatConverter.ConvertLengthToPixels(document.Dpi, parts[0]);
                        if (parts.Length > 1)
                        {
                            second = FormatConverter.ConvertLengthToPixels(document.Dpi, parts[1]);
                        }
                    }
                    descriptor.GetExtrusion().Viewpoint = new float[] { first, second };
                }
                else if (name == StringPool.Lookup(-187938937))
                {
                    string[] parts = currentReader.ReadValue().Split(new char[] { ' ' });
                    float first = 0f;
                    float second = 0f;
                    if (parts.Length != 0)
                    {
                        first = FormatConverter.ConvertLengthToPixels(document.Dpi, parts[0]);
                        if (parts.Length > 1)
                        {
                            second = FormatConverter.ConvertLengthToPixels(document.Dpi, parts[1]);
                        }
                    }
                    descriptor.GetExtrusion().SkewSettings = new float[] { first, second };
                }
                else if (name == StringPool.Lookup(-187938926) || name == StringPool.Lookup(-187939208))
                {
                    string[] parts = currentReader.ReadValue().Split(new char[] { ' ' });
                    int first = 0;
                    int second = 0;
                    int third = 0;
                    if (parts.Length != 0)
                    {
                        // The parentheses are trimmed from the outer tokens, so "(1 2 3)" gives 1,
                        // 2 and 3. A missing token stays 0. The local name then chooses Rotation
                        // or Orientation.
                        first = (int)FormatConverter.ParseDecimalValue(parts[0].TrimStart(new char[] { '(' }));
                        if (parts.Length > 1)
                        {
                            second = (int)FormatConverter.ParseDecimalValue(parts[1].TrimEnd(new char[] { ')' }));
                            if (parts.Length > 2)
                            {
                                third = (int)FormatConverter.ParseDecimalValue(parts[2].TrimEnd(new char[] { ')' }));
                            }
                        }
                    }
                    if (currentReader.GetLocalName() == StringPool.Lookup(-187938926))
                    {
                        descriptor.GetExtrusion().Rotation = new int[] { first, second, third };
                    }
                    else
                    {
                        descriptor.GetExtrusion().Orientation = new int[] { first, second, third };
                    }
                }
            }
        }

        currentReader.ReadStartElement();
        if (currentReader.GetNodeType() == NodeKind2.EndElement)
        {
            return;
        }
        // Each child element is skipped after its attributes are taken. One tag adds an entry from
        // two attributes, and another tag adds a handle.
        while (currentReader.GetNodeType() != NodeKind2.EndElement)
        {
            currentReader.MoveToContent();
            if (currentReader.GetNodeType() == NodeKind2.Element)
            {
                if (currentReader.GetLocalName() == StringPool.Lookup(-187934367))
                {
                    descriptor.AddEntry(currentReader.GetAttribute(StringPool.Lookup(-187747854), null), currentReader.GetAttribute(StringPool.Lookup(-187747893), null));
                }
                else if (currentReader.GetLocalName() == StringPool.Lookup(-187934346))
                {
                    LayoutOptions2 handle = new LayoutOptions2(descriptor);
                    // Handles are added in document order. ApplyProperties branches on the handle
                    // count and reads the first handle.
                    descriptor.Handles.Add(handle);
                    if (currentReader.HasAttributes())
                    {
                        while (currentReader.MoveToNextAttribute())
                        {
                            name = currentReader.GetLocalName();
                            if (name == StringPool.Lookup(-187934333))
                            {
                                handle.sizeText = currentReader.GetValue();
                            }
                            else if (name == StringPool.Lookup(-187934376))
                            {
                                handle.titleText = currentReader.GetValue();
                            }
                            else if (name == StringPool.Lookup(-187934401))
                            {
                                handle.captionText = currentReader.GetValue();
                            }
                            else if (name == StringPool.Lookup(-187934446))
                            {
                                handle.noteText = currentReader.GetValue();
                            }
                            else if (name == StringPool.Lookup(-187934223))
                            {
                                handle.commentText = currentReader.GetValue();
                            }
                            else if (name == StringPool.Lookup(-187934311))
                            {
                                handle.polarText = currentReader.GetValue();
                            }
                            else if (name == StringPool.Lookup(-187934614))
                            {
                                handle.limitText = currentReader.GetValue();
                            }
                            else if (name == StringPool.Lookup(-187934636))
                            {
                                handle.rangeText = currentReader.GetValue();
                            }
                        }
                    }
                }
                currentReader.Skip();
            }
        }
        currentReader.ReadEndElement();
    }

    [Toggle(true)]
    internal void ReadPoints(ArrayList runs)
    {
        // An empty element adds no runs and leaves the previous run unchanged.
        if (currentReader.IsEmptyElement())
        {
            currentReader.Skip();
            return;
        }
        string styleId = null;
        if (runs.Count != 0)
        {
            // A fixed string is appended to the previous run's text, separating it from the runs
            // of this element. The changed run is stored back at the same index.
            TextRun4 last = (TextRun4)runs[runs.Count - 1];
            last.Name = last.Name + StringPool.Lookup(-187721542);
            runs[runs.Count - 1] = last;
        }
        if (currentReader.HasAttributes())
        {
            while (currentReader.MoveToNextAttribute())
            {
                if (currentReader.GetLocalName() == StringPool.Lookup(-187950673))
                {
                    styleId = currentReader.GetValue();
                }
            }
        }
        currentReader.ReadStartElement();
        FontSpec font = null;
        if (styleId != null)
        {
            // The font comes from the style entry named by the attribute. Without a match it stays
            // null, and the runs carry no font.
            StyleEntry entry = (StyleEntry)document.StyleEntries[styleId];
            if (entry != null)
            {
                font = entry.Font;
            }
        }
        while (currentReader.GetNodeType() != NodeKind2.EndElement)
        {
            currentReader.MoveToContent();
            if (currentReader.GetNodeType() != NodeKind2.Element)
            {
                // Text nodes become runs carrying this element's font. Child elements with the
                // matching tag add runs through ReadPathItem.
                if (currentReader.GetNodeType() == NodeKind2.Text)
                {
                    TextRun4 run = new TextRun4();
                    run.Name = currentReader.GetValue();
                    run.Target = font;
                    runs.Add(run);
                }
                currentReader.Skip();
            }
            else if (currentReader.GetLocalName().ToLower() == StringPool.Lookup(-187746102))
            {
                ReadPathItem(runs, font);
            }
            else
            {
                currentReader.Skip();
            }
        }
        // Consumes this element's closing tag, so the caller continues with the next sibling.
        currentReader.ReadEndElement();
    }

    [Toggle(true)]
    internal void ReadPathItem(ArrayList runs, FontSpec font)
    {
        if (currentReader.IsEmptyElement())
        {
            currentReader.Skip();
            return;
        }
        TextRun4 run = new TextRun4();
        if (currentReader.HasAttributes())
        {
            while (currentReader.MoveToNextAttribute())
            {
                if (currentReader.GetLocalName() == StringPool.Lookup(-187950673))
                {
                    // The run's font is taken only from document.Fonts under the attribute value.
                    // Without that attribute Target keeps its default.
                    run.Target = (FontSpec)document.Fonts[currentReader.GetValue()];
                }
            }
            currentReader.MoveToElement();
        }
        // Checked again after MoveToElement, so an empty element is consumed without adding a run.
        if (currentReader.IsEmptyElement())
        {
            currentReader.Skip();
            return;
        }
        StringBuilder text = new StringBuilder();
        // The text of all nested elements is joined into this one run.
        AppendText(text, currentReader);
        run.Name = text.ToString();
        runs.Add(run);
    }

    [Toggle(true)]
    private void AppendText(StringBuilder text, TokenReader reader)
    {
        // Joins the text of every text node under the element, depth first, ignoring markup:
        // <a>x<b>y</b>z</a> gives "xyz". Empty child elements are skipped.
        if (reader.IsEmptyElement())
        {
            reader.Skip();
            return;
        }
        reader.ReadStartElement();
        while (reader.GetNodeType() != NodeKind2.EndElement)
        {
            reader.MoveToContent();
            if (reader.GetNodeType() == NodeKind2.Text)
            {
                FilePathInfo segment = reader.ReadTextSegment();
                text.Append(segment.Buffer, segment.Start, segment.Count);
                reader.Skip();
            }
            else if (reader.GetNodeType() != NodeKind2.Element)
            {
                reader.Skip();
            }
            else if (reader.IsEmptyElement())
            {
                reader.Skip();
            }
            else
            {
                AppendText(text, reader);
            }
        }
        reader.ReadEndElement();
    }

    /// <summary>
    /// Applies a parsed shape style to a shape.
    /// </summary>
    internal static void ApplyStyle(CellData shape, Document2 document, PipelineStages style)
    {
        // Each style property is applied only when the parsed style has it, so absent properties
        // leave the shape's current formatting unchanged.
        ShapeStyleInfo input = style.Input;
        if (input.BoldText != null)
        {
            shape.SetFontBold(FormatConverter.IsEnabledFlag(input.BoldText));
        }
        // Only this one flip value changes anything; it clears the horizontal flip.
        if (input.FlipText != null && input.FlipText == StringPool.Lookup(-187954008))
        {
            shape.SetFlipHorizontal(false);
        }
        // All four insets are set together whenever any one of them is given, and the legacy
        // alignment is then hidden.
        if (input.InsetLeft != null || input.InsetTop != null || input.InsetRight != null || input.InsetBottom != null)
        {
            ItemWrapper alignment = shape.LegacyTextAlignment;
            alignment.SetOffsetX(FormatConverter.ParseLengthInPoints(document.Dpi, input.InsetLeft));
            alignment.SetOffsetY(FormatConverter.ParseLengthInPoints(document.Dpi, input.InsetTop));
            alignment.SetWidth(FormatConverter.ParseLengthInPoints(document.Dpi, input.InsetRight));
            alignment.SetHeight(FormatConverter.ParseLengthInPoints(document.Dpi, input.InsetBottom));
            alignment.SetVisible(false);
        }
        if (input.VerticalAlign != null)
        {
            shape.GetTextFrame().Body.SetVerticalAlignment(FormatConverter.ParseAlignmentKeyword(input.VerticalAlign));
        }
        if (input.HorizontalAlign != null)
        {
            shape.GetTextFrame().Body.SetHorizontalAlignment(FormatConverter.ParseHorizontalAlignmentKeyword(input.HorizontalAlign));
        }

        if (input.FillType != null)
        {
            string fillType = input.FillType;
            if (fillType == StringPool.Lookup(-187934666))
            {
                shape.GetFill().SetFillType(FillKind2.Texture);
            }
            else if (fillType == StringPool.Lookup(-187748145))
            {
                // A solid fill uses the style's color, with transparency 1 - opacity, so an
                // opacity of 0.8 gives 0.2. Unrecognised fill types change nothing.
                shape.GetFill().SetFillType(FillKind2.Solid);
                shape.GetFill().GetColorFormat().SetColor(input.FillColor);
                shape.GetFill().GetColorFormat().SetTransparency(1d - input.FillOpacity);
            }
            else if (fillType == StringPool.Lookup(-187703450))
            {
                shape.GetFill().SetFillType(FillKind2.None);
            }
        }
        else if (input.HasFillColor && shape.Chart != null)
        {
            // Without a fill type, a chart's form control takes the color with red in the low byte
            // and blue in the high byte, plus the 33554432 flag. ARGB 0xFF112233 gives 0x02332211.
            FormControl control = shape.Chart.Control as FormControl;
            if (control != null)
            {
                int argb = input.FillColor.ToArgb();
                int red = argb >> 16 & 255;
                int green = argb >> 8 & 255;
                int blue = argb & 255;
                control.SetColorValue(blue << 16 | green << 8 | red | 33554432);
            }
        }

        if (document.FillImages != null && document.FillImages.Count > 0 && input.FillImage != null)
        {
            // The fill image is applied only when the document has fill images and one matches the
            // style's key.
            ExportRequest2 image = (ExportRequest2)document.FillImages[input.FillImage];
            if (image != null)
            {
                ApplyFillImage(shape, document, image);
            }
        }

        ColumnFormatter2 line = shape.GetStyleFormatting().GetLineFormat();
        if (input.StrokeColor != null)
        {
            // One fixed stroke value turns the line off. Any other value is parsed, with the
            // line's current color as the fallback. When there is no stroke color, shapes other
            // than comments get a solid line.
            if (input.StrokeColor != StringPool.Lookup(-187703450))
            {
                line.SetColor(ColorLookup.ParseColor(input.StrokeColor, line.GetColor()));
            }
            else
            {
                line.SetFillType(FillKind2.None);
            }
        }
        else if (shape.GetKind() != ShapeKind4.Comment)
        {
            shape.GetStyleFormatting().GetLineFormat().SetFillType(FillKind2.Solid);
        }
        if (line.GetFillType() != FillKind2.None)
        {
            line.SetFillType(FillKind2.Solid);
            // Any visible line is made solid. Its weight is 1 unless a stroke weight is given, in
            // which case that weight is converted to pixels.
            line.SetWeight((double)(input.StrokeWeight == null ? 1 : FormatConverter.ConvertLengthToPixels(document.Dpi, input.StrokeWeight)));
            if (input.HasLineColor)
            {
                line.GetColorFormat().SetColor(input.LineColor);
            }
            if (input.StrokeOpacity != null)
            {
                line.SetTransparency(FormatConverter.ParsePercentageValue(input.StrokeOpacity));
            }
            line.SetDashStyle(ColorLookup.ParseDashStyle(input.DashStyle));
            if (!string.IsNullOrEmpty(input.StartArrow))
            {
                // When the arrow text parses to none it is replaced by an open arrow, so any
                // non-empty arrow value yields a visible arrowhead.
                line.SetBeginArrowhead(ColorLookup.ParseArrowhead(input.StartArrow.ToLower()));
                if (line.GetBeginArrowhead() == ArrowheadStyle.None)
                {
                    line.SetBeginArrowhead(ArrowheadStyle.ArrowOpen);
                }
            }
            if (!string.IsNullOrEmpty(input.EndArrow))
            {
                line.SetEndArrowhead(ColorLookup.ParseArrowhead(input.EndArrow.ToLower()));
                if (line.GetEndArrowhead() == ArrowheadStyle.None)
                {
                    line.SetEndArrowhead(ArrowheadStyle.ArrowOpen);
                }
            }
        }

        if (input.FlipMode != null)
        {
            // Only two flip-mode values are recognised, one setting the vertical flip and the
            // other mirroring. Any other value is ignored.
            if (input.FlipMode == StringPool.Lookup(-187747436))
            {
                shape.SetFlipVertical(true);
            }
            else if (input.FlipMode == StringPool.Lookup(-187747409))
            {
                shape.SetMirrored(true);
            }
        }

        if (input.ShadowOn)
        {
            shape.GetFillFormatNew().SetVisible(true);
            shape.GetFillFormatNew().SetColor(input.ShadowColor);
            // The shadow distance is 1 when no offset is given. Without an opacity value the
            // transparency is 0.
            shape.GetFillFormatNew().SetDistance(input.ShadowOffset == null ? 1d : FormatConverter.ParseLengthInPoints(document.Dpi, input.ShadowOffset));
            shape.GetFillFormatNew().SetDistance(input.ShadowOffset == null ? 1d : FormatConverter.ParseLengthInPoints(document.Dpi, input.ShadowOffset));
            if (string.IsNullOrEmpty(input.ShadowOpacity))
            {
                shape.GetFillFormatNew().SetTransparency(0d);
            }
            else
            {
                shape.GetFillFormatNew().SetTransparency(FormatConverter.ParsePercentageAsFraction(input.ShadowOpacity));
            }
        }

        // The extrusion color is applied only when the shape's Tags element is read-only and the
        // style has an extrusion color.
        if (shape.Tags != null && shape.Tags.IsReadOnly() && input.HasExtrusionColor)
        {
            shape.GetStyleFormatting().GetThreeDFormat().LineStyle = new CellColor(true, ColorModel.Rgb, input.ExtrusionColor.ToArgb());
        }
    }

    private static void ApplyFillImage(CellData shape, Document2 document, ExportRequest2 image)
    {
        // The bytes are read from the package at the path the image request holds in its
        // description. The picture is stretched and named after that path.
        byte[] data = Compressor.ReadPath(document.Package, image.Description(), false);
        shape.GetFill().SetFillType(FillKind2.Texture);
        BinaryResource picture = shape.GetFill().GetPictureResource();
        picture.SetData(data);
        picture.Alignment = Alignment9.Stretch;
        picture.SourceName = image.Description();
    }

    private byte[] ReadLinkData(LinkInfo link)
    {
        // Inline content wins and is encoded as UTF-8. Otherwise the package path is read, and a
        // folder is packed into an archive. Null means neither is available.
        if (link.Content != null)
        {
            return Encoding.UTF8.GetBytes(link.Content);
        }
        if (link.SourcePath != null)
        {
            return LoadPackageBytes(document.Package, link.SourcePath, false);
        }
        return null;
    }

    /// <summary>
    /// Returns the bytes of a package entry, or packs a package folder into a new archive.
    /// </summary>
    internal static byte[] LoadPackageBytes(Package package, string path, bool entryOnly)
    {
        // A trailing separator is trimmed first. An existing entry returns its bytes. A missing
        // entry returns null when entryOnly is true, and is otherwise treated as a folder whose
        // entries are packed.
        if (path.EndsWith(StringPool.Lookup(-187744852)))
        {
            path = path.Substring(0, path.Length - 1);
        }
        byte[] result = null;
        PackageEntry entry = package.GetEntry(path);
        if (entry == null)
        {
            if (entryOnly)
            {
                return null;
            }
            MemoryStream stream = new MemoryStream();
            ArchiveWriter writer = new ArchiveWriter(stream);
            // The archive uses the deflated method at compression level None.
            writer.SetMethod(ByteValue2.Deflated);
            writer.SetLevel(CompressionLevel.None);
            ArrayList records = new ArrayList();
            bool manifestAdded = false;
            IEnumerator enumerator = package.GetEnumerator();
            while (enumerator.MoveNext())
            {
                PackageEntry item = (PackageEntry)enumerator.Current;
                string name = item.GetName();
                // Only entries whose names start with the folder path plus the separator are
                // packed. The first such entry also adds one manifest record.
                if (name.StartsWith(path + StringPool.Lookup(-187744852)))
                {
                    if (!manifestAdded)
                    {
                        ResourceRecord manifest = new ResourceRecord(StringPool.Lookup(-187812823), StringPool.Lookup(-187815952));
                        records.Add(manifest);
                        manifestAdded = true;
                    }
                    if (name == path + StringPool.Lookup(-187744852))
                    {
                        // The folder's own entry is recorded as the root and not written as data.
                        ResourceRecord root = new ResourceRecord(StringPool.Lookup(-187811998), StringPool.Lookup(-187744852));
                        records.Add(root);
                    }
                    else
                    {
                        if (item.IsDirectory())
                        {
                            // Other entries are written with the folder prefix and separator
                            // removed, so for a path of length 3 the name is taken from index 4
                            // on. Directories get an empty entry stamped with the current time.
                            writer.PutNextEntry(item.GetName().Substring(path.Length + 1)).SetTime(DateTime.Now);
                            writer.Flush();
                        }
                        else
                        {
                            Compressor.CopyEntry(package, item, writer, item.GetName().Substring(path.Length + 1));
                        }
                        ResourceRecord record = new ResourceRecord(StringPool.Lookup(-187812823), item.GetName().Substring(path.Length + 1));
                        records.Add(record);
                    }
                }
            }
            // The manifest is written into the same archive before it is finished. When nothing
            // matched, the finished archive is discarded and the method returns null.
            if (records.Count > 0)
            {
                WriteManifest(records, writer);
            }
            writer.Finish();
            writer.Close();
            if (records.Count > 0)
            {
                result = stream.ToArray();
            }
            stream.Close();
        }
        else
        {
            result = Compressor.ReadEntry(package, entry);
        }
        return result;
    }

    internal static void WriteManifest(ArrayList records, ArchiveWriter archive)
    {
        // Writes an XML document into the archive through a named writer: a root element with a
        // namespace attribute, then one child per record, in list order, carrying the record's key
        // and label.
        MarkupWriter writer = FormulaBuilder.CreateWriter(StringPool.Lookup(-187815952), archive, null);
        writer.WriteStartDocument();
        writer.WriteStartElement(StringPool.Lookup(-187937899));
        writer.WriteAttribute(StringPool.Lookup(-187696177), StringPool.Lookup(-187814654), null, StringPool.Lookup(-187934715));
        for (int i = 0; i < records.Count; i++)
        {
            ResourceRecord record = (ResourceRecord)records[i];
            writer.WriteStartElement(StringPool.Lookup(-187934468));
            writer.WriteAttribute(StringPool.Lookup(-187814654), StringPool.Lookup(-187815175), null, record.Key());
            writer.WriteAttribute(StringPool.Lookup(-187814654), StringPool.Lookup(-187815191), null, record.Label());
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        writer.EndDocument();
        // Finishing and closing the writer completes the manifest part before the caller finishes
        // the archive.
        writer.Finish(SavedState.Closed);
        writer.Close();
    }

    /// <summary>
    /// Creates the worksheet drawings for all queued shapes.
    /// </summary>
    internal void RenderElements(ExportContext2 context)
    {
        Worksheet3 sheet = context.Worksheet;
        Document2 contextDocument = context.Document;
        FontSpec defaultFont = contextDocument.Workbook.GetDefaultStyle().GetFont();
        // Must run after reading has queued every item. Each item is processed in its own try
        // block, so a failure abandons only that item and the loop continues.
        for (int index = 0; index < context.PendingShapes.Count; index++)
        {
            try
            {
                TextMetrics item = (TextMetrics)context.PendingShapes[index];
                // Bounds are resolved first, because the adjustment below runs only while both
                // indexes are 0.
                ResolveBounds(context, item);
                Frame2 group = (Frame2)item.Attributes[StringPool.Lookup(-187950629)];
                if (group != null && item.FirstIndex == 0 && item.SecondIndex == 0)
                {
                    // Inside a group, the height and width units are converted against the group's
                    // size and position vectors. Each result gives an index and a remainder, and
                    // the remainder is rounded by adding 0.5 before truncation.
                    double[] size = group.GetSizeVector();
                    double[] first = LayoutMath.AdjustPrimary(group, (int)size[0], size[1], item.HeightUnits);
                    item.FirstIndex = (int)first[0];
                    item.HeightUnits = (int)(first[1] + 0.5);
                    double[] position = group.GetPositionVector();
                    double[] second = LayoutMath.AdjustSecondary(group, (int)position[0], position[1], item.WidthUnits);
                    item.SecondIndex = (int)second[0];
                    item.WidthUnits = (int)(second[1] + 0.5);
                }
                else if (item.FirstIndex == 0 && item.SecondIndex == 0)
                {
                    // Outside a group, a temporary sheet drawing with a zero origin serves as the
                    // reference for the same conversion.
                    CellData reference = new CellData(sheet.GetShapes(), ShapeKind4.CellsDrawing, (object)sheet.GetShapes());
                    double[] adjusted = LayoutMath.AdjustPrimary(reference, 0, 0d, item.HeightUnits);
                    item.FirstIndex = (int)adjusted[0];
                    item.HeightUnits = (int)(adjusted[1] + 0.5);
                    adjusted = LayoutMath.AdjustSecondary(reference, 0, 0d, item.WidthUnits);
                    item.SecondIndex = (int)adjusted[0];
                    item.WidthUnits = (int)(adjusted[1] + 0.5);
                }

                // A type name marks a shape item. After it is drawn, continue skips the link and
                // picture paths.
                string typeName = (string)item.Attributes[StringPool.Lookup(-187939396)];
                if (typeName != null)
                {
                    CellData shape = null;
                    ShapeElement2 element = (ShapeElement2)item.Attributes[StringPool.Lookup(-187944175)];
                    LabelBase control = element as LabelBase;
                    if (control == null)
                    {
                        // Non-control elements become shapes of the kind parsed from the type
                        // name, placed at the item's indexes, units and offsets.
                        shape = sheet.GetShapes().AddShape(FormulaNames.ParseShapeKind(typeName), item.FirstIndex, (int)item.HeightUnits, item.SecondIndex, (int)item.WidthUnits, (int)item.OffsetX, (int)item.OffsetY);
                    }
                    else
                    {
                        ShapeKind4 kind = FormulaNames.GetDrawingType(control);
                        if (kind == ShapeKind4.ScrollBar)
                        {
                            CellData scrollShape = sheet.GetShapes().AddShape(ValueKind7.ScrollBar, item.FirstIndex, (int)item.HeightUnits, item.SecondIndex, (int)item.WidthUnits, (int)item.OffsetY, (int)item.OffsetX);
                            FormControl formControl = scrollShape.Chart.Control as FormControl;
                            if (formControl != null)
                            {
                                // The minimum, maximum and current value are set only when their
                                // text is a localized number.
                                if (NumericText.IsLocalizedNumber(control.Minimum))
                                {
                                    formControl.SetMinimum(ColorCodec.ParseInteger(control.Minimum));
                                }
                                if (NumericText.IsLocalizedNumber(control.Maximum))
                                {
                                    formControl.SetMaximum(ColorCodec.ParseInteger(control.Maximum));
                                }
                                if (control.CurrentValue != null)
                                {
                                    if (NumericText.IsLocalizedNumber(control.CurrentValue))
                                    {
                                        formControl.SetCurrentValue(ColorCodec.ParseInteger(control.CurrentValue));
                                    }
                                }
                                else if (control.LinkedCell != null)
                                {
                                    // The linked cell is used only when no current value is given.
                                    // For "Data.B2", quotes in the sheet name become spaces and
                                    // are trimmed, the cell name is upper-cased, the value is read
                                    // if both exist, and the link is stored as "Data!B2".
                                    int dot = control.LinkedCell.IndexOf('.');
                                    if (dot > -1)
                                    {
                                        string sheetName = control.LinkedCell.Substring(0, dot).Replace('\'', ' ').Trim();
                                        string cellName = control.LinkedCell.Substring(dot + 1);
                                        Worksheet3 linkedSheet = document.Workbook.GetInternal().GetSheet(sheetName);
                                        if (linkedSheet != null)
                                        {
                                            CellEditor linkedCell = linkedSheet.GetCells().GetCell(cellName.ToUpper());
                                            if (linkedCell != null)
                                            {
                                                formControl.SetCurrentValue(linkedCell.GetInt());
                                            }
                                        }
                                        formControl.SetLinkedCell(control.LinkedCell.Replace('.', '!'));
                                    }
                                    else
                                    {
                                        // A linked cell with no dot refers to this sheet and is
                                        // stored as given.
                                        CellEditor localCell = sheet.GetCells().GetCell(control.LinkedCell.ToUpper());
                                        if (localCell != null)
                                        {
                                            formControl.SetCurrentValue(localCell.GetInt());
                                        }
                                        formControl.SetLinkedCell(control.LinkedCell);
                                    }
                                }
                                // The page change defaults to 50. It is replaced only when the
                                // text has a recognised form and its number part parses, and the
                                // parsed number is multiplied by 100, so 0.25 gives 25.
                                formControl.SetPageChange(50);
                                string percent = null;
                                int length = control.PageChange.Length;
                                if (control.PageChange.StartsWith(StringPool.Lookup(-187745627)) && control.PageChange.EndsWith(StringPool.Lookup(-187799587)))
                                {
                                    percent = control.PageChange.Substring(2, length - 3);
                                }
                                else if (control.PageChange.EndsWith(StringPool.Lookup(-187745627)))
                                {
                                    percent = control.PageChange.Substring(2, length - 2);
                                }
                                else if (control.PageChange.EndsWith(StringPool.Lookup(-187799587)))
                                {
                                    percent = control.PageChange.Substring(0, length - 1);
                                }
                                if (percent != null && NumericText.IsLocalizedNumber(percent))
                                {
                                    formControl.SetPageChange((int)(ColorCodec.ParseNumber(percent) * 100d));
                                }
                            }
                            shape = scrollShape;
                        }
                        else if (!string.IsNullOrEmpty(control.ControlType))
                        {
                            // Controls with a control type become an annotation field holding a
                            // child of the kind parsed from that type.
                            AnnotationField field = new AnnotationField(sheet.GetShapes());
                            field.SetContent(sheet.GetShapes().AddChild(field, ControlFactory.ParseKind(control.ControlType)));
                            field.SetRawLayout(item.FirstIndex, (int)item.HeightUnits, item.SecondIndex, (int)item.WidthUnits, (int)item.OffsetX, (int)item.OffsetY);
                            shape = field;
                        }
                        else
                        {
                            shape = sheet.GetShapes().AddShape(kind, item.FirstIndex, (int)item.HeightUnits, item.SecondIndex, (int)item.WidthUnits, (int)item.OffsetX, (int)item.OffsetY);
                        }
                    }
                    element.StartRow = (int)item.WidthUnits;
                    element.StartColumn = (int)item.HeightUnits;
                    element.Rows = shape.GetWidthPixels();
                    element.Columns = shape.GetHeightPixels();
                    element.Metrics = shape;
                    // Tags links the shape back to its element. ApplyStyle checks it before
                    // applying an extrusion color.
                    shape.Tags = element;
                    ApplyProperties(shape, item.Attributes, element);
                    if (control != null)
                    {
                        ControlFactory.ApplyControl(shape, control);
                    }
                    // Properties are applied first and then control settings, and finally the
                    // rotation taken from the element's Spacing.
                    shape.SetRotation((double)element.Spacing);
                    continue;
                }

                if (item.StyleInfo != null && item.StyleInfo.IsValid())
                {
                    LinkInfo link = item.StyleInfo;
                    bool isPackagePart = link.IsPackagePart(contextDocument);
                    ArchiveBuilder chartDocument = null;
                    Stream partStream = null;
                    if (isPackagePart)
                    {
                        // The part path gains one of two fixed suffixes, depending on whether it
                        // ends with the separator, before the part is opened.
                        string partPath = link.SourcePath;
                        if (partPath != null && partPath.EndsWith(StringPool.Lookup(-187744852)))
                        {
                            partPath += StringPool.Lookup(-187747259);
                        }
                        else
                        {
                            partPath += StringPool.Lookup(-187930255);
                        }
                        partStream = document.OpenPart(partPath);
                        if (partStream != null)
                        {
                            chartDocument = NodeLookup.ParseStream(partStream, null, false);
                        }
                    }
                    // Inline content is parsed only when no document came from the package part.
                    if (chartDocument == null && link.HasInlineContent(contextDocument))
                    {
                        chartDocument = NodeLookup.ParseText(link.Content);
                    }
                    // A parsed chart document takes priority. The part stream is closed on both
                    // the chart path and the fallback path.
                    if (chartDocument != null && chartDocument.GetSource() != null)
                    {
                        ChartBuilder builder = new ChartBuilder(document, sheet, item);
                        builder.RenderDocument(chartDocument);
                        if (partStream != null)
                        {
                            partStream.Close();
                        }
                        continue;
                    }
                    if (partStream != null)
                    {
                        partStream.Close();
                    }
                    try
                    {
                        string linkReference = null;
                        byte[] linkData = null;
                        // A source path with this prefix becomes an OLE link. The path is
                        // unescaped, a trailing separator is trimmed, the name is registered in
                        // the workbook, and the reference text is built from the name's index.
                        if (link.SourcePath != null && link.SourcePath.StartsWith(StringPool.Lookup(-187804509)))
                        {
                            NameDefinition definition = new NameDefinition(LinkKind.OLELink);
                            string topic = StringPool.Lookup(-187746853);
                            string target = UriPathEncoder.UnescapePercent(link.SourcePath);
                            if (target.EndsWith(StringPool.Lookup(-187744852)))
                            {
                                target = target.Substring(0, target.Length - 1);
                            }
                            definition.SetReference(topic, target);
                            CellReference3 reference = new CellReference3(definition);
                            reference.SetOleFlag(true);
                            reference.SetAdviseFlag(true);
                            definition.GetReferences().Add(reference);
                            int nameIndex = sheet.GetWorkbook().GetInternal().GetNames().Add(definition);
                            sheet.GetWorkbook().GetInternal().GetExternalSheets().AddReference((ushort)nameIndex, 65534, 65534);
                            linkReference = string.Concat(StringPool.Lookup(-187803666), nameIndex.ToString(), StringPool.Lookup(-187704159));
                        }
                        else
                        {
                            linkData = ReadLinkData(link);
                        }
                        // The OLE object is created only when there is non-empty data or a
                        // reference. Otherwise control falls through to the picture path.
                        if (linkData != null && linkData.Length != 0 || linkReference != null)
                        {
                            // The preview image comes from the payload, then from an exact package
                            // entry, and finally from a built-in resource.
                            byte[] image = item.TextFormat != null ? item.TextFormat.Payload : null;
                            if (image == null && item.TextFormat != null)
                            {
                                image = LoadPackageBytes(document.Package, item.TextFormat.Description(), true);
                            }
                            if (image == null)
                            {
                                image = ResourceLoader.LoadResource(StringPool.Lookup(-187841078));
                            }
                            EmbeddedOleObject oleObject = sheet.GetShapes().AddOleObject(item.FirstIndex, (int)item.HeightUnits, item.SecondIndex, (int)item.WidthUnits, (int)item.OffsetX, (int)item.OffsetY, image);
                            // Absolutely placed items also receive raw move-and-size geometry.
                            if (item.FirstIndex == 0 && item.SecondIndex == 0)
                            {
                                oleObject.SetRawGeometry(Anchor.MoveAndSize, false, (int)item.WidthUnits, (int)item.HeightUnits, (int)item.OffsetY, (int)item.OffsetX);
                            }
                            if (linkReference != null)
                            {
                                oleObject.ParseLinkReference(linkReference);
                            }
                            oleObject.LoadFromBytes(linkData);
                            oleObject.SetProgId(StringPool.Lookup(-187934506));
                            if (link.ClassId != null)
                            {
                                // Any exception in this block, including a ClassId that Guid
                                // cannot parse, is swallowed, and control continues to the picture
                                // path below.
                                oleObject.SetClassId(new Guid(link.ClassId));
                            }
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                if (item.TextFormat != null)
                {
                    // The picture bytes come from the payload or, failing that, from an exact
                    // package entry only. Folders are not packed here.
                    byte[] imageData = item.TextFormat.Payload;
                    if (imageData == null)
                    {
                        imageData = LoadPackageBytes(document.Package, item.TextFormat.Description(), true);
                    }
                    if (imageData != null)
                    {
                        // The picture is added at the item's indexes with both scale arguments set
                        // to 100.
                        AnnotationField picture = context.Worksheet.GetShapes().AddPicture(item.FirstIndex, item.SecondIndex, new MemoryStream(imageData), 100, 100);
                        if (picture != null)
                        {
                            picture.SetPrimaryText(item.PrimaryText);
                            picture.SetSourceKey(item.SecondaryText);
                            picture.SetAltText(item.Description);
                            if (item.FirstIndex == 0 && item.SecondIndex == 0)
                            {
                                picture.SetRawGeometry(Anchor.MoveAndSize, false, (int)item.WidthUnits, (int)item.HeightUnits, (int)item.OffsetY, (int)item.OffsetX);
                            }
                            else
                            {
                                int[] rowPosition = LayoutMath.AdjustPrimary(picture.GetDocument(), item.FirstIndex, 0, (int)item.HeightUnits, picture.UseRoundedPositions);
                                int[] columnPosition = LayoutMath.AdjustPrimary(picture.GetDocument(), item.SecondIndex, 0, (int)item.WidthUnits);
                                int height = (int)item.OffsetX;
                                int width = (int)item.OffsetY;
                                // The ratios use integer division. Offsets of more than 10000
                                // times the picture's pixel size are replaced by -1: an offset of
                                // 50000 over a height of 4 gives 12500, so -1 is used.
                                if (height / picture.GetHeightPixels() > 10000 || width / picture.GetWidthPixels() > 10000)
                                {
                                    picture.SetRawLayout(rowPosition[0], rowPosition[1], columnPosition[0], columnPosition[1], -1, -1);
                                }
                                else
                                {
                                    picture.SetRawLayout(rowPosition[0], rowPosition[1], columnPosition[0], columnPosition[1], (int)item.OffsetX, (int)item.OffsetY);
                                }
                            }
                            if (item.TextFormat.Items != null && item.TextFormat.Items.Count != 0)
                            {
                                // Runs read from the embedded data are applied with the workbook's
                                // default style font.
                                ElementReader.ApplyRuns(item.TextFormat.Items, picture.GetTextFrame(), defaultFont);
                            }
                        }
                        // The style is applied only when the key names an existing style and the
                        // picture was created.
                        if (item.Attributes[StringPool.Lookup(-187939329)] != null)
                        {
                            PipelineStages style = (PipelineStages)document.Styles[item.Attributes[StringPool.Lookup(-187939329)]];
                            if (picture != null && style != null)
                            {
                                ApplyStyle(picture, document, style);
                            }
                        }
                        if (item.Attributes[StringPool.Lookup(-187814886)] != null)
                        {
                            picture.AddParagraphText((string)item.Attributes[StringPool.Lookup(-187814886)]);
                        }
                        if (item.Attributes[StringPool.Lookup(-187939365)] != null)
                        {
                            picture.SetIndex(StringConverter.ParseInt((string)item.Attributes[StringPool.Lookup(-187939365)]));
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
