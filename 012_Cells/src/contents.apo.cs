/*
 * Implements several unrelated pieces. Point arithmetic combines and doubles curve points held
 * with a z coordinate, using shared scratch word arrays. A shape record turns two adjustment
 * values into a fixed connector geometry. A stream wrapper holds one byte ahead so it can spot a
 * two-zero-byte terminator. A collection forwards image adds and removals to a shape collection. A
 * record builder packs table flags and a style name into a byte body.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Security;
using System.Web;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using Aspose.Cells.GridDesktop;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Design;

internal sealed partial class BinaryCurvePoint : CurvePointBase {
    /// <summary>
    /// The copy is built with a null context and only the two values from brqv() and brqw(); the z
    /// array and the brrf() value are not carried over.
    /// </summary>
    protected override IPoint Clone() {
        return new BinaryCurvePoint(null, brqv(), brqw());
    }
    public override IPoint Add(IPoint a) {
        if (brre()) {
            return a;
        }
        if (a.brre()) {
            return this;
        }
        // Combining a point with itself goes to Double(), because the general formula below would
        // give a zero a0 for equal inputs.
        if (this == a) {
            return Double();
        }
        FieldContext q1 = brqt();
        FieldElement4 x1 = (FieldElement4) brqz();
        FieldElement4 y1 = (FieldElement4) brra();
        FieldElement4 x2 = (FieldElement4) a.brqz();
        FieldElement4 y2 = (FieldElement4) a.brra();
        FieldElement4 z1 = (FieldElement4) brrb()[0];
        FieldElement4 z2 = (FieldElement4) a.brrb()[0];
        // These four scratch arrays are reused under new names further down (b0 takes t2, c0 and
        // e0 take t3, x3 wraps t4). Each reuse happens only after the earlier value has been read,
        // so moving steps around can silently corrupt the result.
        uint[] t1 = BitVectorOps.bvoy();
        uint[] t2 = BitVectorOps.bvox();
        uint[] t3 = BitVectorOps.bvox();
        uint[] t4 = BitVectorOps.bvox();
        // When z1 passes llg(), x2 and y2 are used directly and the three-step rescaling by z1 is
        // skipped. The same shortcut applies to z2 below.
        bool z1IsOne = z1.llg();
        uint[] u2, s2;
        if (z1IsOne) {
            u2 = x2.btqh;
            s2 = y2.btqh;
        }
        else {
            s2 = t3;
            GfOps.bisq(z1.btqh, s2);
            u2 = t2;
            GfOps.biso(s2, x2.btqh, u2);
            GfOps.biso(s2, z1.btqh, s2);
            GfOps.biso(s2, y2.btqh, s2);
        }

        bool z2IsOne = z2.llg();
        uint[] u1, s1;
        if (z2IsOne) {
            u1 = x1.btqh;
            s1 = y1.btqh;
        }
        else {
            s1 = t4;
            GfOps.bisq(z2.btqh, s1);
            u1 = t1;
            GfOps.biso(s1, x1.btqh, u1);
            GfOps.biso(s1, z2.btqh, s1);
            GfOps.biso(s1, y1.btqh, s1);
        }

        uint[] a0 = BitVectorOps.bvox();
        GfOps.bisq(u1, u2, a0);
        uint[] b0 = t2;
        GfOps.bisq(s1, s2, b0);
        // A zero a0 with a zero b0 means the inputs match after rescaling, so the result comes
        // from Double(). A zero a0 alone yields the context's ltx() point.
        if (BitVectorOps.bvoy(a0)) {
            if (BitVectorOps.bvoy(b0)) {
                return Double();
            }
            return q1.ltx();
        }

        uint[] c0 = t3;
        GfOps.bisq(a0, c0);
        uint[] d0 = BitVectorOps.bvox();
        GfOps.biso(c0, a0, d0);
        uint[] e0 = t3;
        GfOps.biso(c0, u1, e0);
        // The two-argument biso call works on d0 in place. Its result is then joined with s1 into
        // t1, which is read again when y3 is finished.
        GfOps.biso(d0, d0);
        BitVectorOps.bvoz(s1, d0, t1);
        GfOps.bism(BitVectorOps.bvoy(e0, e0, d0), d0);
        FieldElement4 x3 = new FieldElement4(t4);
        GfOps.bisq(b0, x3.btqh);
        GfOps.bisq(x3.btqh, d0, x3.btqh);
        FieldElement4 y3 = new FieldElement4(d0);
        GfOps.bisq(e0, x3.btqh, y3.btqh);
        GfOps.bisp(y3.btqh, b0, t1);
        GfOps.bisp(t1, y3.btqh);
        // The new z starts from a0 and is multiplied by each input z that is not one, so
        // one-valued z coordinates cost no extra work.
        FieldElement4 z3 = new FieldElement4(a0);
        if (!z1IsOne) {
            GfOps.biso(z3.btqh, z1.btqh, z3.btqh);
        }
        if (!z2IsOne) {
            GfOps.biso(z3.btqh, z2.btqh, z3.btqh);
        }
        FieldElement2[] zs = new FieldElement2[]{z3};
        return new BinaryCurvePoint(q1, x3, y3, zs, brrf());
    }
    public override IPoint Double() {
        if (brre()) {
            return this;
        }
        FieldContext q = brqt();
        FieldElement4 y;
        y = (FieldElement4) brra();
        // If y tests llf(), the result is the context's ltx() point and no arithmetic is done.
        if (y.llf()) {
            return q.ltx();
        }
        FieldElement4 w = (FieldElement4) brqz();
        FieldElement4 d2 = (FieldElement4) brrb()[0];
        uint[] l = BitVectorOps.bvox();
        uint[] k = BitVectorOps.bvox();
        uint[] n = BitVectorOps.bvox();
        GfOps.bisq(y.btqh, n);
        uint[] a1 = BitVectorOps.bvox();
        GfOps.bisq(n, a1);
        bool b2 = d2.llg();
        uint[] e2 = d2.btqh;
        // If z is not one, e2 holds bisq(z) in scratch k. Otherwise it refers directly to z's
        // words, which must then stay unmodified.
        if (!b2) {
            e2 = k;
            GfOps.bisq(d2.btqh, e2);
        }
        GfOps.bisq(w.btqh, e2, l);
        uint[] c2 = k;
        GfOps.bism(w.btqh, e2, c2);
        GfOps.biso(c2, l, c2);
        GfOps.bism(BitVectorOps.bvoy(c2, c2, c2), c2);
        uint[] m = n;
        GfOps.biso(n, w.btqh, m);
        // The ShiftOps results are passed to bism together with the buffer they were computed
        // from, reducing m and l in place before they feed x and z.
        GfOps.bism(ShiftOps.ypu(5, m, 2, 0), m);
        GfOps.bism(ShiftOps.yps(5, a1, 3, 0, l), l);
        FieldElement4 x;
        FieldElement4 z;
        x = new FieldElement4(a1);
        GfOps.bisq(c2, x.btqh);
        GfOps.bisq(x.btqh, m, x.btqh);
        GfOps.bisq(x.btqh, m, x.btqh);
        z = new FieldElement4(m);
        GfOps.bisq(m, x.btqh, z.btqh);
        GfOps.biso(z.btqh, c2, z.btqh);
        GfOps.bisq(z.btqh, l, z.btqh);
        FieldElement4 f2;
        f2 = new FieldElement4(c2);
        // The new z is built in c2's buffer, so c2 must not be read after this point. It is scaled
        // by the old z only when that z is not one, as in Add.
        GfOps.bisr(y.btqh, f2.btqh);
        if (!b2) {
            GfOps.biso(f2.btqh, d2.btqh, f2.btqh);
        }
        return new BinaryCurvePoint(q, x, z, new FieldElement2[]{f2}, brrf());
    }
    public override IPoint AddChecked(IPoint a) {
        // Order of tests: equal operands use Canonical(); a brre() operand yields the other; a y
        // passing llf() returns a unchanged. Otherwise the result is Double().Add(a).
        return this == a ? Canonical() : brre() ? a : a.brre() ? Double() : brra().llf() ? a : Double().Add(a);
    }
    public override IPoint Canonical() {
        // For a brre() point, or one whose y passes llf(), the point itself is returned; any other
        // point becomes Double().Add(this).
        return brre() ? this : brra().llf() ? this : Double().Add(this);
    }
    public override IPoint Negate() {
        // Only the second coordinate changes, via lln(); the context, first coordinate, z array
        // and brrf() value are passed through as they are.
        return brre() ? this : new BinaryCurvePoint(brqt(), brqz(), brra().lln(), brrb(), brrf());
    }
}

internal sealed class ByteTransform {
    public static byte[] Transform(byte[] a) {
        // Returns whatever ByteCodec.kyd produces for the input array.
        return ByteCodec.kyd(a);
    }
}

internal sealed class GeometryRecord : ShapeBase2 {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] vertices = new Point[]{new Point(0, 0), new Point(int.MinValue, 0), new Point(-2147483647, -2147483646), new Point(-2147483647, -2147483645), new Point(-2147483647, -2147483644), new Point(-2147483643, -2147483642), new Point(-2147483641, -2147483642), new Point(-2147483640, -2147483642), new Point(21600, -2147483639), new Point(21600, 21600)};
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ushort[] segmentInfo = new ushort[]{8195, 32768};
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] formulas = new SegmentType[]{new SegmentType(8193, 327, 1, 2), new SegmentType(8192, 327, 0, 0), new SegmentType(8193, 328, 1, 4), new SegmentType(8193, 328, 1, 2), new SegmentType(8193, 328, 3, 4), new SegmentType(24578, 327, 1031, 0), new SegmentType(8192, 328, 0, 0), new SegmentType(8194, 327, 21600, 0), new SegmentType(8194, 1031, 21600, 0), new SegmentType(8194, 328, 21600, 0)};
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] extraPoints;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] adjustValues = new int[2];
    static GeometryRecord() {
        extraPoints = new Point[0];
    }
    internal GeometryRecord(Canvas a, float b, float c, ElementContext d) : base(a, b, c, d) {
    }
    internal override void Emit() {
        int x = (int) birh.rlq();
        int y = (int) birh.rlr();
        int z = (int) birh.rlo();
        int p = (int) birh.rlp();
        RectangleF r = new RectangleF(x, y, z, p);
        ArrayList q = birh.rkv.amgj;
        int s = 0;
        int u = 0;
        if (q.Count > 0) {
            // Only adjustments with id 327 (first value) and 328 (second value) are read. If
            // either id appears more than once, the last one wins. Missing ids leave 0, so a list
            // holding just a 328 entry of 5000 gives {0, 5000}.
            foreach (ShapeAdjustment v in q) {
                if (v.aygn() == 327) {
                    s = Convert.ToInt32(v.aygm());
                }

                if (v.aygn() == 328) {
                    u = Convert.ToInt32(v.aygm());
                }
            }

            adjustValues = new int[]{s, u};
        }

        ShapeGeometry3 w;
        ShapeDrawing drawing;
        w = new ShapeGeometry3(vertices, segmentInfo, formulas, adjustValues, null, 21600, 21600, int.MinValue, int.MinValue, extraPoints);
        drawing = new ShapeDrawing(ShapeKind5.CurvedConnector4, x, y, z, p, birh.rlw().nzp(), birh.rlw().nzt(), birh.rlv().arxa(), w);
        // The drawing is configured through uet and ueu calls in this order before the final uet
        // call draws into the rectangle r.
        drawing.uet((float) birh.rls());
        drawing.ueu(birh.rmu());
        drawing.uet(birh.rmt());
        drawing.uet(bird, birh, r);
    }
}

internal sealed class LookaheadReader : StreamWrapper {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int pending;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool passThrough = true;
    internal LookaheadReader(Stream a, int b) : base(a, b) {
        pending = ReadRequiredByte();
        // Checking right after the first byte lets a stream that starts with two zero bytes be
        // treated as already ended.
        AtTerminator();
    }
    internal void SetPassThrough(bool a) {
        passThrough = a;
        if (passThrough) {
            AtTerminator();
        }
    }
    private bool AtTerminator() {
        // A zero byte must be followed by a second zero; any other byte throws an IOException.
        // After the pair, pending becomes -1 and ConfigureStream(true) is called, so the
        // terminator is consumed only once.
        if (pending == 0) {
            if (ReadRequiredByte() != 0) {
                throw new IOException(StringPool.Lookup(-188347606));
            }

            pending = -1;
            ConfigureStream(true);
            return true;
        }

        return pending < 0;
    }
    public override int Read(byte[] a, int b, int c) {
        // In pass-through mode, and for requests of one byte or less, reading goes to the base
        // class unchanged.
        if (passThrough || c <= 1) {
            return base.Read(a, b, c);
        }

        if (pending < 0) {
            return 0;
        }

        // The held byte fills a[b], and up to c - 1 fresh bytes go after it. For example, with b =
        // 0 and c = 10, up to 9 bytes land at 1..9 and the result is their count plus 1. A new
        // byte is then read ahead, which throws at end of stream.
        int x = BaseStream.Read(a, b + 1, c - 1);
        if (x <= 0) {
            throw new EndOfStreamException();
        }

        a[b] = (byte) pending;
        pending = ReadRequiredByte();
        return x + 1;
    }
    public override int ReadByte() {
        // In pass-through mode a reached terminator reports -1. Otherwise the held byte is
        // returned and the next one is read ahead.
        if (passThrough && AtTerminator()) {
            return -1;
        }

        int a = pending;
        pending = ReadRequiredByte();
        return a;
    }
    private int ReadRequiredByte() {
        int a = BaseStream.ReadByte();
        // Running out of data is an error here, not a normal end, because the reader always needs
        // one byte in hand.
        if (a < 0) {
            throw new EndOfStreamException();
        }

        return a;
    }
}

internal sealed class EntryCollection : CollectionBase {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private ShapeCollection2 shapes;
    internal EntryCollection(ShapeCollection2 a) {
        shapes = a;
    }
    internal new void RemoveAt(int a) {
        base.InnerList.RemoveAt(a);
    }
    internal int AppendStream(int a, int b, int c, int d, Stream e) {
        shapes.AddImageStream(a, b, c, d, e);
        // The index returned is Count - 1 read after the shape call, so it is the position of the
        // last item in this list.
        return Count - 1;
    }
    public int AppendFile(int a, int b, int c, int d, string e) {
        if (!File.Exists(e)) {
            // A path that does not exist throws before any file is opened. The file stream is
            // disposed when the using block ends, even if adding throws.
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187704179));
        }

        using (FileStream x = File.OpenRead(e)) {
            AppendStream(a, b, c, d, x);
            return Count - 1;
        }
    }
    internal int AppendStream(int a, int b, Stream c) {
        // This overload fixes the last two values at 100 and 100.
        return AppendStream(a, b, c, 100, 100);
    }
    public int AppendFile(int a, int b, string c) {
        // A null or empty path is not treated as missing: it adds with a null stream and skips the
        // existence check.
        if (string.IsNullOrEmpty(c)) {
            return AppendStream(a, b, null);
        }

        if (!File.Exists(c)) {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187704179));
        }

        FileStream x;
        using (x = File.OpenRead(c)) {
            AppendStream(a, b, x);
            x.Close();
        }

        return Count - 1;
    }
    internal int AppendStream(int a, int b, Stream c, int d, int e) {
        shapes.AddScaledImageStream(a, b, c, d, e);
        return Count - 1;
    }
    public int AppendFile(int a, int b, string c, int d, int e) {
        if (!File.Exists(c)) {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187704179));
        }

        using (FileStream x = File.OpenRead(c)) {
            AppendStream(a, b, x, d, e);
            return Count - 1;
        }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public AnnotationField this[int a] {
        get {
            return (AnnotationField) base.InnerList[a];
        }
    }
    public void ClearAll() {
        // Each pass removes item 0 through the shape collection. The loop ends only when that call
        // takes the entry out of this list, for instance through Remove below.
        while (base.InnerList.Count > 0) {
            AnnotationField b = (AnnotationField) base.InnerList[0];
            shapes.RemoveRecursive(b);
        }
    }
    public void ReleaseAt(int a) {
        AnnotationField b = (AnnotationField) base.InnerList[a];
        shapes.RemoveRecursive(b);
    }
    internal int Add(AnnotationField a) {
        base.InnerList.Add(a);
        return Count - 1;
    }
    internal void Remove(AnnotationField a) {
        base.InnerList.Remove(a);
    }
}

internal sealed class OptionsBlock : RecordBase3 {
    internal OptionsBlock(Table a) {
        // The body is 6 bytes plus two bytes for each style-name character. For example, a
        // 4-character name gives 14 bytes. No name gives 6 bytes, left zero apart from the flags.
        typeCode = 513;
        int b = 6;
        if (a.GetTableStyleName() != null) {
            b += a.GetTableStyleName().Length * 2;
        }

        bodyBytes = new byte[b];
        // Flag bits in byte 0: expanded 1, auto filter 2, calculated 4, sorted 8. For example,
        // expanded and sorted give 9.
        byte c = 0;
        if (a.IsExpanded()) {
            c |= 1;
        }

        if (a.IsAutoFilter()) {
            c |= 2;
        }

        if (a.IsCalculated()) {
            c |= 4;
        }

        if (a.IsSorted()) {
            c |= 8;
        }

        bodyBytes[0] = c;
        int d = 2;
        if (a.GetTableStyleName() != null) {
            // The name is written from offset 2, after the flag byte and a zero byte.
            d = BinaryCodec.WriteNullableString(bodyBytes, d, a.GetTableStyleName());
        }
    }
}
