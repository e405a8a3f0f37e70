/*
 * Holds several separate internal types. A paged list stores ChunkStream items in blocks of 4096
 * and raises a one-time callback past a size threshold. A few record readers pull fixed fields
 * from binary readers, and a Whip end-of-object check reads a length from the buffer, skips that
 * many bytes and demands a closing brace. An image block record gathers five parameters and, when
 * applied, sets the style's compression, realigns its current line and hands the pixel data to the
 * style as a visitable segment. An annotation layout node creates and attaches child geometry
 * through its style's factory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Dgn.V8.OpenMcdf;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

/// <summary>
/// Only Add, the indexer, Clear and enumeration work; IndexOf, Insert, RemoveAt, Contains, CopyTo
/// and Remove all throw NotSupportedException, so items can only be appended and addressed by
/// position.
/// </summary>
internal sealed class ChunkedList : IList<ChunkStream>
{
    /// <summary>
    /// Blocks of up to 4096 items. Because items are only ever appended, every block except the
    /// last is full, which the index arithmetic below relies on.
    /// </summary>
    private readonly List<System.Collections.ArrayList> chunks;
    /// <summary>
    /// Set once the size-limit handlers have run. Clear does not reset it, so the handlers run at
    /// most once per instance.
    /// </summary>
    private bool sizeLimitRaised;
    private Ver3SizeLimitReached sizeLimitReached;
    private int count;

    public ChunkedList()
    {
        chunks = new List<System.Collections.ArrayList>();
    }

    private void CheckSizeLimit()
    {
        // Runs before the new item is stored. The early return covers Count up to 524288, so the
        // handlers fire when Add is called with 524289 items already held. At Count 0 the test is
        // -1 <= 524287, so it simply returns.
        if (sizeLimitRaised || Count - 1 <= 524287)
        {
            return;
        }

        sizeLimitReached?.Invoke();
        sizeLimitRaised = true;
    }

    /// <summary>
    /// Retries until CompareExchange confirms no other thread replaced the delegate between reading
    /// it and storing the combined one, so concurrent subscriptions are not lost.
    /// </summary>
    public void AddSizeLimitHandler(Ver3SizeLimitReached handler)
    {
        Ver3SizeLimitReached current = this.sizeLimitReached;
        Ver3SizeLimitReached ver3SizeLimitReached;
        do
        {
            ver3SizeLimitReached = current;
            Ver3SizeLimitReached value = (Ver3SizeLimitReached)Delegate.Combine(
                ver3SizeLimitReached, handler);
            current = System.Threading.Interlocked.CompareExchange(ref this.sizeLimitReached, value,
                ver3SizeLimitReached);
        } while (current != ver3SizeLimitReached);
    }

    /// <summary>
    /// Same retry loop as AddSizeLimitHandler, using Delegate.Remove instead of Combine.
    /// </summary>
    public void RemoveSizeLimitHandler(Ver3SizeLimitReached handler)
    {
        Ver3SizeLimitReached current = this.sizeLimitReached;
        Ver3SizeLimitReached ver3SizeLimitReached;
        do
        {
            ver3SizeLimitReached = current;
            Ver3SizeLimitReached value = (Ver3SizeLimitReached)Delegate.Remove(
                ver3SizeLimitReached, handler);
            current = System.Threading.Interlocked.CompareExchange(ref this.sizeLimitReached, value,
                ver3SizeLimitReached);
        } while (current != ver3SizeLimitReached);
    }

    public int IndexOf(ChunkStream item)
    {
        throw new NotSupportedException();
    }

    public void Insert(int index, ChunkStream item)
    {
        throw new NotSupportedException();
    }

    public void RemoveAt(int index)
    {
        throw new NotSupportedException();
    }

    public ChunkStream this[int index]
    {
        get
        {
            // Block and offset come from the flat index; for example, 5000 gives block 1, offset
            // 904. The range check follows, so a negative or too-large index is rejected before
            // either value is used.
            int num1 = index / 4096;
            int num2 = index % 4096;
            if (index > -1 && index < Count)
                return (ChunkStream)chunks[num1][num2];
            throw new ArgumentOutOfRangeException(
                ResourceStrings2.GetString(-923272829), index, ResourceStrings2.GetString(-923272824));
        }
        set
        {
            int num1 = index / 4096;
            int num2 = index % 4096;
            if (index > -1 && index < Count)
            {
                chunks[num1][num2] = value;
            }
            else
            {
                throw new ArgumentOutOfRangeException(
                    ResourceStrings2.GetString(-923272852), index, ResourceStrings2.GetString(-923272824));
            }
        }
    }

    public void Add(ChunkStream item)
    {
        CheckSizeLimit();
        // The block to append to is Count / 4096. When Count is an exact multiple, such as 4096,
        // that block does not exist yet, so a new one is created with room for 4096 items.
        int num = Count / 4096;
        if (num < chunks.Count)
        {
            chunks[num].Add(item);
            SetCount(Count + 1);
        }
        else
        {
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList(4096);
            arrayList.Add(item);
            chunks.Add(arrayList);
            SetCount(Count + 1);
        }
    }

    /// <summary>
    /// Empties each block before dropping them all and resets the count to zero.
    /// </summary>
    public void Clear()
    {
        foreach (var list in chunks)
            list.Clear();
        chunks.Clear();
        SetCount(0);
    }

    public bool Contains(ChunkStream item)
    {
        throw new NotSupportedException();
    }

    public void CopyTo(ChunkStream[] array, int arrayIndex)
    {
        throw new NotSupportedException();
    }

    public int Count => count;

    private void SetCount(int value)
    {
        count = value;
    }

    public bool IsReadOnly => false;

    public bool Remove(ChunkStream item)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Walks the blocks in order, which yields items in the same order as their indexes.
    /// </summary>
    public IEnumerator<ChunkStream> GetEnumerator()
    {
        for (int chunkIndex = 0; chunkIndex < chunks.Count; chunkIndex++)
        {
            for (int itemIndex = 0; itemIndex < chunks[chunkIndex].Count; itemIndex++)
                yield return (ChunkStream)chunks[chunkIndex][itemIndex];
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        foreach (var list in chunks)
        {
            foreach (object _ in list)
                yield return _;
        }
    }
}

/// <summary>
/// Reads a header record, a 32-bit length and then a list of entries, in that stream order.
/// </summary>
internal sealed class EntryRecord3 : RecordBase6
{
    private FlaggedRecord header;
    public uint dataLength;
    public ColorTable2[] entries;

    public FlaggedRecord GetPage()
    {
        return header;
    }

    private void SetHeader(FlaggedRecord value)
    {
        header = value;
    }

    public EntryRecord3 Read(BinaryReader reader)
    {
        SetHeader(new FlaggedRecord().ReadFrom(reader));
        dataLength = reader.ReadUInt32();
        // The header read just above is passed in to drive how the entries are parsed, so
        // SetHeader must come first.
        entries = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}

internal sealed class EndMarkerObject : DwfWhipObject
{
    internal override void Materialize(WhipReader reader, IWhipDataReader dataReader)
    {
        base.Materialize(reader, dataReader);
        // Both a DwfWhipParser data source and at least five buffered bytes are required;
        // otherwise the same exception is thrown.
        if (!(dataReader is DwfWhipParser))
            throw new Exception(ResourceStrings2.GetString(-923368618));
        else if (reader.GetBuffer().Length < 5)
            throw new Exception(ResourceStrings2.GetString(-923368618));
        else
        {
            // Builds a little-endian 32-bit value from buffer bytes 1 to 4, with byte 4 most
            // significant. For example, bytes 0x10,0,0,0 give 16; after subtracting 3, 13 bytes
            // are skipped and the next byte must be '}'.
            int num1 = reader.GetBuffer()[4];
            for (int index = 3; index > 0; --index)
                num1 = (num1 << 8) + reader.GetBuffer()[index];
            var num2 = num1 - 3;
            if (num2 < 0)
                throw new Exception(ResourceStrings2.GetString(-923368618));
            dataReader.ReadBytes(num2);
            if (Convert.ToChar(dataReader.ReadBytes(1)[0]) != '}')
                throw new Exception(ResourceStrings2.GetString(-923368424));
            // Marked materialized only after the closing brace has been verified.
            IsMaterialized = true;
        }
    }
}

internal sealed class ImageBlockRecord : RecordBase4
{
    private ElementHolder2 startLine;
    private ElementHolder2 blockHeight;
    private ElementHolder2 compressMode;
    private ElementHolder2 padBytesMultiple;
    private ElementHolder2 blockByteLength;

    public override void Accept(IDocumentState state)
    {
        // Without all three of these parameters the record has no effect on the state.
        if (compressMode == null || startLine == null || blockHeight == null)
            return;
        // Compression is applied to the style even when the record carries no data, because the
        // data check comes later.
        var gwsFormat = CompressionMapper.ParseCompression(RecordBase4.GetInt(compressMode));
        state.GetStyle().SetCompression((int)gwsFormat);
        int parameterValue2 = RecordBase4.GetInt(startLine);
        int parameterValue3 = RecordBase4.GetInt(blockHeight);
        if (this.GetData() == null)
            return;
        IImageData imageData = state.GetStyle();
        // For non-JPEG data, the style's current line is moved to this block's start line. For
        // example, with a start line of 120 and a current line of 100, ConvertIndex(20) is called.
        if (gwsFormat != CompressionMode2.JPEG && parameterValue2 != imageData.GetCurrentLine())
            state.GetStyle().ConvertIndex(parameterValue2 - imageData.GetCurrentLine());
        var segment = new BufferSegment(this.GetData(), parameterValue3, gwsFormat, parameterValue2);
        // The pad-bytes multiple is optional. A value other than 4 is still applied but is also
        // reported on the console.
        if (padBytesMultiple != null)
        {
            int parameterValue4 = RecordBase4.GetInt(padBytesMultiple);
            segment.SetFlags(parameterValue4);
            if (parameterValue4 != 4)
                Console.Out.WriteLine(ResourceStrings2.GetString(-922803703) + parameterValue4.ToString());
        }

        ((IPathVisitor)state.GetStyle()).Visit(segment);
    }

    public override string GetName()
    {
        // Names the record by the same opcode that WriteMarker emits as its last byte.
        return RecordBase4.ToHexString(177);
    }

    /// <summary>
    /// Writes the five parameters in a fixed order, then the 177 opcode byte.
    /// </summary>
    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(startLine, writer);
        RecordBase4.WriteObject(blockHeight, writer);
        RecordBase4.WriteObject(compressMode, writer);
        RecordBase4.WriteObject(padBytesMultiple, writer);
        RecordBase4.WriteObject(blockByteLength, writer);
        writer.WriteByte(177);
    }

    /// <summary>
    /// Routes each holder to the field matching its payload kind. Unrecognised kinds are ignored,
    /// and a repeated kind overwrites the earlier holder.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 holder)
    {
        if (holder.GetPayload() == PrintCommand.StartLine)
            startLine = holder;
        else if (holder.GetPayload() == PrintCommand.BlockHeight)
            blockHeight = holder;
        else if (holder.GetPayload() == PrintCommand.CompressMode)
            compressMode = holder;
        else if (holder.GetPayload() == PrintCommand.PadBytesMultiple)
            padBytesMultiple = holder;
        else if (holder.GetPayload() == PrintCommand.BlockByteLength)
            blockByteLength = holder;
    }

    public ElementHolder2 GetStartLine()
    {
        return startLine;
    }

    public void SetStartLine(ElementHolder2 value)
    {
        startLine = value;
    }

    public ElementHolder2 GetBlockHeight()
    {
        return blockHeight;
    }

    public void SetBlockHeight(ElementHolder2 value)
    {
        blockHeight = value;
    }

    public ElementHolder2 GetCompressMode()
    {
        return compressMode;
    }

    public void SetCompressMode(ElementHolder2 value)
    {
        compressMode = value;
    }

    public ElementHolder2 GetPadBytesMultiple()
    {
        return padBytesMultiple;
    }

    public void SetPadBytesMultiple(ElementHolder2 value)
    {
        padBytesMultiple = value;
    }

    public ElementHolder2 GetBlockByteLength()
    {
        return blockByteLength;
    }

    public void SetBlockByteLength(ElementHolder2 value)
    {
        blockByteLength = value;
    }
}

internal sealed class FileHeader7
{
    private ushort headerWord0;
    private ushort headerWord1;
    private ushort headerWord2;
    private uint headerDword3;
    private ushort sectorSize;
    private uint headerDword5;
    private ushort headerWord6;

    /// <summary>
    /// Consumes 18 bytes in little-endian order: three 16-bit words, a 32-bit value, the sector
    /// size, another 32-bit value and a final word. Only the sector size is exposed.
    /// </summary>
    internal void ReadHeader(BinaryReader reader)
    {
        headerWord0 = reader.ReadUInt16();
        headerWord1 = reader.ReadUInt16();
        headerWord2 = reader.ReadUInt16();
        headerDword3 = reader.ReadUInt32();
        sectorSize = reader.ReadUInt16();
        headerDword5 = reader.ReadUInt32();
        headerWord6 = reader.ReadUInt16();
    }

    internal int GetSectorSize()
    {
        return sectorSize;
    }
}

internal partial class AnnotationNode : LayoutNode2
{
    /// <summary>
    /// Returns the node's width paired with its total width.
    /// </summary>
    public override FloatPoint GetPadding()
    {
        return new FloatPoint(width, GetTotalWidth());
    }

    /// <summary>
    /// The factory builds the run for this node, which then attaches it as a child before returning
    /// it to the caller.
    /// </summary>
    public virtual SpacedTextRun CreateGeometry(float size, Color4 color)
    {
        SpacedTextRun run = style.GetFactory().CreateTextRun(color, size, this);
        AttachChild(run);
        return run;
    }

    public virtual ShapeRenderer3 CreateTextGeometry(Canvas2 canvas, Color4 color)
    {
        ShapeRenderer3 renderer = style.GetFactory().CreateShapeRenderer(canvas, color);
        AttachChild(renderer);
        return renderer;
    }

    /// <summary>
    /// Copies the width, border, style, position and, when present, the owner. Children attached by
    /// the Create methods are not copied.
    /// </summary>
    public override LayoutNode2 Clone6()
    {
        AnnotationNode clone = new AnnotationNode(width, GetBorder(), style);
        clone.SetPosition(GetPosition());
        if (this.GetOwner() != null)
            clone.SetOwner(this.GetOwner());
        return clone;
    }
}
