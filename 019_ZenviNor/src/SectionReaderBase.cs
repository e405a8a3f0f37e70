/// <summary>
/// Reads a section's framing from a byte stream, and Initialize must run first. TryGetRange reads a
/// length-prefixed state block, then a flag block, then one range-decoder header per item, using
/// the count set by SetStride. Before version 22 the flag block is another length-prefixed block;
/// from version 22 on it is a range-decoder header. Each step moves Stream past what it read and
/// returns false on failure. Afterwards, GetState reads 1 bit and, if that bit is set, 2 more above
/// it, giving 0 or an odd value up to 7.
/// </summary>
internal class SectionReaderBase : IBufferCursor
{
    protected ByteReader Stream;
    protected ByteReader stateReader = new ByteReader();
    protected ByteReader flagReader;
    protected RangeDecoder flagDecoder = new RangeDecoder();
    protected RangeDecoder[] itemDecoders;
    protected int itemCount;
    protected IDocumentAccessor Owner;

    public bool IsValidIndex(int index)
    {
        return itemDecoders[index].DecodeDefaultBit();
    }

    protected int GetVersion()
    {
        return Owner.GetFirst().GetVersion();
    }

    public virtual void Initialize(IDocumentAccessor accessor)
    {
        Owner = accessor;
        Stream = accessor.GetFirst().GetReader().Slice(0);
    }

    public virtual void SetDepth(int depth)
    {
    }

    public void SetStride(int stride)
    {
        itemCount = stride;
    }

    public virtual bool TryGetRange(out ByteReader range)
    {
        range = null;
        if (!ReadHeader())
        {
            return false;
        }

        if (!ReadBody())
        {
            return false;
        }

        if (!ReadItems())
        {
            return false;
        }

        range = Stream;
        return true;
    }

    public virtual void Reset()
    {
        if (stateReader.IsInBitMode())
        {
            stateReader.AlignToByte();
        }

        if (GetVersion() < 22)
        {
            flagReader.AlignToByte();
        }
        else
        {
            flagDecoder.Finish();
        }
    }

    public virtual BufferState GetState()
    {
        stateReader.TryReadBits(1, out var bits);
        BufferState result = (BufferState)bits;
        if (result == 0)
        {
            return result;
        }

        stateReader.TryReadBits(2, out var moreBits);
        bits |= moreBits << 1;
        return (BufferState)bits;
    }

    public virtual void MoveTo(int first, int second)
    {
    }

    public virtual void Resize(int size)
    {
    }

    public virtual bool IsComplete()
    {
        if (GetVersion() >= 22)
        {
            return flagDecoder.DecodeDefaultBit();
        }

        flagReader.TryReadBits(1, out var bit);
        return (bit != 0) ? true : false;
    }

    protected bool ReadHeader()
    {
        stateReader = Stream.Clone();
        if (!stateReader.BeginBits(true, out var num))
        {
            return NumericHelpers.AlwaysFalse();
        }

        Stream = stateReader.Clone();
        if (num > Stream.Remaining())
        {
            return NumericHelpers.AlwaysFalse();
        }

        Stream.Skip((int)num);
        return true;
    }

    protected bool ReadBody()
    {
        if (GetVersion() < 22)
        {
            flagReader = Stream.Clone();
            if (!flagReader.BeginBits(true, out var num))
            {
                return NumericHelpers.AlwaysFalse();
            }

            Stream = flagReader.Clone();
            if (num > Stream.Remaining())
            {
                return NumericHelpers.AlwaysFalse();
            }

            Stream.Skip((int)num);
            return true;
        }

        return flagDecoder.TryReadHeader(Stream);
    }

    protected bool ReadItems()
    {
        if (itemCount > 0)
        {
            itemDecoders = new RangeDecoder[itemCount];
            for (int i = 0; i < itemCount; i++)
            {
                itemDecoders[i] = new RangeDecoder();
                if (!itemDecoders[i].TryReadHeader(Stream))
                {
                    return NumericHelpers.AlwaysFalse();
                }
            }
        }

        return true;
    }
}
