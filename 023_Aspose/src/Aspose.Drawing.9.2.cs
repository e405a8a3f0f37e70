/*
 * Groups small internal helpers: a chain of matrix stages built by transforming a matrix
 * repeatedly, a reader that pulls bits from table-ordered data blocks, a binary writer that picks
 * a write delegate from its type argument, a map from numeric element codes to element types and
 * byte sizes, an exception type, and an event handler that holds its target weakly. Within
 * BlockBitReader, SeekTo or Advance must open a block before ReadBits has a source to refill from.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

/// <summary>
/// Each stage is built from the previous stage's d(separator) output and points back to it through
/// fcd, so the stage kept in the stage field is the newest one and the input matrix sits at the
/// root.
/// </summary>
internal sealed class MatrixChain
{
    private MatrixStage stage;
    private string separator = ResourceStrings.GetString(-1405692464);
    internal MatrixChain(int[,] matrix, int depth, string separatorOverride = "")
    {
        // An empty override keeps the separator read from resources; any other value replaces it
        // for every stage built below and for GetRootStage.
        separator = separatorOverride != string.Empty ? separatorOverride : separator;
        var root = new MatrixStage(matrix);
        // With depth 0 the chain is one stage wrapping the input matrix; with depth 2 it has three
        // stages, the head linked back twice.
        for (int i = 0; i < depth; i++)
        {
            root = new MatrixStage(root.d(separator))
            {
                fcd = root
            };
        }
        this.stage = root;
    }
    internal int[,] Forward()
    {
        return stage.d(ResourceStrings.GetString(-1405854453));
    }
    internal int[,] Inverse()
    {
        return stage.d(ResourceStrings.GetString(-1405854448));
    }
    internal int[,] Current()
    {
        // GetRootStage pushes each stage's d() result into its parent while climbing, so the
        // matrix returned is the root's after that propagation, not the head's.
        return this.GetRootStage(stage).d();
    }
    /// <summary>
    /// Recursion depth equals the chain depth; it stops at the first node whose fcd is null and
    /// returns that node, and a null node throws ArchiveException2.
    /// </summary>
    private MatrixStage GetRootStage(MatrixStage node)
    {
        if (node == null)
        {
            throw new ArchiveException2(ResourceStrings.GetString(-1405853987));
        }
        if (node.fcd != null)
        {
            int[,] result = node.d();
            // The child's result goes up into the parent before the recursion moves on, so each
            // level receives data from the level beneath it.
            node.fcd.d(result, separator);
            node = GetRootStage(node.fcd);
        }
        return node;
    }
}

/// <summary>
/// Bits come from one block at a time; the current position selects an entry in both offset and
/// length arrays, and the table maps symbols to positions.
/// </summary>
internal sealed class BlockBitReader : BitSourceBase, ByteSource3
{
    private readonly HuffmanTable2 table;
    private readonly Alignment fillOrder;
    private readonly ulong[] offsets;
    /// <summary>
    /// ResetBlock reads this array at the same index as offsets, and the table is sized from
    /// offsets.Length, so it needs at least as many entries.
    /// </summary>
    private readonly ulong[] lengths;
    private SourceBlock source;
    private byte[] buffer;
    private int bufferLength;
    private int index;
    private readonly ArrayReader reader;
    public BlockBitReader(ArrayReader owner, TiffDirectory directory, int tableSize, ulong[] blockOffsets, ulong[] blockLengths, int tableWidth)
    {
        reader = owner;
        fillOrder = directory.GetFillOrder();
        offsets = blockOffsets;
        lengths = blockLengths;
        table = new HuffmanTable2(tableSize, offsets.Length, tableWidth);
    }
    public int GetPosition()
    {
        return index;
    }
    private void SetPosition(int position)
    {
        index = position;
    }
    public long GetLength()
    {
        return (long)offsets[GetPosition()];
    }
    public long GetOffset()
    {
        return (long)lengths[GetPosition()];
    }
    public ArrayReader GetOwner()
    {
        return reader;
    }
    public int PeekSymbol()
    {
        return NextSymbol(table[GetPosition()]);
    }
    /// <summary>
    /// Finds the symbol's position through table.v, or starts at 0 for a non-positive symbol, then
    /// steps one forward but clamps to the last entry. With three entries and the symbol at
    /// position 2, position becomes 3, is pulled back to 2, and the same entry comes back.
    /// </summary>
    public int NextSymbol(int symbol)
    {
        int position = 0;
        if (symbol > 0)
        {
            position = table.v(symbol);
        }
        position++;
        if (position >= table.d())
        {
            position--;
        }
        return table[position];
    }
    /// <summary>
    /// Jumps to the symbol's position, or to 0 when the symbol is not positive, and ResetBlock
    /// opens that block and drops buffered bytes.
    /// </summary>
    public int Advance(int symbol)
    {
        if (symbol > 0)
        {
            this.SetPosition(table.v(symbol));
        }
        else
        {
            this.SetPosition(0);
        }
        ResetBlock();
        return table[this.GetPosition()];
    }
    /// <summary>
    /// Valid positions run from 0 to offsets.Length - 1; anything else throws with the value and
    /// that upper bound in the message.
    /// </summary>
    public int SeekTo(int desiredOffset)
    {
        if (desiredOffset >= 0 && desiredOffset < offsets.Length)
        {
            this.SetPosition(desiredOffset);
            ResetBlock();
            return table[this.GetPosition()];
        }
        throw new ResultException(ResourceStrings.GetString(-1405873748) + desiredOffset.ToString() + ResourceStrings.GetString(-1405873728) + (offsets.Length - 1).ToString());
    }
    /// <summary>
    /// Bytes are appended least significant first into the inherited accumulator hbp, with hbn
    /// counting held bits and hbo indexing the buffer. For count 12 starting empty, the first byte
    /// fills bits 0 to 7 and the second bits 8 to 15, hbn reaches 16 and the loop stops; with
    /// resetInput the mask (1 &lt;&lt; 12) - 1 keeps the low 12 bits.
    /// </summary>
    public ReadResult ReadBits(int count, bool resetInput)
    {
        BlockResult block;
        int code = 0;
        StatusCode status = default(StatusCode);
        ReadReason reason = default(ReadReason);
        string message = null;
        bool complete = true;
        while (hbn < count)
        {
            // An exhausted buffer is refilled from source.igx(), and a non-success status ends the
            // loop before any byte is read from it.
            if (hbo >= bufferLength)
            {
                block = source.igx();
                status = block.c;
                reason = block.n;
                if (block.c != default(StatusCode))
                {
                    // End of data with bits already held returns those bits as the code with a
                    // success status; with nothing held the end-of-data status is returned with
                    // code 0. No mask is applied in either case.
                    if (block.c == StatusCode.EndOfData && hbn != 0)
                    {
                        hbn = count;
                        code = (int)hbp;
                        status = default(StatusCode);
                    }
                    message = block.t;
                    complete = false;
                    break;
                }
                this.buffer = block.d;
                bufferLength = block.v;
                hbo = 0;
                // Refills here pass through BufferWiper.d when the fill order is Start, while
                // LoadBlock does so when it is End.
                if (fillOrder == Alignment.Start)
                {
                    BufferWiper.d(this.buffer, 0, bufferLength);
                }
            }
            hbp |= (uint)buffer[hbo++] << hbn;
            hbn += 8;
        }
        if (complete)
        {
            code = (int)hbp;
            if (resetInput)
            {
                code &= (1 << count) - 1;
            }
        }
        return new ReadResult
        {
            v = message,
            c = code,
            d = status,
            t = reason
        };
    }
    public BlockResult ReadBlock()
    {
        return this.LoadBlock(null, -1, -1);
    }
    public BlockResult ReadBlock(byte[] token, int start, int end)
    {
        return this.LoadBlock(token, start, end);
    }
    private BlockResult LoadBlock(byte[] token, int start, int end)
    {
        // A null token reads the next block in sequence; otherwise the source is asked for the
        // given token and range.
        BlockResult block = ((token == null) ? source.igx() : source.d(token, start, end));
        if (block.c == default(StatusCode))
        {
            buffer = block.d;
            bufferLength = block.v;
            if (fillOrder == Alignment.End)
            {
                BufferWiper.d(block.d, 0, block.v);
            }
        }
        else
        {
            // On failure the buffer is dropped so no stale bytes from an earlier block remain
            // stored.
            buffer = null;
            bufferLength = 0;
        }
        return block;
    }
    /// <summary>
    /// Opens a SourceBlock for the current position and calls base.v(). Setting bufferLength to 0
    /// makes the next ReadBits refill from the new block.
    /// </summary>
    private void ResetBlock()
    {
        long num = (long)offsets[this.GetPosition()];
        long num2 = (long)lengths[this.GetPosition()];
        source = new SourceBlock(this.GetOwner(), num, num2);
        base.v();
        buffer = null;
        bufferLength = 0;
    }
}

/// <summary>
/// The constructor picks a write method from T0's TypeCode. Other types, such as Single or the
/// unsigned integers, leave the delegate null, and GetWriteAction then returns null.
/// </summary>
internal sealed class TypedBinaryWriter<T0> : BinaryWriter
{
    public TypedBinaryWriter(Stream output) : base(output)
    {
        switch (Type.GetTypeCode(typeof(T0)))
        {
            case TypeCode.Boolean:
                SetWriteAction(new WriteAction(WriteBoolean));
                break;
            case TypeCode.Byte:
                SetWriteAction(new WriteAction(WriteByte));
                break;
            case TypeCode.Char:
                SetWriteAction(new WriteAction(WriteChar));
                break;
            case TypeCode.Decimal:
                SetWriteAction(new WriteAction(WriteDecimal));
                break;
            case TypeCode.Double:
                SetWriteAction(new WriteAction(WriteDouble));
                break;
            case TypeCode.Int16:
                SetWriteAction(new WriteAction(WriteShort));
                break;
            case TypeCode.Int32:
                SetWriteAction(new WriteAction(WriteInt));
                break;
            case TypeCode.Int64:
                SetWriteAction(new WriteAction(WriteLong));
                break;
            default:
                break;
        }
    }

    public WriteAction GetWriteAction()
    {
        return writer;
    }

    private void SetWriteAction(WriteAction writer)
    {
        this.writer = writer;
    }

    /// <summary>
    /// Skips the delegate and writes the array's raw bytes to BaseStream, in segments produced by
    /// ArrayHelpers.EnumerateByteSegments called with 4096.
    /// </summary>
    public void WriteArray(T0[] dataItems, int offset, int length)
    {
        foreach (ArraySegment<byte> chunk in ArrayHelpers.EnumerateByteSegments((Array)dataItems, offset, length, 4096))
        {
            BaseStream.Write(chunk.Array, chunk.Offset, chunk.Count);
        }
    }

    /// <summary>
    /// The unboxing cast through object works because the constructor binds only the method whose
    /// TypeCode matches T0.
    /// </summary>
    private void WriteInt(T0 dataItem)
    {
        Write((int)(object)dataItem);
    }
    private void WriteByte(T0 dataItem)
    {
        Write((byte)(object)dataItem);
    }
    private void WriteBoolean(T0 dataItem)
    {
        Write((bool)(object)dataItem);
    }

    private void WriteChar(T0 dataItem)
    {
        Write((char)(object)dataItem);
    }

    private void WriteDecimal(T0 dataItem)
    {
        Write((decimal)(object)dataItem);
    }

    private void WriteDouble(T0 dataItem)
    {
        Write((double)(object)dataItem);
    }

    private void WriteShort(T0 dataItem)
    {
        Write((short)(object)dataItem);
    }
    private void WriteLong(T0 dataItem)
    {
        Write((long)(object)dataItem);
    }

    public delegate void WriteAction(T0 dataItem);

    private WriteAction writer;
}

internal static class ElementTypeMap
{
    /// <summary>
    /// Unlisted codes, such as 0, 9, 10, 16 to 19 or anything above 20, throw; for example 11 maps
    /// to UInt64.
    /// </summary>
    public static ElementCode FromCode(byte native)
    {
        switch (native)
        {
            case 1: return ElementCode.UInt8;
            case 2: return ElementCode.Int8;
            case 3: return ElementCode.UInt16;
            case 4: return ElementCode.Int16;
            case 5: return ElementCode.UInt32;
            case 6: return ElementCode.Int32;
            case 7: return ElementCode.Float32;
            case 8: return ElementCode.Int64;
            case 11: return ElementCode.UInt64;
            case 12: return ElementCode.Float64;
            case 13: return ElementCode.Boolean;
            case 14: return ElementCode.Text;
            case 15: return ElementCode.Binary;
            case 20: return ElementCode.UInt24;
            default:
                throw new Exception(ResourceStrings.GetString(-1405745365));
        }
    }

    /// <summary>
    /// Only the listed fixed-width types get a size. Text and Binary throw one message, and any
    /// other code, including Int64 and UInt64, falls to default and throws another.
    /// </summary>
    public static uint ToSize(ElementCode type)
    {
        switch (type)
        {
            case ElementCode.UInt8:
            case ElementCode.Int8:
            case ElementCode.Boolean:
                return 1;
            case ElementCode.UInt16:
            case ElementCode.Int16:
                return 2;
            case ElementCode.UInt24:
                return 3;
            case ElementCode.UInt32:
            case ElementCode.Int32:
            case ElementCode.Float32:
                return 4;
            case ElementCode.Float64:
                return 8;
            case ElementCode.Text:
            case ElementCode.Binary:
                throw new Exception(ResourceStrings.GetString(-1405745329));
            default:
                throw new Exception(ResourceStrings.GetString(-1405745304));
        }
    }
}

/// <summary>
/// Passes every constructor straight to CodecException2, including the one used for serialization.
/// </summary>
internal class DecodeException3 : CodecException2
{
    public DecodeException3()
    {
    }

    public DecodeException3(string message) : base(message)
    {
    }

    public DecodeException3(string message, Exception innerException) : base(message, innerException)
    {
    }

    public DecodeException3(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}

/// <summary>
/// The handler's method is held strongly and its target weakly, so the subscription does not keep
/// the target alive.
/// </summary>
[DebuggerNonUserCode()]
internal sealed class WeakEventHandler<TEventArgs> where TEventArgs : EventArgs
{
    private readonly Action<WeakEventHandler<TEventArgs>> detachAction;
    private readonly WeakReference weakHost;
    private readonly MethodInfo weakHandlerMethodInfo;
    public WeakEventHandler(EventHandler<TEventArgs> handler, Action<WeakEventHandler<TEventArgs>> detach)
    {
        detachAction = detach;
        weakHandlerMethodInfo = handler.Method;
        weakHost = new WeakReference(handler.Target, true);
    }

    /// <summary>
    /// Once the target has been collected, weakHost.Target is null, so an instance handler with a
    /// live target no longer matches.
    /// </summary>
    public bool Matches(Delegate handler)
    {
        if (handler == null)
            return false;
        return handler.Method == weakHandlerMethodInfo &&
            handler.Target == weakHost.Target;
    }

    [DebuggerNonUserCode()]
    public void Invoke(object sender, TEventArgs e)
    {
        object host = weakHost.Target;
        // Static methods have no target and always run. For instance methods, a collected target
        // triggers detachAction so its owner can unsubscribe.
        if (host != null || weakHandlerMethodInfo.IsStatic)
        {
            // A delegate is rebuilt on every call, and the local host reference keeps the target
            // alive while it runs.
            var action = (Callback3<object, TEventArgs>)Delegate.CreateDelegate(typeof(Callback3<object, TEventArgs>), host, weakHandlerMethodInfo, true);
            action?.Invoke(sender, e);
        }
        else
        {
            detachAction?.Invoke(this);
        }
    }
}
