/*
 * Writes a workbook's defined-name resource entries and its custom link properties as markup
 * parts, either into an in-memory Archive folder tree or as named parts of an ArchiveWriter
 * package with a relationship part for each pair. The constructor decides the path: the
 * BuildContext constructor sets only package, the Workbook/Archive constructor sets only archive,
 * and Write branches on whether archive is null. Both paths number their items from 1 with one
 * running index, so the link-property parts take the numbers after the defined-name entries.
 * Generated entries are re-rendered through ReportArchiveWriter when the report context shows
 * filled nodes or modified metadata. The part builders share OpenWriter, so the same markup can go
 * either to a package part or to a MemoryStream.
 */
using System.Collections;
using System.IO;
using System.Text;

internal sealed class SpreadsheetWriter
{
    /// <summary>
    /// Package that receives parts on the WriteOtherParts path; only the BuildContext constructor
    /// sets it, and it stays null when the Archive constructor is used.
    /// </summary>
    [Tracked]
    internal ArchiveWriter package;

    /// <summary>
    /// Target archive for the WriteWorksheets path; Write treats a non-null value as the signal to
    /// build folders instead of package parts.
    /// </summary>
    [Tracked]
    internal Archive archive;

    [Tracked]
    private BuildContext buildContext;

    /// <summary>
    /// Namespace value written as an attribute on every list part (group list, empty list, type
    /// list).
    /// </summary>
    private string namespaceUri;

    /// <summary>
    /// Directory stamped on the FileEntry of each relationship part that WriteRelationships writes.
    /// </summary>
    private string directory;

    /// <summary>
    /// Source workbook: supplies the cancellation checker, the defined names, the report context
    /// and the document info.
    /// </summary>
    [Tracked]
    internal Workbook settings;

    /// <summary>
    /// Custom properties of the workbook; a null or empty collection means only the defined-name
    /// entries are written and no link-property parts.
    /// </summary>
    [Tracked]
    internal CustomProperties links;

    /// <summary>
    /// Package path: archive is left null, so Write sends all output to WriteOtherParts, and
    /// namespace and directory come from the context's schema and application.
    /// </summary>
    internal SpreadsheetWriter(BuildContext context, ArchiveWriter writer)
    {
        package = writer;
        buildContext = context;
        namespaceUri = context.Schema.GetNamespaceUri();
        directory = context.Application.GetDirectory();
        settings = context.Workbook;
        links = settings.CustomProperties;
    }

    /// <summary>
    /// Archive path: package is left null, so only WriteWorksheets may run from this instance;
    /// namespace and directory are fixed pool strings here.
    /// </summary>
    internal SpreadsheetWriter(Workbook workbook, Archive target)
    {
        namespaceUri = StringPool.Lookup(-187900099);
        directory = StringPool.Lookup(-187920657);
        archive = target;
        settings = workbook;
        links = workbook.CustomProperties;
    }

    /// <summary>
    /// A cancelled workbook produces no output at all; otherwise exactly one of the two paths runs,
    /// chosen by which constructor set its target.
    /// </summary>
    internal void Write()
    {
        if (settings.CancellationChecker.IsCancelled())
        {
            return;
        }
        if (archive != null)
        {
            WriteWorksheets();
            return;
        }
        WriteOtherParts();
    }

