/*
 * Holds several separate helpers, none of which calls another here. GlyphRenderer turns shaped
 * clusters into one GDI+ driver-string call. LanguageCodes packs two bytes into an int code and
 * maps codes to slots, names and indices. DecompressingStream gives a seekable, read-only view
 * over a memory stream, optionally decompressed, by keeping one window of bytes and reading
 * forward or restarting as needed. EmbeddedSegment exposes a slice of a byte array as a
 * non-writable MemoryStream, and CompactSpacingMeasurer adjusts one glyph metric before scaling
 * it.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.IO.Compression;

static class GlyphRenderer // Draws shaped glyph runs through GDI+.
{
    /// <summary>
    /// With flags 0, GDI+ treats each ushort as a glyph index rather than a character and expects
    /// one position per glyph; a zero matrix means no extra transform.
    /// </summary>
    [DllImport("Gdiplus.dll",
            EntryPoint = "GdipDrawDriverString",
            CharSet = CharSet.Unicode, SetLastError = false,
            CallingConvention = CallingConvention.Winapi)]
    static extern int GdipDrawDriverString(
       IntPtr graphics,
       ushort[] text,
       int length,
       IntPtr font,
       IntPtr brush,
       PointF[] positions,
       int flags,
       IntPtr matrix
       );

    /// <summary>
    /// Flattens every cluster into parallel glyph-index and position lists, then draws them in one
    /// native call; the result is true only when GDI+ returns status 0 (Ok).
    /// </summary>
    public static bool DrawShapedString(Graphics graphics, Font font, Brush brush, FontBase fontBase, ZenbeMex.Shaping.Cluster[] Glyphs, PointF origin)
    {
        IntList glyphIndices = new IntList();
        PointList2 positions = new PointList2();

        PointF current = origin;
        foreach (ZenbeMex.Shaping.Cluster cluster in Glyphs)
        {
            foreach (ZenbeMex.Shaping.Glyph glyph in cluster.Glyphs)
            {
                glyphIndices.dkxd(glyph.GlyphIndex);
                // The drawn position comes from the pen point before it moves; only AdvanceByWidth
                // updates the pen, so whatever AdvanceByOffsets adds is not carried to the next
                // glyph.
                positions.Add(GlyphPositioner.AdvanceByOffsets(glyph, fontBase, current));
                current = GlyphPositioner.AdvanceByWidth(glyph, fontBase, current);
            }
        }
        // Unchecked narrowing keeps the low 16 bits of each index.
        ushort[] text = new ushort[glyphIndices.dkxj()];
        for (int i = 0; i < glyphIndices.dkxj(); i++)
        {
            text[i] = (ushort)glyphIndices[i];
        }

        // The native handles are read from non-public fields by reflection; GetField returns null
        // when a field is not found, which would make GetValue throw NullReferenceException.
        IntPtr graphicsHandle = (IntPtr)typeof(Graphics).GetField(StringTable2.Lookup(-2076936761), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(graphics);
        IntPtr fontHandle = (IntPtr)typeof(Font).GetField(StringTable2.Lookup(-2076936726), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(font);
        IntPtr brushHandle = (IntPtr)typeof(Brush).GetField(StringTable2.Lookup(-2076937191), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(brush);

        // text and positions are filled in the same loop, so their lengths always match the count
        // passed here.
        int status = GdipDrawDriverString(graphicsHandle, text, text.Length, fontHandle, brushHandle, positions.ToArray(), 0, IntPtr.Zero);
        return status == 0;
    }
}

internal abstract class LanguageCodes
{
    protected LanguageCodes() { }

    /// <summary>
    /// These three codes are the ones GetSlot maps to -1 and IsApplicationCode accepts.
    /// </summary>
    public static readonly int WIN_ARABIC = 2308;
    public static readonly int MAC_ARABIC = 2309;
    public static readonly int EGYPTIAN = 2310;

    /// <summary>
    /// Throws ArgumentNullException on null; otherwise packs the lead and trail bytes with
    /// MakeCode.
    /// </summary>
    public static int ToCode(CharsetKey key)
    {
        if (null == key)
            throw new ArgumentNullException();

        return MakeCode(key.LeadByte(), key.TrailByte());
    }

    /// <summary>
    /// Each part is masked to 8 bits, so high 8 and low 4 give 0x804 = 2052, and a high of 0x108
    /// also contributes only 8.
    /// </summary>
    public static int MakeCode(short high, short low)
    {
        return (high & 0xFF) << 8 | low & 0xFF;
    }

    /// <summary>
    /// Listed codes are decided first, for example 2052 gives 4. Any other code falls to its lead
    /// byte: an unlisted 0x08xx code such as 2060 has lead 8 and gives -1, as does a lead that
    /// IsKnownCode rejects.
    /// </summary>
    public static int GetSlot(int code)
    {
        switch (code)
        {
            case 2055:
            case 2056:
            case 2308:
            case 2309:
            case 2310:
                return -1;

            case 2052:
            case 2057:
            case 2074:
                return 4;

            case 2053:
            case 2058:
            case 2075:
                return 5;

            case 2054:
            case 2059:
            case 2076:
                return 6;

            case 1800:
                return 7;

            default:
                short lead = HighByte(code);
                if (lead == 8 || !TypeCodeHelper.IsKnownCode(lead))
                    return -1;

                return ByteLengthHelper.bypb(lead);
        }
    }

    public static int GetSlotOf(CharsetKey key) { return GetSlot(ToCode(key)); }

    /// <summary>
    /// Codes not listed fall to the default lookup.
    /// </summary>
    public static string GetName(int code)
    {
        switch (code)
        {
            case 513: return StringTable2.Lookup(-2077844423);
            case 515: return StringTable2.Lookup(-2077844436);
            case 1025: return StringTable2.Lookup(-2077844397);
            case 1281: return StringTable2.Lookup(-2077844412);
            case 1537: return StringTable2.Lookup(-2077844371);
            case 1027: return StringTable2.Lookup(-2077844330);
            case 1283: return StringTable2.Lookup(-2077844303);
            case 1539: return StringTable2.Lookup(-2077844260);

            case 2052: return StringTable2.Lookup(-2077844862);
            case 2053: return StringTable2.Lookup(-2077844824);
            case 2054: return StringTable2.Lookup(-2077844778);
            case 2055: return StringTable2.Lookup(-2077844740);
            case 2056: return StringTable2.Lookup(-2077844754);
            case 2057: return StringTable2.Lookup(-2077844198);
            case 2058: return StringTable2.Lookup(-2077844223);
            case 2059: return StringTable2.Lookup(-2077844184);
            case 2074: return StringTable2.Lookup(-2077844137);
            case 2075: return StringTable2.Lookup(-2077844113);
            case 2076: return StringTable2.Lookup(-2077844089);
            case 1800: return StringTable2.Lookup(-2077844225);

            case 2308: return StringTable2.Lookup(-2077844242);
            case 2309: return StringTable2.Lookup(-2077843694);
            case 2310: return StringTable2.Lookup(-2077843706);

            default:
                return StringTable2.Lookup(-2076496570);
        }
    }

    /// <summary>
    /// Only these seven codes have an index; every other code gives -1.
    /// </summary>
    public static int GetIndex(int code)
    {
        switch (code)
        {
            case 2074: return 31;
            case 2075: return 32;
            case 2076: return 33;
            case 1027: return 23;
            case 1283: return 24;
            case 1539: return 25;
            case 1800: return 41;

            default:
                return -1;
        }
    }

    /// <summary>
    /// Bits above 15 are dropped, so FromCode(MakeCode(h, l)) gives back h and l only when both lie
    /// in 0–255; 2052 splits into 8 and 4.
    /// </summary>
    public static short HighByte(int code) { return (short)((code >> 8) & 0xFF); }
    public static short LowByte(int code) { return (short)(code & 0xFF); }
    public static CharsetKey FromCode(int code) { return CharsetKey.CreatePair(HighByte(code), LowByte(code)); }

    /// <summary>
    /// The hex part is uppercase without leading zeros, so 2052 is written as 804.
    /// </summary>
    public static string Describe(int code)
    {
        string hex = Convert.ToString(code, 16).ToUpperInvariant();
        return GetName(code) + StringTable2.Lookup(-2077843670) + hex + StringTable2.Lookup(-2076844136);
    }

    public static bool IsSpecial(int code)
    {
        // Codes from 130048 to 130559 (0x1FC00–0x1FDFF) shift down to 254; negative codes stay
        // negative and never match.
        return code >> 9 == 254;
    }

    public static bool IsExtended(int code)
    {
        // Besides 2074–2076, any code whose low byte is 3 counts, for example 1027 (0x403) and 515
        // (0x203).
        if (code >= 2074 && code <= 2076)
            return true;

        return 3 == LowByte(code);
    }

    public static bool IsApplicationCode(int code)
    {
        if (WIN_ARABIC == code || MAC_ARABIC == code || EGYPTIAN == code)
            return true;

        return false;
    }

    public static bool IsAlternate(int code)
    {
        // Covers 2052–2054 and 2057–2059, leaving out 2055 and 2056.
        if ((code >= 2052 && code <= 2054) || (code >= 2057 && code <= 2059))
            return true;

        return false;
    }
}

// A read-only stream over a possibly compressed backing stream.
// After the call to ToArray, leaves the stream position pointing to where it was when ToArray is called.
internal sealed class DecompressingStream : System.IO.MemoryStream
{
    #region Fields

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly System.IO.Stream baseStream;
    /// <summary>
    /// Replaced by Rewind whenever reading restarts from the beginning.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.IO.Stream readStream;
    /// <summary>
    /// Logical offset into the decompressed data, not into baseStream.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long position;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int bufferSize;
    /// <summary>
    /// Number of valid bytes in buffer; 0 means the source is exhausted and reads return 0 or -1.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int bufferedCount;
    /// <summary>
    /// Logical offset of buffer[0], so the window covers bufferStart up to bufferStart +
    /// bufferedCount.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long bufferStart;
    /// <summary>
    /// Taken from the caller and reported as Length without being measured.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly long length;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] buffer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool compressed;
    #endregion

    #region Constructors

    public DecompressingStream(System.IO.MemoryStream backStoreStream, long expectedLength, bool hasStoreCompressed)
    {
        try
        {
            length = expectedLength;
            compressed = hasStoreCompressed;

            const int PREVIEW_SIZE = 131072;
            const int DEFAULT_SIZE = 32768;
            const long THRESHOLD_BYTE_BUFFER_SIZE = 614400;

            // For example, an expected length of 1,000,000 picks 131072 and 10,000 picks 32768,
            // which is then capped to 10,000; a length of 0 gives a zero-size buffer, so every
            // read reports end of data.
            long byteBufferSize = expectedLength > THRESHOLD_BYTE_BUFFER_SIZE ? PREVIEW_SIZE : DEFAULT_SIZE;
            bufferSize = (int)System.Math.Min(length, byteBufferSize);

            baseStream = backStoreStream;
            Rewind();
        }
        catch (Exception innerException)
        {
            // Any failure leaves as DocumentProcessingException, wrapping other exception types
            // once.
            if (innerException is DocumentProcessingException)
                throw;
            else
                throw new DocumentProcessingException(StringTable2.Lookup(-2076455916), innerException);
        }
    }

    #endregion

    /// <summary>
    /// readStream only reads forward, so going back before the window means restarting from byte 0;
    /// the buffer array is allocated once and reused.
    /// </summary>
    private void Rewind()
    {
        position = 0;
        bufferStart = 0;
        baseStream.Position = 0;
        if (buffer == null)
            buffer = new byte[bufferSize];

        if (compressed && readStream != null)
            readStream.Close();
        System.IO.Stream source = compressed ? new ProtectedStream(baseStream, CompressionMode.Decompress, true) : baseStream;
        readStream = new LimitedStream(source);
        // Fewer than bufferSize bytes are loaded when the source is shorter.
        bufferedCount = readStream.Read(buffer, 0, bufferSize);
    }

    #region Properties

    public override long Length { get { return length; } }

    public override long Position
    {
        get { return position; }
        set { SeekTo(value); }
    }
    #endregion

    #region Methods

    /// <summary>
    /// A target inside the window only moves position. Otherwise windows are read forward until one
    /// covers the target: with 32768-byte windows from the start, target 70000 needs two fills,
    /// ending at [65536, 98304). A target past the data stops when bufferedCount reaches 0, and
    /// later reads return 0.
    /// </summary>
    private void SeekTo(long target)
    {
        if (!IsBuffered(target))
        {
            if (target < 0)
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076443527));
            else if (target < bufferStart)
                Rewind();

            while (!IsBuffered(target) && bufferedCount > 0)
                FillBuffer();
        }

        position = target;
    }

    private bool IsBuffered(long target)
    {
        return bufferStart <= target && target < bufferStart + bufferedCount;
    }

    public override bool CanRead { get { return true; } }

    public override bool CanSeek { get { return true; } }

    public override bool CanWrite { get { return false; } }

    /// <summary>
    /// The base MemoryStream holds no data here, so closing the two wrapped streams is what
    /// releases resources.
    /// </summary>
    public override void Close()
    {
        baseStream.Close();
        readStream.Close();
    }

    protected override void Dispose(bool disposing)
    {
        baseStream.Dispose();
        readStream.Dispose();
        base.Dispose(disposing);
    }

    public override int Read(byte[] buffer, int offset, int n)
    {
        if (bufferedCount == 0)
            return 0;

        long byteCount, copyChunk;
        int localOffset, localRead;
        int req = n;

        for (byteCount = 0, localOffset = offset; req > byteCount; localOffset += (int)copyChunk)
        {
            // Maps the stream position to an offset in the buffer, measured from the start of the
            // current window; for example, with the window starting at 32768, position
            // 40000 reads buffer index 7232.
            localRead = (int)(position - bufferStart);
            // The chunk is the smaller of what is left in the window and what is still wanted: at
            // index 7232 of a 32768-byte window with n = 30000, 25536 bytes come first, then 4464
            // after a refill.
            copyChunk = System.Math.Min(bufferedCount - localRead, n - byteCount);
            System.Array.Copy(this.buffer, localRead, buffer, localOffset, copyChunk);
            position += copyChunk;
            byteCount += copyChunk;

            // A refill happens only when the copy has used up the window.
            if (!IsBuffered(position))
                FillBuffer();

            // At the end of the source a partial count is returned.
            if (bufferedCount == 0)
                return (int)byteCount;
        }

        return (int)byteCount;
    }

    private int FillBuffer()
    {
        // The next window starts right after the current one, so windows are read strictly in
        // sequence and the old contents are overwritten.
        int actual = readStream.Read(buffer, 0, bufferSize);
        bufferStart += bufferedCount;
        bufferedCount = actual;
        return actual;
    }

    public override int ReadByte()
    {
        if (bufferedCount == 0)
            return -1;

        byte b = buffer[position - bufferStart];
        position += 1;

        // Refills as soon as the last byte of the window is consumed, keeping position inside a
        // loaded window for the next call.
        if (!IsBuffered(position))
            FillBuffer();

        return b;
    }

    public override byte[] GetBuffer()
    {
        // Returns a fresh full copy, not a live internal buffer, so writes to it do not reach the
        // stream.
        return ToArray();
    }

    public override long Seek(long offset, System.IO.SeekOrigin loc)
    {
        // An origin outside the three cases leaves position unchanged.
        switch (loc)
        {
            case System.IO.SeekOrigin.Begin:
                SeekTo(offset);
                break;
            case System.IO.SeekOrigin.Current:
                SeekTo(position + offset);
                break;
            case System.IO.SeekOrigin.End:
                // The offset is added to the length, so with this origin a negative offset
                // moves back from the end.
                SeekTo(length + offset);
                break;
        }

        return position;
    }

    /// <summary>
    /// Reads the whole length from the start, then seeks back to the saved position; throws
    /// EndOfStreamException when the source ends before length bytes.
    /// </summary>
    public override byte[] ToArray()
    {
        long pos = position;
        SeekTo(0);

        byte[] storage = new byte[length];

        // Lengths beyond int range cannot be passed as a Read count, so they are copied in
        // window-sized chunks.
        if (length > 2147483647)
            CopyAllTo(storage, length);
        else
        {
            int actual = 0;
            int done = 0;
            int desired = (int)length;
            while (done < desired && (actual = Read(storage, done, desired - done)) > 0)
                done += actual;

            if (done < desired)
                throw new System.IO.EndOfStreamException(string.Format(StringTable2.Lookup(-2076443490), desired, done));
        }

        SeekTo(pos);
        return storage;
    }

    private void CopyAllTo(byte[] target, long count)
    {
        long readChunk = 0;
        byte[] localBuffer = new byte[bufferSize];
        // Stops when count bytes are copied or Read returns 0, without reporting a shortfall.
        for (int actual = Read(localBuffer, 0, bufferSize); readChunk < count && actual > 0; readChunk += actual)
        {
            System.Array.Copy(localBuffer, 0, target, readChunk, actual);
            actual = Read(localBuffer, 0, bufferSize);
        }
    }

    /// <summary>
    /// The stream is read-only: every write path throws NotImplementedException.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int n) { throw new NotImplementedException(StringTable2.Lookup(-2076443476)); }

    public override void WriteByte(byte value) { throw new NotImplementedException(StringTable2.Lookup(-2076443436)); }

    public override void WriteTo(System.IO.Stream stream) { throw new NotImplementedException(StringTable2.Lookup(-2076443408)); }

    public override void SetLength(long value) { throw new NotImplementedException(StringTable2.Lookup(-2076442850)); }
    #endregion

}

// A BinaryResourceBase backed by a segment of a byte array.
internal sealed class EmbeddedSegment : BinaryResourceBase
{
    #region Fields

    private readonly byte[] data;
    private readonly int offset;
    private readonly int count;
    #endregion
    #region Constructors

    internal EmbeddedSegment(string path, string password, byte[] bytes) : this(null, path, password, bytes, 0, bytes.LongLength) { }

    internal EmbeddedSegment(string path, string password, System.IO.MemoryStream memory) : this(null, path, password, memory) { }

    internal EmbeddedSegment(string path, string password, byte[] bytes, int offset, int length) : this(null, path, password, bytes, offset, length) { }

    /// <summary>
    /// GetBuffer can be longer than the data, so memory.Length bounds the segment; for a
    /// DecompressingStream, GetBuffer yields a full decompressed copy, which the segment then
    /// holds.
    /// </summary>
    internal EmbeddedSegment(System.Text.Encoding encoding, string path, string password, System.IO.MemoryStream memory) : this(encoding, path, password, memory.GetBuffer(), 0, memory.Length) { }

    internal EmbeddedSegment(System.Text.Encoding encoding, string path, string password, byte[] bytes, int offset, long length) : base(encoding, path, password)
    {
        data = bytes;
        this.offset = offset;
        // The length is narrowed to int to match the MemoryStream constructor.
        count = (int)length;
    }
    #endregion
    #region Internal Methods

    internal override System.IO.MemoryStream CreateStream()
    {
        // Each call gives a new non-writable view over the same array, without copying;
        // publiclyVisible lets callers use GetBuffer on it.
        return new System.IO.MemoryStream(data, offset, count, writable: false, publiclyVisible: true);
    }
    #endregion
}

internal sealed class CompactSpacingMeasurer : GlyphMetricsBase
{
    private readonly bool strongTrim;

    internal CompactSpacingMeasurer(FontMatch font, float emSize, bool strongTrim, bool trimLeading) : base(font, emSize, trimLeading, false, false)
    {
        this.strongTrim = strongTrim;
    }

    public override float MeasureGlyph(int ascender, float emSize)
    {
        return dkvm().adbr(dkvm().addb(ascender), emSize);
    }

    public override float MeasureGlyphCompact(int descender, float emSize)
    {
        int value = dkvm().addb(descender);
        // With strongTrim the value is scaled by 0.98 and truncated toward zero before scaling by
        // emSize, so 1000 becomes 980 and 1001 also becomes 980.
        if (strongTrim)
            value = (int)(value * 0.98F);

        return dkvm().adbr(value, emSize);
    }
}
