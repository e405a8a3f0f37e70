/*
 * Turns a compound-document stream into a node tree plus a name-to-bytes store, and pulls summary
 * properties from it. Load scans the root once for one required storage and returns null without
 * it. Otherwise NodeVisitor handles root entries, ChildNodeVisitor recurses through storages, and
 * every stream passes through StoreStream, with property-set streams also parsed into
 * propertyNodes. State lives in static fields, so the calls must run in order: Load, then
 * ReadEntries to build the summary records, then BuildProperties to copy them into a
 * DocumentProperties4.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

internal static class DgnTreeBuilder
{    
    /// <summary>
    /// Set by ReadEntries from the last Summary node; BuildProperties reads it without a null
    /// check.
    /// </summary>
    private static ResourceNode.RecordHeader summary;
    private static ResourceNode.EntryRecord documentSummary;
    private static string documentValue;
    /// <summary>
    /// Cleared before each second pass so one Load's property sets do not mix with an earlier
    /// document's; ReadEntries reads it.
    /// </summary>
    private static List<ResourceNode> propertyNodes = new List<ResourceNode>();
    private static ZenviNor.FileFormats.Dgn.V8.Model.Tree.Tree tree;

    /// <summary>
    /// Returns null both when the required root storage is missing and when any exception escapes,
    /// so callers cannot tell the two apart. The store comes back only after both passes finish.
    /// </summary>
    public static ResourceStore Load(System.IO.Stream stream)
    {
        var state = new LoadState
        {
            Result = new ResourceStore(),
            ConsumedLength = 0,
            FirstWord = 0,
            SecondWord = 0,
            TypeLabels = new string[4] { "CompObj", "\x0005DocumentSummaryInformation", "\x0005SummaryInformation", "Workbook" }
        };
        state.Found = false;

        try
        {
            using (var document = new CompoundDocument(stream))
            {
                var visitor = new NodeVisitor { State = state, Root = document.GetRootStorage() };

                visitor.Root.ForEachChild(visitor.State.OnRootEntry, false);

                if (visitor.State.Found != true)
                {
                    return null;
                }

                // Shared results are reset only after the check passes, so a rejected document
                // leaves the previous Load's tree and summaries untouched.
                tree = new ZenviNor.FileFormats.Dgn.V8.Model.Tree.Tree { PathSeparator = "/" };
                propertyNodes.Clear();
                summary = null;
                documentSummary = null;

                // Storages recurse through AddChildren, which catches its own errors. An exception
                // from a root-level stream reaches the catch below and drops the whole result.
                visitor.Root.ForEachChild(visitor.OnEntry, false);
            }

            return state.Result;
        }
        catch (Exception)
        {
        }

        return null;
    }


    /// <summary>
    /// Errors are printed and swallowed per container, so a failure stops only the remaining
    /// children of that storage and the caller's enumeration goes on. The ref counters start at
    /// zero for each container.
    /// </summary>
    private static void AddChildren(CompoundFileNode container, string path, string name, int depth, ZenviNor.FileFormats.Dgn.V8.Model.Tree.TreeNode parentNode, ResourceStore store)
    {
        var visitor = new ChildNodeVisitor
        {
            ParentNode = parentNode,
            Path = path,
            Name = name,
            Container = container,
            Depth = depth,
            Store = store,
            ConsumedLength = 0,
            FirstWord = 0,
            SecondWord = 0,
            Labels = new string[4] { "CompObj", "\x0005DocumentSummaryInformation", "\x0005SummaryInformation", "Workbook" }
        };

        try
        {
            visitor.Container.ForEachChild(visitor.OnChildEntry, false);

        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// Finds the first 0x78 0x5E pair and tries to inflate everything after it, storing the output
    /// under name and returning 0. When there is no pair, or that one attempt throws, the whole
    /// buffer is stored unchanged under name and 32768 is returned. The ref outputs are zeroed
    /// first and are set only when the compressed data starts after byte 0.
    /// </summary>
    private static int StoreStream(string name, byte[] data, uint length, ref int offset, ref int firstWord, ref int secondWord, ResourceStore store)
    {
        offset = 0;
        firstWord = 0;
        secondWord = 0;

        // Stopping at length - 2 keeps data[index + 1] in range, so buffers of 0 or 1 bytes skip
        // the scan and are stored raw.
        for (var index = 0; index + 1L < length; index++)
        {
            if (data[index] == 0x78 && data[index + 1] == 0x5E)
            {
                try
                {
                    var compressed = new byte[length - index];
                    Array.Copy(data, index, compressed, 0, length - index);

                    // Skip the two-byte zlib header
                    using (var source = new MemoryStream(compressed, 2, compressed.Length - 2))
                    {
                        // DeflateStream reads raw deflate data with no zlib header, which is why
                        // the source above starts two bytes into the copy.
                        using (var inflater = new DeflateStream(source, CompressionMode.Decompress))
                        {
                            using (var output = new MemoryStream())
                            {
                                inflater.CopyTo(output);
                                var inflated = output.ToArray();
                                store.Add(name, inflated);
                            }
                        }
                    }

                    // keep the bytes in front of the compressed data as an entry of their own
                    if (index != 0)
                    {
                        // parse off hdr
                        offset = index;
                        // For example, a marker at index 12 gives offset 12, firstWord from bytes
                        // 0–3 and secondWord from bytes 4–7. It also stores a 12-byte entry under
                        // name with a 0x05 character in front.
                        firstWord = BitConverter.ToInt32(data, 0);
                        secondWord = BitConverter.ToInt32(data, 4);

                        // copy stream bytes
                        var head = new byte[index];
                        Array.Copy(data, 0, head, 0, index);
                        store.Add("\x0005" + name, head);
                    }

                    return 0;
                }
                catch (Exception)
                {
                    break;
                }
            }
        }

        // Read the stream normally
        var raw = new byte[(int)length];
        Array.Copy(data, 0, raw, 0, (int)length);
        store.Add(name, raw);
        return 32768;
    }

    private static void AddPropertySet(string name, byte[] data, uint length)
    {
        var reader = new BinaryReader(new MemoryStream(data));
        var record = new SectionedRecord();
        record.Read(reader);
        propertyNodes.Add(new ResourceNode(record));
    }

    /// <summary>
    /// Each setter takes whichever header accessor ReadEntries filled for it. For example, szTitle
    /// goes in through SetAuthor and comes back through GetAuthor into SetTitle, so the two methods
    /// are paired by accessor and reordering either side changes which source property lands where.
    /// summary is dereferenced unguarded, so ReadEntries must have found a Summary node first.
    /// </summary>
    public static DocumentProperties4 BuildProperties()
    {
        var properties = new DocumentProperties4();
        properties.SetValue(documentValue);
        properties.SetTitle(summary.GetAuthor());
        properties.SetAuthor(summary.GetVersion());
        properties.SetSubject(summary.GetComment());
        properties.SetKeywords(summary.GetDescription());
        properties.SetCompany(summary.GetCopyright());
        properties.SetManager(summary.GetLicense());
        properties.SetCategory(summary.GetKeywords());
        properties.SetRemarks(summary.GetCategory());
        properties.SetRevision(summary.GetHash());
        properties.SetVersionText(summary.GetLanguage());
        properties.SetCreatedText(summary.GetEncoding());
        properties.SetModifiedText(summary.GetFormat());
        properties.SetPrintedText(summary.GetLocation());
        properties.SetEditingTime(summary.GetRemarks());

        if (summary.GetDigest() != null)
        {
            // The thumbnail is the bVerbose bytes after their first eight, so 20 bytes give a
            // 12-byte thumbnail and eight or fewer give none.
            if (summary.GetDigest().Length > 8)
            {
                properties.SetThumbnail(summary.GetDigest().Skip(8).ToArray());
            }
        }

        if (documentSummary != null)
        {
            properties.SetDocumentGuid(documentSummary.GetLabel());
            properties.SetSourcePath(documentSummary.GetAlias());
            properties.SetFileName(documentSummary.GetCode());
            if (documentSummary.GetPayload() != null)
            {
                properties.SetCustomProperties(ToPropertyDictionary(documentSummary.GetPayload()));
            }

            if (documentSummary.GetDigest() != null)
            {
                properties.SetBuiltInProperties(ToPropertyDictionary(documentSummary.GetDigest()));
            }
        }

        return properties;
    }

    /// <summary>
    /// Keys are the names of the public properties that GetProperties returns for source's runtime
    /// type. Values are their ToString text, with null becoming an empty string. Callers check
    /// source for null first.
    /// </summary>
    private static Dictionary<string, string> ToPropertyDictionary(object source)
    {
        return source.GetType().GetProperties().ToDictionary(property => property.Name, property =>
        {
            var value = property.GetValue(source);
            return (value != null ? value.ToString() : null) ?? string.Empty;
        });
    }

    /// <summary>
    /// Turns queued property sets into the two summary records by kind, and a later node of the
    /// same kind replaces an earlier one. The first exception is printed and ends the loop, keeping
    /// any records already assigned. Load must run first to fill propertyNodes.
    /// </summary>
    public static void ReadEntries()
    {
        try
        {
            foreach (var node in propertyNodes)
            {
                var kind = node.GetKind();

                if (kind == ItemKind2.Summary)
                {
                    var verbose = GetBytes(node, "bVerbose");
                    byte[] digest;
                    if (verbose != null)
                    {
                        digest = (byte[])verbose.Clone();
                    }
                    else
                    {
                        digest = null;
                    }

                    var header = new ResourceNode.RecordHeader();
                    header.SetAuthor(GetText(node, "szTitle"));
                    header.SetVersion(GetText(node, "szSubject"));
                    header.SetComment(GetText(node, "szAuthor"));
                    header.SetDescription(GetText(node, "szRevNumber"));
                    header.SetCopyright(GetText(node, "szAppName"));
                    header.SetLicense(GetText(node, "szKeywords"));
                    header.SetKeywords(GetText(node, "szComments"));
                    header.SetCategory(GetText(node, "szTemplate"));
                    header.SetHash(GetText(node, "TotalEdit"));
                    header.SetLanguage(GetText(node, "szLastSave"));
                    header.SetEncoding(GetText(node, "szLastPrinted"));
                    header.SetFormat(GetText(node, "szCreatedOn"));
                    header.SetLocation(GetText(node, "szLastSavedOn"));
                    header.SetRemarks(GetText(node, "NumPages"));
                    header.SetDigest(digest);
                    summary = header;
                }
                else if (kind == ItemKind2.DocumentSummary)
                {
                    var record = new ResourceNode.EntryRecord();
                    record.SetLabel(GetText(node, "szCompany"));
                    record.SetAlias(GetText(node, "szManagr"));
                    record.SetCode(GetText(node, "szCategory"));
                    record.SetPayload(GetSecondaryBytes(node, "rgSlides"));
                    record.SetDigest(GetSecondaryBytes(node, "rglpstrCust"));
                    documentSummary = record;
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// Searches the secondary item list only when the node has one. The first item whose text
    /// equals name wins, and a tag that is not a byte array yields null, as a missing item does.
    /// </summary>
    private static byte[] GetSecondaryBytes(ResourceNode node, string name)
    {
        if (node.GetHasSecondary())
        {
            var item = node.GetSecondary().GetItems().FirstOrDefault(entry => entry.ToText() == name);

            if (item != null)
            {
                return item.GetTag() as byte[];
            }
        }

        return null;
    }

    private static byte[] GetBytes(ResourceNode node, string name)
    {
        var item = node.GetItems().FirstOrDefault(entry => entry.ToText() == name);

        if (item != null)
        {
            return item.GetTag() as byte[];
        }

        return null;
    }

    /// <summary>
    /// A FILETIME item becomes an ISO-style timestamp for the creation and last-save names, "None"
    /// for the sentinel time, or an hours:minutes:seconds span otherwise; other items use their
    /// tag's ToString. A missing item gives "None" for three names and an empty string for the
    /// rest.
    /// </summary>
    private static string GetText(ResourceNode node, string name)
    {
        var item = node.GetItems().FirstOrDefault(entry => entry.ToText() == name);

        if (item != null)
        {
            if (item.GetValue() == ItemKey.VT_FILETIME)
            {
                var time = (DateTime)item.GetTag();
                var fileTime = time.ToFileTime(); // FILETIME: 100-nanosecond intervals since January 1, 1601 (UTC).

                if (name == "szCreatedOn" || name == "szLastSavedOn")
                {
                    // Z is appended as literal text; the time is printed as stored, not converted
                    // to UTC.
                    return time.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture);
                }

                if (time == new DateTime(1601, 1, 1, 1, 0, 0))
                {
                    return "None";
                }

                // Divides the tick count by 10000000 into seconds and splits them into hours,
                // minutes and seconds, e.g. 73840000000 ticks give 02:03:04.
                var total = fileTime / 10000000L;
                var hours = total / 3600;
                var minutes = (total - 3600 * hours) / 60;
                var seconds = total - hours * 3600 - minutes * 60;
                return string.Format(string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds));
            }

            return item.GetTag().ToString();
        }

        if (name == "NumPages" || name == "szLastSave" || name == "szLastPrinted")
        {
            return "None";
        }

        return string.Empty;
    }

    /// <summary>
    /// Replaces each occurrence of the character whose code ResourceStrings2 supplies as
    /// hexadecimal text with '$', and each '^' with '_'. The result serves as both the tree node
    /// name and the store key.
    /// </summary>
    private static string ToNodeName(string name)
    {
        return name.Replace(Convert.ToChar(Convert.ToUInt32(ResourceStrings2.GetString(-923273297), 16)), '$').Replace('^', '_');
    }

    /// <summary>
    /// The node's text keeps the raw entry name, while Name gets the converted one. Callers pass
    /// index 1 for storages and 2 for streams, and they pass a label from their array as path
    /// rather than a storage path. The ItemInfo starts writable, and the visitors mark stream nodes
    /// read-only after a successful inflate.
    /// </summary>
    private static ZenviNor.FileFormats.Dgn.V8.Model.Tree.TreeNode CreateNode(DirectoryEntryBase entry, int index, string path)
    {
        var node = new ZenviNor.FileFormats.Dgn.V8.Model.Tree.TreeNode(entry.GetName()) { Name = ToNodeName(entry.GetName()) };

        var info = new ItemInfo();
        info.SetLabel(entry.GetName());
        info.SetIndex(index);
        info.SetPath(path);
        info.SetSize(entry.GetSize());
        info.SetIsReadOnly(false);
        info.SetAddress(ItemAddress.None);
        node.Tag = info;

        return node;
    }

    private sealed class NodeVisitor
    {
        public CompoundFileNode Root;
        public LoadState State;

        internal void OnEntry(DirectoryEntryBase entry)
        {
            if (entry.IsStorage())
            {
                var storageNode = CreateNode(entry, 1, State.TypeLabels[0]);
                tree.Nodes.Add(storageNode);
                AddChildren(Root.OpenStorage(entry.GetName()), string.Empty, entry.GetName(), 1, storageNode, State.Result);
                return;
            }

            if (entry.IsStream())
            {
                var streamNode = CreateNode(entry, 2, State.TypeLabels[1]);
                var data = Root.OpenStream(entry.GetName()).ReadAll();
                var name = ToNodeName(entry.GetName());

                // These ref fields are shared by all root-level streams, so after the walk they
                // hold whatever the last stream set.
                if (StoreStream(name, data, (uint)data.Length, ref State.ConsumedLength, ref State.FirstWord, ref State.SecondWord, State.Result) == 0)
                {
                    ((ItemInfo)streamNode.Tag).SetIsReadOnly(true);
                }
                else
                {
                    ((ItemInfo)streamNode.Tag).SetIsReadOnly(false);
                }

                // The prefix test decides which streams are parsed as property sets. Parsing uses
                // the raw bytes, not any inflated copy, and a parse error here reaches Load's
                // catch.
                if (name.StartsWith(ResourceStrings2.GetString(-923331288)))
                {
                    AddPropertySet(name, data, (uint)data.Length);
                }

                tree.Nodes.Add(streamNode);
            }
        }
    }

    private sealed class ChildNodeVisitor
    {
        public string[] Labels;
        public ZenviNor.FileFormats.Dgn.V8.Model.Tree.TreeNode ParentNode;
        public string Path;
        public string Name;
        public CompoundFileNode Container;
        public int Depth;
        public ResourceStore Store;
        public int ConsumedLength;
        public int FirstWord;
        public int SecondWord;

        internal void OnChildEntry(DirectoryEntryBase entry)
        {
            if (entry.IsStorage())
            {
                var storageNode = CreateNode(entry, 1, Labels[0]);
                ParentNode.Nodes.Add(storageNode);

                string storagePath;
                if (Path == string.Empty)
                {
                    storagePath = Path;
                }
                else
                {
                    storagePath = Path + "/";
                }

                storagePath += Name;
                AddChildren(Container.OpenStorage(entry.GetName()), storagePath, entry.GetName(), Depth + 1, storageNode, Store);
                return;
            }

            if (entry.IsStream())
            {
                string streamPath;
                if (Path == string.Empty)
                {
                    streamPath = Path;
                }
                else
                {
                    streamPath = Path + "/";
                }

                // E.g. stream S in storage B in top-level storage A: Path is "A" and Name is "B",
                // so streamPath becomes "A/B/S" before conversion, while a stream directly in A
                // gets "A/S".
                streamPath += Name;
                streamPath += "/";
                streamPath += entry.GetName();

                var streamNode = CreateNode(entry, 2, Labels[1]);
                var data = Container.OpenStream(entry.GetName()).ReadAll();
                streamPath = ToNodeName(streamPath);

                if (StoreStream(streamPath, data, (uint)data.Length, ref ConsumedLength, ref FirstWord, ref SecondWord, Store) == 0)
                {
                    ((ItemInfo)streamNode.Tag).SetIsReadOnly(true);
                }
                else
                {
                    ((ItemInfo)streamNode.Tag).SetIsReadOnly(false);
                }

                // Unlike the root-level check, this tests the joined path, so a nested stream
                // matches only when its path, starting with the outermost storage name, begins
                // with the prefix.
                if (streamPath.StartsWith(ResourceStrings2.GetString(-923331288)))
                {
                    AddPropertySet(streamPath, data, (uint)data.Length);
                }

                ParentNode.Nodes.Add(streamNode);
            }
        }
    }

    private sealed class LoadState
    {
        public bool Found;
        public string[] TypeLabels;
        public ResourceStore Result;
        public int ConsumedLength;
        public int FirstWord;
        public int SecondWord;

        internal void OnRootEntry(DirectoryEntryBase entry)
        {
            // Only a storage with exactly that name sets Found; a stream of the same name does
            // not, and Found is never reset.
            if (entry.IsStorage() && entry.GetName() == ResourceStrings2.GetString(-923273252))
            {
                Found = true;
            }
        }
    }
}
