/*
 * Edits TIFF tag entries in a list of aligned segments and keeps the offsets of later entries
 * consistent. TryProtect turns a Remove or Set request into edit operations, applies them in order
 * to the shared entries list, and then writes each deferred entry through the codec. It returns
 * false when no operation was produced. Each structural change is followed by ShiftOffsets, which
 * moves the entries from a given index onward and carries along the padding they return.
 */
using System;
using System.Collections.Generic;

internal class RecordEncryptor
{
    private readonly List<AlignedSegment2> entries;

    private readonly BinaryCodec codec;

    public RecordEncryptor(List<AlignedSegment2> entries, BinaryCodec codec)
    {
        this.entries = entries;
        this.codec = codec;
    }

    public List<AlignedSegment2> GetEntries()
    {
        return entries;
    }

    public bool TryProtect(ValidatedArgumentItem item, WriteMode mode)
    {
        // Incremental and Full modes are rejected; only other WriteMode values go on.
        if (mode == WriteMode.Incremental || mode == WriteMode.Full)
            throw new NotImplementedException();

        List<BinaryObjectValue> operations;
        switch (item.GetKey())
        {
            case TiffEntryType.Remove:
                operations = CollectRemovals(item.GetValue());
                break;
            case TiffEntryType.Set:
                operations = CollectUpdates(item.GetValue(), item.GetTag() as byte[]);
                break;
            default:
                throw new NotImplementedException();
        }

        if (operations != null && operations.Count > 0)
        {
            Apply(operations);
            WriteDeferredEntries();
            return true;
        }

        return false;
    }

    private List<BinaryObjectValue> CollectRemovals(TiffTag2 tag)
    {
        List<BinaryObjectValue> operations = new List<BinaryObjectValue>();
        foreach (AlignedSegment2 entry in entries)
        {
            // Only entries with an OverlapKind.Full header are compared, and each is cast to
            // TiffRawTag first, so such an entry of another type throws InvalidCastException.
            if (entry.GetHeader() != OverlapKind.Full)
                continue;
            if (((TiffRawTag)entry).GetTiffTag().GetTagId() == tag.GetTagId())
                operations.Add(new BinaryObjectValue(TagEditAction.Remove, entry));
        }
        return operations;
    }

    private List<BinaryObjectValue> CollectUpdates(TiffTag2 tag, byte[] data)
    {
        List<BinaryObjectValue> operations = new List<BinaryObjectValue>();
        bool replaced = false;
        foreach (AlignedSegment2 entry in entries)
        {
            TiffRawTag rawTag = entry as TiffRawTag;
            if (rawTag == null || rawTag.GetTiffTag().GetTagId() != tag.GetTagId())
                continue;

            // The first match in directory 0 is replaced and every other match is removed. For
            // example, matches in directories 1, 0 and 0 give Remove, Replace, Remove.
            if (!replaced && rawTag.GetDirectory().GetIndex() == 0)
            {
                operations.Add(new BinaryObjectValue(TagEditAction.Replace, entry, data));
                replaced = true;
            }
            else
            {
                operations.Add(new BinaryObjectValue(TagEditAction.Remove, entry));
            }
        }
        // With no match in directory 0, a new tag is added, while any matches in other directories
        // are still removed.
        if (!replaced)
            operations.Add(new BinaryObjectValue(TagEditAction.Add, tag, data));
        return operations;
    }

    private void Apply(IEnumerable<BinaryObjectValue> operations)
    {
        foreach (BinaryObjectValue operation in operations)
        {
            object target = operation.GetValue();
            switch (operation.GetKey())
            {
                case TagEditAction.Remove:
                {
                    TiffRawTag rawTag = (TiffRawTag)target;
                    // The removed data length becomes a negative delta for the entries after it.
                    // Removing the tag from its directory then shifts the entries after the
                    // directory by a further 12, with the index read from the already shortened
                    // list.
                    int delta = -(int)rawTag.DataLength();
                    int index = entries.IndexOf(rawTag);
                    entries.RemoveAt(index);
                    ShiftOffsets(delta, index);
                    int directoryIndex = entries.IndexOf(rawTag.GetDirectory()) + 1;
                    rawTag.GetDirectory().Owner().RemoveTag(rawTag.GetTiffTag());
                    ShiftOffsets(-12, directoryIndex);
                    break;
                }
                case TagEditAction.Replace:
                {
                    TiffRawTag rawTag = (TiffRawTag)target;
                    byte[] data = (byte[])operation.GetTag();
                    int delta = (int)(data.Length - rawTag.DataLength());
                    // Shifting starts after the replaced entry because its own offset does not
                    // change; 10 bytes replaced by 4 move later entries by -6.
                    int index = entries.IndexOf(rawTag) + 1;
                    rawTag.SetData(data);
                    ShiftOffsets(delta, index);
                    break;
                }
                case TagEditAction.Add:
                {
                    TiffTag2 tag = (TiffTag2)target;
                    byte[] data = (byte[])operation.GetTag();
                    // The new data goes after the last entry, at its end position aligned to even,
                    // and the tag's value is set to that offset through the codec.
                    uint offset = OffsetMath2.AlignToEven(entries[entries.Count - 1].GetEndPosition());
                    uint length = (uint)data.Length;
                    tag.SetDataLength(length);
                    TiffTagUtils.SetIntegerValue(tag, codec, offset);
                    // The directory comes from casting the first entry to ValueBlock. The new raw
                    // tag is appended last, so only the entries after the directory shift by 12.
                    TreeNode4 directory = ((ValueBlock)entries[0]).GetValue();
                    directory.Owner().AddTag(tag);
                    TiffRawTag rawTag = new TiffRawTag(offset, length, directory, tag);
                    rawTag.SetData(data);
                    entries.Add(rawTag);
                    int directoryIndex = entries.IndexOf(directory) + 1;
                    ShiftOffsets(12, directoryIndex);
                    break;
                }
                default:
                    throw new NotImplementedException();
            }
        }
    }

    private void ShiftOffsets(int delta, int startIndex)
    {
        for (int i = startIndex; i < entries.Count; i++)
        {
            // Padding added by each entry is carried into the delta for every entry after it.
            ushort padding = entries[i].AlignOffset(delta);
            delta += padding;
        }
    }

    private void WriteDeferredEntries()
    {
        foreach (AlignedSegment2 entry in entries)
        {
            DeferredEntry deferred = entry as DeferredEntry;
            if (deferred == null)
                continue;
            deferred.WriteTo(codec);
        }
    }
}
