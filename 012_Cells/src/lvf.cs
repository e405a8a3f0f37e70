/*
 * Holds several independent helpers for the cell engine. WeightedRangeMatcher is a cursor: Move
 * resets it, Find or FindFrom feeds it value/weight pairs, and Current reports the weight of the
 * values that equal a bound or fall inside a range. BinaryRecordWriter and CountedHeader fill
 * fixed-layout byte payloads using BitConverter byte order. BinaryBlockReader reads blocks from a
 * stream, each with a length prefix, and carries strings and integers across block boundaries.
 * NodeTreeBuilder receives parse events, merges consecutive text that shares a scope into one
 * node, and hands the finished node list to a SessionContext at EndDocument.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// totalWeight and matchedWeight are its only mutable state. They build up across Find and FindFrom
/// calls until Move clears them, so Move must run before each new evaluation.
/// </summary>
internal sealed class WeightedRangeMatcher : ICursorOps
{
    /// <summary>
    /// When isRange is false this is the exact value to match; otherwise it is the inclusive lower
    /// bound.
    /// </summary>
    private readonly double lower;

    /// <summary>
    /// Read only when isRange is true.
    /// </summary>
    private readonly double upper;

    private readonly Cell2[] arguments;

    private readonly bool isRange;

    private double totalWeight;

    private double matchedWeight;

    /// <summary>
    /// Builds the single-value form; upper is set to zero and never read.
    /// </summary>
    internal WeightedRangeMatcher(double lower, Cell2[] arguments)
    {

        isRange = false;

        this.lower = lower;

        upper = 0d;

        this.arguments = arguments;
    }

    internal WeightedRangeMatcher(double lower, double upper, Cell2[] arguments)
    {

        isRange = true;

        this.lower = lower;

        this.upper = upper;

        this.arguments = arguments;
    }

    /// <summary>
    /// Ignores row and column and only clears the two accumulators.
    /// </summary>
    public void Move(int row, int column)
    {

        totalWeight = 0d;

        matchedWeight = 0d;
    }

    public Cell2 Current()
    {

        // The comparison is exact. Weights 0.5 and 0.5 sum to 1 and pass, while weights summing to
        // 0.9 give NumberInvalid even if every value matched.
        if (totalWeight != 1d)
        {

            return ErrorValue.NumberInvalid;
        }

        return new NumberValue(matchedWeight);
    }

    /// <summary>
    /// Delegates to Peek; cell and flag are not used by either method.
    /// </summary>
    public bool Seek(Cell2 cell, bool flag)
    {

        return Peek(cell, flag);
    }

    public bool Peek(Cell2 cell, bool flag)
    {

        // arguments[0] holds the values and arguments[1] the weights, so at least two entries are
        // required.
        Cell2 values = arguments[0];

        if (values.IsFault())
        {

            return false;
        }

        Cell2 weights = arguments[1];

        // When both arguments satisfy shd(), the answer is whatever axdy() reports on the weight,
        // and the vector checks below are skipped.
        if (values.shd())
        {

            if (weights.shd())
            {

                return ((NumberValue)weights).axdy();
            }
        }

        if (weights.IsFault())
        {

            return false;
        }

        return values.IsVector() && weights.IsVector();
    }

    /// <summary>
    /// Evaluates both arguments in context and adds the weight to totalWeight. It also adds the
    /// weight to matchedWeight when the value matches. A null return means the pair was taken or
    /// skipped; a non-null return is the fault or NumberInvalid to report.
    /// </summary>
    public Cell2 Find(Cell2 cell, EvalContext context, bool flag)
    {

        double weight;

        Cell2 value = arguments[0].pvj(context);

        if (value.IsFault())
        {

            return value;
        }

        Cell2 weightCell = arguments[1].pvj(context);

        if (weightCell.IsFault())
        {

            return weightCell;
        }

        // A pair where either side fails shd() is skipped and leaves both totals unchanged.
        if (!value.shd() || !weightCell.shd())
        {

            return null;
        }

        NumberValue weightNumber = (NumberValue)weightCell;

        // A weight for which axdy() is true is skipped in the same way.
        if (weightNumber.axdy())
        {

            return null;
        }

        weight = weightNumber.axdv();

        // Each single weight must lie in [0, 1]; for example, 1.2 or -0.1 returns NumberInvalid.
        if (weight < 0d || weight > 1d)
        {

            return ErrorValue.NumberInvalid;
        }

        totalWeight += weight;

        // totalWeight already includes the current weight here. Weights 0.6 then 0.5 reach 1.1 on
        // the second pair, which then fails.
        if (totalWeight > 1d)
        {

            return ErrorValue.NumberInvalid;
        }

        double number = ((NumberValue)value).axdv();

        if (isRange)
        {

            // Both bounds are inclusive: with lower 2 and upper 4, the values 2, 3.5 and 4 all
            // match.
            if (number >= lower && number <= upper)
            {

                matchedWeight += weight;
            }
        }
        else
        {

            if (number == lower)
            {

                matchedWeight += weight;
            }
        }

        return null;
    }

    /// <summary>
    /// Works like Find, but takes the pair from the first two elements of an ArrayType cell and
    /// counts its weight count times.
    /// </summary>
    public Cell2 FindFrom(Cell2 cell, EvalContext context, bool flag, int count)
    {

        double weight;

        ArrayType array = (ArrayType)cell;

        Cell2 value = array.ElementAt(0).pvj(context);

        if (value.IsFault())
        {

            return value;
        }

        Cell2 weightCell = array.ElementAt(1).pvj(context);

        if (weightCell.IsFault())
        {

            return weightCell;
        }

        if (!value.shd() || !weightCell.shd())
        {

            return null;
        }

        NumberValue weightNumber = (NumberValue)weightCell;

        if (weightNumber.axdy())
        {

            return null;
        }

        weight = weightNumber.axdv();

        if (weight < 0d || weight > 1d)
        {

            return ErrorValue.NumberInvalid;
        }

        // Scaling happens after the [0, 1] check, so only the total check limits the scaled
        // weight. For example, 0.25 with count 3 adds 0.75, while 0.5 with count 3 adds 1.5 and
        // fails.
        weight *= count;

        totalWeight += weight;

        if (totalWeight > 1d)
        {

            return ErrorValue.NumberInvalid;
        }

        double number = ((NumberValue)value).axdv();

        if (isRange)
        {

            if (number >= lower && number <= upper)
            {

                matchedWeight += weight;
            }
        }
        else
        {

            if (number == lower)
            {

                matchedWeight += weight;
            }
        }

        return null;
    }
}

internal sealed class BinaryRecordWriter : PayloadRecord
{

    internal BinaryRecordWriter()
    {

        // The record kind is fixed when the object is built; WriteRecord and WriteHeader only set
        // size and payload.
        SetKind((short)0x1d);
    }

    internal void WriteRecord(ColumnBuilder builder)
    {

        // The size is 9 header bytes plus 6 per range, so three ranges give 27 bytes.
        SetSize((short)(9 + 6 * builder.bcmr().Count));

        payload = new byte[(int)GetSize()];

        payload[0] = builder.bcmq();

        // The three builder values and the range count are cut to 16 bits by the ushort casts and
        // stored at offsets 1, 3, 5 and 7.
        Array.Copy(BitConverter.GetBytes((ushort)builder.bcms()), 0, payload, 1, 2);

        Array.Copy(BitConverter.GetBytes((ushort)builder.bcmt()), 0, payload, 3, 2);

        Array.Copy(BitConverter.GetBytes((ushort)builder.bcmv()), 0, payload, 5, 2);

        ArrayList ranges = builder.bcmr();

        Array.Copy(BitConverter.GetBytes((ushort)ranges.Count), 0, payload, 7, 2);

        int offset = 9;

        // Each range takes 6 bytes: two 16-bit fields followed by two single bytes, with the two
        // last values truncated to 8 bits.
        for (int i = 0; i < ranges.Count; i++)
        {

            CellRange6 range = (CellRange6)ranges[i];

            Array.Copy(BitConverter.GetBytes((ushort)range.bhlw), 0, payload, offset, 2);

            Array.Copy(BitConverter.GetBytes((ushort)range.bhlx), 0, payload, offset + 2, 2);

            payload[offset + 4] = (byte)range.bhly;

            payload[offset + 5] = (byte)range.bhlz;

            offset += 6;
        }
    }

    internal void WriteHeader(byte kind, int index, int level)
    {

        // The payload is always 15 bytes; offsets 4 to 6 and 8 are left at zero by the new array.
        SetSize((short)15);

        payload = new byte[(int)GetSize()];

        payload[0] = kind;

        // Only the first 2 of the 4 bytes from GetBytes(int) are copied. Under little-endian order
        // this keeps the low 16 bits of index, which repeats at offsets 1, 9 and 11, while level
        // repeats at 3, 13 and 14.
        Array.Copy(BitConverter.GetBytes(index), 0, payload, 1, 2);

        payload[3] = (byte)level;

        payload[7] = 1;

        Array.Copy(BitConverter.GetBytes(index), 0, payload, 9, 2);

        Array.Copy(BitConverter.GetBytes(index), 0, payload, 11, 2);

        payload[13] = (byte)level;

        payload[14] = (byte)level;
    }
}

internal sealed class BinaryBlockReader
{

    /// <summary>
    /// marker and blockLength come from the last 4-byte header; position indexes into bodyBuffer
    /// for the current block.
    /// </summary>
    internal ushort marker;

    internal ushort blockLength;

    internal byte[] headerBuffer;

    internal byte[] bodyBuffer;

    internal int position;

    internal Stream stream;

    internal BinaryBlockReader(Stream stream)
    {

        this.stream = stream;

        headerBuffer = new byte[8];

        // A fixed 8224-byte body buffer is reused for every block.
        bodyBuffer = new byte[2 * 4096 + 32];
    }

    internal void SkipBytes(int count)
    {

        stream.Seek((long)count, SeekOrigin.Current);
    }

    internal void StepBack()
    {

        // Rewinds exactly one 4-byte header, so the next ReadHeader sees it again.
        stream.Seek(-4L, SeekOrigin.Current);
    }

    internal ushort ReadHeader()
    {

        // Throws only when the stream returns no bytes at all.
        if (stream.Read(headerBuffer, 0, 4) == 0)
        {

            throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187969919));
        }

        marker = BitConverter.ToUInt16(headerBuffer, 0);

        blockLength = BitConverter.ToUInt16(headerBuffer, 2);

        return marker;
    }

    internal void ReadBody()
    {

        // Expects the stream to sit on a 2-byte length field, with the marker already consumed
        // elsewhere.
        stream.Read(headerBuffer, 0, 2);

        blockLength = BitConverter.ToUInt16(headerBuffer, 0);

        position = 0;

        if (blockLength > 0)
        {

            if (stream.Read(bodyBuffer, 0, (int)blockLength) == 0)
            {

                throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187969919));
            }
        }
    }

    /// <summary>
    /// Reuses the blockLength set by the last ReadHeader.
    /// </summary>
    internal void ReloadBody()
    {

        position = 0;

        if (blockLength > 0)
        {

            if (stream.Read(bodyBuffer, 0, (int)blockLength) == 0)
            {

                throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187969919));
            }
        }
    }

    internal void Advance(int count)
    {

        position += count;
    }

    /// <summary>
    /// The unchecked readers never look past the current block, so the caller must know the data
    /// lies inside it.
    /// </summary>
    internal int ReadInt32()
    {

        int value = BitConverter.ToInt32(bodyBuffer, position);

        position = position + 4;

        return value;
    }

    internal short ReadInt16()
    {

        short value = BitConverter.ToInt16(bodyBuffer, position);

        position = position + 2;

        return value;
    }

    internal ushort ReadUInt16()
    {

        ushort value = BitConverter.ToUInt16(bodyBuffer, position);

        position = position + 2;

        return value;
    }

    internal byte[] ReadRemaining()
    {

        // Returns null once the block is fully consumed; otherwise returns a copy of the unread
        // tail.
        if (blockLength == position)
        {

            return null;
        }

        byte[] remaining = new byte[blockLength - position];

        Array.Copy(bodyBuffer, position, remaining, 0, remaining.Length);

        return remaining;
    }

    internal void CopyBytes(byte[] target, int offset, int count)
    {

        Array.Copy(bodyBuffer, position, target, offset, count);

        position += count;
    }

    internal byte ReadByte()
    {

        byte value = bodyBuffer[position];

        position++;

        return value;
    }

    internal byte ReadByteChecked()
    {

        if (position == blockLength)
        {

            FetchNextBlock();
        }

        byte value = bodyBuffer[position];

        position++;

        return value;
    }

    internal short ReadInt16Checked()
    {

        // Reads one byte at a time, low byte first, so the two halves may come from different
        // blocks.
        if (position == blockLength)
        {

            FetchNextBlock();
        }

        byte low = bodyBuffer[position];

        position++;

        if (position == blockLength)
        {

            FetchNextBlock();
        }

        int value = low | bodyBuffer[position] << 8;

        position++;

        return (short)value;
    }

    internal ushort ReadUInt16Checked()
    {

        int value = 0;

        // Takes the byte-by-byte path only when fewer than two bytes remain in the block;
        // otherwise it reads both directly.
        if (position + 2 > blockLength)
        {

            if (position == blockLength)
            {

                FetchNextBlock();
            }

            value = bodyBuffer[position];

            position++;

            if (position == blockLength)
            {

                FetchNextBlock();
            }

            value |= bodyBuffer[position] << 8;

            position++;
        }
        else
        {

            value = bodyBuffer[position] | bodyBuffer[position + 1] << 8;

            position += 2;
        }

        return (ushort)value;
    }

    internal void FetchNextBlock()
    {

        int previousMarker = marker;

        ReadHeader();

        // The next block is accepted if its marker is 0x3C or equals the previous marker. A 0x812
        // block is also accepted, and its first 4 body bytes are skipped by starting at position
        // 4. Any other marker throws.
        if (marker == 0x3C || previousMarker == marker)
        {

            ReloadBody();

            if (marker == 0x812)
            {

                position = 4;

                return;
            }
        }
        else
        {

            if (marker == 0x812)
            {

                ReloadBody();

                position = 4;

                return;
            }

            throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187969919));
        }
    }

    internal string ReadLegacyString()
    {

        return null;
    }

    internal string ReadString(bool wideLength)
    {

        if (position == blockLength)
        {

            FetchNextBlock();
        }

        // When wideLength is set, the length is 16 bits (low byte first); otherwise it is a single
        // byte. A flag byte always follows.
        int length = bodyBuffer[position];

        position++;

        if (wideLength)
        {

            length |= bodyBuffer[position] << 8;

            position++;
        }

        int index;

        string text;

        byte[] bytes;

        byte flag = bodyBuffer[position];

        position++;

        // The length and flag are consumed even when a zero length returns null.
        if (length == 0)
        {

            return null;
        }

        text = null;

        if (flag == 1)
        {

            // This returns null when the wide text would run past the end of the block. It does
            // not follow continuation blocks.
            if (position + length * 2 > blockLength)
            {

                return null;
            }

            text = Encoding.Unicode.GetString(bodyBuffer, position, length * 2);

            position += length * 2;
        }
        else
        {

            // Each stored byte becomes the low byte of a UTF-16 unit with a zero high byte, so
            // byte values 0–255 map to the same code points.
            bytes = new byte[2 * length];

            // Stops at the end of the block without fetching another one.
            for (index = 0; index < length && position < blockLength; index++)
            {

                bytes[2 * index] = bodyBuffer[position++];
            }

            text = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        }

        return text;
    }

    internal string ReadLongString()
    {

        int byteCount;

        // The length and flag are read with the checked readers, so they may straddle blocks.
        int length = ReadInt16Checked();

        int chunk;

        string text;

        byte[] bytes;

        int index, offset;

        byte[] wideBytes;

        int copied;

        byte flag = ReadByteChecked();

        if (length == 0)
        {

            return null;
        }

        text = null;

        byteCount = length << 1;

        if (flag == 1)
        {

            // Wide text that overruns the block is copied chunk by chunk. For example, 10
            // characters (20 bytes) with 6 bytes left copies 6, fetches the next block, then
            // copies the remaining 14.
            if (position + byteCount > blockLength)
            {

                wideBytes = new byte[byteCount];

                copied = 0;

                while (true)
                {

                    chunk = blockLength - position;

                    chunk = chunk > byteCount ? byteCount : chunk;

                    Array.Copy(bodyBuffer, position, wideBytes, copied, chunk);

                    byteCount -= chunk;

                    copied += chunk;

                    position += chunk;

                    if (byteCount <= 0)
                    {

                        break;
                    }

                    FetchNextBlock();
                }

                text = Encoding.Unicode.GetString(wideBytes, 0, wideBytes.Length);
            }
            else
            {

                text = Encoding.Unicode.GetString(bodyBuffer, position, byteCount);

                position += byteCount;
            }
        }
        else
        {

            bytes = new byte[byteCount];

            // Narrow text overrunning the block is widened one byte at a time, fetching new blocks
            // as each is used up.
            if (position + length > blockLength)
            {

                offset = 0;

                while (length > 0)
                {

                    if (position == blockLength)
                    {

                        FetchNextBlock();

                        // After a fetch, a block longer than 3 bytes whose body bytes 1 and 2 are
                        // both zero ends the loop early. Only the characters gathered so far are
                        // returned.
                        if (blockLength > 3 && bodyBuffer[1] == 0 && bodyBuffer[2] == 0)
                        {

                            break;
                        }
                    }

                    bytes[offset] = bodyBuffer[position];

                    position++;

                    length--;

                    offset += 2;
                }

                // offset advances by 2 per character read, so only the collected characters are
                // decoded.
                text = Encoding.Unicode.GetString(bytes, 0, offset);
            }
            else
            {

                for (index = 0; index < length; index++)
                {

                    bytes[index << 1] = bodyBuffer[position + index];
                }

                position += length;

                text = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
            }
        }

        return text;
    }
}

internal sealed class EntryList : CollectionBase
{

    /// <summary>
    /// Returns the index of the new item, which is the count minus one after adding.
    /// </summary>
    internal int Add(EntryItem item)
    {

        InnerList.Add(item);

        return InnerList.Count - 1;
    }

    [IndexerName("Entry")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public EntryItem this[int index] => (EntryItem)InnerList[index];
}

internal sealed class CountedHeader : RecordBase3
{

    internal CountedHeader()
    {

        // The type code is fixed here; WriteCount only fills the body.
        typeCode = 573;
    }

    internal void WriteCount(ColumnList columns)
    {

        // The body is 18 bytes, with the column count as 4 bytes at offsets 14 to 17 and every
        // other byte zero.
        bodyBytes = new byte[18];

        Array.Copy(BitConverter.GetBytes(columns.Count), 0, bodyBytes, 14, 4);
    }
}

internal sealed class NodeTreeBuilder : Rule
{

    /// <summary>
    /// Null until EndDocument builds it.
    /// </summary>
    private SessionContext result;

    /// <summary>
    /// nodes receives every node in document order, while bindings receives only the text nodes
    /// added through AddNode.
    /// </summary>
    private Logger nodes;

    /// <summary>
    /// When true, adjacent text sharing one scope is merged into one node; when false, each text
    /// event becomes its own node.
    /// </summary>
    private bool collectText = true;

    /// <summary>
    /// pendingOptions and textBuffer hold a text run not yet emitted; pendingOptions is null when
    /// no run is open.
    /// </summary>
    private ConnectionOptions pendingOptions;

    private readonly Logger bindings = new Logger();

    private readonly StringBuilder textBuffer = new StringBuilder();

    public NodeTreeBuilder() : base()
    {}

    internal bool GetCollectText()
    {

        return collectText;
    }

    internal void SetCollectText(bool value)
    {

        collectText = value;
    }

    internal SessionContext GetRootNode()
    {

        return result;
    }

    protected override void BeginDocument(ParserContext3 context)
    {

        result = null;

        nodes = new Logger();
    }

    protected override void AddText(ParserContext3 context, string text)
    {

        if (collectText)
        {

            ConnectionOptions options = context.GetOrCreateScope();

            // A change of scope closes the previous run before the new text starts a fresh one.
            if (!options.Equals(pendingOptions))
            {

                FlushText();
            }

            pendingOptions = options;

            textBuffer.Append(text);
        }
        else
        {

            AddNode(new NamedBinding(text, context.GetOrCreateScope()));
        }
    }

    protected override void AddComment(ParserContext3 context, CommentNode comment)
    {

        // Text is flushed before any non-text node so that nodes keeps the document order.
        FlushText();

        nodes.adhd(new WrapperKey(comment));
    }

    protected override void AddElement(ParserContext3 context, BreakKind kind)
    {

        FlushText();

        nodes.adhd(new ElementContent(kind));

        switch (kind)
        {

            // Only paragraph and section breaks resolve the bindings gathered so far; other kinds
            // just add the node.
            case BreakKind.Paragraph:

            case BreakKind.Section:

                ResolveBindings(context);

                break;
        }
    }

    protected override void EndDocument(ParserContext3 context)
    {

        FlushText();

        ResolveBindings(context);

        result = new SessionContext(context, nodes);

        // Drops the node list, so BeginDocument must run again before another document is parsed.
        nodes = null;
    }

    private void ResolveBindings(ParserContext3 context)
    {

        KeyBase current = null;

        // Every pending binding is aligned to the filter of the scope active at this break.
        Alignment5 filter = context.GetOrCreateScope().GetFilter();

        foreach (KeyBase item in bindings)
        {

            current = item;

            // Items with a non-zero antd() are skipped; only those with zero are treated as
            // NamedBinding.
            if (current.antd() != 0)
            {

                continue;
            }

            NamedBinding binding = (NamedBinding)current;

            if (binding.GetTarget().GetFilter() != filter)
            {

                ConnectionOptions adjusted = binding.GetTarget().WithFilter(filter);

                // The adjusted options are interned through the context before being set as the
                // new target.
                ConnectionOptions interned = context.Intern(adjusted);

                binding.SetTarget(interned);
            }
        }

        bindings.adhd();
    }

    private void FlushText()
    {

        // Does nothing when no run is open; otherwise it emits the buffered text as one node and
        // empties the buffer.
        if (pendingOptions != null)
        {

            AddNode(new NamedBinding(textBuffer.ToString(), pendingOptions));

            pendingOptions = null;

            textBuffer.Remove(0, textBuffer.Length);
        }
    }

    private void AddNode(KeyBase node)
    {

        // Each node goes into both lists, so ResolveBindings can later retarget it in place.
        nodes.adhd(node);

        bindings.adhd(node);
    }
}
