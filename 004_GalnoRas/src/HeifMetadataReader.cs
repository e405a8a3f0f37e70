/*
 * Reads, writes and removes one metadata item inside the meta box of a box-structured (ISO base
 * media / HEIF) file held in ActiveStream. Box parsing is layered: CreateEmptyBox reads one header
 * at the current position, CreateBox turns it into a typed box, GetChildrenRecursive walks sibling
 * boxes in a byte range, and FindBoxes descends a path of names. Extraction picks the first
 * matching item from the meta box via GetPrimaryItemId, resolves its location record and joins its
 * extents. Writing first removes matching items, then appends an mdat box, registers a new item
 * and rewrites the meta box. Every method moves the shared stream position, so each one seeks
 * before it reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Exceptions;

internal class HeifMetadataReader : Mp4BoxHandler<BinaryBox>
{
    private readonly string _itemType;
    private readonly string _contentType;
    /// <summary>
    /// Brand codes handed to the base handler through GetCompatibleBrands.
    /// </summary>
    private List<string> _compatibleBrands = new List<string> { "mif1", "msf1", "heic", "heix", "hevc", "hevx" };

    internal HeifMetadataReader(Stream stream) : base(stream)
    {
    }

    protected virtual string ItemType()
    {
        return _itemType;
    }

    protected virtual string ContentType()
    {
        return _contentType;
    }

    protected override List<string> GetCompatibleBrands()
    {
        return _compatibleBrands;
    }

    /// <summary>
    /// Returns the bytes of the first matching item, joined in extent order, or null when there is
    /// no meta box, no matching item or no location record for it.
    /// </summary>
    internal byte[] ExtractMetadata()
    {
        MetaBox metaBox = GetMetaBox();
        long itemId = GetPrimaryItemId(metaBox);
        if (itemId >= 0)
        {
            ValueRecord itemLocation = metaBox.GetItemLocation().FindItem(unchecked((uint)itemId));
            if (itemLocation != null)
            {
                // A GetIntValue of 2 or more is rejected; 1 takes the base offset from the idat
                // box; 0 needs a GetUShortValue of 0, otherwise the data is treated as stored in
                // another file.
                if (itemLocation.GetIntValue() >= 2)
                    throw new NotSupportedException("The construction method used for a metadata block is not supported yet");

                long offset = 0;
                if (itemLocation.GetIntValue() == 1)
                {
                    if (metaBox.GetItemData() == null)
                        throw new InvalidFormatException("The 'idat' box is missing");

                    offset = metaBox.GetItemData().GetOffset();
                }
                else if (itemLocation.GetUShortValue() != 0)
                    throw new NotSupportedException("Extracting metadata from external files is not supported");

                // The record's GetULongValue is added to the base; each extent's GetSecond is then
                // relative to that sum.
                offset += (long)itemLocation.GetULongValue();

                using (var outputStream = new MemoryStream())
                {
                    foreach (SequenceState extent in itemLocation.GetItems())
                    {
                        // Example: base 100 and extent (GetSecond 20, GetThird 50) read 50 bytes
                        // starting at byte 120; with an idat base, the idat offset is added on
                        // top.
                        long extentStart = offset + (long)extent.GetSecond();
                        ValidateExtent(extentStart, extent.GetThird());
                        ActiveStream().Seek(extentStart, SeekOrigin.Begin);

                        // The int cast cannot overflow, because ValidateExtent has already
                        // rejected lengths above int.MaxValue.
                        byte[] data = GetConverter().ReadBytes(ActiveStream(), (int)extent.GetThird());
                        outputStream.Write(data, 0, data.Length);
                    }

                    return outputStream.ToArray();
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Order matters: old matching items are removed first so they are not found again; the new
    /// item is added before the meta box is resized so the saved box includes it.
    /// </summary>
    internal void WriteMetadata(byte[] imageData)
    {
        MetaBox metaBox = GetMetaBox();
        if (metaBox == null)
        {
            throw new NotSupportedException("Images with missing MetaBox are not supported");
        }

        RemoveMetadataItems(metaBox);

        // Append image data at the end of the stream.
        ActiveStream().Seek(ActiveStream().Length, SeekOrigin.Begin);

        // Box payloads start after a 4-byte size and a 4-byte type, so the item offset points at
        // the first payload byte of the appended mdat box.
        const int headerSize = 8;
        long offset = ActiveStream().Position + headerSize;
        long length = imageData.Length;

        WriteBox(ActiveStream(), "mdat", imageData);

        // Only an item of type "mime" gets a content type; any other type passes null.
        metaBox.AddItem(ItemType(), ItemType() == "mime" ? ContentType() : null, (ulong)offset, (ulong)length);
        PopulateMetaBoxSize(metaBox);
    }

    /// <summary>
    /// Returns false when there is no meta box; otherwise the meta box is rewritten even when no
    /// item was removed.
    /// </summary>
    internal bool RemoveMetadata()
    {
        MetaBox metaBox = GetMetaBox();
        if (metaBox == null)
            return false;

        bool isRemoved = RemoveMetadataItems(metaBox);

        PopulateMetaBoxSize(metaBox);

        return isRemoved;
    }

    /// <summary>
    /// Returns the first top-level meta box, fully loaded, or null when the stream has none.
    /// </summary>
    internal MetaBox GetMetaBox()
    {
        var metaBoxStack = FindBoxes(new[] { "meta" });
        MetaBox metaBox = null;
        if (metaBoxStack.Count > 0)
        {
            metaBox = (MetaBox)metaBoxStack.Peek();
            metaBox.EnsureLoaded();
        }

        return metaBox;
    }

    /// <summary>
    /// Item-related box types get their own classes; any other type becomes a plain BinaryBox.
    /// </summary>
    protected override BinaryBox CreateBox(long offset, long length, string boxName, bool isLarge)
    {
        switch (boxName)
        {
            case "meta":
                return new MetaBox(offset, length, boxName, isLarge, this);
            case "iinf":
                return new EntryListSection(offset, length, boxName, isLarge, this);
            case "infe":
                return new ItemInfoEntry(offset, length, boxName, isLarge, this);
            case "iloc":
                return new ItemLocationBox(offset, length, boxName, isLarge, this);
            case "iref":
                return new ObjectReferences(offset, length, boxName, isLarge, this);
            case "pitm":
                return new PrimaryItemBox(offset, length, boxName, isLarge, this);
            case "idat":
                return new ItemDataBox(offset, length, boxName, isLarge, this);
            default:
                return new BinaryBox(offset, length, boxName, isLarge, this);
        }
    }

    /// <summary>
    /// An entry matches on item type alone, except that a "mime" entry must also match
    /// ContentType() when that is non-empty.
    /// </summary>
    private bool IsMetadataItemInfoEntry(ItemInfoEntry item)
    {
        if (item.ItemType() != ItemType())
        {
            return false;
        }

        if (item.ItemType() == "mime" && !string.IsNullOrEmpty(ContentType()))
        {
            return item.ContentType() == ContentType();
        }

        return true;
    }

    /// <summary>
    /// Returns the id of the first matching entry that passes the reference test, or -1 when none
    /// does or when the meta box, iinf or iloc is missing; a long return lets -1 sit apart from
    /// every uint id.
    /// </summary>
    private long GetPrimaryItemId(MetaBox metaBox)
    {
        if (metaBox != null && metaBox.GetItemInfo() != null && metaBox.GetItemLocation() != null)
        {
            foreach (ItemInfoEntry infoEntry in metaBox.GetItemInfo().Entries())
            {
                if (!IsMetadataItemInfoEntry(infoEntry))
                {
                    continue;
                }

                // An entry is taken when properties or references are absent, when it has a "cdsc"
                // reference to the property item's id, or when it has no outgoing reference at
                // all.
                if (metaBox.GetItemProperty() == null
                    || metaBox.GetItemReference() == null
                    || metaBox.GetItemReference().ContainsReference(infoEntry.ItemId(), metaBox.GetItemProperty().ItemId(), "cdsc")
                    || !metaBox.GetItemReference().HasReferenceFrom(infoEntry.ItemId()))
                {
                    return (long)infoEntry.ItemId();
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Example: a meta box of 300 bytes that now saves as 340 gives a delta of 40; bytes from
    /// Offset+300 move to Offset+340, and the box is then written at Offset.
    /// </summary>
    private void PopulateMetaBoxSize(MetaBox metaBox)
    {
        int sizeDelta = (int)(GetMetaBoxSize(metaBox) - metaBox.LongSize);
        metaBox.SetItemLocationIndex(sizeDelta);
        GetConverter().ShiftData(ActiveStream(), metaBox.Offset + metaBox.LongSize, metaBox.Offset + metaBox.LongSize + sizeDelta);
        ActiveStream().Seek(metaBox.Offset, SeekOrigin.Begin);
        metaBox.Save(ActiveStream());
    }

    /// <summary>
    /// Measures the new size by serializing the box into a scratch buffer.
    /// </summary>
    private long GetMetaBoxSize(MetaBox metaBox)
    {
        using (var buffer = new MemoryStream())
        {
            metaBox.Save(buffer);
            return buffer.Length;
        }
    }

    /// <summary>
    /// Returns true when at least one item was removed.
    /// </summary>
    private bool RemoveMetadataItems(MetaBox metaBox)
    {
        bool isRemove = false;
        long itemId = GetPrimaryItemId(metaBox);
        while (itemId >= 0)
        {
            uint id = unchecked((uint)itemId);
            ZeroItemExtents(id, metaBox);
            // The loop ends only once GetPrimaryItemId stops finding a match, so this call has to
            // take the item out of the entries it scans.
            metaBox.AssignItemId(id);
            itemId = GetPrimaryItemId(metaBox);
            isRemove = true;
        }

        return isRemove;
    }

    /// <summary>
    /// Only items stored at plain file offsets (both values 0) are touched; others keep their
    /// bytes.
    /// </summary>
    private void ZeroItemExtents(uint itemId, MetaBox metaBox)
    {
        ValueRecord itemLocation = metaBox.GetItemLocation().FindItem(itemId);
        if (itemLocation != null)
        {
            if (itemLocation.GetIntValue() == 0 && itemLocation.GetUShortValue() == 0)
            {
                if (itemLocation.GetItems().Count == 1)
                {
                    SequenceState extent = itemLocation.GetItems()[0];
                    ulong itemOffset = itemLocation.GetULongValue() + extent.GetSecond();

                    // Example: in a 5000-byte stream, one extent at 4800 of length 200 ends at the
                    // stream end, so if it is exactly the last top-level mdat box, the stream is
                    // cut instead of zero-filled.
                    if ((long)(itemOffset + extent.GetThird()) == ActiveStream().Length)
                    {
                        List<BinaryBox> mdatBoxes = GetChildrenRecursive("mdat", 0, ActiveStream().Length);
                        if (mdatBoxes.Count > 0)
                        {
                            BinaryBox mdatBox = mdatBoxes[mdatBoxes.Count - 1];
                            if (mdatBox.GetOffset() == (long)itemOffset && mdatBox.GetLongSize() == (long)extent.GetThird())
                            {
                                ActiveStream().SetLength(ActiveStream().Length - mdatBox.LongSize);
                                return;
                            }
                        }
                    }
                }

                // Otherwise every extent is overwritten in place with zeros after a bounds check.
                foreach (SequenceState extent in itemLocation.GetItems())
                {
                    long extentStart = (long)(itemLocation.GetULongValue() + extent.GetSecond());
                    ValidateExtent(extentStart, extent.GetThird());
                    ActiveStream().Seek(extentStart, SeekOrigin.Begin);
                    var zeroData = new byte[extent.GetThird()];
                    ActiveStream().Write(zeroData, 0, zeroData.Length);
                }
            }
        }
    }

    /// <summary>
    /// Example: with a 1000-byte stream, start 900 and length 200 fails because only 100 bytes
    /// remain.
    /// </summary>
    private void ValidateExtent(long start, ulong length)
    {
        long streamLength = ActiveStream().Length;
        if (start < 0 || start > streamLength || length > (ulong)(streamLength - start) || length > int.MaxValue)
            throw new InvalidFormatException("The item extent lies outside the file");
    }

    /// <summary>
    /// Reads a box header and leaves the stream right after it.
    /// </summary>
    internal override BinaryBox CreateEmptyBox()
    {
        var start = ActiveStream().Position;
        long length = GetConverter().ReadSize(ActiveStream(), 4);
        // A size of 0 means the box runs to the end of the stream.
        if (length == 0L)
            length = ActiveStream().Length - start;

        string boxName = GetConverter().ReadString(ActiveStream(), 4);

        bool isLarge = false;
        // A size of 1 means a 64-bit size follows the type field.
        if (length == 1L)
        {
            length = GetConverter().ReadLong(ActiveStream(), 8);
            isLarge = true;
        }

        return CreateBox(start, length, boxName, isLarge);
    }

    /// <summary>
    /// Each step searches only inside the payload of the first box found at the previous step; if
    /// any name is not found, an empty stack is returned, otherwise the deepest box is on top.
    /// </summary>
    internal override Stack<BinaryBox> FindBoxes(params string[] boxPath)
    {
        var boxes = new Stack<BinaryBox>();

        long start = 0;
        long size = ActiveStream().Length;
        for (int i = 0; i < boxPath.Length; i++)
        {
            var found = GetChildrenRecursive(boxPath[i], start, size);
            if (found.Count == 0)
            {
                boxes.Clear();
                return boxes;
            }

            var box = found[0];
            boxes.Push(box);
            start = GetPayloadOffset(box);
            size = GetPayloadSize(box);
        }

        return boxes;
    }

    /// <summary>
    /// Scans sibling boxes only, without descending into children; an empty or null name matches
    /// every box.
    /// </summary>
    internal override List<BinaryBox> GetChildrenRecursive(string boxName, long offset, long length)
    {
        ActiveStream().Seek(offset, SeekOrigin.Begin);
        var result = new List<BinaryBox>();

        // Stops when fewer than 8 bytes remain, too few for a size and type header.
        long seekStop = offset + length - 4 - 4;
        while (ActiveStream().Position <= seekStop)
        {
            BinaryBox box = CreateEmptyBox();
            if (string.IsNullOrEmpty(boxName) || box.Type == boxName)
                result.Add(box);

            // Jumps to the next sibling using the declared box size, whatever the typed box has
            // read.
            ActiveStream().Seek(box.Offset + box.LongSize, SeekOrigin.Begin);
        }

        return result;
    }
}
