/*
 * Holds several unrelated internal types. The largest, RelativeOid, turns dotted text such as
 * "5.300" into base-128 arc bytes and back, checks both forms, and reuses instances built from
 * bytes through a small lock-free cache. TextScanner is a cursor over a string, and LineAligner
 * moves layout items on a line to close gaps between them. StreamSink2 sends a 4096-byte buffer to
 * a stream and reports write failures to its layout. RequestContext2 and the remaining classes are
 * mostly value holders with small equality, prefix or wrapping helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

internal sealed partial class RelativeOid : AsnObject {
    /// <summary>
    /// Encoded arcs: each arc is written as 7-bit groups, high bit set on every byte except the
    /// arc's last. The public paths that build an instance keep this at 4096 bytes or fewer.
    /// </summary>
    private readonly byte[] contents;
    /// <summary>
    /// Dotted text form; null when the instance was built by Intern from bytes.
    /// </summary>
    private string identifier;
    /// <summary>
    /// Checks the text, encodes it, then enforces the byte limit. For example "5.300" encodes to
    /// 0x05 for arc 5 and 0x82 0x2C for arc 300, because 300 = 2*128 + 44.
    /// </summary>
    public RelativeOid(string d) {
        ValidateDotted(d);
        byte[] e = EncodeDotted(d);
        EnsureLengthLimit(e.Length);
        contents = e;
        identifier = d;
    }
    /// <summary>
    /// Runs no checks; callers must pass bytes and text that already passed them.
    /// </summary>
    private RelativeOid(byte[] d, string e) {
        contents = d;
        identifier = e;
    }
    /// <summary>
    /// 64 slots indexed by a folded hash of the content bytes. Each slot keeps the last instance
    /// stored there, and threads race on it only through Volatile.Read and CompareExchange.
    /// </summary>
    private static readonly RelativeOid[] cache = new RelativeOid[64];
    public static RelativeOid FromBytes(byte[] d) {
        if (d == null) {
            throw new ArgumentNullException(StringTable2.Lookup(-2077906044));
        }
        // Passing true makes Intern store the result of achy(d) rather than the caller's array
        // itself.
        return Intern(d, true);
    }
    /// <summary>
    /// Tries, in order: null gives null; an existing RelativeOid; an IArchiveHolder that is not an
    /// AsnObject, if its Archive() is a RelativeOid; a byte[] decoded by the shared converter, with
    /// an IOException rethrown as ArgumentException. Every other case, including a holder whose
    /// archive is not a RelativeOid, throws ArgumentException.
    /// </summary>
    public static RelativeOid FromObject(object d) {
        if (d == null) {
            return null;
        }
        RelativeOid e = d as RelativeOid;
        if (e != null) {
            return e;
        }
        IArchiveHolder x = d as IArchiveHolder;
        if (x != null) {
            if (!(d is AsnObject)) {
                RelativeOid y = x.Archive() as RelativeOid;
                if (y != null) {
                    return y;
                }
            }
        } else {
            byte[] @as = d as byte[];
            if (@as != null) {
                try {
                    return (RelativeOid)RelativeOid.RelativeOidType.Instance.EnsureFromBytes(@as);
                } catch (System.IO.IOException @do) {
                    throw new ArgumentException(StringTable2.Lookup(-2077905999) + @do.Message);
                }
            }
        }
        throw new ArgumentException(StringTable2.Lookup(-2077904818) + TypeNameFormatter2.akeo(d), StringTable2.Lookup(-2077905980));
    }
    /// <summary>
    /// FromBuffer and ParseBuffer both read through the singleton converter and cast the result;
    /// they differ only in calling EnsureFromSource versus ConvertFromSource.
    /// </summary>
    public static RelativeOid FromBuffer(SourceStream d, bool e) {
        return (RelativeOid)RelativeOid.RelativeOidType.Instance.EnsureFromSource(d, e);
    }
    /// <summary>
    /// Returns the node only when it already is a RelativeOid and null for any other node type; a
    /// null node throws.
    /// </summary>
    public static RelativeOid FromAsn1(NodeBase2 d) {
        if (d == null) {
            throw new ArgumentNullException(StringTable2.Lookup(-2077905935));
        }
        RelativeOid e = d as RelativeOid;
        if (e != null) {
            return e;
        }
        return null;
    }
    public static RelativeOid ParseBuffer(SourceStream d, bool e) {
        return (RelativeOid)RelativeOid.RelativeOidType.Instance.ConvertFromSource(d, e);
    }
    /// <summary>
    /// Applies the same 16383-character and 4096-byte limits as the constructor but reports failure
    /// as false. A null string still throws.
    /// </summary>
    public static bool TryParse(string d, out RelativeOid e) {
        if (d == null) {
            throw new ArgumentNullException(StringTable2.Lookup(-2077905938));
        }
        if (d.Length <= 16383 && IsDottedFrom(d, 0)) {
            byte[] x = RelativeOid.EncodeDotted(d);
            if (x.Length <= 4096) {
                e = new RelativeOid(x, d);
                return true;
            }
        }
        e = null;
        return false;
    }
    /// <summary>
    /// Appends the arcs in d. Once ValidateDotted passes, text of one or two characters can only be
    /// a single arc from 0 to 99, which always fits in one byte with the high bit clear. For
    /// example "42" gives 4*10 + 2 = 42 and appends the byte 0x2A. Longer text is fully encoded and
    /// joined.
    /// </summary>
    public RelativeOid Concat(string d) {
        ValidateDotted(d);
        int e;
        byte[] x, y;
        if (d.Length <= 2) {
            EnsureLengthLimit(this.contents.Length + 1);
            e = (int)d[0] - 48;
            if (d.Length == 2) {
                e = e * 10;
                e = e + ((int)d[1] - 48);
            }
            x = ByteArrayHelper.achz(this.contents, (byte)e);
        } else {
            y = EncodeDotted(d);
            EnsureLengthLimit(this.contents.Length + y.Length);
            x = ByteArrayHelper.acic(this.contents, y);
        }
        // The new dotted text is the current dotted form, then the separator looked up from the
        // string table, then d.
        string @as = this.errw() + StringTable2.Lookup(-2076844885) + d;
        return new RelativeOid(x, @as);
    }
    public string GetDotted() {
        return this.errw();
    }
    public override string ToString() {
        return this.errw();
    }
    /// <summary>
    /// Equality and the hash use the content bytes only, so an instance parsed from text and one
    /// interned from the same bytes compare equal.
    /// </summary>
    protected override bool EqualsCore(AsnObject d) {
        RelativeOid e = d as RelativeOid;
        return e != null && ByteArrayHelper.achx(contents, e.contents);
    }
    protected override int GetHashCodeCore() {
        return ByteArrayHelper.achx(contents);
    }
    /// <summary>
    /// The default decoder factories pass 0 and 13 over the content bytes, the same 13 that
    /// RelativeOidType gives its base; the range variants forward the caller's values instead.
    /// </summary>
    internal override IFrameSink CreateDecoder(int d) {
        return new BinaryPayload2(0, 13, contents);
    }
    internal override IFrameSink CreateDecoderRange(int d, int e, int x) {
        return new BinaryPayload2(e, x, contents);
    }
    internal sealed override OrderedItem CreateTypedDecoder() {
        return new ByteReader2(0, 13, contents);
    }
    internal sealed override OrderedItem CreateTypedDecoderRange(int d, int e) {
        return new ByteReader2(d, e, contents);
    }
    /// <summary>
    /// Exactly 4096 bytes is allowed; anything longer throws.
    /// </summary>
    internal static void EnsureLengthLimit(int d) {
        if (d > 4096) {
            throw new ArgumentException(StringTable2.Lookup(-2077906405));
        }
    }
    /// <summary>
    /// Null throws ArgumentNullException, more than 16383 characters throws ArgumentException with
    /// the same message as the byte limit, and bad syntax throws FormatException with the text
    /// embedded.
    /// </summary>
    internal static void ValidateDotted(string d) {
        if (d == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077906391));
        }
        if (d.Length > 16383) {
            throw new ArgumentException(StringTable2.Lookup(-2077906405));
        }
        if (!IsDottedFrom(d, 0)) {
            throw new System.FormatException(StringTable2.Lookup(-2077906394) + d + StringTable2.Lookup(-2077906352));
        }
    }
    /// <summary>
    /// The length check runs before the cache lookup. Validation runs only on a miss, since a hit
    /// means equal bytes were already accepted once.
    /// </summary>
    internal static RelativeOid Intern(byte[] d, bool e) {
        RelativeOid.EnsureLengthLimit(d.Length);
        // Folds the hash with xor-shifts of 24, 12 and 6 so that high bits affect the low 6 bits,
        // then masks to a slot from 0 to 63.
        uint x = (uint)ByteArrayHelper.achx(d);
        x ^= x >> 24;
        x ^= x >> 12;
        x ^= x >> 6;
        x &= 63u;
        RelativeOid y = System.Threading.Volatile.Read<RelativeOid>(ref RelativeOid.cache[(int)x]);
        if (y != null && ByteArrayHelper.achx(d, y.contents)) {
            return y;
        }
        if (!RelativeOid.HasValidEncoding(d)) {
            throw new ArgumentException(StringTable2.Lookup(-2077906320), StringTable2.Lookup(-2077906284));
        }
        RelativeOid @as = new RelativeOid(e ? ByteArrayHelper.achy(d) : d, null);
        // Stores the new instance only if the slot still holds the value read earlier. The value
        // returned is what the slot held just before the exchange.
        RelativeOid by = System.Threading.Interlocked.CompareExchange<RelativeOid>(ref RelativeOid.cache[(int)x], @as, y);
        // If another thread put equal bytes in the slot meanwhile, its instance wins. Otherwise
        // the new instance is returned, and it may not be cached if the slot changed to other
        // bytes.
        if ((object)by != y && by != null && ByteArrayHelper.achx(d, by.contents)) {
            return by;
        }
        return @as;
    }
    /// <summary>
    /// Rejects empty input and an unterminated final arc. e marks the start of an arc, and a 0x80
    /// byte there would be a leading zero group. For example {0x80,0x01} fails, while {0x81,0x00}
    /// is accepted and decodes to 128.
    /// </summary>
    internal static bool HasValidEncoding(byte[] d) {
        if (d.Length < 1) {
            return false;
        }
        bool e = true;
        int x;
        for (x = 0; x < d.Length; x++) {
            if (e && d[x] == 128) {
                return false;
            }
            e = (d[x] & 128) == 0;
        }
        return e;
    }
    /// <summary>
    /// Scans from the end back to index e; x counts the digits of the current arc.
    /// </summary>
    internal static bool IsDottedFrom(string d, int e) {
        int x = 0;
        int y = d.Length;
        while ((y = y - 1) >= e) {
            char @as = d[y];
            if (@as == '.') {
                // At a dot, y+1 is the first character of the arc just counted. An empty arc
                // (leading, trailing or doubled dot) or a multi-digit arc starting with '0' fails,
                // so "1.02" fails while "0.10" passes.
                if (x == 0 || (x > 1 && d[y + 1] == '0')) {
                    return false;
                }
                x = 0;
            } else if ('0' <= @as && @as <= '9') {
                x++;
            } else {
                return false;
            }
        }
        // After the loop y is e-1, so this checks the first arc in the same way; an empty string
        // fails here.
        if (x == 0 || (x > 1 && d[y + 1] == '0')) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Accumulates 7 bits per byte and writes an arc when a byte has its high bit clear. For
    /// example 0x05 0x82 0x2C gives "5.300", since 0x82 gives 2, shifted to 256, plus 44 = 300. A
    /// trailing group with the high bit set is dropped.
    /// </summary>
    internal static string DecodeToDotted(byte[] d) {
        StringBuilder e = new StringBuilder();
        long x = 0L;
        BigNumber y = null;
        bool @as = true;
        for (int by = 0; by != d.Length; by++) {
            int @do = (int)d[by];
            // The limit is 2^56 - 128, so adding at most 127 and then shifting left by 7 stays
            // below 2^63. Past it the arc moves to BigNumber, and because x is not reset until the
            // arc ends, the rest of that arc stays on the BigNumber path.
            if (x <= 72057594037927808) {
                x = x + (@do & 127);
                if ((@do & 128) == 0) {
                    if (@as) {
                        @as = false;
                    } else {
                        e.Append('.');
                    }
                    e.Append(x);
                    x = 0L;
                } else {
                    x = x << 7;
                }
            } else {
                if (y == null) {
                    y = BigNumber.axiy(x);
                }
                y = y.axjd(BigNumber.axja(@do & 127));
                if ((@do & 128) == 0) {
                    if (@as) {
                        @as = false;
                    } else {
                        e.Append('.');
                    }
                    e.Append(y);
                    y = null;
                    x = 0L;
                } else {
                    y = y.axji(7);
                }
            }
        }
        return e.ToString();
    }
    /// <summary>
    /// Expects text that already passed ValidateDotted.
    /// </summary>
    internal static byte[] EncodeDotted(string d) {
        System.IO.MemoryStream e = new System.IO.MemoryStream();
        DotSegmentReader x = new DotSegmentReader(d);
        while (x.HasMore()) {
            string y = x.NextSegment();
            // Up to 18 digits always fits in a long (999,999,999,999,999,999 < long.MaxValue);
            // longer arcs use BigNumber.
            if (y.Length <= 18) {
                WriteBase128(e, long.Parse(y));
            } else {
                WriteBigBase128(e, new BigNumber(y));
            }
        }
        return e.ToArray();
    }
    /// <summary>
    /// Fills the 9-byte buffer from the end; nine 7-bit groups cover 63 bits. For 300, x[8]=44,
    /// then e=2 gives x[7]=0x82, and the two bytes 0x82 0x2C are written. Zero writes a single
    /// 0x00.
    /// </summary>
    internal static void WriteBase128(System.IO.Stream d, long e) {
        byte[] x = new byte[9];
        int y = 8;
        x[y] = (byte)((int)e & 127);
        while (e >= 128L) {
            e = e >> 7;
            x[--y] = (byte)((int)e | 128);
        }
        d.Write(x, y, 9 - y);
    }
    internal static void WriteBigBase128(System.IO.Stream d, BigNumber e) {
        // (axjc()+6)/7 rounds up to whole 7-bit groups; a count of zero writes a single 0x00 byte.
        int x = (e.axjc() + 6) / 7;
        if (x == 0) {
            d.WriteByte(0);
            return;
        }
        BigNumber y = e;
        byte[] @as = new byte[x];
        for (int by = x - 1; by >= 0; by--) {
            @as[by] = (byte)(y.axji() | 128);
            y = y.axjj(7);
        }
        // Every byte got the high bit in the loop, so the final byte's bit is cleared to end the
        // arc.
        @as[x - 1] &= 127;
        d.Write(@as, 0, @as.Length);
    }
    /// <summary>
    /// Singleton converter used by FromObject, FromBuffer and ParseBuffer; the private constructor
    /// keeps Instance the only one.
    /// </summary>
    internal sealed class RelativeOidType : ValueConverter5 {
        private RelativeOidType() : base(typeof(RelativeOid), 13) {
        }
        internal static readonly ValueConverter5 Instance = new RelativeOid.RelativeOidType();
    }
}
/// <summary>
/// Forward cursor over a string; position starts at 0 and only moves ahead.
/// </summary>
internal sealed class TextScanner {
    private readonly string text;
    private int position;
    internal TextScanner(string d) {
        this.text = d;
    }
    internal void MoveNext() {
        int d = this.GetPosition();
        this.SetPosition(d + 1);
    }
    /// <summary>
    /// Ordinal comparison of d.Length characters at the cursor; the cursor advances only on a
    /// match, and an empty literal matches without moving.
    /// </summary>
    internal bool ConsumeLiteral(string d) {
        if (string.Compare(this.GetText(), this.GetPosition(), d, 0, d.Length, System.StringComparison.Ordinal) == 0) {
            this.SetPosition(this.GetPosition() + d.Length);
            return true;
        }
        return false;
    }
    internal void SkipWhitespace() {
        while (!this.IsAtEnd() && System.Char.IsWhiteSpace(this.CurrentChar())) {
            this.MoveNext();
        }
    }
    /// <summary>
    /// IndexOfAny gives -1 when none is found. The position is then moved to the end and false is
    /// returned.
    /// </summary>
    internal bool SkipToAnyOf(char[] d) {
        int index = this.GetText().IndexOfAny(d, this.GetPosition());
        this.SetPosition(index);
        if (this.GetPosition() < 0) {
            this.SetPosition(this.GetText().Length);
            return false;
        }
        return true;
    }
    internal string GetText() {
        return this.text;
    }
    internal int GetPosition() {
        return this.position;
    }
    private void SetPosition(int d) {
        this.position = d;
    }
    /// <summary>
    /// Throws past the end, so callers check IsAtEnd first; IsAtEnd also treats null text as the
    /// end.
    /// </summary>
    internal char CurrentChar() {
        return this.GetText()[this.GetPosition()];
    }
    internal bool IsAtEnd() {
        return this.GetText() == null || this.GetPosition() >= this.GetText().Length;
    }
}
/// <summary>
/// Keeps two results together so they can be handed on as one value.
/// </summary>
internal sealed class ResultPair : IResourceProvider2 {
    private readonly ContentEncryptor primary;
    private readonly TypedValueEnvelope secondary;
    internal ResultPair(ContentEncryptor d, TypedValueEnvelope e) {
        this.primary = d;
        this.secondary = e;
    }
    public ContentEncryptor GetPrimary() {
        return this.primary;
    }
    public TypedValueEnvelope GetSecondary() {
        return this.secondary;
    }
}
internal sealed partial class LineAligner {
    public LineAligner() {
    }
    internal void AlignLines(FieldPart d) {
        foreach (Connector line in d.cegh()) {
            if (LineAligner.NeedsAlignment(line)) {
                LineAligner.AlignItems(line);
            }
        }
    }
    /// <summary>
    /// A line qualifies only with two or more items, none matching the cached predicate, and a
    /// width sum (plus a tolerance of 1) still smaller than the other width sum. The delegate is
    /// created once and reused.
    /// </summary>
    private static bool NeedsAlignment(Connector d) {
        if (d.GetItems().Count > 1) {
            if (!System.Linq.Enumerable.Any<LayoutElement2>(d.GetItems(), LineAligner.DelegateCache.Predicate ?? (LineAligner.DelegateCache.Predicate = new System.Func<LayoutElement2, bool>(LineAligner.DelegateCache.Instance.ersq)))) {
                return RectangleExtensions.SumOfWidths(d.GetItems()) + 1f < RectangleExtensions.SumOfAltWidths(d.GetItems());
            }
        }
        return false;
    }
    /// <summary>
    /// Sorts the items, then walks them left to right comparing each item's left edge with the
    /// previous item's right edge, both for Bounds and for ContentBounds.
    /// </summary>
    private static void AlignItems(Connector d) {
        d.SortItems(LineAligner.DelegateCache.Comparer ?? (LineAligner.DelegateCache.Comparer = new System.Comparison<LayoutElement2>(LineAligner.DelegateCache.Instance.ersq)));
        System.Drawing.RectangleF rectangleF = d.GetItems()[0].Bounds();
        float num = rectangleF.Right;
        rectangleF = d.GetItems()[0].ContentBounds();
        float num2 = rectangleF.Right;
        System.Drawing.PointF empty = new System.Drawing.PointF(0f, 0f);
        for (int i = 1; i < d.GetItems().Count; i++) {
            LayoutElement2 item = d.GetItems()[i];
            rectangleF = item.Bounds();
            float num3 = rectangleF.Left - num;
            rectangleF = item.ContentBounds();
            float num4 = rectangleF.Left - num2;
            if (LineAligner.ShouldShift(item as RunFormatting, d.GetItems()[i - 1] as RunFormatting, num3, num4, i == d.GetItems().Count - 1)) {
                // The offset builds up, so one shift also moves every later item. For example a
                // bounds gap of 3 and a content gap of 0.2 add -2.8, closing the bounds gap down
                // to the content gap.
                empty.X += num4 - num3;
            }
            // Right edges are read before Offset, so each next gap is measured from unshifted
            // coordinates. Every item is offset, even while the total is still zero.
            rectangleF = item.Bounds();
            num = rectangleF.Right;
            rectangleF = item.ContentBounds();
            num2 = rectangleF.Right;
            item.Offset(empty);
        }
    }
    /// <summary>
    /// Shifts when the bounds gap exceeds 1 with a content gap below 0.5, or exceeds 5 with a
    /// content gap below 1. It does not shift when the last item has one looked-up font name, or
    /// when both adjacent items have another.
    /// </summary>
    private static bool ShouldShift(RunFormatting d, RunFormatting e, float x, float y, bool @as) {
        if ((x > 1f && y < 0.5f || x > 5f && y < 1f) && (!@as || !d.GetFontName().Equals(StringTable2.Lookup(-2076875419))) && (!d.GetFontName().Equals(StringTable2.Lookup(-2076895500)) || !e.GetFontName().Equals(StringTable2.Lookup(-2076895500)))) {
            return true;
        }
        return false;
    }
    [Serializable]
    private sealed partial class DelegateCache {
        public DelegateCache() {
        }
        /// <summary>
        /// Holds the target for the lazily created Predicate and Comparer delegates that
        /// LineAligner stores in the static fields.
        /// </summary>
        public static readonly LineAligner.DelegateCache Instance = new LineAligner.DelegateCache();
        public static System.Func<LayoutElement2, bool> Predicate;
        public static System.Comparison<LayoutElement2> Comparer;
    }
}
/// <summary>
/// Begin must run before FlushBlock or Finish, since it allocates the buffer they write.
/// </summary>
internal sealed class StreamSink2 : spp {
    private ImageLayout layout;
    private System.IO.Stream stream;
    private byte[] buffer;
    public StreamSink2(ImageLayout d, System.IO.Stream e) {
        this.layout = d;
        this.stream = e;
    }
    /// <summary>
    /// Hands the new 4096-byte buffer to the base at offset 0; FlushBlock writes the whole buffer
    /// and hands it back again.
    /// </summary>
    public override void Begin() {
        this.buffer = new byte[4096];
        this.eabh(this.buffer, 0);
    }
    public override bool FlushBlock() {
        this.WriteBuffer(this.buffer.Length);
        this.eabh(this.buffer, 0);
        return true;
    }
    /// <summary>
    /// Writes buffer.Length minus eabi() bytes only when that count is positive, then always
    /// flushes the stream.
    /// </summary>
    public override void Finish() {
        int num = this.buffer.Length - this.eabi();
        if (num > 0) {
            this.WriteBuffer(num);
        }
        this.stream.Flush();
    }
    /// <summary>
    /// IOException, NotSupportedException and ObjectDisposedException are each reported to the
    /// layout with WriteFailed through both daxj overloads and not rethrown here; other exceptions
    /// propagate.
    /// </summary>
    private void WriteBuffer(int d) {
        try {
            this.stream.Write(this.buffer, 0, d);
        } catch (System.IO.IOException ex) {
            this.layout.daxj(0, ErrorCode4.WriteFailed, new object[]{ex.Message});
            this.layout.daxj(ErrorCode4.WriteFailed);
        } catch (System.NotSupportedException ex2) {
            this.layout.daxj(0, ErrorCode4.WriteFailed, new object[]{ex2.Message});
            this.layout.daxj(ErrorCode4.WriteFailed);
        } catch (System.ObjectDisposedException ex3) {
            this.layout.daxj(0, ErrorCode4.WriteFailed, new object[]{ex3.Message});
            this.layout.daxj(ErrorCode4.WriteFailed);
        }
    }
}
/// <summary>
/// Every string field starts empty, so the Length checks in HasAnyError see null only if a setter
/// stored it. maxDepth is fixed at construction.
/// </summary>
internal sealed class RequestContext2 {
    private string path;
    private rkk kind;
    private string host;
    private string user;
    private string query;
    private string rawPath;
    private string fragment;
    private string errorMessage;
    private string warningMessage;
    private string category;
    private string signature;
    private string tag;
    private bool isEnabled;
    private string comment;
    private readonly int maxDepth;
    private bool isLocked;
    internal RequestContext2(int d) {
        this.path = string.Empty;
        this.kind = rkk.None;
        this.host = string.Empty;
        this.rawPath = string.Empty;
        this.user = string.Empty;
        this.query = string.Empty;
        this.fragment = string.Empty;
        this.errorMessage = string.Empty;
        this.warningMessage = string.Empty;
        this.category = string.Empty;
        this.signature = string.Empty;
        this.tag = string.Empty;
        this.comment = string.Empty;
        this.maxDepth = d;
    }
    /// <summary>
    /// True when the error, warning or signature text is non-empty.
    /// </summary>
    internal bool HasAnyError() {
        return this.errorMessage.Length != 0 || this.warningMessage.Length != 0 || this.signature.Length != 0;
    }
    /// <summary>
    /// Uses StringHelper.IsValid for the message texts and also counts the lock flag, unlike
    /// HasAnyError.
    /// </summary>
    internal bool HasBlockingIssue() {
        return StringHelper.IsValid(this.errorMessage) || this.isLocked || StringHelper.IsValid(this.warningMessage);
    }
    internal string GetPath() {
        return this.path;
    }
    internal void SetPath(string d) {
        this.path = d;
    }
    internal rkk GetKind() {
        return this.kind;
    }
    internal void SetKind(rkk d) {
        this.kind = d;
    }
    internal string GetHost() {
        return this.host;
    }
    internal void SetHost(string d) {
        this.host = d;
    }
    internal string GetUser() {
        return this.user;
    }
    internal void SetUser(string d) {
        this.user = d;
    }
    internal string GetQuery() {
        return this.query;
    }
    internal void SetQuery(string d) {
        this.query = d;
    }
    internal string GetRawPath() {
        return this.rawPath;
    }
    internal void SetRawPath(string d) {
        this.rawPath = d;
    }
    internal string GetFragment() {
        return this.fragment;
    }
    internal void SetFragment(string d) {
        this.fragment = d;
    }
    internal string GetErrorMessage() {
        return this.errorMessage;
    }
    internal void SetErrorMessage(string d) {
        this.errorMessage = d;
    }
    internal string GetWarningMessage() {
        return this.warningMessage;
    }
    internal void SetWarningMessage(string d) {
        this.warningMessage = d;
    }
    internal string GetCategory() {
        return this.category;
    }
    internal void SetCategory(string d) {
        this.category = d;
    }
    internal string GetSignature() {
        return this.signature;
    }
    internal void SetSignature(string d) {
        this.signature = d;
    }
    internal string GetTag() {
        return this.tag;
    }
    internal void SetTag(string d) {
        this.tag = d;
    }
    internal string GetComment() {
        return this.comment;
    }
    internal void SetComment(string d) {
        this.comment = d;
    }
    internal bool GetIsEnabled() {
        return this.isEnabled;
    }
    internal void SetIsEnabled(bool d) {
        this.isEnabled = d;
    }
    internal bool IsThirdKind() {
        return this.kind == rkk.Third;
    }
    internal bool IsSecondKind() {
        return this.kind == rkk.Second;
    }
    internal bool IsFirstKind() {
        return this.kind == rkk.First;
    }
    internal bool IsFourthKind() {
        return this.kind == rkk.Fourth;
    }
    internal int GetMaxDepth() {
        return this.maxDepth;
    }
    internal bool GetIsLocked() {
        return this.isLocked;
    }
    internal void SetIsLocked(bool d) {
        this.isLocked = d;
    }
    internal bool IsUnderFirstPrefix() {
        return RequestContext2.HasPathPrefix(this.path, StringTable2.Lookup(-2076721033));
    }
    internal bool MatchesFirstLiteral() {
        return this.path == StringTable2.Lookup(-2076875072);
    }
    internal bool MatchesSecondLiteral() {
        return this.path == StringTable2.Lookup(-2076434519);
    }
    internal bool MatchesEitherLiteral() {
        return this.MatchesFirstLiteral() || this.MatchesSecondLiteral();
    }
    internal bool MatchesThirdLiteral() {
        return this.path == StringTable2.Lookup(-2076894915);
    }
    internal bool MatchesFourthLiteral() {
        return this.path == StringTable2.Lookup(-2076318610);
    }
    /// <summary>
    /// Checks both the path and the raw path against the same looked-up prefix.
    /// </summary>
    internal bool IsUnderAnyPrefix() {
        return RequestContext2.HasPathPrefix(this.path, StringTable2.Lookup(-2076718242)) || RequestContext2.HasPathPrefix(this.rawPath, StringTable2.Lookup(-2076718242));
    }
    /// <summary>
    /// The prefix must end at a segment boundary: a prefix "/a" matches "/a" and "/a/b" but not
    /// "/ab". The comparison is ordinal.
    /// </summary>
    private static bool HasPathPrefix(string d, string e) {
        return d.StartsWith(e, System.StringComparison.Ordinal) && (d.Length == e.Length || d[e.Length] == '/');
    }
}
internal static class ByteMasks {
    /// <summary>
    /// Keeps bits 24 to 31, since -16777216 is 0xFF000000; for example 0x12345678 gives 0x12000000.
    /// </summary>
    public static int MaskTopByte(int d) {
        return d & -16777216;
    }
}
/// <summary>
/// A point whose axes are FloatFlagKey values; the PointF constructor sets both flags to false, and
/// ToPointF uses each axis ratio.
/// </summary>
internal sealed class FloatPoint5 {
    private readonly FloatFlagKey xAxis;
    private readonly FloatFlagKey yAxis;
    public FloatPoint5(float d, bool e, float x, bool y) : this(new FloatFlagKey(d, e), new FloatFlagKey(x, y)) {
    }
    public FloatPoint5(System.Drawing.PointF d) : this(d.X, false, d.Y, false) {
    }
    public FloatPoint5(FloatFlagKey d, FloatFlagKey e) {
        this.xAxis = d;
        this.yAxis = e;
    }
    public FloatPoint5() : this(new FloatFlagKey(), new FloatFlagKey()) {
    }
    public System.Drawing.PointF ToPointF() {
        return new System.Drawing.PointF(this.GetXAxis().GetRatio(), this.GetYAxis().GetRatio());
    }
    public FloatFlagKey GetXAxis() {
        return this.xAxis;
    }
    public FloatFlagKey GetYAxis() {
        return this.yAxis;
    }
    public override bool Equals(object d) {
        return FloatPoint5.AreEqual(this, d as FloatPoint5);
    }
    /// <summary>
    /// Same reference or both null gives true, one null gives false, otherwise the axes are
    /// compared one by one. The hash XORs the axis hashes to match.
    /// </summary>
    public static bool AreEqual(FloatPoint5 d, FloatPoint5 e) {
        if ((object)d == e) {
            return true;
        }
        if (d == null) {
            return false;
        }
        if (e == null) {
            return false;
        }
        return FloatFlagKey.AreEqual(d.GetXAxis(), e.GetXAxis()) && FloatFlagKey.AreEqual(d.GetYAxis(), e.GetYAxis());
    }
    public override int GetHashCode() {
        return GetXAxis().GetHashCode() ^ GetYAxis().GetHashCode();
    }
}
internal sealed class NodeBinding : CountedItem {
    private readonly CompositeKey3 source;
    /// <summary>
    /// Passes the first key's axjc() minus 1 to the base along with the random source.
    /// </summary>
    public NodeBinding(RandomSource3 d, CompositeKey3 e) : base(d, e.GetFirstKey().axjc() - 1) {
        this.source = e;
    }
    public CompositeKey3 GetSourceNode() {
        return this.source;
    }
}
internal sealed class FixedMessageError : TitledBase
{
    internal FixedMessageError() : base(StringTable2.Lookup(-2076440391))
    {
    }
}
internal sealed partial class SequenceWrapper4 : NodeBase2 {
    /// <summary>
    /// The container must not be null; the argument list is kept in wrapped form.
    /// </summary>
    private readonly ContainerInfo container;
    private readonly ObjectWrapper value;
    public SequenceWrapper4(ContainerInfo d, ArgumentList e) {
        container = d ?? throw new ArgumentNullException(StringTable2.Lookup(-2077907445));
        value = ObjectWrapper.FromObject(e);
    }
    /// <summary>
    /// Null gives null and an existing wrapper is returned as is. Anything else is converted
    /// through ArgumentList.FromObject and passed to the one-argument constructor.
    /// </summary>
    public static SequenceWrapper4 WrapObject(object d) {
        if (d == null) {
            return null;
        }
        SequenceWrapper4 e = d as SequenceWrapper4;
        if (e != null) {
            return e;
        }
        return new SequenceWrapper4(ArgumentList.FromObject(d));
    }
    public static SequenceWrapper4 WrapBuffer(SourceStream d, bool e) {
        return new SequenceWrapper4(ArgumentList.FromStream(d, e));
    }
    public static SequenceWrapper4 WrapBufferLenient(SourceStream d, bool e) {
        return new SequenceWrapper4(ArgumentList.ReadFromStream(d, e));
    }
    public ContainerInfo GetInner() {
        return container;
    }
    /// <summary>
    /// When no value is held, null is passed to ArgumentList.FromObject.
    /// </summary>
    public ArgumentList GetDecodedValue() {
        return ArgumentList.FromObject(value?.GetInnerSequence());
    }
    public ObjectWrapper GetEncodedValue() {
        return value;
    }
    /// <summary>
    /// Builds a two-item collection, container first and value second.
    /// </summary>
    public override AsnObject zip() {
        ItemList5 d = new ItemList5(2);
        d.eivr(container);
        d.eivt(value);
        return new ValueCollection2(d);
    }
}
internal sealed class ProcessingStep2 : TaskBase {
    public ProcessingStep2() {
    }
    /// <summary>
    /// Sets the key data from the converted result of dnds() when the task is created.
    /// </summary>
    protected override void OnCreated() {
        SetKeyData((IIndexedEntry)NodeConverter.cqfh(dnds()));
    }
}
internal sealed class NodeImportAdapter : INodeMerger {
    private readonly ZenbeMex.NodeImporter importer;
    internal NodeImportAdapter(ZenbeMex.DocumentBase d, ZenbeMex.DocumentBase e, CharMap2 x) : this(d, e, ZenbeMex.ImportFormatMode.UseDestinationStyles, x) {
    }
    internal NodeImportAdapter(ZenbeMex.DocumentBase d, ZenbeMex.DocumentBase e, ZenbeMex.ImportFormatMode x) : this(d, e, x, null) {
    }
    /// <summary>
    /// Both documents share one StyleHost with the importer. The map-only constructor defaults to
    /// UseDestinationStyles, and the mode-only constructor passes a null map.
    /// </summary>
    private NodeImportAdapter(ZenbeMex.DocumentBase d, ZenbeMex.DocumentBase e, ZenbeMex.ImportFormatMode x, CharMap2 y) {
        StyleHost host = new StyleHost(d, e, x, null, y);
        importer = new ZenbeMex.NodeImporter(d, e, host);
    }
    /// <summary>
    /// The first node argument is not used; only e and the flags reach the importer.
    /// </summary>
    ZenbeMex.Node INodeMerger.MergeNodes(ZenbeMex.Node d, ZenbeMex.Node e, bool x, INodeReplacer y) {
        return this.importer.fhbg(e, x, y);
    }
}
internal sealed class FilteredList<T0> : IMatchEnumerator<T0> {
    private readonly System.Collections.Generic.List<T0> items;
    internal FilteredList(System.Collections.Generic.IEnumerable<T0> d) {
        // Copies the source once, so later changes to the source do not show here.
        this.items = new System.Collections.Generic.List<T0>(d);
    }
    /// <summary>
    /// Lazy enumeration; a null acceptor yields every item in stored order.
    /// </summary>
    System.Collections.Generic.IEnumerable<T0> IMatchEnumerator<T0>.EnumerateMatches(IAcceptor2<T0> d) {
        foreach (T0 item in this.items) {
            if (d == null || d.Accept(item)) {
                yield return item;
            }
        }
    }
}