    /// <summary>
    /// Builds one root folder with a numbered child folder per written item and adds it to the
    /// archive root only at the end, so nothing reaches the archive if an exception is thrown
    /// before that point.
    /// </summary>
    internal void WriteWorksheets()
    {
        ResourceFolder root = new ResourceFolder();
        ResourceFolder folder = null;
        int index = 1;
        DefinedNameCollection entries = settings.DefinedNames;
        if (entries != null && entries.Count > 0)
        {
            // The for loop leaves index at Count + 1, which is where the link-property folders
            // resume numbering; with 3 defined names the two link folders are named from 4 and 5.
            // If there are no entries, index stays at 1.
            for (index = 1; index <= entries.Count; index++)
            {
                ResourceEntry entry = entries[index - 1];
                folder = new ResourceFolder();
                // NeedsRegeneration is evaluated again for each generated entry; entries that are
                // not generated, or when nothing changed, fall back to their stored bytes.
                if (entry.IsGenerated && NeedsRegeneration())
                {
                    MemoryStream stream = new MemoryStream();
                    MarkupWriter writer = new MarkupWriter(stream, Encoding.UTF8);
                    WriteReport(writer);
                    // The report is written from position 0, so the stream is rewound before the
                    // folder takes it; otherwise readers would start at the end and see no
                    // content.
                    stream.Seek(0L, SeekOrigin.Begin);
                    folder.SetStream(StringPool.Lookup(-188008541), stream);
                }
                else
                {
                    if (entry.Data == null)
                    {
                        // An entry without data is skipped, including its original data, but the
                        // for loop still advances index, so its number is left as a gap among the
                        // folder names.
                        continue;
                    }
                    folder.SetStream(StringPool.Lookup(-187814673), new MemoryStream(entry.Data));
                }
                if (entry.OriginalData != null)
                {
                    folder.SetStream(StringPool.Lookup(-188008524), new MemoryStream(entry.OriginalData));
                }
                // The folder name is the ColorCodec.ToText text for the running index, so folder
                // names follow entry positions rather than a separate counter.
                root.AddFolder(ColorCodec.ToText(index), folder);
            }
        }
        // With no link properties the root is attached only if at least one entry folder was made,
        // so an empty root folder is never added.
        if (links == null || links.Count == 0)
        {
            if (root.Count > 0)
            {
                archive.GetRootFolder().AddFolder(StringPool.Lookup(-187697146), root);
            }
            return;
        }
        // Links are grouped by Namespace into lists that keep the links' own order; the key order
        // of the Hashtable itself is not insertion order.
        Hashtable groups = new Hashtable();
        CellMap documentInfo = settings.GetDocumentInfo();
        foreach (LinkEntry link in links)
        {
            ArrayList list = (ArrayList)groups[link.Namespace];
            if (list == null)
            {
                list = new ArrayList();
                groups.Add(link.Namespace, list);
            }
            list.Add(link);
            // Document info is kept in step with the links: a missing name is added with the link
            // content, an existing one has its value replaced, so a later link with a duplicate
            // name overwrites the earlier value.
            if (documentInfo[link.GetName()] == null)
            {
                documentInfo.Add(link.GetName(), link.GetContent());
            }
            else
            {
                documentInfo[link.GetName()].SetValue(link.GetContent());
            }
        }
        MemoryStream content = new MemoryStream();
        // A null part name is passed because a non-null stream makes OpenWriter write to the
        // stream and ignore the name.
        WriteDefinitionPart(null, groups, content);
        content.Flush();
        // Each stream is flushed and rewound before being stored, for the same reason as the
        // report stream above.
        content.Seek(0L, SeekOrigin.Begin);
        MemoryStream original = new MemoryStream();
        WriteTypeListPart(null, groups, original);
        original.Flush();
        original.Seek(0L, SeekOrigin.Begin);
        folder = new ResourceFolder();
        folder.SetStream(StringPool.Lookup(-187814673), content);
        folder.SetStream(StringPool.Lookup(-188008524), original);
        root.AddFolder(ColorCodec.ToText(index), folder);
        // The archive path writes two link-property folders (definition with type list, then
        // settings with empty list); the links part and group list are only written on the package
        // path.
        index++;
        content = new MemoryStream();
        WriteSettingsPart(null, content);
        content.Flush();
        content.Seek(0L, SeekOrigin.Begin);
        original = new MemoryStream();
        WriteEmptyListPart(null, original);
        original.Flush();
        original.Seek(0L, SeekOrigin.Begin);
        folder = new ResourceFolder();
        folder.SetStream(StringPool.Lookup(-187814673), content);
        folder.SetStream(StringPool.Lookup(-188008524), original);
        root.AddFolder(ColorCodec.ToText(index), folder);
        // The root is attached only after every folder is in place.
        archive.GetRootFolder().AddFolder(StringPool.Lookup(-187697146), root);
    }

