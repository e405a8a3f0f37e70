/*
 * Groups several types. One is a name-keyed collection that writes entry streams into an archive
 * writer either at once or on Flush. Others build an octagon path, wrap a two- or three-element
 * sequence, define an abstract step, read a tagged-field record header, and buffer input into
 * 4-byte blocks for a digest.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
/// <summary>
/// Entries are kept under their untrimmed names, while their streams go to writer under the name
/// with leading slashes removed: key '/a.xml' is written as 'a.xml'.
/// </summary>
internal sealed class EntryStreamCollection : IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArchiveWriter2 writer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IDictionary entries;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayList pending = new ArrayList();
    public EntryStreamCollection(ArchiveWriter2 writer)
    {
        this.writer = writer;
        entries = CollectionFactory2.befw();
    }
    public int GetCount()
    {
        return entries.Count;
    }
    public void Add(fzq entry)
    {
        // The stream is rewound so its whole content is written and is closed afterwards. Null is
        // then passed to bdga's MemoryStream overload before the entry is registered under bdga().
        entry.bdgd().Position = 0L;
        writer.AddEntry(TrimLeadingSlash(entry.bdga()), entry.bdgd());
        entry.bdgd().Close();
        entry.bdga((MemoryStream)null);
        entries.Add(entry.bdga(), entry);
    }
    public void AddPending(fzq entry)
    {
        entry.bdgd().Position = 0L;
        // The entry is registered at once, so Contains, the indexer and enumeration see it before
        // Flush writes it.
        pending.Add(entry);
        entries.Add(entry.bdga(), entry);
    }
    public void Flush()
    {
        // The pending list is cleared afterwards, so each stream is written only once.
        foreach (fzq entry in pending)
        {
            // The stream is rewound again because its position may have moved since AddPending.
            entry.bdgd().Position = 0L;
            writer.AddEntry(TrimLeadingSlash(entry.bdga()), entry.bdgd());
            entry.bdgd().Close();
            entry.bdga((MemoryStream)null);
        }
        pending.Clear();
    }
    public bool Contains(string name)
    {
        return entries.Contains(name);
    }
    [IndexerName("cdfu")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public fzq this[string name]
    {
        get
        {
            return (fzq)entries[name];
        }
    }
    [jyx]
    IEnumerator IEnumerable.GetEnumerator()
    {
        // Yields entries.Values, written and pending entries alike.
        return entries.Values.GetEnumerator();
    }
    private static string TrimLeadingSlash(string name)
    {
        // Every leading slash is removed: '//x/y' becomes 'x/y'.
        return name.TrimStart(new char[] { '/' });
    }
    private static string ToFileUri(string path)
    {
        return StringPool.Lookup(-187744852) + path.Replace('\\', '/');
    }
}
internal sealed class OctagonGeometry : ShapeBase2
{
    internal override GraphicsPath CreateOctagonPath(RectangleF bounds)
    {
        GraphicsPath path = new GraphicsPath();
        float inset;
        // The inset is the shorter side times the first adjustment over 21600, or times 0.3 when
        // there is no adjustment. A 100 by 60 box with adjustment 5400 gives 15, and with none
        // gives 18.
        if (birh.rkv.amgj.Count > 0)
        {
            inset = Math.Min(bounds.Width, bounds.Height) * (Convert.ToSingle(((ShapeAdjustment)birh.rkv.amgj[0]).aygm()) / 21600f);
        }
        else
        {
            inset = Math.Min(bounds.Width, bounds.Height) * 0.3f;
        }
        // A zero or negative inset falls back to the plain rectangle at bounds' own position.
        if (inset <= 0f)
        {
            path.AddRectangle(bounds);
            path.CloseFigure();
            return path;
        }
        // Vertices run clockwise in screen coordinates from the left end of the top edge, each
        // corner cut by inset along both sides. They are offset by birj and birk rather than by
        // bounds.X and bounds.Y.
        PointF[] points = new PointF[8];
        points[0] = new PointF(inset + birj, birk);
        points[1] = new PointF(bounds.Width - inset + birj, birk);
        points[2] = new PointF(bounds.Width + birj, inset + birk);
        points[3] = new PointF(bounds.Width + birj, bounds.Height - inset + birk);
        points[4] = new PointF(bounds.Width - inset + birj, bounds.Height + birk);
        points[5] = new PointF(inset + birj, bounds.Height + birk);
        points[6] = new PointF(birj, bounds.Height - inset + birk);
        points[7] = new PointF(birj, inset + birk);
        path.AddLine(points[0], points[1]);
        path.AddLine(points[1], points[2]);
        path.AddLine(points[2], points[3]);
        path.AddLine(points[3], points[4]);
        path.AddLine(points[4], points[5]);
        path.AddLine(points[5], points[6]);
        path.AddLine(points[6], points[7]);
        path.AddLine(points[7], points[0]);
        path.CloseFigure();
        return path;
    }
}
internal sealed class TwoArgumentSpec : SerializableBase
{
    internal ElementSet Arguments;
    internal Header kind;
    internal PaintSource Options;
    internal AlertData Extra;
    /// <summary>
    /// Accepts only 2 or 3 elements and otherwise throws with the count. The first two are parsed
    /// now and the third only when GetExtra first asks for it.
    /// </summary>
    public TwoArgumentSpec(ElementSet set)
    {
        if (set.Count() < 2 || set.Count() > 3)
        {
            throw new ArgumentException(StringPool.Lookup(-188232360) + set.Count());
        }
        Arguments = set;
        kind = Header.abwv(set[0]);
        Options = PaintSource.lte(set[1]);
    }
    public Header GetKind()
    {
        return kind;
    }
    public PaintSource GetOptions()
    {
        return Options;
    }
    public AlertData GetExtra()
    {
        // Parsed on first request and cached in Extra; with two elements it stays null.
        if (Extra == null && Arguments.Count() == 3)
        {
            Extra = AlertData.bpad(Arguments[2]);
        }
        return Extra;
    }
    public override Asn1Object GetIdentity()
    {
        return Arguments;
    }
}
internal abstract class StepBase
{
    public abstract bool IsReady();
    public abstract object GetResult();
    public virtual void Reset()
    {
    }
}
internal sealed class RecordHeader
{
    internal uint FirstNumber;
    internal uint SecondNumber;
    internal uint ThirdNumber;
    internal bool FirstFlag;
    internal jha Table;
    internal bool SecondFlag;
    internal bool ThirdFlag;
    internal bool FourthFlag;
    internal bool IsDeprecated;
    internal wc Metadata;
    /// <summary>
    /// Reads a length prefix, then tag tokens until the reader reports field number 0. Fields 1 to
    /// 10 fill the matching member, a repeated field overwrites the earlier value, and unknown
    /// fields are skipped by wire type.
    /// </summary>
    internal static RecordHeader Read(ByteReader2 reader)
    {
        RecordHeader header = new RecordHeader();
        reader.ReadLengthPrefix();
        while (true)
        {
            ReadToken token = reader.ReadTagWire();
            switch (token.fieldNumber)
            {
                case 0:
                    return header;
                case 1:
                    header.FirstNumber = reader.ReadVarUInt32();
                    continue;
                case 2:
                    header.SecondNumber = reader.ReadVarUInt32();
                    continue;
                case 3:
                    header.ThirdNumber = reader.ReadVarUInt32();
                    continue;
                case 4:
                    header.FirstFlag = reader.ReadBool();
                    continue;
                case 5:
                    header.Table = jha.bwfl(reader);
                    continue;
                case 6:
                    header.SecondFlag = reader.ReadBool();
                    continue;
                case 7:
                    header.ThirdFlag = reader.ReadBool();
                    continue;
                case 8:
                    header.FourthFlag = reader.ReadBool();
                    continue;
                case 9:
                    header.Metadata = wc.ptk(reader);
                    continue;
                case 10:
                    header.IsDeprecated = reader.ReadBool();
                    continue;
            }
            reader.SkipField(token.wireType);
        }
    }
}
/// <summary>
/// Buffers input into 4-byte blocks for ProcessBlock and counts the bytes, so PadMessage can append
/// the message length.
/// </summary>
internal abstract class BlockDigestBase : BlockCipher, IChainable
{
    private byte[] buffer;
    private int bufferOffset;
    private long byteCount;
    internal abstract void ProcessBlock(byte[] block, int offset);
    internal abstract void ProcessLength(long bitLength);
    internal abstract void Complete();
    [SpecialName]
    public abstract string Description();
    public abstract int Length();
    public abstract int CopyTo(byte[] output, int offset);
    public abstract IChainable GetNext();
    public abstract void SetNext(IChainable next);
    internal BlockDigestBase()
    {
        buffer = new byte[4];
    }
    /// <summary>
    /// Copies another instance's buffer, offset and count. CopyFrom requires this buffer to be at
    /// least as long as the other's.
    /// </summary>
    internal BlockDigestBase(BlockDigestBase other)
    {
        buffer = new byte[other.buffer.Length];
        CopyFrom(other);
    }
    protected void CopyFrom(BlockDigestBase other)
    {
        Array.Copy(other.buffer, 0, buffer, 0, other.buffer.Length);
        bufferOffset = other.bufferOffset;
        byteCount = other.byteCount;
    }
    public void WriteByte(byte value)
    {
        buffer[bufferOffset++] = value;
        if (bufferOffset == buffer.Length)
        {
            ProcessBlock(buffer, 0);
            bufferOffset = 0;
        }
        byteCount++;
    }
    /// <summary>
    /// Negative lengths count as 0. A partial buffer is topped up first, whole blocks are then
    /// processed straight from input, and the tail is buffered. With bufferOffset 3 and 10 bytes, 1
    /// byte completes the buffer, input bytes 1 to 8 go through as two blocks, and the last byte is
    /// buffered.
    /// </summary>
    public void WriteBytes(byte[] input, int offset, int length)
    {
        length = Math.Max(0, length);
        int i = 0;
        if (bufferOffset != 0)
        {
            while (i < length)
            {
                buffer[bufferOffset++] = input[offset + i++];
                if (bufferOffset == 4)
                {
                    ProcessBlock(buffer, 0);
                    bufferOffset = 0;
                    break;
                }
            }
        }
        // (length - i) & -4 rounds the remaining count down to a multiple of 4.
        int limit = ((length - i) & -4) + i;
        for (; i < limit; i += 4)
        {
            ProcessBlock(input, offset + i);
        }
        while (i < length)
        {
            buffer[bufferOffset++] = input[offset + i++];
        }
        byteCount += length;
    }
    public void PadMessage()
    {
        // The bit length is taken before padding, so the 0x80 marker and zero bytes are not
        // counted. Zeros are added until the buffer empties: after 5 bytes, bitLength is 40 and
        // the pad bytes are 0x80, 0, 0.
        long bitLength = byteCount << 3;
        WriteByte((byte)128);
        while (bufferOffset != 0)
        {
            WriteByte((byte)0);
        }
        ProcessLength(bitLength);
        Complete();
    }
    public virtual void Flush()
    {
        // Clears the count, offset and buffer so the instance can start a new message.
        byteCount = 0L;
        bufferOffset = 0;
        Array.Clear(buffer, 0, buffer.Length);
    }
    public int Position()
    {
        return 64;
    }
}
