/*
 * Holds several small internal helpers. A character encoder returns one byte for ASCII and two
 * big-endian bytes from a static map otherwise. A numeric text reader gathers ASCII bytes from a
 * byte scanner and parses them to a double when scanning finishes. A palette lookup builder
 * expands packed indices into RGB bytes, and a stream record base reads its header fields in a
 * fixed order before subclasses read the body. The rest are a rectangle with resolution fallbacks,
 * a block-by-block buffered reader and a spin-based reader-writer lock.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;

internal sealed class CharEncoder
{
    private static readonly Dictionary<char, ushort> charMap;

    /// <summary>
    /// Gets the one-byte or two-byte code point for a character in the standard encoding
    /// </summary>
    public static byte[] EncodeChar(char character)
    {
        // Characters below 128 come back as their own single byte, e.g. 'A' (65) gives {65}.
        if (character < 128)
            return new[] {(byte) character};

        // A mapped character yields its 16-bit code high byte first, e.g. code 0x8140 gives {0x81,
        // 0x40}.
        if (charMap.TryGetValue(character, out ushort code))
            return new[] {(byte) (code >> 8), (byte) code};

        // Unmapped characters get two zero bytes, so the result always has length 1 or 2.
        return new byte[2];
    }
}

internal abstract class BaseHolder
{
    protected BaseHolder() { }
}

internal sealed class TextValueReader : ByteScanner
{
    private double value;
    private StringBuilder builder;

    public TextValueReader(ByteScanner scanner, byte[] data) : base(scanner, data)
    {
        // The inherited haq and hap tables start out empty for this reader.
        haq = new byte[][] { };
        hap = new byte[][] { };
        builder = new StringBuilder();
    }

    public double Value() => value;

    public void Value(double value)
    {
        this.value = value;
    }

    public override void Reset()
    {
        // Reset puts value back to double.MinValue and drops the collected text before the base
        // class resets its own state.
        value = double.MinValue;
        builder = new StringBuilder();
        base.Reset();
    }

    protected override bool TryReadBytes(int index, out byte[] bytes, out int position)
    {
        position = -1;
        bytes = null;
        // A numeric byte at index counts as a match: no bytes are returned, and position marks
        // where the number starts.
        if (NumberParser.IsNumericByteAt(has, index))
        {
            position = index;
            bytes = new byte[0];
            return true;
        }
        return false;
    }

    protected override byte[] ReadBytesOrSkip(int index, out int position)
    {
        position = -1;
        // A non-numeric byte ends the run: position is set to the byte before it and an empty
        // array comes back, while a numeric byte returns null.
        if (!NumberParser.IsNumericByteAt(has, index))
        {
            position = index - 1;
            return new byte[0];
        }
        return null;
    }

    protected override void AppendChar(int index)
    {
        // Each byte is decoded on its own as ASCII and added to the text before the base append
        // runs.
        builder.Append(Encoding.ASCII.GetString(new byte[] { has[index] }));
        base.AppendChar(index);
    }

    protected override void Finish()
    {
        // The text gathered by AppendChar is parsed here, so value is only meaningful after Finish
        // has run.
        value = NumberParser.ParseDouble(builder.ToString());
        base.Finish();
    }
}

internal sealed class RgbLookupBuilder : LookupBuilderBase
{
    public RgbLookupBuilder() { }

    /// <summary>
    /// The table has one row for each byte value 0..255. Each row is d*c bytes long and is filled
    /// with three bytes per pixel, for c pixels packed into that byte.
    /// </summary>
    protected override byte[][] BuildLookupTable(int[] palette)
    {
        byte[][] table = new byte[256][];
        int rowLength = this.d * this.c;
        for (int value = 0; value < 256; ++value)
        {
            table[value] = new byte[rowLength];
            int offset = 0;
            for (int pixel = 0; pixel < this.c; ++pixel)
            {
                // Shift binds looser than arithmetic and & looser than shift, so this is (value >>
                // (8 - (pixel+1)*N)) & t. With N=2 and t=3, value 228 (11100100) gives indices 3,
                // 2, 1, 0 for pixels 0 to 3.
                int index = value >> 8 - (pixel + 1) * this.N & this.t;
                int color = palette[index];

                // Palette entries are read as 0xRRGGBB. Each byte cast keeps only the low 8 bits
                // of the shifted value.
                byte r = (byte)(color >> 16);
                byte g = (byte)(color >> 8);
                byte b = (byte)color;

                table[value][offset++] = r;
                table[value][offset++] = g;
                table[value][offset++] = b;
            }
        }
        return table;
    }
}

internal sealed class RgbPixelWriter : EncoderBase
{
    public RgbPixelWriter(IProcessor processor) : base(processor) { }

    public override int ChannelCount => 3;

    protected override byte[] PackPixels(int[] pixels)
    {
        int count = pixels.Length;
        // The output buffer holds three bytes for each input pixel.
        byte[] result = this.c.c(count * 3);
        ujiFd(pixels, 0, result, 0, count);
        return result;
    }
}

internal abstract class StreamRecord
{
    protected uint offset;
    protected ushort flags;

    protected ConditionSpec header;

    protected ushort secondaryIndex;

    protected List<Chunk> items = new List<Chunk>();

    protected StreamRecord() {}
    
    public uint GetOffset() => offset;

    public ushort GetFlags() => flags;

    public ConditionSpec GetHeader() => header;

    public ushort GetSecondaryIndex() => secondaryIndex;

    public List<Chunk> GetItems() => items;

    /// <summary>
    /// The order of reads is fixed: flags, then the header word, then the value list. A secondary
    /// index is read only when header.n() is true, and is ushort.MaxValue otherwise. Reordering
    /// these would misalign every later field.
    /// </summary>
    internal void Read(long position, RecordWriter6 reader)
    {
        // The position is stored truncated to uint, so positions above uint.MaxValue wrap.
        offset = (uint) position;
        reader.d(offset);
        flags = reader.jpb();
        header = new ConditionSpec(reader.jpb());
        List<ushort> values = BlockBase.d(reader);
        secondaryIndex = header.n() ? reader.jpb() : ushort.MaxValue;
        ReadBody(values, reader);
    }
    
    /// <summary>
    /// Throws DataFormatException when the block's d() is zero. Otherwise the block reads itself
    /// through LWiFd and the same instance is returned.
    /// </summary>
    internal static T ReadRequired<T>(T block, RecordWriter6 reader) where T : Chunk
    {
        if (((BlockBase)block).d() == 0u)
        {
            throw new DataFormatException(ResourceStrings.GetString(-1405648805));
        }
        block.LWiFd(reader);
        return block;
    }

    internal abstract void ReadBody(List<ushort> values, RecordWriter6 reader);
}

[Category(CategoryKind.Internal)]
internal abstract class ArrayBackedBlock : IfdEntry
{
    public abstract Array GetData();

    protected abstract void WriteData(BaseReader2 reader);

    [ConstructorMarker]
    protected ArrayBackedBlock(ushort tag) : base(tag) { }

    /// <summary>
    /// Reports the data array's element count cast to uint, not count times element size, and 0
    /// when GetData returns null.
    /// </summary>
    public sealed override ulong ByteLength
    {
        get
        {
            uint length = 0u;
            if (GetData() != null)
            {
                length = (uint)GetData().LongLength;
            }
            return length;
        }
    }

    /// <summary>
    /// When bliFd() exceeds reader.QEiFc(), only the given value is passed to ZLiFc. Null data
    /// passes 0L, and only otherwise does the subclass write the array.
    /// </summary>
    protected sealed override void WriteValue(BaseReader2 reader, long value)
    {
        if (bliFd() > reader.QEiFc())
        {
            reader.ZLiFc(value);
            return;
        }
        if (GetData() == null)
        {
            reader.ZLiFc(0L);
            return;
        }
        WriteData(reader);
    }
}

internal sealed class LayoutRect
{
    private readonly int left;
    private readonly int top;
    private readonly int width;
    private readonly int height;
    private double scaleX;
    private double scaleY;
    private bool isDefaulted;

    private LayoutRect(int left, int top, int width, int height, double scaleX, double scaleY)
    {
        this.left = left; this.top = top; this.width = width; this.height = height; this.scaleX = scaleX; this.scaleY = scaleY;
        // If either scale is zero, both become 96 and isDefaulted is set, even when the other
        // scale was nonzero.
        if (scaleX == 0.0 || scaleY == 0.0)
        {
            isDefaulted = true;
            this.scaleX = 96.0; // Default horizontal screen resolution;
            this.scaleY = 96.0; // Default vertical screen resolution;
        }
    }

    public static LayoutRect Empty() => new LayoutRect(0, 0, 0, 0, 0.0d, 0.0d);

    public static LayoutRect Create(int width, int height, double scaleX, double scaleY) => new LayoutRect(0, 0, width, height, scaleX, scaleY);

    public static LayoutRect CreateSized(int left, int top, int right, int bottom, double scaleX, double scaleY)
    {
        // Width and height are right minus left and bottom minus top, with no check, so right <
        // left gives a negative width.
        int width = right - left;
        int height = bottom - top;
        return new LayoutRect(left, top, width, height, scaleX, scaleY);
    }

    public static LayoutRect CreateScaled(int left, int top, int right, int bottom, int resolutionX, int resolutionY)
    {
        int width = right - left;
        int height = bottom - top;
        // A zero resolution gives scale 0, which the constructor then replaces with the 96
        // fallback for both axes.
        double scaleX = resolutionX != 0 ? width/UnitConverter.m(resolutionX) : 0.0;
        double scaleY = resolutionY != 0 ? height/UnitConverter.m(resolutionY) : 0.0;

        return new LayoutRect(left, top, width, height, scaleX, scaleY);
    }

    public int GetLeft() => left;

    public int GetTop() => top; //top

    /// <summary>
    /// Right and bottom are rebuilt from left plus width, so CreateSized's right and bottom come
    /// back unchanged.
    /// </summary>
    public int GetRight() => GetLeft() + GetWidth();
    public int GetBottom() => GetTop() + GetHeight();

    public int GetWidth() => width;
    public int GetHeight() => height;

    public double GetScaleX() => scaleX;
    public double GetScaleY() => scaleY;
    public bool IsDefaulted() => isDefaulted;

    public double GetScaledWidth() => UnitConverter.ita(width, scaleX);
    public double GetScaledHeight() => UnitConverter.ita(height, scaleY);

    public int GetWidthUnits() => UnitConverter.itj(GetScaledWidth());
    public int GetHeightUnits() => UnitConverter.itj(GetScaledHeight());

    public int GetWidthSteps() => UnitConverter.c((double)GetWidth(), GetScaleX());
    public int GetHeightSteps() => UnitConverter.c((double)GetHeight(), GetScaleY());

    public Size GetSize() => new Size(width, height);
}

internal sealed class EmptyMarker
{
    public EmptyMarker() { }
}

internal sealed class BufferedStreamReader : StreamBase
{
    private readonly BufferWindow window;
    //%This is the position inside the _currentBlock (the block
    //%that the DataStream has currently got hold of
    private int position;
    //%This is the block size of the _currentBlock
    private int blockSize;
    private ByteSource source;

    public BufferedStreamReader(ByteSource source)
    {
        this.source = source;
        window = new BufferWindow(source);
    }

    internal bool HasMore() => window.inr();

    public void Feed(byte[] buffer, int offset, int count) => window.d(buffer, offset, count);

    internal void Prefill(long length)
    {
        // The prefill size is capped at 8388608 bytes (8 MiB); shorter lengths pass through as
        // they are.
        long limited = length < 8388608L ? length : 8388608L;
        window.d(limited);
    }

    internal void ResetBuffer() => window.d(8388608L);

    internal byte[] ReadBytes(int count)
    {
        byte[] result = new byte[count];
        ReadInto(result, 0, count);
        return result;
    }

    internal void ReadInto(byte[] buffer, int offset, int count)
    {
        // A zero count returns at once, before any block is touched.
        if (count == 0)
            return;
        //%Checks if the previous block has enough bytes for reading 
        if (blockSize - (position - window.ins()) >= count)
        {
             System.Array.Copy(window.d(), position, buffer, offset, count);
             position = position + count;
         }
        else
        {
            // The number of bytes that can be read from the last block
            int read = blockSize - (position - window.ins());

             System.Array.Copy(window.d(), position, buffer, offset, read);

            position += read;

            // Continuing that example with count 10: 4 bytes are copied, then a 5-byte block
            // brings read to 9, and the next block supplies the last byte.
            while (read < count)
            {

                //%Read the next block
                int blockEnd = window.v();

                //%Check to see if it is the end of the stream
                if (blockEnd == 0)
                    return;

                position = window.ins();
                blockSize = blockEnd - window.ins();

                //%Checks if this block is the last block to be read
                if ((blockSize + read) >= count)
                {
                     System.Array.Copy(window.d(), position, buffer, offset + read, count - read);
                    position = position + (count - read);
                    return;
                }
                else
                {
                     System.Array.Copy(window.d(), position, buffer, offset + read, blockSize);
                    position = position + blockSize;
                    read += blockSize;
                }
            }
        }
    }

    protected override void DisposeManaged()
    {
        // The source is disposed once and set to null, so a second dispose skips it before the
        // base cleanup.
        if (source != null)
        {
            source.Dispose();
            source = null;
        }
        
        base.DisposeManaged();
    }
}

internal sealed class DefaultSink : ProviderBase
{
    public DefaultSink() { }
}

internal sealed class SpinReadWriteLock
{
    /// <summary>
    /// state is 0 when free, 1 while readers hold the lock, and 2 once a writer has claimed it.
    /// readerCount includes readers that are briefly backing off.
    /// </summary>
    private int readerCount, state;
    readonly System.Threading.Mutex writerMutex = new System.Threading.Mutex();

    public SpinReadWriteLock() { }

    public void EnterRead()
    {
        var sw = new System.Threading.SpinWait();

        // The reader is counted first. The exchange succeeds only when state is 0, and a return
        // of 1 means readers already hold the lock. So a reader withdraws and spins only while a
        // writer has set state to 2.
        System.Threading.Interlocked.Increment(ref readerCount);
        while (System.Threading.Interlocked.CompareExchange(ref state, 1, 0) == 2)
        {
            ExitRead();
            sw.SpinOnce();
            System.Threading.Interlocked.Increment(ref readerCount);
        }
    }

    public void ExitRead()
    {
        // Only the last reader to leave clears the readers' state 1; a writer's 2 is left alone.
        if (System.Threading.Interlocked.Decrement(ref readerCount) == 0)
            System.Threading.Interlocked.CompareExchange(ref state, 0, 1);
    }

    public void EnterWrite()
    {
        // The mutex keeps writers to one at a time, so only one writer ever claims state 2.
        writerMutex.WaitOne();

        var sw = new System.Threading.SpinWait();

        // The writer claims state 2, then waits until no reader is counted.
        System.Threading.Interlocked.Exchange(ref state, 2);
        while (System.Threading.Volatile.Read(ref readerCount) != 0)
            sw.SpinOnce();
    }

    public void ExitWrite()
    {
        // Clearing state before releasing the mutex lets spinning readers' exchange from 0
        // succeed. Because a Mutex is owned by the thread that took it, ExitWrite must run on the
        // thread that called EnterWrite.
        state = 0;

        writerMutex.ReleaseMutex();
    }
}
