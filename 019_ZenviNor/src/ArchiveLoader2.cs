/*
 * Loads named binary blobs from a ResourceStore into layer and layout structures, and turns
 * extended-entity chunks into a readable text dump. ExportDump walks the records of one chunk and
 * reads each item through ReadEntry, which inflates zlib-framed payloads via DecompressText or
 * otherwise decodes them as UTF-16. It collects the items per object id in a static dictionary
 * shared by every call, and stores the text under a derived name. LoadSections and LoadPackage
 * find blobs by wildcard name, size arrays from a count or the highest number found, and put each
 * blob in the slot its name's number selects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class ArchiveLoader2
{
    /// <summary>
    /// Nothing in this class clears this dictionary, so items from every ExportDump call pile up
    /// under their object id. An id seen in two records, or in two chunks, gets both sets of items
    /// appended to one list.
    /// </summary>
    static Dictionary<ulong, List<EntryRecord>> entries = new Dictionary<ulong, List<EntryRecord>>();

    /// <summary>
    /// Returns the live dictionary itself, so callers see, and can change, the same lists that
    /// ExportDump fills.
    /// </summary>
    public static Dictionary<ulong, List<EntryRecord>> GetEntries()
    {
        return entries;
    }

    /// <summary>
    /// Parses chunk.Data as a run of object records, writes a tab-indented text report into memory
    /// and adds it to store. index is zero-based but shown one-based in the output name: index 0,
    /// total 3 and suffix "a" on "plan.dwg" give "plan_current_1_out_of_3_a_EP.pid". A chunk with
    /// null Data adds nothing.
    /// </summary>
    public static void ExportDump(string fileName, string suffix, int index, int total, ChunkInfo2 chunk, ResourceStore store)
    {
        if (chunk.Data == null)
        {
            return;
        }

        using (System.IO.MemoryStream output = new System.IO.MemoryStream())
        {
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(output))
            {
                using (System.IO.MemoryStream input = new System.IO.MemoryStream(chunk.Data))
                {
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(input))
                    {
                        long position = input.Position;
                        // Each pass reads one whole record, and position is refreshed only after
                        // its trailing int. The loop therefore ends when a record finishes exactly
                        // at the end of the data. A header or count cut short makes the reader
                        // throw EndOfStreamException.
                        while (position < input.Length)
                        {
                            // Record header: a signature, one int that is read and dropped, a
                            // marker and a reserved int, then the 64-bit object id. The checks
                            // below expect 0xA11B, 0xAA and 0 for these.
                            int signature = reader.ReadInt32();
                            reader.ReadInt32();
                            int marker = reader.ReadInt32(); // : known 170
                            int reserved = reader.ReadInt32(); // : known 0

                            ulong objectId = reader.ReadUInt64();

                            // These checks only pause an attached debugger on an unexpected header
                            // value. Without one, or after continuing, parsing goes on with
                            // whatever was read.
                            if (System.Diagnostics.Debugger.IsAttached && 0x0000a11b != signature) { System.Diagnostics.Debugger.Break(); }
                            if (System.Diagnostics.Debugger.IsAttached && 0x000000aa != marker) { System.Diagnostics.Debugger.Break(); }
                            if (System.Diagnostics.Debugger.IsAttached && 0x00000000 != reserved) { System.Diagnostics.Debugger.Break(); }

                            // The list is created the first time an id appears, so the Add inside
                            // the item loop always finds its key.
                            if (!GetEntries().ContainsKey(objectId))
                            {
                                GetEntries().Add(objectId, new List<EntryRecord>());
                            }

                            writer.Write(string.Format("\t<ObjectID:{0:d} AnsiName:{1:d} >\n", objectId, objectId));

                            // The count is a signed int, so zero or a negative value skips the
                            // item loop and only the trailing int is read.
                            int itemCount = reader.ReadInt32(); // : EED items count
                            {
                                writer.WriteLine(string.Format(";\tEED item Count:{0:d}", itemCount));
                                writer.Flush();
                            }

                            for (int itemIndex = 0; itemIndex < itemCount; itemIndex++)
                            {
                                EntryRecord entry = ReadEntry(writer, reader);

                                // For codes 0x570B0003 to 0x570B0005 the summary shows the size
                                // and the decoded text. Other codes print the size field in hex
                                // under Value.
                                if (entry.X == 0x570B0003 || entry.X == 0x570B0004 || entry.X == 0x570B0005)
                                {
                                    writer.WriteLine(string.Format(";\t\tIndex:{0:d} DXFCode:{1:d} Size:{2:d} Value:{3:s}", itemIndex, entry.X, entry.Flags, entry.Name));
                                }
                                else
                                {
                                    writer.WriteLine(string.Format(";\t\tIndex:{0:d} DXFCode:{1:d} Value:{2:X}", itemIndex, entry.X, entry.Flags));
                                }

                                GetEntries()[objectId].Add(entry);
                                writer.WriteLine();
                                // Each item's raw bytes are dumped whatever its code, so payloads
                                // that did not decode still appear in full.
                                writer.WriteLine(Utilities.HexDump(entry.Data, 0, 16));
                                writer.WriteLine();

                                // 0x56DF0005 is included here, so its decoded text gets its own
                                // line even though its summary line above used the hex form.
                                if (entry.X == 0x570B0003 || entry.X == 0x570B0004 || entry.X == 0x570B0005 || entry.X == 0x56DF0005)
                                {
                                    writer.WriteLine(entry.Name);
                                }

                                writer.Flush();
                            }

                            // Each record ends with one more int that is read and dropped. Leaving
                            // it unread would shift the next record's header by four bytes.
                            reader.ReadInt32(); // : final index
                            position = input.Position;
                        }
                    }
                }
            }

            // This runs after the writer's using block has flushed and closed output.
            // MemoryStream.ToArray still returns the bytes after disposal.
            store.Add(System.IO.Path.GetFileNameWithoutExtension(fileName) + string.Format(@"_current_{0:d}_out_of_{1:d}_{2:s}_EP.pid", index + 1, total, suffix), output.ToArray());
        }

        return;
    }

    /// <summary>
    /// Reads one item: code, a second int, size, a fourth int, then the payload. The payload read
    /// is capped at what is left in the stream, so a size past the end yields a shorter array
    /// instead of an exception.
    /// </summary>
    static EntryRecord ReadEntry(System.IO.StreamWriter writer, System.IO.BinaryReader reader)
    {
        uint size;
        int code = reader.ReadInt32(); // : DXFCode
        int second = reader.ReadInt32();
        size = reader.ReadUInt32(); // : Size uint
        // The top bit of size is treated as a flag: 0x80000010 becomes 0x10, so 16 bytes are read,
        // and Flags stores the cleared value.
        if (0 != (size & 0x80000000))
        {
            size &= 0x7fffffff; // : get rid of negative sign
        }

        int fourth = reader.ReadInt32();
        long remaining = Math.Max(0L, reader.BaseStream.Length - reader.BaseStream.Position);
        byte[] data = reader.ReadBytes((int)Math.Min((long)size, remaining));

        // Payloads whose bytes 8 and 9 are 0x78 0x9C, a common zlib header, are inflated as UTF-8
        // text. Anything else, including payloads shorter than 10 bytes, is read as UTF-16LE with
        // NUL characters removed.
        if (data.Length >= 10 && data[8] == 0x78 && data[9] == 0x9c)
        {
            EntryRecord compressed = default(EntryRecord);
            compressed.X = code;
            compressed.Y = second;
            compressed.Flags = size;
            compressed.Data = data;
            compressed.Length = fourth;
            compressed.Name = DecompressText(data);
            return compressed;
        }

        {
            EntryRecord entry = default(EntryRecord);
            entry.X = code;
            entry.Y = second;
            entry.Flags = size;
            entry.Data = data;
            entry.Length = fourth;
            entry.Name = System.Text.Encoding.Unicode.GetString(data, 0, data.Length).Replace("\0", string.Empty);
            return entry;
        }
    }

    /// <summary>
    /// Finds the first 0x78 0x9C pair anywhere in data, copies from there on and inflates it. Only
    /// that first pair is tried: if inflation throws, the corrupt-data text is returned without
    /// scanning further. If no pair is found, the empty-data text is returned.
    /// </summary>
    static string DecompressText(byte[] data)
    {
        byte[] packed = null;
        int offset;
        for (offset = 0; offset < data.Length - 1; offset++)
        {
            if (data[offset] == 0x78 && data[offset + 1] == 0x9C)
            {
                try
                {
                    packed = new byte[data.Length - offset];

                    System.Array.Copy(data, offset, packed, 0, packed.Length);

                    // DeflateStream expects raw deflate without zlib framing, so the source starts
                    // two bytes into packed to skip the header.
                    using (System.IO.MemoryStream source = new System.IO.MemoryStream(packed, 2, (packed.Length - 2)))
                    {
                        using (System.IO.Compression.DeflateStream inflater = new System.IO.Compression.DeflateStream(source, System.IO.Compression.CompressionMode.Decompress))
                        {
                            using (System.IO.MemoryStream target = new System.IO.MemoryStream())
                            {
                                inflater.CopyTo(target);

                                byte[] bytes = target.ToArray();

                                return System.Text.Encoding.UTF8.GetString(bytes);
                            }
                        }
                    }
                }
                catch
                {
                    return "<Corrupt or Empty EP Data>";
                }
            }
        }

        return "<Empty Data>";
    }

    /// <summary>
    /// Finds every dwg_out_*.ldr blob and sizes Images and Children to one past the highest hex
    /// index in the names. Each section is then loaded into the slot its own index names. With no
    /// matches, maxIndex stays -1 and both arrays are resized to length zero.
    /// </summary>
    public static void LoadSections(ref LayerState state, ResourceStore store)
    {
        string[] names = store.FindMatching("dwg_out_*.ldr");

        int maxIndex = -1;

        foreach (string name in names)
        {
            // The six characters after the eight-character dwg_out_ prefix hold the hex index.
            // dwg_out_00000a.ldr gives 10, so if that is the highest, SectionCount becomes 11.
            string hex = name.Substring(8, 6);

            int index = ParseHex(hex);

            if (index > maxIndex)
            {
                maxIndex = index;
            }
        }

        state.SectionCount = maxIndex + 1;

        System.Array.Resize(ref state.Images, state.SectionCount);
        System.Array.Resize(ref state.Children, state.SectionCount);

        foreach (string name in names)
        {
            string hex = name.Substring(8, 6);

            int index = ParseHex(hex);

            LoadSection(state, name, index, store);
        }
    }

    /// <summary>
    /// Accepts hex digits in either case; any other character still multiplies the total by 16 but
    /// adds nothing. "001F" gives 1*16+15 = 31, "1x" gives 16 and an empty string gives 0.
    /// </summary>
    static int ParseHex(string text)
    {
        int value = 0;

        for (int position = 0; position < text.Length; position++)
        {
            value *= 16;

            if (text[position] >= '0')
            {
                if (text[position] <= '9')
                {
                    value += text[position] - '0';
                }
            }

            if (text[position] >= 'a' && text[position] <= 'f')
            {
                value += (text[position] - 'a') + 10;
            }

            if (text[position] >= 'A' && text[position] <= 'F')
            {
                value += (text[position] - 'A') + 10;
            }
        }

        return value;
    }

    /// <summary>
    /// Fills Children[index] in place, starting with the back-reference to state and the raw
    /// section bytes as its root. ReadTitle parses Root.Data, so those bytes must be set before it
    /// runs. The four blob groups for this section are loaded after the title.
    /// </summary>
    static void LoadSection(LayerState state, string name, int index, ResourceStore store)
    {
        state.Children[index].Header = state;

        state.Children[index].Root.Data = store.GetBytes(name);

        state.Children[index].Root.Length = state.Children[index].Root.Data.Length;

        state.Children[index].Title = ReadTitle(index, state.Children[index].Root);

        LoadRoots(ref state.Children[index], index, store); // : acquire Saved Points

        LoadLeaves(ref state.Children[index], index, store); // : acquire Saved Sizes

        LoadChildren(ref state.Children[index], index, store); // : acquire Saved Bool Select States

        LoadBranches(ref state.Children[index], index, store); // : acquire Saved Bitmaps

        state.Children[index].IsCompressed = true;

        state.Children[index].Version = index;

        return;
    }

    /// <summary>
    /// Sizes Branches to the highest number parsed from the names, then stores each blob at number
    /// - 1. The numbers are therefore 1-based, missing numbers leave default elements, and a number
    /// of 0 would index -1.
    /// </summary>
    static void LoadBranches(ref TreeLayout layout, int index, ResourceStore store)
    {
        string pattern = string.Format("dwg_bfr_options_{0:d}_*.bmp", index);

        string[] names = store.FindMatching(pattern);

        int maxNumber = 0;

        foreach (string name in names)
        {
            int number = Convert.ToInt32(name.Substring(23));

            if (number > maxNumber)
            {
                maxNumber = number;
            }
        }

        layout.BranchCount = maxNumber;

        System.Array.Resize(ref layout.Branches, layout.BranchCount);

        foreach (string name in names)
        {
            string numberText = name.Substring(23);

            int number = Convert.ToInt32(numberText);

            LoadBranch(ref layout, name, number, store);
        }

        return;
    }

    static void LoadBranch(ref TreeLayout layout, string name, int number, ResourceStore store)
    {
        layout.Branches[number - 1].Data = store.GetBytes(name);

        layout.Branches[number - 1].Length = layout.Branches[number - 1].Data.Length;
    }

    /// <summary>
    /// Uses the same scheme as LoadBranches, for the selection blobs: the highest number sets
    /// ChildCount and each blob lands at number - 1.
    /// </summary>
    static void LoadChildren(ref TreeLayout layout, int index, ResourceStore store)
    {
        string pattern = string.Format("dwg_bfr_selects_{0:d}_*.blk", index);

        string[] names = store.FindMatching(pattern);

        int maxNumber = 0;

        foreach (string name in names)
        {
            int number = Convert.ToInt32(name.Substring(23));

            if (number > maxNumber)
            {
                maxNumber = number;
            }
        }

        layout.ChildCount = maxNumber;

        System.Array.Resize(ref layout.Children, layout.ChildCount);

        foreach (string name in names)
        {
            string numberText = name.Substring(23);

            int number = Convert.ToInt32(numberText);

            LoadChild(ref layout, name, number, store);
        }

        return;
    }

    static void LoadChild(ref TreeLayout layout, string name, int number, ResourceStore store)
    {
        layout.Children[number - 1].Data = store.GetBytes(name);

        layout.Children[number - 1].Length = layout.Children[number - 1].Data.Length;
    }

    /// <summary>
    /// Here the array size is the count of matching names, added to the current LeafCount, rather
    /// than the highest number. The parsed numbers must run from 1 up to that size to fit.
    /// </summary>
    static void LoadLeaves(ref TreeLayout layout, int index, ResourceStore store)
    {
        string pattern = string.Format("dwg_bfr_sizes_{0:d}_*.blk", index);

        string[] names = store.FindMatching(pattern);

        foreach (string name in names)
        {
            layout.LeafCount++;
        }

        System.Array.Resize(ref layout.Leaves, layout.LeafCount);

        foreach (string name in names)
        {
            // The offset 21 skips "dwg_bfr_sizes_N_" only when N is one digit.
            string numberText = name.Substring(21);
            int number = Convert.ToInt32(numberText);
            LoadLeaf(ref layout, name, number, store);
        }

        return;
    }

    static void LoadLeaf(ref TreeLayout layout, string name, int number, ResourceStore store)
    {
        layout.Leaves[number - 1].Data = store.GetBytes(name);

        layout.Leaves[number - 1].Length = layout.Leaves[number - 1].Data.Length;
    }

    /// <summary>
    /// Uses the same counting scheme as LoadLeaves, taking the number from offset 22 of each name.
    /// </summary>
    static void LoadRoots(ref TreeLayout layout, int index, ResourceStore store)
    {
        string pattern = string.Format("dwg_bfr_points_{0:d}_*.blk", index);

        string[] names = store.FindMatching(pattern);

        foreach (string name in names)
        {
            layout.RootCount++;
        }

        System.Array.Resize(ref layout.Roots, layout.RootCount);

        foreach (string name in names)
        {
            string numberText = name.Substring(22);
            int number = Convert.ToInt32(numberText);
            LoadRoot(ref layout, name, number, store);
        }

        return;
    }

    static void LoadRoot(ref TreeLayout layout, string name, int number, ResourceStore store)
    {
        layout.Roots[number - 1].Data = store.GetBytes(name);

        layout.Roots[number - 1].Length = layout.Roots[number - 1].Data.Length;
    }

    /// <summary>
    /// Parses a RecordBody starting at byte 4100 of the section data and returns the value stored
    /// under NameKey2.Title among its children.
    /// </summary>
    static string ReadTitle(int index, ChunkInfo2 chunk)
    {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(chunk.Data))
        {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream))
            {
                stream.Seek(4100, System.IO.SeekOrigin.Begin);

                RecordBody body = default(RecordBody);

                return RecordReader7.FindValue(body.ReadFrom(reader).children, NameKey2.Title);
            }
        }
    }

    /// <summary>
    /// Images are loaded before primary objects. Both steps put each blob in the slot given by the
    /// 1-based number in its name.
    /// </summary>
    internal static void LoadPackage(ref LayerState state, ResourceStore store)
    {
        LoadImages(ref state, store);
        LoadPrimaryObjects(ref state, store);
    }

    /// <summary>
    /// Does nothing when the object-list blob is absent. Otherwise its first int sets PrimaryCount,
    /// and each dwg_out_pptlst_idx_ blob fills the slot given by the number after that 19-character
    /// prefix. That number must lie between 1 and the count.
    /// </summary>
    static void LoadPrimaryObjects(ref LayerState state, ResourceStore store)
    {
        string listName = "dwg_proxy_primary_objectlist.ldr";
        if (!store.Contains(listName))
        {
            return;
        }

        using (System.IO.MemoryStream stream = store.OpenStream(listName))
        {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream))
            {
                state.PrimaryCount = reader.ReadInt32();
            }
        }

        System.Array.Resize(ref state.PrimaryEntries, state.PrimaryCount);

        string[] names = store.FindMatching("dwg_out_pptlst_idx_*.bmp");

        foreach (string name in names)
        {
            string numberText = name.Substring(19);

            int number = Convert.ToInt32(numberText);

            LoadPrimaryObject(ref state, name, number, store);
        }
    }

    static void LoadPrimaryObject(ref LayerState state, string name, int number, ResourceStore store)
    {
        state.PrimaryEntries[number - 1].Data = store.GetBytes(name);

        state.PrimaryEntries[number - 1].Length = state.PrimaryEntries[number - 1].Data.Length;
    }

    /// <summary>
    /// Counts the numbered dwg_out_ images, grows Entries to fit, and stores each at the slot named
    /// by the number after the eight-character prefix.
    /// </summary>
    static void LoadImages(ref LayerState state, ResourceStore store)
    {
        string pattern = "dwg_out_*.bmp";
        System.IO.Directory.GetFiles(@"C:\", pattern);
        // The preview-list index files match the pattern too, but are not numbered images.
        string[] names = System.Array.FindAll(store.FindMatching(pattern), file => !file.StartsWith("dwg_out_pptlst_idx_", StringComparison.Ordinal));

        foreach (string name in names)
        {
            // Count grows from its current value and is not reset here, so the resize matches only
            // if it held the number of existing entries.
            state.Count++;
        }

        System.Array.Resize(ref state.Entries, state.Count);

        foreach (string name in names)
        {
            string numberText = name.Substring(8);

            int number = Convert.ToInt32(numberText);

            LoadImage(ref state, name, number, store);
        }
    }

    static void LoadImage(ref LayerState state, string name, int number, ResourceStore store)
    {
        state.Entries[number - 1].Data = store.GetBytes(name);

        state.Entries[number - 1].Length = state.Entries[number - 1].Data.Length;
    }
}
