/*
 * Groups unrelated internal helpers: a connector router, a counting stream wrapper, an RGB
 * tolerance range, a cipher adapter, a following-sibling lookup, a style spacing fix-up, a
 * byte-sequence type and a record-reading loop. The router gathers slanted edges from solid-filled
 * shapes once, in its constructor. Each RouteConnectors call then matches those edges to the
 * segments of one label group and records the matched shapes' ids in a set that persists across
 * calls. The stream wrapper passes every byte through a Crc32Calculator, whose byte count serves
 * as the position and, when a limit is set, as the stop point for reads.
 */
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Drawing;
using ZenbeMex;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
/// <summary>
/// The protected constructor means instances come only from subclasses, which implement all three
/// send methods.
/// </summary>
internal abstract class ChannelWriterBase
{
    internal abstract void Send(DocumentWriter3 writer, FontProperties font);
    internal abstract void SendFlagged(DocumentWriter3 writer, FontProperties font, bool flag);
    internal abstract void SendItem(ReaderBase2 reader, FontProperties font);
    protected ChannelWriterBase() { }
}
internal abstract class NodeBase
{
    protected NodeBase() { }
}
/// <summary>
/// Candidates are collected from the layout only in the constructor, so later layout changes are
/// not seen; each RouteConnectors call adds to the same id set.
/// </summary>
internal sealed class ConnectorRouter
{
    /// <summary>
    /// In every entry the first point lies at least 20 units left of the second and differs from it
    /// by at least 10 in Y, because AddCandidate orders and filters them.
    /// </summary>
    [MemberNames(new string[] {
        "LeftPoint",
        "RightPoint",
        "Pen",
        "Path"
    })]
    private readonly System.Collections.Generic.List<ConnectorCandidate<System.Drawing.PointF, System.Drawing.PointF, NodeWriter2, ShapeItem>> candidates;
    /// <summary>
    /// A set, so a shape matched by several edges or several groups is listed once.
    /// </summary>
    private readonly System.Collections.Generic.HashSet<int> connectedIds;
    internal ConnectorRouter(PageLayout2 layout)
    {
        candidates = new System.Collections.Generic.List<ConnectorCandidate<System.Drawing.PointF, System.Drawing.PointF, NodeWriter2, ShapeItem>>();
        connectedIds = new System.Collections.Generic.HashSet<int>();
        CollectCandidates(layout);
    }
    /// <summary>
    /// Returns the live set, not a snapshot, so it keeps growing with later RouteConnectors calls.
    /// </summary>
    internal System.Collections.Generic.IReadOnlyCollection<int> GetConnectedIds() { return connectedIds; }
    internal void RouteConnectors(LabelGroup group)
    {
        // Grows the group rectangle by 3 on every side, matching the 3-unit tolerance in
        // MatchesEdges; a 100x50 rectangle at (10,10) becomes 106x56 at (7,7).
        System.Drawing.RectangleF area = System.Drawing.RectangleF.Inflate(group.zju(), 3f, 3f);
        System.Collections.Generic.List<ConnectorCandidate<System.Drawing.PointF, System.Drawing.PointF, NodeWriter2, ShapeItem>>.Enumerator enumerator = candidates.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ConnectorCandidate<System.Drawing.PointF, System.Drawing.PointF, NodeWriter2, ShapeItem> candidate = enumerator.Current;
                // Both endpoints must fall inside the grown area; an edge with one end outside is
                // ignored for this group.
                if (area.Contains(candidate.dlim) && area.Contains(candidate.dlin))
                    ApplyToSegments(candidate, group.dols());
            }
        }
        finally
        {
            ((System.IDisposable) enumerator).Dispose();
        }
    }
    /// <summary>
    /// Every segment is tested, so one candidate can be applied to several segments.
    /// </summary>
    private void ApplyToSegments([MemberNames(new string[] {
        "LeftPoint",
        "RightPoint",
        "Pen",
        "Path"
    })] ConnectorCandidate<System.Drawing.PointF, System.Drawing.PointF, NodeWriter2, ShapeItem> candidate, System.Collections.Generic.IEnumerable<ConnectorSegment> segments)
    {
        System.Collections.Generic.IEnumerator<ConnectorSegment> enumerator = segments.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ConnectorSegment current = enumerator.Current;
                if (MatchesEdges(current.arqz(), candidate.dlim, candidate.dlin))
                {
                    // The flag is true when the left point's Y exceeds the right point's; for left
                    // (0,50) and right (40,10) it is true.
                    current.etsf(candidate.dlim.Y > (double) candidate.dlin.Y, candidate.dlio);
                    connectedIds.Add(candidate.dlip.beqn());
                }
            }
        }
        finally
        {
            if (enumerator != null)
                enumerator.Dispose();
        }
    }
    /// <summary>
    /// Left and right bounds must be within 3 of the two X values, and the points must sit on
    /// opposite vertical edges in either diagonal. Bounds (10,20)-(50,60) match left (11,59) and
    /// right (49,21) through the second, bottom-to-top branch.
    /// </summary>
    private bool MatchesEdges(System.Drawing.RectangleF bounds, System.Drawing.PointF left, System.Drawing.PointF right) { return (double) System.Math.Abs(bounds.Left - left.X) <= 3.0 && (double) System.Math.Abs(bounds.Right - right.X) <= 3.0 && ((double) System.Math.Abs(bounds.Top - left.Y) <= 3.0 && (double) System.Math.Abs(bounds.Bottom - right.Y) <= 3.0 || (double) System.Math.Abs(bounds.Bottom - left.Y) <= 3.0 && (double) System.Math.Abs(bounds.Top - right.Y) <= 3.0); }
    /// <summary>
    /// Only shapes whose pen is not null and whose ceee() value is a SolidFill contribute edges;
    /// the null-conditional skips shapes without a pen.
    /// </summary>
    private void CollectCandidates(PageLayout2 layout)
    {
        System.Collections.Generic.IEnumerator<ShapeItem> enumerator = layout.GetImages().GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ShapeItem current = enumerator.Current;
                NodeWriter2 pen = current.bnqz().dbyc();
                SolidFill fill = pen?.ceee() as SolidFill;
                if (fill != null)
                    CollectFromShape(current, pen);
            }
        }
        finally
        {
            if (enumerator != null)
                enumerator.Dispose();
        }
    }
    /// <summary>
    /// Consecutive points from CollectDistinctPoints become edges, and when copl() is true the
    /// first-to-last edge is added too; figures with fewer than two points add nothing.
    /// </summary>
    private void CollectFromShape(ShapeItem shape, NodeWriter2 pen)
    {
        for (int index = 0; index < shape.bnqz().dbye().aehc(); ++index)
        {
            PathFigure figure = shape.bnqz().dbye().aeha()[index];
            System.Collections.Generic.List<System.Drawing.PointF> pointFList = GeometryHelpers.CollectDistinctPoints(figure);
            if (pointFList.Count >= 2)
            {
                int num = 1;
                for (; num < pointFList.Count; ++num)
                    AddCandidate(pointFList[num - 1], pointFList[num], pen, shape);
                if (figure.copl())
                    AddCandidate(pointFList[0], pointFList[pointFList.Count - 1], pen, shape);
            }
        }
    }
    /// <summary>
    /// Keeps only clearly slanted edges, with at least 10 units of Y change and 20 of X change, and
    /// stores them left point first. (0,0)-(30,15) is kept as given, (30,15)-(0,0) is kept swapped,
    /// while (0,0)-(30,5) and (0,0)-(15,30) are dropped.
    /// </summary>
    private void AddCandidate(System.Drawing.PointF start, System.Drawing.PointF end, NodeWriter2 pen, ShapeItem shape)
    {
        if ((double) System.Math.Abs(start.Y - end.Y) < 10.0)
            return;
        if ((double) start.X - (double) end.X >= 20.0)
            candidates.Add(new ConnectorCandidate<System.Drawing.PointF, System.Drawing.PointF, NodeWriter2, ShapeItem>(end, start, pen, shape));
        else if ((double) end.X - (double) start.X >= 20.0)
            candidates.Add(new ConnectorCandidate<System.Drawing.PointF, System.Drawing.PointF, NodeWriter2, ShapeItem>(start, end, pen, shape));
    }
}
/// <summary>
/// Seeking is unsupported and Position is the wrapper's own count, which begins at 0 whatever the
/// inner stream's position was.
/// </summary>
internal sealed class LimitedStream : System.IO.Stream
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.IO.Stream innerStream;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Crc32Calculator crc;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly long maxLength;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool leaveOpen;
    /// <summary>
    /// Overloads without a limit pass -99, the marker for no limit, and those without a flag leave
    /// the inner stream open.
    /// </summary>
    public LimitedStream(System.IO.Stream stream) : this(true, -99L, stream) { }
    public LimitedStream(System.IO.Stream stream, bool leaveOpen) : this(leaveOpen, -99L, stream) { }
    /// <summary>
    /// The check rejects any negative limit, including the -99 marker; it runs after the private
    /// constructor has stored the value.
    /// </summary>
    public LimitedStream(System.IO.Stream stream, long maxLength) : this(true, maxLength, stream)
    {
        if (maxLength < 0L)
            throw new System.ArgumentException(StringTable2.Lookup(-2076744240));
    }
    public LimitedStream(System.IO.Stream stream, long maxLength, bool leaveOpen) : this(leaveOpen, maxLength, stream)
    {
        if (maxLength < 0L)
            throw new System.ArgumentException(StringTable2.Lookup(-2076744240));
    }
    private LimitedStream(bool leaveOpen, long maxLength, System.IO.Stream stream)
    {
        innerStream = stream;
        crc = new Crc32Calculator();
        this.maxLength = maxLength;
        this.leaveOpen = leaveOpen;
    }
    /// <summary>
    /// Both values come from the calculator, which sees written bytes as well as read ones.
    /// </summary>
    public long GetCountedBytes() { return crc.GetByteCount(); }
    public int GetCountedChunks() { return crc.GetChecksum(); }
    public bool GetLeaveOpen() { return leaveOpen; }
    public void SetLeaveOpen(bool value) { leaveOpen = value; }
    /// <summary>
    /// Clamps the request to what is left under the limit. With limit 100, 90 counted and count 32,
    /// only 10 bytes are requested; at 100 counted, 0 is returned without calling the inner stream.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        int toRead = count;
        if (maxLength != -99L)
        {
            if (crc.GetByteCount() >= maxLength)
                return 0;
            long remaining = maxLength - crc.GetByteCount();
            // The cast cannot overflow because remaining is already below count, an int.
            if (remaining < count)
                toRead = (int) remaining;
        }
        int read = innerStream.Read(buffer, offset, toRead);
        // Only bytes actually delivered are checksummed, so a short read adds just what arrived.
        if (read > 0)
            crc.UpdateCrc(buffer, offset, read);
        return read;
    }
    /// <summary>
    /// Writes ignore the limit but are counted, which raises Position and reduces what later reads
    /// may return.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
        if (count > 0)
            crc.UpdateCrc(buffer, offset, count);
        innerStream.Write(buffer, offset, count);
    }
    public override bool CanRead { get { return innerStream.CanRead; } }
    public override bool CanSeek { get { return false; } }
    public override bool CanWrite { get { return innerStream.CanWrite; } }
    public override void Flush() { innerStream.Flush(); }
    /// <summary>
    /// With a limit, the limit itself is reported, even if the inner stream is shorter.
    /// </summary>
    public override long Length
    {
        get
        {
            if (maxLength == -99L)
                return innerStream.Length;
            return maxLength;
        }
    }
    public override long Position { get { return crc.GetByteCount(); } set { throw new System.NotSupportedException(); } }
    public override long Seek(long offset, System.IO.SeekOrigin origin) { throw new System.NotSupportedException(); }
    public override void SetLength(long value) { throw new System.NotSupportedException(); }
    /// <summary>
    /// The inner stream is closed only on an explicit dispose with leaveOpen false; SetLeaveOpen
    /// can change that before disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (!disposing || leaveOpen)
            return;
        innerStream.Close();
    }
    /// <summary>
    /// Close applies the same leaveOpen check after the base close.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (leaveOpen)
            return;
        innerStream.Close();
    }
}
/// <summary>
/// Creates StrikethroughRun segments, reports the Strikethrough kind and requires 2 points.
/// </summary>
internal sealed class PairGroup : BoundedValue
{
    public PairGroup(Context context, int value) : base(context, value) { }
    internal override Block2 CreateSegment() { return new StrikethroughRun(); }
    /// <summary>
    /// Both sides need ebcc() of at least 2 before the base comparison runs; if either is 1 the
    /// result is false.
    /// </summary>
    internal override bool IsCompatibleWith(Block3 other)
    {
        if (ebcc() < 2 || other.ebcc() < 2)
            return false;
        return base.IsCompatibleWith(other);
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override NodeType2 GetKind() { return NodeType2.Strikethrough; }
    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetRequiredPoints() { return 2; }
}
internal sealed class ColorRange
{
    private readonly ColorValue2 lower;
    private readonly ColorValue2 upper;
    /// <summary>
    /// Widens each channel by tolerance and clamps to 0..255. Color (10,200,128) with tolerance 20
    /// gives lower (0,180,108) and upper (30,220,148).
    /// </summary>
    public ColorRange(ColorValue2 color, int tolerance)
    {
        // A color for which dicj() is true is rejected just as null is.
        if (color == (ColorValue2) null || color.dicj())
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076900896));
        this.lower = new ColorValue2(System.Math.Max(color.GetRed() - tolerance, 0), System.Math.Max(color.GetGreen() - tolerance, 0), System.Math.Max(color.GetBlue() - tolerance, 0));
        this.upper = new ColorValue2(System.Math.Min(color.GetRed() + tolerance, (int) byte.MaxValue), System.Math.Min(color.GetGreen() + tolerance, (int) byte.MaxValue), System.Math.Min(color.GetBlue() + tolerance, (int) byte.MaxValue));
    }
    /// <summary>
    /// Bounds are stored as given; any channel where lower exceeds upper then admits no value.
    /// </summary>
    public ColorRange(ColorValue2 lower, ColorValue2 upper)
    {
        if (lower == (ColorValue2) null || lower.dicj())
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076901347));
        if (upper == (ColorValue2) null || upper.dicj())
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076901366));
        this.lower = lower;
        this.upper = upper;
    }
    public ColorValue2 GetLower() { return this.lower; }
    public ColorValue2 GetUpper() { return this.upper; }
    public bool Contains(ColorValue2 color) { return this.ContainsRgb(color.GetRed(), color.GetGreen(), color.GetBlue()); }
    /// <summary>
    /// Each channel is checked inclusively against both bounds, and all three must pass.
    /// </summary>
    public bool ContainsRgb(int red, int green, int blue) { return red >= this.GetLower().GetRed() && red <= this.GetUpper().GetRed() && green >= this.GetLower().GetGreen() && green <= this.GetUpper().GetGreen() && blue >= this.GetLower().GetBlue() && blue <= (int) this.GetUpper().GetBlue(); }
    public override int GetHashCode() { return this.lower.GetHashCode() * 397 ^ this.upper.GetHashCode(); }
    public override bool Equals(object obj)
    {
        if (object.ReferenceEquals((object) obj, (object) null))
            return false;
        if (object.ReferenceEquals((object) this, obj))
            return true;
        // Exact runtime type must match; since the class is sealed, only ColorRange instances get
        // past this.
        if (obj.GetType() != this.GetType())
            return false;
        ColorRange other = (ColorRange) obj;
        // Bounds are compared with ColorValue2's == operator.
        return this.GetLower() == other.GetLower() && this.GetUpper() == other.GetUpper();
    }
}
/// <summary>
/// Builds a nested CertificateChain description of the key and content algorithms, returned by
/// GetValue, together with one BlockCipher5 cipher that ReadFrom and Decode reuse.
/// </summary>
internal sealed class CipherAdapter : IValueReader, IValueFactory
{
    private readonly CertificateChain algorithm;
    private readonly IStreamWriter2 cipher;
    /// <summary>
    /// Uses the same algorithm for key and content.
    /// </summary>
    public CipherAdapter(bool forEncryption, ICipherParameters parameters, ResourceKey2 keyAlgorithm) : this(forEncryption, parameters, keyAlgorithm, keyAlgorithm) { }
    public CipherAdapter(bool forEncryption, ICipherParameters parameters, ResourceKey2 keyAlgorithm, ResourceKey2 contentAlgorithm)
    {
        CertificateChain keyChain = new CertificateChain(keyAlgorithm, (NodeBase2) EmptyBufferFactory.Instance);
        // For the two CipherSuites identifiers the content chain goes into the pair without an
        // empty-buffer parameter; other content algorithms are wrapped with EmptyBufferFactory
        // inside an agey chain first.
        if (contentAlgorithm.aszc((AsnObject) CipherSuites.dwpa) || contentAlgorithm.aszc((AsnObject) CipherSuites.dwpb))
        {
            this.algorithm = new CertificateChain(Algorithms.agex, (NodeBase2) new ExpressionPair(keyChain, new CertificateChain(contentAlgorithm), ExpressionPair.baqu));
        }
        else
        {
            CertificateChain contentChain = new CertificateChain(Algorithms.agey, (NodeBase2) new CertificateChain(contentAlgorithm, (NodeBase2) EmptyBufferFactory.Instance));
            this.algorithm = new CertificateChain(Algorithms.agex, (NodeBase2) new ExpressionPair(keyChain, contentChain, ExpressionPair.baqu));
        }
        this.cipher = (IStreamWriter2) new BlockCipher5((IStreamWriter2) new CipherFilter(), Checksum.ciod(keyAlgorithm), Checksum.ciod(contentAlgorithm), (byte[]) null);
        // Direction is fixed here, so one adapter only encrypts or only decrypts.
        this.cipher.Initialize(forEncryption, parameters);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public object GetValue() { return (object) this.algorithm; }
    public IChunkReader ReadFrom(byte[] buffer, int offset, int count) { return (IChunkReader) new ByteArrayContent(this.cipher.Process(buffer, offset, count)); }
    /// <summary>
    /// Processes the whole array; ReadFrom handles a slice.
    /// </summary>
    public IChunkReader Decode(byte[] buffer) { return (IChunkReader) new ByteArrayContent(this.cipher.Process(buffer, 0, buffer.Length)); }
}
internal sealed class FollowingSiblingFinder : ColumnSorterBase
{
    public FollowingSiblingFinder(NodeNavigator navigator, bool flag) : base(navigator, flag) { }
    /// <summary>
    /// Returns an empty list when the item has no parent, is not among the parent's children, is a
    /// Document, or has an unhandled kind.
    /// </summary>
    public override System.Collections.Generic.List<ColumnItem> GetFollowingSiblings(ColumnItem item)
    {
        ColumnItem parent = this.dnbj(item);
        if (parent == null)
            return new System.Collections.Generic.List<ColumnItem>();
        System.Collections.Generic.List<ColumnItem> siblings = this.dnbi(FlagSet05.Children, parent);
        if (!siblings.Contains(item))
            return new System.Collections.Generic.List<ColumnItem>();
        switch (item.bjjt())
        {
            case FlagSet02.Document:
                return new System.Collections.Generic.List<ColumnItem>();
            // For a Reference the range starts at the node found through the entry owning the
            // item, and that node itself is included.
            case FlagSet02.Reference:
                NodeEntry entry = this.dnbi().FindByOwner(item.bjjs());
                ColumnItem start = this.dnbi().FindNodeByKey(entry.cfhp());
                return siblings.GetRange(siblings.IndexOf(start), siblings.Count - siblings.IndexOf(start));
            case FlagSet02.Element:
            case FlagSet02.Text:
                ColumnItem current = item;
                // Text and elements give the siblings strictly after the item: siblings [a,b,c,d]
                // with item b give [c,d].
                return siblings.GetRange(siblings.IndexOf(current) + 1, siblings.Count - siblings.IndexOf(current) - 1);
            default:
                return new System.Collections.Generic.List<ColumnItem>();
        }
    }
}
/// <summary>
/// Copies paragraph spacing and alignment values to target keys chosen by the bidi flag.
/// </summary>
internal sealed class StyleSpacingAdjuster
{
    private readonly ILegacyCollection attributes;
    /// <summary>
    /// IsBidi reads key 1560 once per adjuster and caches the result in these two fields.
    /// </summary>
    private bool bidiLoaded;
    private bool isBidi;
    private StyleSpacingAdjuster(ILegacyCollection attributes) { this.attributes = attributes; }
    /// <summary>
    /// Only paragraph styles are adjusted; styles of other types are left untouched.
    /// </summary>
    internal static void AdjustAllParagraphStyles(ZenbeMex.StyleCollection styles)
    {
        System.Collections.Generic.IEnumerator<ZenbeMex.Style> enumerator = styles.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ZenbeMex.Style current = enumerator.Current;
                if (current.Type == ZenbeMex.StyleType.Paragraph)
                    StyleSpacingAdjuster.AdjustStyle((ILegacyCollection) current);
            }
        }
        finally
        {
            if (enumerator != null)
                enumerator.Dispose();
        }
    }
    /// <summary>
    /// A fresh adjuster per style means the bidi flag is read per style. 1620 goes to 1160, or to
    /// 1150 when bidi; 1630 goes to 1150, or to 1160 when bidi, so the two swap; 1640 always goes
    /// to 1170.
    /// </summary>
    internal static void AdjustStyle(ILegacyCollection attributes)
    {
        StyleSpacingAdjuster adjuster = new StyleSpacingAdjuster(attributes);
        adjuster.MoveSpacing(1620, 1160, 1150);
        adjuster.MoveSpacing(1630, 1150, 1160);
        adjuster.MoveSpacing(1640, 1170, 1170);
        adjuster.MoveAlignment();
    }
    /// <summary>
    /// A missing source leaves the target as it was, and the source value is never cleared.
    /// </summary>
    private void MoveSpacing(int sourceKey, int leftToRightKey, int rightToLeftKey)
    {
        object obj = this.attributes.GetValue(sourceKey);
        if (obj == null)
            return;
        int index = this.IsBidi() ? rightToLeftKey : leftToRightKey;
        this.attributes.SetValue(index, obj);
    }
    /// <summary>
    /// Copies alignment from 1610 to 1020, mirrored first when bidi.
    /// </summary>
    private void MoveAlignment()
    {
        object obj = this.attributes.GetValue(1610);
        if (obj == null)
            return;
        if (this.IsBidi())
            obj = ParagraphFormatData2.MirrorAlignment((ZenbeMex.ParagraphAlignment) obj);
        this.attributes.SetValue(1020, obj);
    }
    /// <summary>
    /// Skips tables that already hold 4010. A 5111 value is written as a bool to 4380 and, when
    /// bidi and 5101 is unset, seeds alignment with the default for 4010. Any alignment found is
    /// mirrored for bidi and stored at 4010.
    /// </summary>
    internal static void AdjustTableProperties(TableProperties properties)
    {
        if (properties[4010] != null)
            return;
        object obj = properties[5101];
        object b = properties[5111];
        if (b != null)
        {
            properties.bvuf(4380, (bool) b);
            if (obj == null && properties.GetIsBidi())
                obj = (object) TableProperties.GetDefaultValue(4010);
        }
        if (obj == null)
            return;
        if (properties.GetIsBidi())
            obj = (object) TableProperties.MirrorAlignment((ZenbeMex.Tables.TableAlignment) obj);
        properties.bvuf(4010, obj);
    }
    private bool IsBidi()
    {
        if (!this.bidiLoaded)
        {
            // The value under 1560 is unboxed as bool, so any other type throws here.
            this.isBidi = (bool) this.attributes.GetLength(1560);
            this.bidiLoaded = true;
        }
        return this.isBidi;
    }
}
internal class ByteSequence : ByteSource2
{
    public ByteSequence(byte[] data) : base(data) { }
    public ByteSequence(IArchiveHolder holder) : this((NodeBase2) holder.Archive()) { }
    public ByteSequence(NodeBase2 node) : base(node.bjqy(StringTable2.Lookup(-2077904491))) { }
    /// <summary>
    /// Shared instance returned by the factories for zero-length input.
    /// </summary>
    public static readonly ByteSequence Empty = new ByteSequence(ByteSource2.cqys);
    /// <summary>
    /// Null throws here, while FromBytesOrNull returns null; both pass non-empty input through achy
    /// before wrapping, and FromBuffer wraps the array directly.
    /// </summary>
    public static ByteSequence FromBytes(byte[] data)
    {
        if (data == null)
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077923061));
        if (data.Length >= 1)
            return new ByteSequence(ByteArrayHelper.achy(data));
        return ByteSequence.Empty;
    }
    public static ByteSequence FromBytesOrNull(byte[] data)
    {
        if (data == null)
            return (ByteSequence) null;
        if (data.Length >= 1)
            return new ByteSequence(ByteArrayHelper.achy(data));
        return ByteSequence.Empty;
    }
    /// <summary>
    /// Null input fails at data.Length rather than with ArgumentNullException.
    /// </summary>
    internal static ByteSequence FromBuffer(byte[] data)
    {
        if (data.Length >= 1)
            return new ByteSequence(data);
        return ByteSequence.Empty;
    }
    /// <summary>
    /// Overloads without offset and length start at offset 0 with length 4.
    /// </summary>
    internal override IFrameSink CreateReader(int size) { return (IFrameSink) new BinaryPayload2(0, 4, this.cqyt); }
    internal override IFrameSink CreateReader(int size, int offset, int length) { return (IFrameSink) new BinaryPayload2(offset, length, this.cqyt); }
    internal sealed override OrderedItem CreateReader() { return (OrderedItem) new ByteReader2(0, 4, this.cqyt); }
    internal sealed override OrderedItem CreateReader(int offset, int length) { return (OrderedItem) new ByteReader2(offset, length, this.cqyt); }
    /// <summary>
    /// The chunk is laid out as bbcz(0, 4), then bbcz(count), then the count bytes from buffer.
    /// </summary>
    internal static void WriteChunk(BinaryWriter2 writer, byte[] buffer, int offset, int count)
    {
        writer.bbcz(0, 4);
        writer.bbcz(count);
        writer.Write(buffer, offset, count);
    }
}
internal class RecordReader
{
    private readonly IStreamCursor cursor;
    private readonly IEnabled handler;
    private readonly GeometryBounds bounds;
    public RecordReader(GeometryBounds bounds, IStreamCursor cursor, IEnabled handler)
    {
        this.cursor = cursor;
        this.handler = handler;
        this.bounds = bounds;
    }
    /// <summary>
    /// Positions the stream at the start taken from the bounds and processes records while bytes
    /// remain. Any failed check ends the loop, and End runs only after ProcessNext succeeds.
    /// </summary>
    public void ReadRecords()
    {
        System.IO.Stream stream = this.bounds.cqzn();
        stream.Position = this.bounds.cqzo();
        while (stream.Position < stream.Length)
        {
            // At least GetDepth() bytes must remain before Begin is called.
            if (stream.Position + (long) this.cursor.GetDepth() <= stream.Length)
            {
                this.cursor.Begin();
                // After Begin, GetPosition() must be at least GetDepth() and the rest must fit in
                // the stream. With stream position 100, length 120, depth 8 and position 16,
                // 100+16-8 is 108, within 120. CanSeek() must also be false and ProcessNext must
                // return true.
                if (this.cursor.GetPosition() >= this.cursor.GetDepth() && stream.Position + (long) this.cursor.GetPosition() - (long) this.cursor.GetDepth() <= stream.Length && !this.cursor.CanSeek() && this.handler.ProcessNext())
                {
                    this.cursor.End();
                    continue;
                }
            }
            break;
        }
    }
}
