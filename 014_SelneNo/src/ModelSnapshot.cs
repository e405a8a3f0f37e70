/*
 * Warp descriptor record that reports four codes for its header and writes its body as big-endian
 * fields. The body holds a format tag, versions, a document id, page and row counts, the layout,
 * eight weights, the warp class name and id, and the keyed blocks, padded at the end. GetThirdCode
 * gives a size built from the same parts, and setting the item list rebuilds the derived
 * properties.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ModelSnapshot : WarpDescriptorBase
{
    public override int GetFirstCode()
    {
        return 943868237;
    }

    public override int GetSecondCode()
    {
        return 1349274724;
    }

    public override int GetThirdCode()
    {
        // Size is 133 fixed bytes plus the Unicode class-name size, 4, the class id size and each
        // non-null block's alignment, then rounded up by AlignTo4.
        int size = 133 + PsdIoHelpers.GetUnicodeStringSize(GetWarpClassName()) + 4 + GetWarpClassId().GetSize();
        if (GetBlocks() != null)
        {
            foreach (KeyedStreamBlock block in GetBlocks())
            {
                if (block != null)
                {
                    size += block.GetAlignment();
                }
            }
        }

        size = PaddingHelper.AlignTo4(size);
        return size;
    }

    public override int GetFourthCode()
    {
        return 6;
    }

    internal override KeyedStreamBlock[] GetWarpItemList()
    {
        return base.GetWarpItemList();
    }

    internal override void SetWarpItemList(KeyedStreamBlock[] items)
    {
        // Properties and their loaders are rebuilt only after the base stores the new items, so
        // they come from the list just set.
        base.SetWarpItemList(items);
        InitializeProperties();
        RegisterPropertyLoaders();
    }

    public override void WriteBody(StreamContainer stream, int version)
    {
        WriteDefaultHeader(stream);
        long startPosition = stream.Position;
        PsdIoHelpers.WriteFixedString(stream, StringDecoder.DecodeString(312887793), 4);
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetFormatVersion()));
        PsdIoHelpers.WritePascalString(stream, GetDocumentId().ToString());
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetPageIndex()));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetPageCount()));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetRowCount()));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes((int)GetLayout()));

        // Exactly eight weights are written as big-endian doubles; a null array or any other
        // length writes 64 zero bytes, the same 8 × 8 size.
        if (GetWeights() != null && GetWeights().Length == 8)
        {
            foreach (double weight in GetWeights())
            {
                stream.Write(ByteOrderConverter.DoubleToBigEndianBytes(weight));
            }
        }
        else
        {
            stream.Write(new byte[64]);
        }

        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetWarpVersion()));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetWarpDescriptorVersion()));
        PsdIoHelpers.WriteSwappedUnicodeString(stream, GetWarpClassName());
        stream.Write(new byte[3]);
        PsdIoHelpers.WritePascalString(stream, GetWarpClassId().GetValue());

        if (GetBlocks() != null)
        {
            // Only non-null blocks are counted, matching the blocks the loop then passes the
            // stream to; with no block array, a 4-byte zero count is written instead.
            stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(
                System.Linq.Enumerable.Count(GetBlocks(), block => block != null)));
            foreach (KeyedStreamBlock block in GetBlocks())
            {
                if (block != null)
                {
                    block.Load(stream);
                }
            }
        }
        else
        {
            stream.Write(new byte[4]);
        }

        // Padding is measured from the position just after the default header.
        PaddingHelper.PadStream(stream, startPosition);
    }

    internal override void InitializeDerived()
    {
        SetWarpItemList(BuildWarpItems());
    }
}
