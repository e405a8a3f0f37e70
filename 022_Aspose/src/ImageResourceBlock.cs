/// <summary>
/// Gathers the output of four child filter nodes into keyed entries in a descriptor collection, and
/// keeps a raw byte payload alongside. The constructor registers the child nodes, each built with
/// this block, and sets one start marker and one end marker, each the ASCII bytes of a decoded
/// string. Each child that reports through AddBlock adds its data under a fixed key, and the call
/// then continues to the base class. Dispose swaps in a new descriptor and clears the payload
/// before the base class disposes.
/// </summary>
internal sealed class ImageResourceBlock : BaseNode
{
    private byte[] payload;
    private ValueHolder descriptor;

    public ImageResourceBlock(PixelBufferOptions image) :
        base(image, null)
    {
        Init(new FilterNode[]
        {
            new PsdImageResolutionBlock(image, this),
            new PsdNameBlock(image, this),
            new TagStreamWriter(image, this),
            new StackFilter(image, this)
        });
        blockStart = new byte[][] { System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582311)) };
        blockEnd = new byte[][] { System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582110)) };
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    public void SetPayload(byte[] value)
    {
        payload = value;
    }

    public ValueHolder GetDescriptor()
    {
        return descriptor;
    }

    public void SetDescriptor(ValueHolder value)
    {
        descriptor = value;
    }

    public void WriteBlock()
    {
        byte[] data;
        int index;
        if (GetBlockByteArray(0, out data, out index))
        {
            int len;
            GetLenOfBlockEntry(index, out len);
        }
    }

    public override void Dispose()
    {
        // The descriptor is replaced with a new holder rather than set to null, so later
        // GetDescriptor calls get a fresh holder instead of the old contents.
        SetDescriptor(new ValueHolder());
        SetPayload(null);
        base.Dispose();
    }

    protected override void CreateBlocks(int startPos)
    {
        base.CreateBlocks(startPos);
    }

    public override void AddBlock(object block)
    {
        // StackFilter adds its value stack directly. The other recognized types are wrapped in
        // EntryItem2 entries with a decoded key and the Serialized flag. Only the first matching
        // type is handled, and every block, recognized or not, then goes on to base.AddBlock.
        if (block is StackFilter stackFilter)
        {
            this.GetDescriptor().GetValue().Add(stackFilter.GetValueStack());
        }
        else if (block is PsdImageResolutionBlock resolutionBlock)
        {
            var resolutionEntry = new EntryItem2();
            resolutionEntry.SetKey(StringTable.DecodeString(2109582131));
            resolutionEntry.SetValue((object)resolutionBlock.GetData());
            resolutionEntry.SetFlag(ElementFlag.Serialized);
            this.GetDescriptor().GetValue().Add(resolutionEntry);
        }
        else if (block is TagStreamWriter tagStreamWriter)
        {
            var tagTableEntry = new EntryItem2();
            tagTableEntry.SetKey(StringTable.DecodeString(2109582122));
            tagTableEntry.SetValue((object)tagStreamWriter.GetTagTable());
            tagTableEntry.SetFlag(ElementFlag.Serialized);
            this.GetDescriptor().GetValue().Add(tagTableEntry);
        }
        else if (block is PsdNameBlock nameBlock)
        {
            // PsdNameBlock adds two entries in this order: the result of HeaderTags, then the
            // result of IfdTags, each under its own key.
            var headerEntry = new EntryItem2();
            headerEntry.SetKey(StringTable.DecodeString(2109582172));
            headerEntry.SetValue((object)nameBlock.HeaderTags());
            headerEntry.SetFlag(ElementFlag.Serialized);
            this.GetDescriptor().GetValue().Add(headerEntry);

            var ifdEntry = new EntryItem2();
            ifdEntry.SetKey(StringTable.DecodeString(2109582193));
            ifdEntry.SetValue((object)nameBlock.IfdTags());
            ifdEntry.SetFlag(ElementFlag.Serialized);
            this.GetDescriptor().GetValue().Add(ifdEntry);
        }

        base.AddBlock(block);
    }
}
