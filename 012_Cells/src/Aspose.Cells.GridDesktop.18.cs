/*
 * Holds several unrelated internal types, each working on its own data. CompositeAccessor sends
 * every formula call to one of two helpers and checks the workbook's legacy-compatibility flag
 * again on each call. KeyProtector seals a key, either serialised as is or encrypted with a random
 * salt. ShapeGeometry4 builds a box-and-arrow polygon from adjustment values. TypedPair2 pairs an
 * ASN.1 identifier with a value. RecordDecoder reads one binary cell record into a new cell, with
 * the header flags deciding which optional sections it reads.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

/// <summary>
/// Routes formula work to one of two helpers. When the workbook reports legacy compatibility,
/// formulaWriter does the work; otherwise formulaDecoder does. Both helpers are created together in
/// the constructor, so either branch can be taken at any time. Callers must not use the accessor
/// after Dispose, because the branching methods dereference the workbook and helper fields that
/// Dispose sets to null.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Browsable(false)]
internal sealed class CompositeAccessor : IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private fwl formulaDecoder;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private FormulaWriter formulaWriter;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [Tracked]
  private Workbook workbook;

  /// <summary>
  /// Takes the workbook from the owner and builds both helpers over the same owner, so their state
  /// stays tied to one workbook.
  /// </summary>
  internal CompositeAccessor(Workbook3 owner)
  {
    this.workbook = owner.bcwg();
    this.formulaDecoder = new fwl(owner);
    this.formulaWriter = new FormulaWriter(owner);
  }

  /// <summary>
  /// The null checks let Dispose run a second time without error. Every field is cleared, so each
  /// helper's Release is called at most once.
  /// </summary>
  public void Dispose()
  {
    this.workbook = null;
    if (this.formulaDecoder != null)
      this.formulaDecoder.Release();
    if (this.formulaWriter != null)
      this.formulaWriter.Release();
    this.formulaDecoder = null;
    this.formulaWriter = null;
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Reads the value back from whichever helper is active for the current compatibility mode.
  /// </summary>
  internal int GetLength()
  {
    return !this.workbook.IsLegacyCompatibility() ? this.formulaDecoder.ReferenceMode : this.formulaWriter.aveq;
  }

  /// <summary>
  /// Writes to both helpers, unlike the other methods. The value therefore stays consistent if the
  /// workbook's compatibility mode changes between this call and a later read.
  /// </summary>
  internal void SetLength(int length)
  {
    if (this.formulaDecoder != null)
      this.formulaDecoder.ReferenceMode = length;
    if (this.formulaWriter == null)
      return;
    this.formulaWriter.aveq = length;
  }

  /// <summary>
  /// Reset and Commit form a pair. Reset has the active helper build its index map, and Commit has
  /// the same helper clear it again, so callers should pair them around formula work in one mode.
  /// </summary>
  internal void Reset()
  {
    if (!this.workbook.IsLegacyCompatibility())
      this.formulaDecoder.BuildExternalIndexMap();
    else
      this.formulaWriter.BuildIndexMap();
  }

  internal void Commit()
  {
    if (!this.workbook.IsLegacyCompatibility())
      this.formulaDecoder.ResetReferenceMode();
    else
      this.formulaWriter.ResetIndexMap();
  }

  internal string ReadText(CellEditor editor)
  {
    return !this.workbook.IsLegacyCompatibility() ? this.formulaDecoder.FormatFormula(editor) : this.formulaWriter.FormatFormula(editor);
  }

  /// <summary>
  /// Shorthand for DecodeText that passes -1 as the base index, false as the second option and -1
  /// as the mode; the other arguments go through unchanged.
  /// </summary>
  internal string EncodeBlock(int index, byte[] data, int offset, int length, bool option)
  {
    return this.DecodeText(index, -1, data, offset, length, option, false, -1);
  }

  /// <summary>
  /// The eight arguments are forwarded in the same order to whichever helper is active. Their
  /// meaning and range checks belong to the helpers.
  /// </summary>
  internal string DecodeText(
    int index,
    int baseIndex,
    byte[] data,
    int offset,
    int length,
    bool option,
    bool secondOption,
    int mode)
  {
    return !this.workbook.IsLegacyCompatibility() ? this.formulaDecoder.DecodeTokens(index, baseIndex, data, offset, length, option, secondOption, mode) : this.formulaWriter.RenderFormula(index, baseIndex, data, offset, length, option, secondOption, mode);
  }

  /// <summary>
  /// Appends the text for one node straight into the caller's builder, so several nodes can be
  /// written in sequence without building intermediate strings.
  /// </summary>
  internal void AppendText(StringBuilder builder, InstructionNode node, int row, int column, bool option)
  {
    if (!this.workbook.IsLegacyCompatibility())
      this.formulaDecoder.AppendParsedToken(builder, node, row, column, option);
    else
      this.formulaWriter.WriteToken(builder, node, row, column, option);
  }

  /// <summary>
  /// Creates a new formatter on each call. The only difference between the modes is the boolean
  /// passed: true outside legacy compatibility and false inside it.
  /// </summary>
  internal string ConvertToString(CellReference3 reference)
  {
    return !this.workbook.IsLegacyCompatibility() ? new ReferenceFormatter2().FormatReference(reference, true) : new ReferenceFormatter2().FormatReference(reference, false);
  }
}

/// <summary>
/// Supplies each string the base type asks for by looking up a fixed numeric key in the shared
/// string pool, so the text itself lives in the pool.
/// </summary>
internal sealed class ResourceNameTable : jyv
{
  internal override string ResourceString01() => StringPool.Lookup(-187990820);

  internal override string ResourceString02() => StringPool.Lookup(-187841728);

  internal override string ResourceString03() => StringPool.Lookup(-187990161);

  internal override string ResourceString04() => StringPool.Lookup(-187924245);

  internal override string ResourceString05() => StringPool.Lookup(-187923006);

  internal override string ResourceString06() => StringPool.Lookup(-187923423);

  internal override string ResourceString07() => StringPool.Lookup(-187921995);

  internal override string ResourceString08() => StringPool.Lookup(-187922090);

  internal override string ResourceString09() => StringPool.Lookup(-187922421);

  internal override string ResourceString10() => StringPool.Lookup(-187921561);

  internal override string ResourceString11() => StringPool.Lookup(-188087796);

  internal override string ResourceString12() => StringPool.Lookup(-188087599);

  internal override string ResourceString13() => StringPool.Lookup(-187963612);

  internal override string ResourceString14() => StringPool.Lookup(-188087651);

  internal override string ResourceString15() => StringPool.Lookup(-188086949);

  internal override string ResourceString16() => StringPool.Lookup(-187920957);

  internal override string ResourceString17() => StringPool.Lookup(-187921320);

  internal override string ResourceString18() => StringPool.Lookup(-188086807);

  internal override string ResourceString19() => StringPool.Lookup(-188086862);

  internal override string ResourceString20() => StringPool.Lookup(-187705945);

  internal override string ResourceString21() => StringPool.Lookup(-188087229);

  internal override string ResourceString22() => StringPool.Lookup(-188087285);

  internal override string ResourceString23() => StringPool.Lookup(-188087085);

  internal override string ResourceString24() => StringPool.Lookup(-188087137);

  internal override string ResourceString25() => StringPool.Lookup(-188086489);

  internal override string ResourceString26() => StringPool.Lookup(-187923270);

  internal override string ResourceString27() => StringPool.Lookup(-187908370);

  internal override string ResourceString28() => StringPool.Lookup(-187957523);

  internal override string ResourceString29() => StringPool.Lookup(-187921704);

  internal override string ResourceString30() => StringPool.Lookup(-188086291);

  internal override string ResourceString31() => StringPool.Lookup(-187921483);

  internal override string ResourceString32() => StringPool.Lookup(-187921903);

  internal override string ResourceString33() => StringPool.Lookup(-188086357);

  internal override string ResourceString34() => StringPool.Lookup(-188086663);

  internal override string ResourceString35() => StringPool.Lookup(-188086783);

  internal override string ResourceString36() => StringPool.Lookup(-188086569);

  internal override string ResourceString37() => StringPool.Lookup(-187920857);

  internal override string ResourceString38() => StringPool.Lookup(-187920762);
}

/// <summary>
/// Collects a key, an optional algorithm, a password, an iteration count and an optional random
/// source, and then turns them into a sealed result through Seal.
/// </summary>
internal sealed class KeyProtector : IMessage
{
  public static readonly string LabelOne = ResourceKeys.airg.GetIdentifier();
  public static readonly string LabelTwo = ResourceKeys.ResourceKey126.GetIdentifier();
  public static readonly string LabelThree = ResourceKeys.airi.GetIdentifier();
  public static readonly string LabelFour = ResourceKeys.ResourceKey128.GetIdentifier();
  public static readonly string LabelFive = ResourceKeys.airk.GetIdentifier();
  public static readonly string LabelSix = ResourceKeys.airl.GetIdentifier();
  /// <summary>
  /// Passed as is to the encryption call in Seal. It is only read when an algorithm was given, and
  /// it should be set through SetPasswordChars before Seal.
  /// </summary>
  private char[] password;
  private string algorithm;
  private int iterations;
  private FlaggedEquatable key;
  private RandomSource3 random;

  /// <summary>
  /// With this constructor the algorithm stays null, so Seal takes the unencrypted path and the
  /// password and iteration count are never read.
  /// </summary>
  public KeyProtector(FlaggedEquatable key) => this.key = key;

  public void SetRandomSource(RandomSource3 source) => this.random = source;

  /// <summary>
  /// Sets a default of 2048 iterations. SetIterations can replace it before Seal is called.
  /// </summary>
  public KeyProtector(FlaggedEquatable key, string algorithm)
  {
    this.key = key;
    this.algorithm = algorithm;
    this.iterations = 2048;
  }

  public void SetPasswordChars(char[] chars) => this.password = chars;

  public void SetIterations(int count) => this.iterations = count;

  /// <summary>
  /// If no algorithm was set, the key is serialised directly and labelled with one pooled string.
  /// Otherwise the key is encrypted with the algorithm, password, salt and iteration count, and
  /// labelled with another pooled string. Any exception from the encryption or serialisation is
  /// wrapped in a ProtocolException, with the original kept as the inner exception.
  /// </summary>
  public ahh Seal()
  {
    if (this.algorithm == null)
    {
      byte[] encoded = dbx.aksn(this.key).Serialize();
      return new ahh(StringPool.Lookup(-188353704), encoded);
    }
    // A new 20-byte salt is drawn on every call. The random source is created on first use when
    // none was injected through SetRandomSource, and that instance is then kept for later calls.
    byte[] salt = new byte[20];
    if (this.random == null)
      this.random = new RandomSource3();
    this.random.NextBytes(salt);
    try
    {
      byte[] encrypted = jui.cafn(this.algorithm, this.password, salt, this.iterations, this.key).Serialize();
      return new ahh(StringPool.Lookup(-188353093), encrypted);
    }
    catch (Exception ex)
    {
      throw new ProtocolException(StringPool.Lookup(-188353121), ex);
    }
  }
}

/// <summary>
/// Holds one boolean that it writes out as one of two pooled strings.
/// </summary>
internal sealed class ReferenceElement : IdentifiedItem
{
  private bool useAlternate;

  /// <summary>
  /// The writer calls run in this fixed order. The item is passed first, one attribute is written
  /// between the two middle calls, and the last call closes the sequence.
  /// </summary>
  public override void Process(ITableWriter writer)
  {
    writer.bxzt((IdentifiedItem) this);
    writer.boew();
    writer.boet(StringPool.Lookup(-187827898), this.useAlternate ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341));
    writer.boex();
    writer.bxzu();
  }

  internal bool GetUseAlternate() => this.useAlternate;

  internal void SetUseAlternate(bool value) => this.useAlternate = value;
}

/// <summary>
/// Draws a rectangular box joined to an arrow that points up or down, as one eleven-point polygon.
/// </summary>
internal sealed class ShapeGeometry4 : ShapeBase2
{
  /// <summary>
  /// Reads the adjustment at the given index from the shape's adjustment list. It is cast without a
  /// check, so each entry must be a ShapeAdjustment.
  /// </summary>
  private ShapeAdjustment Adjustment(int index) => (ShapeAdjustment) this.birh.rkv.amgj[index];

  internal override GraphicsPath CreatePath(RectangleF bounds)
  {
    // The shape's width and height come from the owning shape, and the top-left corner comes from
    // birj and birk. The bounds parameter is not read.
    float width = this.birh.rlu().Width;
    float height = this.birh.rlu().Height;
    float left = this.birj;
    float top = this.birk;
    // Each of the four values is a fraction of the width or height on a 21600 scale. Identifier
    // 327 sets boxHeight, 328 sets headInset, 329 sets stemEnd and 330 sets stemInset. For 327 and
    // 329 the stored value is subtracted from the full height.
    float boxHeight = 0f;
    float headInset = 0f;
    float stemEnd = 0f;
    float stemInset = 0f;
    // The number of adjustments selects the branch. With one to three adjustments, their
    // identifiers must appear in ascending order for a branch to match. Any combination that
    // matches no branch leaves all four values at zero.
    switch (this.birh.rkv.amgj.Count)
    {
      // For example, one adjustment with identifier 327, value 5400 and height 100 gives boxHeight
      // = 100 - 100 × 5400 / 21600 = 75. The other three values keep their defaults.
      case 1:
        if (this.Adjustment(0).aygn() == 327)
        {
          boxHeight = height - height * (Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f);
          headInset = width * 5233f / 21600f;
          stemEnd = height * 18106f / 21600f;
          stemInset = width * 7905f / 21600f;
          break;
        }
        if (this.Adjustment(0).aygn() == 328)
        {
          boxHeight = height * 14294f / 21600f;
          headInset = width * Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f;
          stemEnd = height * 18106f / 21600f;
          stemInset = width * 7905f / 21600f;
          break;
        }
        if (this.Adjustment(0).aygn() == 329)
        {
          boxHeight = height * 14294f / 21600f;
          headInset = width * 5233f / 21600f;
          stemEnd = height - height * Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f;
          stemInset = width * 7905f / 21600f;
          break;
        }
        if (this.Adjustment(0).aygn() != 330)
          break;
        boxHeight = height * 14294f / 21600f;
        headInset = width * 5233f / 21600f;
        stemEnd = height * 18106f / 21600f;
        stemInset = width * Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f;
        break;
      // Two adjustments must form one of six ordered identifier pairs. Each adjustment replaces
      // its own default, and the remaining two values keep theirs.
      case 2:
        if (this.Adjustment(0).aygn() == 327 && this.Adjustment(1).aygn() == 328)
        {
          boxHeight = height - height * (Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f);
          headInset = width * Convert.ToSingle(this.Adjustment(1).aygm()) / 21600f;
          stemEnd = height * 18106f / 21600f;
          stemInset = width * 7905f / 21600f;
          break;
        }
        if (this.Adjustment(0).aygn() == 327 && this.Adjustment(1).aygn() == 329)
        {
          boxHeight = height - height * (Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f);
          headInset = width * 5233f / 21600f;
          stemEnd = height - height * Convert.ToSingle(this.Adjustment(1).aygm()) / 21600f;
          stemInset = width * 7905f / 21600f;
          break;
        }
        if (this.Adjustment(0).aygn() == 327 && this.Adjustment(1).aygn() == 330)
        {
          boxHeight = height - height * (Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f);
          headInset = width * 5233f / 21600f;
          stemEnd = height * 18106f / 21600f;
          stemInset = width * Convert.ToSingle(this.Adjustment(1).aygm()) / 21600f;
          break;
        }
        if (this.Adjustment(0).aygn() == 328 && this.Adjustment(1).aygn() == 329)
        {
          boxHeight = height * 14294f / 21600f;
          headInset = width * Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f;
          stemEnd = height - height * Convert.ToSingle(this.Adjustment(1).aygm()) / 21600f;
          stemInset = width * 7905f / 21600f;
          break;
        }
        if (this.Adjustment(0).aygn() == 328 && this.Adjustment(1).aygn() == 330)
        {
          boxHeight = height * 14294f / 21600f;
          headInset = width * Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f;
          stemEnd = height * 18106f / 21600f;
          stemInset = width * Convert.ToSingle(this.Adjustment(1).aygm()) / 21600f;
          break;
        }
        if (this.Adjustment(0).aygn() != 329 || this.Adjustment(1).aygn() != 330)
          break;
        boxHeight = height * 14294f / 21600f;
        headInset = width * 5233f / 21600f;
        stemEnd = height - height * Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f;
        stemInset = width * Convert.ToSingle(this.Adjustment(1).aygm()) / 21600f;
        break;
      // With three adjustments, four ordered identifier triples are recognised. Any other
      // combination exits the switch with every value still zero.
      case 3:
        if (this.Adjustment(0).aygn() == 327 && this.Adjustment(1).aygn() == 328 && this.Adjustment(2).aygn() == 329)
        {
          boxHeight = height - height * (Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f);
          headInset = width * Convert.ToSingle(this.Adjustment(1).aygm()) / 21600f;
          stemEnd = height - height * Convert.ToSingle(this.Adjustment(2).aygm()) / 21600f;
          stemInset = width * 7905f / 21600f;
          break;
        }
        if (this.Adjustment(0).aygn() == 327 && this.Adjustment(1).aygn() == 328 && this.Adjustment(2).aygn() == 330)
        {
          boxHeight = height - height * (Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f);
          headInset = width * Convert.ToSingle(this.Adjustment(1).aygm()) / 21600f;
          stemEnd = height * 18106f / 21600f;
          stemInset = width * Convert.ToSingle(this.Adjustment(2).aygm()) / 21600f;
          break;
        }
        if (this.Adjustment(0).aygn() == 327 && this.Adjustment(1).aygn() == 329 && this.Adjustment(2).aygn() == 330)
        {
          boxHeight = height - height * (Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f);
          headInset = width * 5233f / 21600f;
          stemEnd = height - height * Convert.ToSingle(this.Adjustment(1).aygm()) / 21600f;
          stemInset = width * Convert.ToSingle(this.Adjustment(2).aygm()) / 21600f;
          break;
        }
        if (this.Adjustment(0).aygn() == 328 && this.Adjustment(1).aygn() == 329 && this.Adjustment(2).aygn() == 330)
        {
          boxHeight = height * 14294f / 21600f;
          headInset = width * Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f;
          stemEnd = height - height * Convert.ToSingle(this.Adjustment(1).aygm()) / 21600f;
          stemInset = width * Convert.ToSingle(this.Adjustment(2).aygm()) / 21600f;
          break;
        }
        break;
      // With four adjustments, the identifiers are not checked. Positions 0 to 3 are read as
      // boxHeight, headInset, stemEnd and stemInset in that order.
      case 4:
        boxHeight = height - height * (Convert.ToSingle(this.Adjustment(0).aygm()) / 21600f);
        headInset = width * Convert.ToSingle(this.Adjustment(1).aygm()) / 21600f;
        stemEnd = height - height * Convert.ToSingle(this.Adjustment(2).aygm()) / 21600f;
        stemInset = width * Convert.ToSingle(this.Adjustment(3).aygm()) / 21600f;
        break;
      // These defaults are also used when there are no adjustments or more than four. For example,
      // width and height of 100 give boxHeight ≈ 66.18, headInset ≈ 24.23, stemEnd ≈ 83.82 and
      // stemInset ≈ 36.60.
      default:
        boxHeight = height * 14294f / 21600f;
        headInset = width * 5233f / 21600f;
        stemEnd = height * 18106f / 21600f;
        stemInset = width * 7905f / 21600f;
        break;
    }
    // These derived values work out as follows: headLeft equals headInset, stemLeft equals
    // stemInset, and arrowBase equals stemEnd. With the defaults the stem is about 26.8 wide and
    // the head tip region is about 16.18 tall.
    float stemWidth = width - 2f * stemInset;
    float headHalfWidth = width / 2f - headInset;
    float arrowLength = height - stemEnd;
    float boxSize = boxHeight;
    float arrowBase = height - arrowLength;
    float headLeft = width / 2f - headHalfWidth;
    float stemLeft = width / 2f - stemWidth / 2f;
    PointF[] points = new PointF[11];
    GraphicsPath graphicsPath = new GraphicsPath();
    // Values 1 and 4 draw the arrow pointing up with the box at the bottom. Values 2 and 3 draw it
    // pointing down with the box at the top. Any other value leaves all eleven points at the
    // origin.
    switch (this.birh.rki)
    {
      // With the defaults at 100 by 100, the box spans from y = 33.82 to 100, the stem from 16.18
      // to 33.82, and the head rises from 16.18 to the tip at y = 0 in the centre.
      case 1:
      case 4:
        points[0] = new PointF(left, top + height - boxSize);
        points[1] = new PointF(left + stemLeft, top + height - boxSize);
        points[2] = new PointF(left + stemLeft, top + arrowLength);
        points[3] = new PointF(left + headLeft, top + arrowLength);
        points[4] = new PointF(left + width / 2f, top);
        points[5] = new PointF(left + width - headLeft, top + arrowLength);
        points[6] = new PointF(left + width - stemLeft, top + arrowLength);
        points[7] = new PointF(left + width - stemLeft, top + height - boxSize);
        points[8] = new PointF(left + width, top + height - boxSize);
        points[9] = new PointF(left + width, top + height);
        points[10] = new PointF(left, top + height);
        break;
      // The down-pointing form mirrors the up-pointing one. The box spans from 0 to boxSize, the
      // stem from boxSize to arrowBase, and the head ends at the tip at the bottom centre.
      case 2:
      case 3:
        points[0] = new PointF(left, top);
        points[1] = new PointF(left, top + boxSize);
        points[2] = new PointF(left + stemLeft, top + boxSize);
        points[3] = new PointF(left + stemLeft, top + arrowBase);
        points[4] = new PointF(left + headLeft, top + arrowBase);
        points[5] = new PointF(left + width / 2f, top + height);
        points[6] = new PointF(left + width - headLeft, top + arrowBase);
        points[7] = new PointF(left + width - stemLeft, top + arrowBase);
        points[8] = new PointF(left + width - stemLeft, top + boxSize);
        points[9] = new PointF(left + width, top + boxSize);
        points[10] = new PointF(left + width, top);
        break;
    }
    // AddPolygon closes the shape, so the last point connects back to the first without being
    // listed again.
    graphicsPath.AddPolygon(points);
    return graphicsPath;
  }
}

/// <summary>
/// Pairs an ASN.1 object identifier with a value, and encodes the pair as a two-element DER
/// sequence in GetIdentity.
/// </summary>
internal sealed class TypedPair2 : SerializableBase
{
  private readonly ObjectIdentifier identifier;
  private readonly Asn1Object value;

  /// <summary>
  /// The prime form uses one identifier with a single wrapped number as its value.
  /// </summary>
  public TypedPair2(BigNumber2 prime)
  {
    this.identifier = PropertyPathTable.PathRootOneOne;
    this.value = new Header(prime);
  }

  /// <summary>
  /// The second form writes m, then either one extra number or three. If k2 is zero, k3 must also
  /// be zero, and only k1 is written under its own identifier. Otherwise the numbers must strictly
  /// increase. For example, (163, 3, 6, 7) passes, while (163, 3, 0, 5) and (163, 6, 3, 7) throw
  /// ArgumentException.
  /// </summary>
  public TypedPair2(int m, int k1, int k2, int k3)
  {
    this.identifier = PropertyPathTable.PathRootOneTwo;
    ElementCollection elements = new ElementCollection(new SerializableBase[]
    {
      new Header(m)
    });
    if (k2 == 0)
    {
      if (k3 != 0)
        throw new ArgumentException(StringPool.Lookup(-188312813));
      elements.xgz(new SerializableBase[]
      {
        PropertyPathTable.PathRootOneTwoTwo,
        new Header(k1)
      });
    }
    else
    {
      if (k2 <= k1 || k3 <= k2)
        throw new ArgumentException(StringPool.Lookup(-188312813));
      elements.xgz(new SerializableBase[]
      {
        PropertyPathTable.PathRootOneTwoThree,
        new DerSequence(new SerializableBase[]
        {
          new Header(k1),
          new Header(k2),
          new Header(k3)
        })
      });
    }
    this.value = new DerSequence(elements);
  }

  /// <summary>
  /// Parses an existing sequence. Element 0 must convert to an identifier, and element 1 becomes
  /// the value.
  /// </summary>
  private TypedPair2(ElementSet sequence)
  {
    this.identifier = ObjectIdentifier.FromObject(sequence[0]);
    this.value = sequence[1].GetIdentity();
  }

  /// <summary>
  /// An existing instance is returned unchanged and null gives null. Any other object must convert
  /// to a sequence, or the conversion call fails.
  /// </summary>
  public static TypedPair2 FromObject(object obj)
  {
    if (obj is TypedPair2)
      return (TypedPair2) obj;
    return obj == null ? null : new TypedPair2(ElementSet.FromObject(obj));
  }

  public ObjectIdentifier GetIdentifier() => this.identifier;

  public Asn1Object GetValue() => this.value;

  public override Asn1Object GetIdentity() => new DerSequence(new SerializableBase[]
  {
    this.identifier,
    this.value
  });
}

/// <summary>
/// Reads one cell record whose header is followed by optional sections. Each section is read in a
/// fixed order and only when its flag bit is set.
/// </summary>
internal sealed class RecordDecoder : DecoderBase
{
  internal override CellEditor CreateCell(byte[] data, int offset, int end, Row row, int column)
  {
    // Reset so that a value left from an earlier record cannot trigger the trailing text read at
    // the end.
    this.LastId = -1;
    int position = offset;
    CellEditor cell = row.InsertCell(column);
    // The value type is the byte at offset + 2. The record's flags are the four bytes starting at
    // offset + 4, read in the platform's byte order.
    byte valueType = data[position + 2];
    position += 4;
    int flags = BitConverter.ToInt32(data, position);
    position += 4;
    // The position of the fixed value skips one four-byte slot for every set flag bit. For
    // example, flags 516 (512 + 4) have two bits set, giving valueOffset = offset + 16.
    int optionalCount = FormatUtilities.CountSetBits(flags);
    int valueOffset = position + 4 * optionalCount;
    bool hasInlineValue = (flags & 512) != 0;
    // Skips a further four bytes after the flags before any optional section.
    position += 4;
    // Each reader returns the position just after what it consumed, so the order of these checks
    // must follow the order of the sections in the data.
    if ((flags & 2) != 0)
      position = this.BindTargets(data, position, cell, 0);
    if ((flags & 128) != 0)
      position = this.BindTargets(data, position, cell, 1);
    // Either of the bits 1024 or 2048 means an eight-byte section that is skipped without being
    // read.
    if ((flags & 3072) != 0)
      position += 8;
    // The mask 624 includes bit 512, so a record with an inline value also has a text section read
    // before that value.
    if ((flags & 624) != 0)
      position = this.ReadText(data, position, cell);
    if ((flags & 264) != 0)
      position = this.ReadBlob(data, position, cell);
    // An inline value is read at the current position. When bit 512 is set, this read replaces the
    // later jump to valueOffset.
    if (hasInlineValue)
    {
      valueOffset -= 4;
      position = this.ReadValue(data, position, cell, valueType, false);
    }
    if ((flags & 4096) != 0)
      position = this.ReadCounter(data, position, cell);
    if ((flags & 8192) != 0)
      position = this.ReadTextFromHandle(data, position, cell);
    // Without an inline value, bit 4 moves the read position to the fixed value slot computed from
    // the flag bit count.
    if ((flags & 4) != 0 && !hasInlineValue)
    {
      position = valueOffset;
      position = this.ReadValue(data, position, cell, valueType, false);
    }
    // Reads one more text section only when a reader has set LastId and exactly three bytes remain
    // before the end. The returned position is not needed after this read.
    if (this.LastId != -1 && position + 3 == end)
      this.ReadText(data, position, cell);
    return cell;
  }
}
