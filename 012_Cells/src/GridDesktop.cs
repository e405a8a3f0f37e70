/*
 * Holds several unrelated helpers. The first is a position-aware segment decryptor that aligns its
 * cipher to fixed-size blocks. The second is a curve definition with a 113-bit field, with its
 * constants parsed from pooled strings and its points flattened into word tables. The rest are a
 * point list with text output, a 24-vertex polygon shape, a two-part value encoded as a DER
 * sequence, a snapshot of formula-cell state, a typed record list and a named section of items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Until TryUnlock succeeds, TransformSegment only copies bytes. After that, it decrypts them and
/// tracks lastPosition and lastTag so that the cipher can be moved to the block and offset of each
/// new segment.
/// </summary>
internal sealed class AgileDecryptor
{
  private bool unlocked;
  private ulong lastPosition;
  private ushort lastTag;
  private flx cipher;
  private byte[] passwordBytes;
  private byte[] salt;
  private ushort blockSize;
  private gyx reader;
  internal byte[] EncryptedVerifier;
  internal byte[] EncryptedVerifierHash;
  internal string Password;

  public AgileDecryptor(ushort blockSize)
  {
    this.lastTag = (ushort) 0;
    this.unlocked = false;
    // Starts at the uint maximum, so that the first sync after unlocking sees a different position
    // and seeks.
    this.lastPosition = 4294967295UL;
    this.reader = new gyx();
    this.salt = new byte[16];
    this.cipher = new flx();
    this.blockSize = blockSize;
  }

  /// <summary>
  /// Does nothing while locked, or when both the position that biju reports and the tag equal the
  /// recorded ones. Otherwise it seeks from the recorded position to the new one. TransformSegment
  /// passes lastTag, so there only a position change can trigger a seek.
  /// </summary>
  private void SyncPosition(gyx source, ushort tag)
  {
    if (!this.unlocked)
      return;
    uint position = source.biju();
    if (this.lastPosition == (ulong) position && this.lastTag == tag)
      return;
    this.Seek(this.lastPosition, (ulong) position, tag);
    this.lastPosition = (ulong) position;
    this.lastTag = tag;
  }

  /// <summary>
  /// Throws on null data, zero length, or a range past the end: offset 10 and length 20 over 25
  /// bytes gives 30 &gt; 25, which throws. Storing the reader's end position afterwards means a
  /// following segment that starts exactly there needs no seek.
  /// </summary>
  internal byte[] TransformSegment(byte[] data, ushort offset, ushort length, uint position)
  {
    if (data == null || (int) length <= 0 || (int) offset + (int) length > data.Length)
      throw new ArgumentException();
    byte[] result = new byte[(int) length];
    this.reader.biju(data, (int) offset, position);
    if (this.unlocked)
    {
      this.SyncPosition(this.reader, this.lastTag);
      this.DecryptBlocks(this.reader, result, length);
      this.lastPosition = this.reader.biju();
    }
    else
      this.reader.biju(result, 0, (uint) length);
    return result;
  }

  /// <summary>
  /// Resets the cipher with azpc at the new block when the block changes or the offset moves
  /// backwards, and then counts from offset 0. A forward distance is passed to azpd. With blockSize
  /// 1024, moving from 1000 to 1030 gives block 0 offset 1000 to block 1 offset 6, so azpc(1) and
  /// then azpd(6). Moving from 100 to 150 gives only azpd(50).
  /// </summary>
  private void Seek(ulong from, ulong to, ushort tag)
  {
    if ((long) to == (long) from)
      return;
    uint oldBlock = this.GetBlockIndex(from);
    ushort oldOffset = this.GetBlockOffset(from);
    uint newBlock = this.GetBlockIndex(to);
    ushort newOffset = this.GetBlockOffset(to);
    if ((int) newBlock != (int) oldBlock || (int) newOffset < (int) oldOffset)
    {
      this.cipher.azpc(newBlock);
      oldOffset = (ushort) 0;
    }
    if ((int) newOffset <= (int) oldOffset)
      return;
    this.cipher.azpd((uint) ((int) newOffset - (int) oldOffset));
  }

  /// <summary>
  /// Splits the read so that no chunk crosses a block boundary. Reaching offset 0 resets the cipher
  /// for the next block. With blockSize 1024, position 1000 and length 50, the first chunk is 24
  /// bytes, then azpc(1) runs, then a 26-byte chunk follows. The returned byte total is not used by
  /// TransformSegment.
  /// </summary>
  private ushort DecryptBlocks(gyx source, byte[] buffer, ushort length)
  {
    ushort total = 0;
    ushort offset = 0;
    ushort remaining = length;
    while (remaining > (ushort) 0)
    {
      ushort count = (ushort) ((int) this.blockSize - (int) this.GetBlockOffset((ulong) source.biju()));
      ushort chunk = System.Math.Min(remaining, count);
      total += (ushort) source.biju(buffer, (int) offset, (uint) chunk);
      this.cipher.azpc(buffer, (uint) offset, (uint) chunk, buffer, (uint) offset, (uint) chunk);
      if ((int) this.GetBlockOffset((ulong) source.biju()) == 0)
        this.cipher.azpc(this.GetBlockIndex((ulong) source.biju()));
      offset += chunk;
      remaining -= chunk;
    }
    return total;
  }

  /// <summary>
  /// All three arrays must be exactly 16 bytes, and the password must be non-empty. The password is
  /// encoded as UTF-16 little-endian. The salt and password bytes are overwritten and the cipher is
  /// keyed before the check. A false result therefore leaves the decryptor locked, but with the new
  /// salt kept.
  /// </summary>
  internal bool TryUnlock(string password, byte[] saltValue, byte[] verifier, byte[] verifierHash)
  {
    if (saltValue.Length != 16 || verifier.Length != 16 || verifierHash.Length != 16)
      throw new ArgumentException();
    if (password == null || password.Length == 0)
      throw new ArgumentException(StringPool.Lookup(-187817687));
    this.passwordBytes = Encoding.Unicode.GetBytes(password);
    Array.Copy((Array) saltValue, (Array) this.salt, saltValue.Length);
    this.cipher.azpc(this.passwordBytes, this.salt);
    if (!this.cipher.azpd(verifier, verifierHash))
      return false;
    this.unlocked = true;
    this.EncryptedVerifier = verifier;
    this.EncryptedVerifierHash = verifierHash;
    this.Password = password;
    return true;
  }

  /// <summary>
  /// Truncating division: position 2500 with blockSize 1024 gives block 2.
  /// </summary>
  private uint GetBlockIndex(ulong position)
  {
    return (uint) (position / (ulong) this.blockSize);
  }

  /// <summary>
  /// Remainder within the block: position 2500 with blockSize 1024 gives offset 452.
  /// </summary>
  private ushort GetBlockOffset(ulong position)
  {
    return (ushort) (position % (ulong) this.blockSize);
  }

  internal byte[] GetSalt()
  {
    // Returns the internal 16-byte array itself, so changes made by a caller reach this instance.
    return this.salt;
  }
}

/// <summary>
/// The base constructor arguments 113, 9, 0, 0 mirror the values returned by GetTypeCode,
/// GetFieldDegree, GetCofactor and GetTraceDegree.
/// </summary>
internal sealed class CurveDomain : BlockCipherBase
{
  protected readonly FieldElement9 CurveParams;
  private static readonly FieldElement2[] unitCoordinates;

  public CurveDomain()
    : base(113, 9, 0, 0)
  {
    // Built with null coordinates and returned by Infinity, so every call shares this one
    // instance.
    this.CurveParams = new FieldElement9((FieldContext) this, (FieldElement2) null, (FieldElement2) null);
    this.CoefficientA = this.ToFieldElement(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188318729))));
    this.CoefficientB = this.ToFieldElement(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188318766))));
    this.Order = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188319122)));
    this.SubgroupOrder = BigNumber2.anvb;
    this.Cofactor = (byte) 6;
  }

  protected override FieldContext CopyCurve()
  {
    // The copy is a new instance that parses its coefficients and order again from the pooled
    // strings.
    return (FieldContext) new CurveDomain();
  }

  public override bool IsZero(int a)
  {
    // Only the value 6 is reported as true.
    switch (a)
    {
      case 6:
        return true;
      default:
        return false;
    }
  }

  [SpecialName]
  public override IPoint Infinity()
  {
    return (IPoint) this.CurveParams;
  }

  [SpecialName]
  public override int FieldBitLength()
  {
    return 113;
  }

  public override FieldElement2 ToFieldElement(BigNumber2 value)
  {
    return (FieldElement2) new BinaryFieldElement2(value);
  }

  /// <summary>
  /// Every point is a FieldElement9 bound to this curve as its context.
  /// </summary>
  protected internal override IPoint CreatePoint(FieldElement2 x, FieldElement2 y, bool withCompression)
  {
    return (IPoint) new FieldElement9((FieldContext) this, x, y, withCompression);
  }

  protected internal override IPoint CreatePointProjective(FieldElement2 x, FieldElement2 y, FieldElement2[] zs, bool withCompression)
  {
    return (IPoint) new FieldElement9((FieldContext) this, x, y, zs, withCompression);
  }

  [SpecialName]
  public override bool ltz()
  {
    return false;
  }

  public int GetTypeCode()
  {
    return 113;
  }

  public bool IsSupported()
  {
    return true;
  }

  public int GetFieldDegree()
  {
    return 9;
  }

  public int GetCofactor()
  {
    return 0;
  }

  public int GetTraceDegree()
  {
    return 0;
  }

  /// <summary>
  /// Packs count points from offset into four ulongs each: two words from brqz, then two from brra.
  /// For count 3 the table has 12 words, and point i fills words 4i to 4i+3.
  /// </summary>
  public override Buffers EncodePoints(IPoint[] points, int offset, int count)
  {
    ulong[] table = new ulong[count * 2 * 2];
    int index = 0;
    for (int i = 0; i < count; ++i)
    {
      IPoint point = points[offset + i];
      WordArray.blme(((BinaryFieldElement2) (object) point.brqz()).aupa, 0, table, index);
      index += 2;
      WordArray.blme(((BinaryFieldElement2) (object) point.brra()).aupa, 0, table, index);
      index += 2;
    }
    return (Buffers) new CurveDomain.PrecomputedTable(this, table, count);
  }

  static CurveDomain()
  {
    // Holds a single element, built from BigNumber2.anva.
    FieldElement2[] elements = new FieldElement2[1];
    int index = 0;
    BinaryFieldElement2 element = new BinaryFieldElement2(BigNumber2.anva);
    elements[index] = (FieldElement2) element;
    CurveDomain.unitCoordinates = elements;
  }

  /// <summary>
  /// Keeps the curve, the packed word table and the number of points it holds.
  /// </summary>
  private sealed class PrecomputedTable : DataSourceBase
  {
    private readonly CurveDomain curve;
    private readonly ulong[] table;
    private readonly int size;

    internal PrecomputedTable(CurveDomain curve, ulong[] table, int size)
    {
      this.curve = curve;
      this.table = table;
      this.size = size;
    }
  }
}

/// <summary>
/// Keeps points in insertion order in an ArrayList.
/// </summary>
internal sealed class BezierCurve : IDrawable
{
  private readonly ArrayList points = new ArrayList();

  public BezierCurve()
  {
  }

  public BezierCurve(float[] coordinates)
  {
    // Reads consecutive floats as x,y pairs. With 5 values, count is 2, so the fifth value is
    // ignored.
    for (int count = coordinates.Length / 2, i = 0; i < count; ++i)
      this.points.Add((object) new PointF(coordinates[i * 2], coordinates[i * 2 + 1]));
  }

  public BezierCurve(PointF[] source)
  {
    PointF pointF = new PointF();
    foreach (PointF pointF1 in source)
    {
      pointF = pointF1;
      this.points.Add((object) pointF);
    }
  }

  public ArrayList GetPoints()
  {
    // Returns the live list, so edits change what Render writes.
    return this.points;
  }

  public override void Render(ReportVisitor visitor)
  {
    visitor.VisitBegin(this);
  }

  /// <summary>
  /// Writes a header line, then each point's ToString followed by a pooled separator on one line,
  /// then a closing line.
  /// </summary>
  public override void Render(TextWriter writer)
  {
    writer.WriteLine(StringPool.Lookup(-187852533));
    foreach (PointF point in this.points)
      writer.Write(point.ToString() + StringPool.Lookup(-187746057));
    writer.WriteLine(StringPool.Lookup(-187852308));
  }
}

internal sealed class RectanglePolygonShape : ShapeBase2
{
  /// <summary>
  /// Scales 24 fixed fractions into the bounds as x + fx·width and y + fy·height. For bounds (10,
  /// 20, 200, 100), points[0] is (13, 30.5). Points 4, 10, 16 and 22 touch the top, right, bottom
  /// and left edges. AddPolygon closes the outline.
  /// </summary>
  internal override GraphicsPath CreatePath(RectangleF a)
  {
    float x = a.X;
    float y = a.Y;
    float width = a.Width;
    float height = a.Height;
    PointF[] points = new PointF[24];
    points[0] = new PointF(x + 0.015f * width, y + 0.105f * height);
    points[1] = new PointF(x + 0.3369f * width, y + 0.2916f * height);
    points[2] = new PointF(x + 0.3841f * width, y + 0.105f * height);
    points[3] = new PointF(x + 0.5f * width, y + 0.2682f * height);
    points[4] = new PointF(x + 0.6717f * width, y + 0f * height);
    points[5] = new PointF(x + 0.6545f * width, y + 0.2478f * height);
    points[6] = new PointF(x + 0.8519f * width, y + 0.207f * height);
    points[7] = new PointF(x + 0.7725f * width, y + 0.3382f * height);
    points[8] = new PointF(x + 0.9742f * width, y + 0.3761f * height);
    points[9] = new PointF(x + 0.8155f * width, y + 0.484f * height);
    points[10] = new PointF(x + width, y + 0.6152f * height);
    points[11] = new PointF(x + 0.779f * width, y + 0.6006f * height);
    points[12] = new PointF(x + 0.8412f * width, y + 0.8367f * height);
    points[13] = new PointF(x + 0.6502f * width, y + 0.6706f * height);
    points[14] = new PointF(x + 0.6137f * width, y + 0.9155f * height);
    points[15] = new PointF(x + 0.4871f * width, y + 0.691f * height);
    points[16] = new PointF(x + 0.3927f * width, y + height);
    points[17] = new PointF(x + 0.3562f * width, y + 0.7201f * height);
    points[18] = new PointF(x + 0.221f * width, y + 0.8192f * height);
    points[19] = new PointF(x + 0.2618f * width, y + 0.6443f * height);
    points[20] = new PointF(x + 0.0064f * width, y + 0.6764f * height);
    points[21] = new PointF(x + 0.1695f * width, y + 0.5481f * height);
    points[22] = new PointF(x + 0f * width, y + 0.3994f * height);
    points[23] = new PointF(x + 0.2124f * width, y + 0.3557f * height);
    GraphicsPath graphicsPath = new GraphicsPath();
    graphicsPath.AddPolygon(points);
    return graphicsPath;
  }
}

/// <summary>
/// The first part is required and the second is optional. GetIdentity writes them in that order as
/// a DER sequence.
/// </summary>
internal sealed class PairExpression : SerializableBase
{
  private readonly AlternateKey first;
  private readonly Asn1Object second;

  public PairExpression(AlternateKey first, Asn1Object second)
  {
    // Only the first part is checked; second may be null.
    if (first == null)
      throw new ArgumentNullException(StringPool.Lookup(-188349451));
    this.first = first;
    this.second = second;
  }

  private PairExpression(ElementSet set)
  {
    // The second part is read only when the set has more than one element.
    this.first = AlternateKey.noh((object) set[0]);
    if (set.Count() <= 1)
      return;
    this.second = set[1].GetIdentity();
  }

  public static PairExpression FromSource(Source source, bool explicitly)
  {
    return PairExpression.FromObject((object) ElementSet.FromAsn1Object(source, explicitly));
  }

  public static PairExpression FromObject(object obj)
  {
    // Null passes through as null, and an existing instance is returned unchanged. Any type other
    // than ElementSet throws with its type name in the message.
    if (obj == null || obj is PairExpression)
      return (PairExpression) obj;
    if (obj is ElementSet)
      return new PairExpression((ElementSet) obj);
    throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188349442));
  }

  public AlternateKey GetFirst()
  {
    return this.first;
  }

  public Asn1Object GetSecond()
  {
    return this.second;
  }

  public override Asn1Object GetIdentity()
  {
    // The first part is placed first and the second is appended by xha, matching the order the
    // private constructor reads back.
    ElementCollection elements = new ElementCollection(new SerializableBase[1]{ (SerializableBase) this.first });
    elements.xha(new SerializableBase[1]{ this.second });
    return (Asn1Object) new DerSequence(elements);
  }
}

/// <summary>
/// Captures the flags from auqs together with auqk and auql, so that Restore can put a cell back.
/// Index stays -1 unless the second constructor supplies it.
/// </summary>
internal sealed class ValueSlot
{
  private byte flags;
  private ValueKind11 valueKind;
  private object value;
  internal short Index = -1;

  internal ValueSlot(FormulaCell2 cell)
  {
    this.flags = cell.auqs();
    this.valueKind = cell.auqk;
    this.value = cell.auql;
  }

  internal ValueSlot(FormulaCell2 cell, short index)
  {
    this.flags = cell.auqs();
    this.valueKind = cell.auqk;
    this.value = cell.auql;
    this.Index = index;
  }

  internal void Capture(FormulaCell2 cell)
  {
    this.flags = cell.auqs();
    this.valueKind = cell.auqk;
    this.value = cell.auql;
  }

  /// <summary>
  /// Writes the flags through auqp. The stored value is assigned back as the same object reference
  /// that was captured.
  /// </summary>
  internal void Restore(FormulaCell2 cell)
  {
    cell.auqp(this.flags);
    cell.auqk = this.valueKind;
    cell.auql = this.value;
  }
}

/// <summary>
/// Typed view over CollectionBase.InnerList. The IndexerName attribute sets the indexer's property
/// name to cdds.
/// </summary>
internal sealed class EntryCollection17 : CollectionBase
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [IndexerName("cdds")]
  public StorageRecord this[int index]
  {
    get
    {
      // Casts on read. An index out of range throws from the underlying list.
      return (StorageRecord) this.InnerList[index];
    }
  }

  internal void AddItem(StorageRecord item)
  {
    this.InnerList.Add((object) item);
  }
}

/// <summary>
/// Name is left null by the constructor. Items keeps additions in order.
/// </summary>
internal sealed class Section : Node3
{
  internal string Name;
  internal List<ContextBase2> Items;

  internal Section()
  {
    this.Items = new List<ContextBase2>();
  }

  [SpecialName]
  internal override ElementKind8 pvn()
  {
    return ElementKind8.Section;
  }

  internal void AddItem(ContextBase2 item)
  {
    this.Items.Add(item);
  }

  /// <summary>
  /// Wraps the integer in a ReferenceRecord, so it sits in Items alongside other ContextBase2
  /// entries.
  /// </summary>
  internal void AddItem(int reference)
  {
    ReferenceRecord record = new ReferenceRecord(reference);
    this.Items.Add((ContextBase2) record);
  }
}
