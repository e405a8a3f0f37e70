/*
 * Builds a binary-field curve. The constructor passes 233 and 74 with two zeros to its base and
 * keeps a single point at infinity with null coordinates, which pFqiFw returns on every call.
 * pFqiFR packs the affine x and y of a run of points into one UInt64 array. LookupTable turns
 * entries from that array back into gFi points, and all of those points share the one Z array
 * AffineZs.
 */
using System;
internal sealed class uFi : yFq {
 private static readonly sFq[] AffineZs = new sFq[] { new OFi(TFq.b) };
 protected readonly gFi infinity;
 public uFi() : base(233, 74, 0, 0) {
  this.infinity = new gFi(this, null, null);
  this.ebd = pFqiFY(TFq.B);
  this.ebe = pFqiFY(TFq.b);
  this.ebf = new TFq(1, NFD.e(YFP.O(-744783328)));
  this.ebg = TFq.f(4);
  this.ebh = 6;
 }
 protected override pFq pFqiFF() {
  return new uFi();
 }
 /// <summary>
 /// Only 6 is accepted, the same value the constructor stores in ebh.
 /// </summary>
 public override bool pFqiFA(int i) {
  return i == 6;
 }
 protected override cF0 pFqiFy() {
  return new NF0();
 }
 public override int pFqiFg() {
  return 233;
 }
 public override sFq pFqiFY(TFq x) {
  return new OFi(x);
 }
 protected internal override rFq pFqiFj(sFq x, sFq y) {
  return new gFi(this, x, y);
 }
 protected internal override rFq pFqiFp(sFq x, sFq y, sFq[] zs) {
  return new gFi(this, x, y, zs);
 }
 public override rFq pFqiFw() {
  return this.infinity;
 }
 public override bool yFqiFt() {
  return true;
 }
 public int uFiiFc() {
  return 233;
 }
 public bool uFiiFb() {
  return true;
 }
 public int uFiiFt() {
  return 74;
 }
 public int uFiiFn() {
  return 0;
 }
 public int uFiiFB() {
  return 0;
 }
 public override FFq pFqiFR(rFq[] ps, int off, int len) {
  // Each point takes 8 words, with x in the first 4 and y in the next 4, so point i starts at word
  // i*8.
  global::System.UInt64[] table = new global::System.UInt64[len * 4 * 2];
  int position = 0;
  for (int i = 0; i < len; ++i) {
   rFq point = ps[off + i];
   oF0.T(((OFi)point.A()).d, 0, table, position);
   position += 4;
   oF0.T(((OFi)point.r()).d, 0, table, position);
   position += 4;
  }
  return new LookupTable(this, table, len);
 }
 private sealed class LookupTable : jFq {
  private readonly uFi curve;
  private readonly global::System.UInt64[] table;
  private readonly int size;
  internal LookupTable(uFi curve, global::System.UInt64[] table, int size) {
   this.curve = curve;
   this.table = table;
   this.size = size;
  }
  public override int FFqiFd() {
   return this.size;
  }
  public override rFq FFqiFv(int index) {
   global::System.UInt64[] u = oF0.V(), v = oF0.V();
   int off = 0;
   for (int i = 0; i < this.size; ++i) {
    // Subtraction binds before the shift. When i equals index, 0-1 is -1 and the arithmetic shift
    // keeps -1, which gives an all-ones mask. For index 2 and i 3, 1-1 is 0, so the mask is 0.
    // Every entry is read whatever the index, and the XOR keeps only the matching entry, which
    // needs u and v to start at zero.
    global::System.UInt64 mask = (global::System.UInt64)((i ^ index) - 1 >> 31);
    for (int j = 0; j < 4; ++j) {
     u[j] ^= this.table[off + j] & mask;
     v[j] ^= this.table[off + 4 + j] & mask;
    }
    off += 8;
   }
   return this.CreatePoint(u, v);
  }
  /// <summary>
  /// Unlike FFqiFv, this reads only the requested entry, at word index*8.
  /// </summary>
  public override rFq FFqiFc(int index) {
   global::System.UInt64[] u = oF0.V(), v = oF0.V();
   int off = index * 4 * 2;
   for (int j = 0; j < 4; ++j) {
    u[j] = this.table[off + j];
    v[j] = this.table[off + 4 + j];
   }
   return this.CreatePoint(u, v);
  }
  private rFq CreatePoint(global::System.UInt64[] u, global::System.UInt64[] v) {
   return this.curve.pFqiFp(new OFi(u), new OFi(v), uFi.AffineZs);
  }
 }
}