    /// <summary>
    /// Returns true if any template node is filled or any metadata entry is modified; with no
    /// report context or null Nodes it returns false, so generated entries are written from their
    /// stored bytes.
    /// </summary>
    private bool NeedsRegeneration()
    {
        Context4 context = settings.ReportContext;
        if (context == null || context.Nodes == null)
        {
            return false;
        }
        // Each element is cast without a check, so any node that is not a TemplateNode, or entry
        // that is not a MetadataEntry, throws InvalidCastException.
        foreach (object node in context.GetNodes())
        {
            if (((TemplateNode)node).IsFilled)
            {
                return true;
            }
        }
        foreach (object entry in context.GetEntries())
        {
            if (((MetadataEntry)entry).IsModified)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Renders the report through ReportArchiveWriter and closes the writer, so callers must not
    /// write to it afterwards.
    /// </summary>
    private void WriteReport(MarkupWriter writer)
    {
        ReportArchiveWriter reportWriter = new ReportArchiveWriter(settings);
        reportWriter.WriteTo(writer);
        writer.Close();
    }

    /// <summary>
    /// Package counterpart of WriteWorksheets: each item becomes a named part built from a pool
    /// prefix, the ColorCodec.ToText number and a pool suffix, and pairs of parts are joined by a
    /// relationship part.
    /// </summary>
    internal void WriteOtherParts()
    {
        int index = 1;
        DefinedNameCollection entries = settings.DefinedNames;
        if (entries != null && entries.Count > 0)
        {
            for (index = 1; index <= entries.Count; index++)
            {
                ResourceEntry entry = entries[index - 1];
                string number = ColorCodec.ToText(index);
                string partName = StringPool.Lookup(-188008569) + number + StringPool.Lookup(-187721571);
                if (entry.IsGenerated && NeedsRegeneration())
                {
                    // On this path the report goes straight into a new package part instead of a
                    // MemoryStream.
                    MarkupWriter writer = StreamFactory.CreatePartWriter(partName, package, true);
                    WriteReport(writer);
                }
                else
                {
                    if (entry.Data == null)
                    {
                        // As in WriteWorksheets, a skipped entry keeps its number unused and
                        // writes no original data or relationship.
                        continue;
                    }
                    StreamWriterBase.WriteBytes(package, partName, entry.Data, 0, entry.Data.Length);
                }
                if (entry.OriginalData != null)
                {
                    // PrepareOriginalData runs before OriginalData is read for its bytes and
                    // length.
                    entry.PrepareOriginalData();
                    string originalName = StringPool.Lookup(-188008558) + number + StringPool.Lookup(-187721571);
                    StreamWriterBase.WriteBytes(package, originalName, entry.OriginalData, 0, entry.OriginalData.Length);
                    // The relationship part is named from the item's number and points at the
                    // properties part of the same number.
                    WriteRelationships(StringPool.Lookup(-187814673) + number + StringPool.Lookup(-187721571), StringPool.Lookup(-188008844) + number + StringPool.Lookup(-187721571));
                }
            }
        }
        if (links == null || links.Count == 0)
        {
            return;
        }
        // Grouping here matches WriteWorksheets, but document info is not updated on this path.
        Hashtable groups = new Hashtable();
        foreach (LinkEntry link in links)
        {
            ArrayList list = (ArrayList)groups[link.Namespace];
            if (list == null)
            {
                list = new ArrayList();
                groups.Add(link.Namespace, list);
            }
            list.Add(link);
        }
        // Three item/properties pairs follow at index, index + 1 and index + 2; with 2 defined
        // names they are numbered 3, 4 and 5.
        string itemName = StringPool.Lookup(-187814673) + ColorCodec.ToText(index) + StringPool.Lookup(-187721571);
        string propertiesName = StringPool.Lookup(-188008844) + ColorCodec.ToText(index) + StringPool.Lookup(-187721571);
        // A null stream sends both parts to the package under the given names.
        WriteDefinitionPart(itemName, groups, null);
        WriteTypeListPart(propertiesName, groups, null);
        WriteRelationships(itemName, propertiesName);
        index++;
        itemName = StringPool.Lookup(-187814673) + ColorCodec.ToText(index) + StringPool.Lookup(-187721571);
        propertiesName = StringPool.Lookup(-188008844) + ColorCodec.ToText(index) + StringPool.Lookup(-187721571);
        // The links part and group list are written only on this path, as the middle pair.
        WriteLinksPart(itemName);
        WriteGroupListPart(propertiesName, groups);
        WriteRelationships(itemName, propertiesName);
        index++;
        itemName = StringPool.Lookup(-187814673) + ColorCodec.ToText(index) + StringPool.Lookup(-187721571);
        propertiesName = StringPool.Lookup(-188008844) + ColorCodec.ToText(index) + StringPool.Lookup(-187721571);
        WriteSettingsPart(itemName, null);
        WriteEmptyListPart(propertiesName, null);
        WriteRelationships(itemName, propertiesName);
    }

    /// <summary>
    /// Writes every link, in collection order rather than grouped, as an element named by GetName
    /// and carrying the link's Namespace as an attribute.
    /// </summary>
    private void WriteLinksPart(string name)
    {
        MarkupWriter writer = StreamFactory.CreatePartWriter(StringPool.Lookup(-188008892) + name, package, true);
        writer.WriteStartDocument(true);
        writer.WriteStartElement(StringPool.Lookup(-188008873));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187791466), null, StringPool.Lookup(-188008928));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187929331), null, StringPool.Lookup(-187813133));
        writer.WriteStartElement(StringPool.Lookup(-188008723));
        for (int i = 0; i < links.Count; i++)
        {
            LinkEntry link = links[i];
            string elementName = link.GetName();
            string content = link.GetContent();
            writer.WriteStartElement(null, elementName, true);
            writer.WriteAttributeString(StringPool.Lookup(-187696177), null, link.Namespace);
            // Empty or null content gets a flag attribute instead of a body; non-empty content is
            // written raw without escaping, so it must already be well-formed markup.
            if (string.IsNullOrEmpty(content))
            {
                writer.WriteAttributeString(StringPool.Lookup(-188008764), StringPool.Lookup(-187809282));
            }
            else
            {
                writer.WriteRaw(content);
            }
            writer.WriteEndElement(true);
        }
        // The two closes end the container element and then the root element, in that order.
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Close();
    }

    /// <summary>
    /// Lists eight fixed pool values, always in the same order, followed by one item per link
    /// namespace in Hashtable key order.
    /// </summary>
    private void WriteGroupListPart(string name, Hashtable groups)
    {
        MarkupWriter writer = StreamFactory.CreatePartWriter(StringPool.Lookup(-188008892) + name, package, true);
        writer.WriteStartDocument(true);
        writer.WriteStartElement(StringPool.Lookup(-188008758));
        writer.WriteAttributeString(StringPool.Lookup(-188008797), null, StringPool.Lookup(-188008781));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-188020378), null, namespaceUri);
        writer.WriteStartElement(StringPool.Lookup(-188020375), null);
        int[] fixedItems = { -188008928, -187705699, -187851099, -188020443, -187851026, -188020243, -188020299, -187851188 };
        foreach (int key in fixedItems)
        {
            WriteListItem(writer, StringPool.Lookup(key));
        }
        foreach (string groupName in groups.Keys)
        {
            WriteListItem(writer, groupName);
        }
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Close();
    }

    /// <summary>
    /// A null stream creates a named part in the package; otherwise the writer targets the stream
    /// and the name is ignored, which is why callers can pass the prefix joined with a null name.
    /// </summary>
    private MarkupWriter OpenWriter(string name, MemoryStream stream)
    {
        MarkupWriter writer = null;
        if (stream == null)
        {
            writer = StreamFactory.CreatePartWriter(name, package, true);
        }
        else
        {
            writer = StreamFactory.CreateWriter(stream, true);
        }
        return writer;
    }

    /// <summary>
    /// Root element with a namespace attribute and three child elements that all take the same pool
    /// value.
    /// </summary>
    private void WriteSettingsPart(string name, MemoryStream stream)
    {
        MarkupWriter writer = OpenWriter(StringPool.Lookup(-188008892) + name, stream);
        writer.WriteStartDocument(true);
        writer.WriteStartElement(StringPool.Lookup(-188020322));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), null, StringPool.Lookup(-188020630));
        writer.WriteElementString(StringPool.Lookup(-188020681), StringPool.Lookup(-188020731));
        writer.WriteElementString(StringPool.Lookup(-188020705), StringPool.Lookup(-188020731));
        writer.WriteElementString(StringPool.Lookup(-188020512), StringPool.Lookup(-188020731));
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Close();
    }

    /// <summary>
    /// Same list shape as the type and group lists, but with a single fixed item and no
    /// per-namespace items.
    /// </summary>
    private void WriteEmptyListPart(string name, MemoryStream stream)
    {
        MarkupWriter writer = OpenWriter(StringPool.Lookup(-188008892) + name, stream);
        writer.WriteStartDocument(true);
        writer.WriteStartElement(StringPool.Lookup(-188008758));
        writer.WriteAttributeString(StringPool.Lookup(-188008797), null, StringPool.Lookup(-188020502));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-188020378), null, namespaceUri);
        writer.WriteStartElement(StringPool.Lookup(-188020375), null);
        WriteListItem(writer, StringPool.Lookup(-188020630));
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Close();
    }

    /// <summary>
    /// Writes the definition markup: a root with fixed attributes, a first element declaring
    /// numbered prefixes for the link namespaces and listing their link names, then one element per
    /// namespace describing each link, then a fixed trailing element and any raw elements from the
    /// links collection.
    /// </summary>
    private void WriteDefinitionPart(string name, Hashtable groups, MemoryStream stream)
    {
        MarkupWriter writer = OpenWriter(StringPool.Lookup(-188008892) + name, stream);
        writer.WriteStartDocument(true);
        writer.WriteStartElement(StringPool.Lookup(-188020519));
        writer.WriteAttributeString(StringPool.Lookup(-188020558), null, string.Empty);
        writer.WriteAttributeString(StringPool.Lookup(-188020601), null, string.Empty);
        writer.WriteAttributeString(StringPool.Lookup(-188020600), null, StringPool.Lookup(-187822690));
        writer.WriteAttributeString(StringPool.Lookup(-188019869), null, StringPool.Lookup(-188019848));
        writer.WriteAttributeString(StringPool.Lookup(-188019927), null, StringPool.Lookup(-187771486));
        writer.WriteAttributeString(StringPool.Lookup(-188019955), null, StringPool.Lookup(-188019731));
        writer.WriteAttributeString(StringPool.Lookup(-188019776), null, string.Empty);
        writer.WriteAttributeString(StringPool.Lookup(-188019750), null, StringPool.Lookup(-188019785));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187955006), null, StringPool.Lookup(-188019812));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-188020136), null, StringPool.Lookup(-188020189));
        writer.WriteStartElement(StringPool.Lookup(-188019971), null);
        writer.WriteAttributeString(StringPool.Lookup(-188020020), StringPool.Lookup(-188008928));
        writer.WriteAttributeString(StringPool.Lookup(-188020006), StringPool.Lookup(-187809282));
        writer.WriteAttributeString(StringPool.Lookup(-188020056), StringPool.Lookup(-188020038));
        writer.WriteAttributeString(StringPool.Lookup(-188019357), string.Empty);
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187929285), null, StringPool.Lookup(-187837669));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-188019337), null, StringPool.Lookup(-187837669));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187791466), null, StringPool.Lookup(-188008928));
        // The key collection is taken once and enumerated several times; group numbers are
        // assigned by enumeration position each time, so prefixes and references stay matched only
        // while the Hashtable is left unchanged during this method.
        ICollection keys = groups.Keys;
        int groupNumber = 1;
        foreach (string groupName in keys)
        {
            // Declares one prefix per namespace: the pool prefix followed by 1, 2, 3 and so on in
            // key order.
            writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-188019330) + groupNumber.ToString(), null, groupName);
            groupNumber++;
        }
        foreach (string groupName in keys)
        {
            writer.WriteStartElement(StringPool.Lookup(-188019391), null);
            writer.WriteAttributeString(StringPool.Lookup(-188019376), groupName);
            writer.WriteEndElement();
        }
        // Opens six nested elements below the first element; together with it that makes seven
        // open elements, which the loop of seven closes further down.
        writer.WriteStartElement(StringPool.Lookup(-188019424), null);
        writer.WriteAttributeString(StringPool.Lookup(-187747854), StringPool.Lookup(-187814692));
        writer.WriteStartElement(StringPool.Lookup(-188019406), null);
        writer.WriteStartElement(StringPool.Lookup(-188019448), null);
        writer.WriteStartElement(StringPool.Lookup(-188019424), null);
        writer.WriteAttributeString(StringPool.Lookup(-187747854), StringPool.Lookup(-188008723));
        writer.WriteStartElement(StringPool.Lookup(-188019406), null);
        writer.WriteStartElement(StringPool.Lookup(-188019227), null);
        groupNumber = 1;
        foreach (string groupName in keys)
        {
            foreach (LinkEntry link in (ArrayList)groups[groupName])
            {
                writer.WriteStartElement(StringPool.Lookup(-188019424), null);
                // Each reference joins the group's numbered prefix, a separator and the link name,
                // using the same numbering as the prefix declarations above.
                writer.WriteAttributeString(StringPool.Lookup(-187942039), StringPool.Lookup(-188019330) + groupNumber.ToString() + StringPool.Lookup(-187745934) + link.GetName());
                writer.WriteAttributeString(StringPool.Lookup(-187942061), StringPool.Lookup(-187721598));
                writer.WriteEndElement();
            }
            groupNumber++;
        }
        // Closes the six nested elements and the first element, so the per-namespace elements that
        // follow are its siblings under the root.
        for (int i = 0; i < 7; i++)
        {
            writer.WriteEndElement();
        }
        foreach (string groupName in keys)
        {
            // One element per namespace carrying two fixed child elements and then one child for
            // each link in the group, in the group's list order.
            writer.WriteStartElement(StringPool.Lookup(-188019971), null);
            writer.WriteAttributeString(StringPool.Lookup(-188020020), groupName);
            writer.WriteAttributeString(StringPool.Lookup(-188019221), StringPool.Lookup(-188019262));
            writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187929285), null, StringPool.Lookup(-187837669));
            writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-188019337), null, StringPool.Lookup(-187837669));
            writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-188019246), null, StringPool.Lookup(-188020443));
            writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187773551), null, StringPool.Lookup(-188020243));
            writer.WriteStartElement(StringPool.Lookup(-188019391), null);
            writer.WriteAttributeString(StringPool.Lookup(-188019376), StringPool.Lookup(-188020443));
            writer.WriteEndElement();
            writer.WriteStartElement(StringPool.Lookup(-188019391), null);
            writer.WriteAttributeString(StringPool.Lookup(-188019376), StringPool.Lookup(-188020243));
            writer.WriteEndElement();
            foreach (LinkEntry link in (ArrayList)groups[groupName])
            {
                writer.WriteStartElement(StringPool.Lookup(-188019424), null);
                writer.WriteAttributeString(StringPool.Lookup(-187747854), link.GetName());
                // Index is written through ColorCodec.ToText; Caption and Label each fall back to
                // GetName when null, while Description and Format are omitted when null.
                writer.WriteAttributeString(StringPool.Lookup(-188019292), ColorCodec.ToText(link.Index));
                writer.WriteAttributeString(StringPool.Lookup(-188019275), link.Caption == null ? link.GetName() : link.Caption);
                if (link.Description != null)
                {
                    writer.WriteAttributeString(StringPool.Lookup(-188019328), link.Description);
                }
                if (link.Format != null)
                {
                    writer.WriteAttributeString(StringPool.Lookup(-188019309), link.Format);
                }
                writer.WriteAttributeString(StringPool.Lookup(-188019613), link.Label == null ? link.GetName() : link.Label);
                if (link.IsHidden)
                {
                    writer.WriteAttributeString(StringPool.Lookup(-188019591), StringPool.Lookup(-187809282));
                }
                // Extra attributes are copied by key; each value is cast to string, so a value of
                // another type throws InvalidCastException.
                if (link.Attributes != null)
                {
                    foreach (string attributeName in link.Attributes.Keys)
                    {
                        writer.WriteAttributeString(attributeName, (string)link.Attributes[attributeName]);
                    }
                }
                // A raw definition is written unescaped in place of the generated body, so the
                // Values list and DataType are not used for that link.
                if (link.RawDefinition != null)
                {
                    writer.WriteStartElement(StringPool.Lookup(-188019406), null);
                    writer.WriteRaw(link.RawDefinition);
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement(StringPool.Lookup(-188019634), null);
                    writer.WriteStartElement(StringPool.Lookup(-188019675), null);
                    // A null DataType falls back to a fixed pool value; one child element is then
                    // written per entry in Values, each value cast to string.
                    if (link.DataType != null)
                    {
                        writer.WriteAttributeString(StringPool.Lookup(-188019661), link.DataType);
                    }
                    else
                    {
                        writer.WriteAttributeString(StringPool.Lookup(-188019661), StringPool.Lookup(-188019708));
                    }
                    for (int i = 0; i < link.Values.Count; i++)
                    {
                        writer.WriteStartElement(StringPool.Lookup(-188019691), null);
                        writer.WriteAttributeString(StringPool.Lookup(-187750068), (string)link.Values[i]);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                // Closes the link element; the next close ends the namespace element.
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        // Fixed trailing element: fixed attributes, two fixed children, one typed reference, then
        // a nested block of reference and typed fields.
        writer.WriteStartElement(StringPool.Lookup(-188019971), null);
        writer.WriteAttributeString(StringPool.Lookup(-188020020), StringPool.Lookup(-187851188));
        writer.WriteAttributeString(StringPool.Lookup(-188019221), StringPool.Lookup(-188019262));
        writer.WriteAttributeString(StringPool.Lookup(-188019486), StringPool.Lookup(-188019513));
        writer.WriteAttributeString(StringPool.Lookup(-188019503), StringPool.Lookup(-188019550));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), null, StringPool.Lookup(-187851188));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187929285), null, StringPool.Lookup(-187837669));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187929331), null, StringPool.Lookup(-187813133));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-187930421), null, StringPool.Lookup(-187705699));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-188019529), null, StringPool.Lookup(-187851026));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-188019579), null, StringPool.Lookup(-188019570));
        writer.WriteStartElement(StringPool.Lookup(-188019391), null);
        writer.WriteAttributeString(StringPool.Lookup(-188019376), StringPool.Lookup(-187705699));
        writer.WriteAttributeString(StringPool.Lookup(-188018818), StringPool.Lookup(-188018859));
        writer.WriteEndElement();
        writer.WriteStartElement(StringPool.Lookup(-188019391), null);
        writer.WriteAttributeString(StringPool.Lookup(-188019376), StringPool.Lookup(-187851026));
        writer.WriteAttributeString(StringPool.Lookup(-188018818), StringPool.Lookup(-188018934));
        writer.WriteEndElement();
        writer.WriteStartElement(StringPool.Lookup(-188019424), null);
        writer.WriteAttributeString(StringPool.Lookup(-187747854), StringPool.Lookup(-188018730));
        writer.WriteAttributeString(StringPool.Lookup(-187747941), StringPool.Lookup(-188018771));
        writer.WriteEndElement();
        writer.WriteStartElement(StringPool.Lookup(-188018811), null);
        writer.WriteAttributeString(StringPool.Lookup(-187747854), StringPool.Lookup(-188018771));
        writer.WriteStartElement(StringPool.Lookup(-188018798), null);
        WriteReferenceField(writer, StringPool.Lookup(-187813961));
        WriteReferenceField(writer, StringPool.Lookup(-188019101));
        WriteReferenceField(writer, StringPool.Lookup(-187814297));
        // StartTypedField leaves its element open, so extra attributes can be added before the
        // explicit close.
        StartTypedField(writer, StringPool.Lookup(-188019079));
        writer.WriteAttributeString(StringPool.Lookup(-188019292), StringPool.Lookup(-187721598));
        writer.WriteAttributeString(StringPool.Lookup(-188019275), StringPool.Lookup(-188019125));
        writer.WriteEndElement();
        WriteReferenceField(writer, StringPool.Lookup(-187813978));
        WriteReferenceField(writer, StringPool.Lookup(-187851130));
        WriteReferenceField(writer, StringPool.Lookup(-187854493));
        StartTypedField(writer, StringPool.Lookup(-188019164));
        writer.WriteEndElement();
        WriteReferenceField(writer, StringPool.Lookup(-187814285));
        StartTypedField(writer, StringPool.Lookup(-188019147));
        writer.WriteEndElement();
        StartTypedField(writer, StringPool.Lookup(-187814922));
        writer.WriteEndElement();
        // This typed field gets a nested child with one element string before its two closes.
        StartTypedField(writer, StringPool.Lookup(-188019142));
        writer.WriteStartElement(StringPool.Lookup(-188019189), null);
        writer.WriteElementString(StringPool.Lookup(-188018970), StringPool.Lookup(-188018946));
        writer.WriteEndElement();
        writer.WriteEndElement();
        StartTypedField(writer, StringPool.Lookup(-188022463));
        writer.WriteEndElement();
        WriteReferenceField(writer, StringPool.Lookup(-188022436));
        StartTypedField(writer, StringPool.Lookup(-188022475));
        writer.WriteEndElement();
        // These three closes end the nested block, its parent and the fixed trailing element,
        // leaving only the root open.
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();
        // Raw elements are written unescaped as the last children of the root.
        if (links.RawElements != null)
        {
            foreach (string element in links.RawElements)
            {
                writer.WriteRaw(element);
            }
        }
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Close();
    }

    /// <summary>
    /// Type list: four fixed items, then the link namespaces in Hashtable key order, then six fixed
    /// items.
    /// </summary>
    private void WriteTypeListPart(string name, Hashtable groups, MemoryStream stream)
    {
        MarkupWriter writer = OpenWriter(StringPool.Lookup(-188008892) + name, stream);
        writer.WriteStartDocument(true);
        writer.WriteStartElement(StringPool.Lookup(-188008758));
        writer.WriteAttributeString(StringPool.Lookup(-188008797), null, StringPool.Lookup(-188022527));
        writer.WriteAttributeString(StringPool.Lookup(-187696177), StringPool.Lookup(-188020378), null, namespaceUri);
        writer.WriteStartElement(StringPool.Lookup(-188020375), null);
        int[] leadingItems = { -188019812, -188020189, -187837669, -188008928 };
        foreach (int key in leadingItems)
        {
            WriteListItem(writer, StringPool.Lookup(key));
        }
        foreach (string groupName in groups.Keys)
        {
            WriteListItem(writer, groupName);
        }
        int[] trailingItems = { -188020443, -188020243, -187851188, -187705699, -187851026, -188019570 };
        foreach (int key in trailingItems)
        {
            WriteListItem(writer, StringPool.Lookup(key));
        }
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Close();
    }

    /// <summary>
    /// Writes a relationship part holding one FileEntry whose path is the target part; its part
    /// name wraps partName in a fixed pool prefix and suffix, so each item part gets its own
    /// relationship part.
    /// </summary>
    private void WriteRelationships(string partName, string targetPath)
    {
        ArrayList entries = new ArrayList();
        FileEntry entry = new FileEntry();
        entry.Name = StringPool.Lookup(-187908106);
        entry.Directory = directory;
        entry.FullPath = targetPath;
        entries.Add(entry);
        MarkupWriter writer = StreamFactory.CreatePartWriter(StringPool.Lookup(-188022284) + partName + StringPool.Lookup(-187695607), package, true);
        ElementHelper.WriteRelationships(writer, entries);
        writer.Close();
    }

    /// <summary>
    /// Writes a single self-closed list item with the value as its one attribute.
    /// </summary>
    private static void WriteListItem(MarkupWriter writer, string value)
    {
        writer.WriteStartElement(StringPool.Lookup(-188020411), null);
        writer.WriteAttributeString(StringPool.Lookup(-188020394), value);
        writer.WriteEndElement();
    }

    /// <summary>
    /// Writes a self-closed field element that refers to the given value, with two fixed
    /// attributes.
    /// </summary>
    private static void WriteReferenceField(MarkupWriter writer, string reference)
    {
        writer.WriteStartElement(StringPool.Lookup(-188019424), null);
        writer.WriteAttributeString(StringPool.Lookup(-187942039), reference);
        writer.WriteAttributeString(StringPool.Lookup(-187942061), StringPool.Lookup(-187721598));
        writer.WriteAttributeString(StringPool.Lookup(-187942029), StringPool.Lookup(-187720485));
        writer.WriteEndElement();
    }

    /// <summary>
    /// Opens a named field element with three fixed attributes and does not close it; every caller
    /// must end it with WriteEndElement after adding any attributes or children.
    /// </summary>
    private static void StartTypedField(MarkupWriter writer, string name)
    {
        writer.WriteStartElement(StringPool.Lookup(-188019424), null);
        writer.WriteAttributeString(StringPool.Lookup(-187747854), name);
        writer.WriteAttributeString(StringPool.Lookup(-187942061), StringPool.Lookup(-187721598));
        writer.WriteAttributeString(StringPool.Lookup(-187942029), StringPool.Lookup(-187720485));
        writer.WriteAttributeString(StringPool.Lookup(-187747941), StringPool.Lookup(-187942776));
    }
}
