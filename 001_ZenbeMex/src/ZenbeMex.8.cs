/*
 * Groups unrelated helpers. A start/end marker pair kept under one id. A byte codec that packs
 * 16-bit values into one, two or more bytes. A factory that builds point and element objects from
 * word arrays. A collector that turns nested shape and path callbacks into painted shapes. A DER
 * sequence wrapper. A parser that applies numbers to rows, columns or cells of a grid. A key built
 * on a 3x3 matrix with value equality. A 56-byte key buffer. The collector keeps its partly built
 * shapes in fields between callbacks, so those calls must come in nesting order; the other types
 * keep their state in fields set by constructors or setters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using ZenbeMex;

#nullable disable

/// <summary>
/// Holds the start and end node of one range together with the id both should carry; either side
/// may be absent, and each method checks for null before touching it.
/// </summary>
internal sealed class EditableRangeMarkers
{
    internal EditableRangeStart StartMarker;
    internal EditableRangeEnd EndMarker;
    /// <summary>
    /// Id that SyncIds writes onto whichever markers are present.
    /// </summary>
    internal int MarkerId;

    /// <summary>
    /// Pushes MarkerId onto the markers that are present, so MarkerId must be changed first and
    /// this called afterwards; a missing start does not stop the end from being updated.
    /// </summary>
    internal void SyncIds()
    {
        if (this.StartMarker != null)
            this.StartMarker.Id = this.MarkerId;
        if (this.EndMarker == null)
            return;
        this.EndMarker.Id = this.MarkerId;
    }

    /// <summary>
    /// Detaches each present marker from its parent and then drops the reference, so HasStart and
    /// HasEnd report false afterwards; a marker that already has no parent is only forgotten, not
    /// removed again.
    /// </summary>
    internal void RemoveMarkers()
    {
        if (this.StartMarker != null)
        {
            if (this.StartMarker.ParentNode != null)
                this.StartMarker.Remove();
            this.StartMarker = (EditableRangeStart) null;
        }
        if (this.EndMarker != null)
        {
            if (this.EndMarker.ParentNode != null)
                this.EndMarker.Remove();
            this.EndMarker = (EditableRangeEnd) null;
        }
    }

    internal bool HasStart() => this.StartMarker != null;

    internal bool HasEnd() => this.EndMarker != null;
}

/// <summary>
/// Record whose kind is fixed to PermStart; the owner and value go unchanged to RecordBase.
/// </summary>
internal sealed class ZeroKindEntry : RecordBase
{
    public ZeroKindEntry(ConstraintOwner owner, int value)
      : base(owner, value)
    {
    }

    [SpecialName]
    internal override ColorSpaceKind GetKind() => ColorSpaceKind.PermStart;
}

/// <summary>
/// Variable-length encoding of a 16-bit value. Small magnitudes take one or two bytes, and anything
/// else falls back to a marker byte followed by a full value. The reader and writer must agree on
/// the marker bytes 250 (negative), 253 (full value), 255 (add 250) and 254 (add 500).
/// </summary>
internal static class CompressedShortCodec
{
    /// <summary>
    /// Reads a value written by WriteCompressedShort. Example: bytes 255, 50 give 50 + 250 = 300;
    /// bytes 254, 100 give 100 + 500 = 600; bytes 250, 7 give -7; a first byte below 250 is the
    /// value itself.
    /// </summary>
    internal static short ReadCompressedShort(BinaryDataReader reader)
    {
        short marker = reader.emri();
        // The escape marker returns the following full value directly, without any sign or
        // extension handling.
        if (marker == (short) 253)
            return reader.emre();
        short sign = 1;
        // A sign marker only flips the result; the magnitude comes from the next byte, which may
        // itself be an extension marker.
        if (marker == (short) 250)
        {
            sign = (short) -1;
            marker = reader.emri();
        }
        // Extension markers add a base to the next byte: 250 for marker 255, 500 for marker 254.
        if (marker == (short) 255 || marker == (short) 254)
        {
            byte extra = reader.emri();
            marker = (short) ((int) extra + 250 * (marker == (short) 255 ? 1 : 2));
        }
        return (short) ((int) marker * (int) sign);
    }

    /// <summary>
    /// Picks the shortest form the reader understands. Values 0..249 take one byte, and 250..505
    /// and 506..755 take two bytes. Negatives down to -249 get an extra leading 250, and everything
    /// else uses the escape marker.
    /// </summary>
    internal static void WriteCompressedShort(short value, BinaryWriter2 writer)
    {
        // Casting to int before Math.Abs keeps short.MinValue from overflowing. Values at or below
        // -250 always take the escape form, so a sign marker is only ever followed by a byte below
        // 250.
        if (Math.Abs((int) value) > 755 || (int) value <= -250)
        {
            writer.aonn((byte) 253);
            writer.aono((int) value);
        }
        else
        {
            // Emits the sign marker and continues with the magnitude, which the check above limits
            // to 1..249 here.
            if ((int) value < 0)
            {
                writer.aonn((byte) 250);
                value *= (short) -1;
            }
            if ((int) value < 250)
            {
                writer.aonn((byte) value);
            }
            else
            {
                // Example: 300 is written as 255, 50, while 600 falls through to 254, 100. The
                // upper bound of 755 keeps value - 500 within a byte.
                if ((int) value <= 505)
                {
                    writer.aonn(byte.MaxValue);
                    writer.aonn((byte) ((int) value - 250));
                    return;
                }
                writer.aonn((byte) 254);
                writer.aonn((byte) ((int) value - 500));
            }
        }
    }
}

/// <summary>
/// Factory that creates its own point and element objects over values held as word arrays. The
/// constructor fills the inherited fields aoeh through aoel and builds a point with two null
/// coordinates.
/// </summary>
internal sealed class ColorSpaceFactory : ColorSpaceBase
{
    /// <summary>
    /// Point built in the constructor with both coordinates null; GetSpaceInfo returns this same
    /// instance every time.
    /// </summary>
    protected readonly CurvePoint7 DefaultSpaceInfo;
    public static readonly BigNumber DefaultColor = DeviceColorValue.ejrm;
    private static readonly FieldElement[] DefaultElements = new FieldElement[1]
    {
        (FieldElement) new DeviceColorValue(BigNumber.eufq)
    };

    /// <summary>
    /// Creation hook for the base class: returns a fresh factory whose constructor rebuilds every
    /// field from the same constants.
    /// </summary>
    protected override CurveContext CreateNew() => (CurveContext) new ColorSpaceFactory();

    public override bool IsBicolor(int count) => count == 2;

    public BigNumber GetDefaultColor() => ColorSpaceFactory.DefaultColor;

    [SpecialName]
    public override Operand GetSpaceInfo() => (Operand) this.DefaultSpaceInfo;

    [SpecialName]
    public override int abhm() => ColorSpaceFactory.DefaultColor.eugp();

    public override FieldElement WrapColor(BigNumber value) => (FieldElement) new DeviceColorValue(value);

    protected internal override Operand CreateShading(FieldElement first, FieldElement second) => (Operand) new CurvePoint7((CurveContext) this, first, second);

    protected internal override Operand CreateShadingWithFunctions(FieldElement first, FieldElement second, FieldElement[] functions)
    {
        return (Operand) new CurvePoint7((CurveContext) this, first, second, functions);
    }

    /// <summary>
    /// Flattens the two coordinate arrays of each operand into one uint array of 16 words per
    /// operand: the first coordinate at 16*i, the second at 16*i + 8. Example: count 2 gives 32
    /// words, with operand offset+1 at 16 and 24. Each operand's two values must be
    /// DeviceColorValue, or the casts throw InvalidCastException. Operands outside
    /// offset..offset+count-1 are not read.
    /// </summary>
    public override IFontProvider2 CreateCompositeShading(Operand[] operands, int offset, int count)
    {
        uint[] dest = new uint[count * 8 * 2];
        int sourceIndex = 0;
        for (int index = 0; index < count; ++index)
        {
            Operand operand = operands[offset + index];
            ArrayUtil.aqbl(((DeviceColorValue) operand.PeekFirst()).ejrn, 0, dest, sourceIndex);
            sourceIndex += 8;
            ArrayUtil.aqbl(((DeviceColorValue) operand.PeekSecond()).ejrn, 0, dest, sourceIndex);
            sourceIndex += 8;
        }
        return (IFontProvider2) new ColorSpaceFactory.CompositeData(this, dest, count);
    }

    /// <summary>
    /// Fills an array from ArrayUtil.aqbk with random words through ModularArithmetic256.FillRandom
    /// and wraps it. ReadColorValueReversed differs only in using FillRandomNonZero.
    /// </summary>
    public override FieldElement ReadColorValue(RandomSource random)
    {
        uint[] values = ArrayUtil.aqbk();
        ModularArithmetic256.FillRandom(random, values);
        return (FieldElement) new DeviceColorValue(values);
    }

    public override FieldElement ReadColorValueReversed(RandomSource random)
    {
        uint[] values = ArrayUtil.aqbk();
        ModularArithmetic256.FillRandomNonZero(random, values);
        return (FieldElement) new DeviceColorValue(values);
    }

    /// <summary>
    /// Passes DefaultColor and true to the base. It then sets the inherited values: two wrapped
    /// values and one raw BigNumber built from string table entries, aoek as BigNumber.eufq and
    /// aoel as 2. DefaultSpaceInfo is built first, with this factory as its context.
    /// </summary>
    public ColorSpaceFactory()
      : base(ColorSpaceFactory.DefaultColor, true)
    {
        this.DefaultSpaceInfo = new CurvePoint7((CurveContext) this, (FieldElement) null, (FieldElement) null);
        this.aoeh = this.WrapColor(new BigNumber(1, FieldFactory.defb(StringTable.cgza(1245988015))));
        this.aoei = this.WrapColor(new BigNumber(1, FieldFactory.defb(StringTable.cgza(1245987936))));
        this.aoej = new BigNumber(1, FieldFactory.defb(StringTable.cgza(1245987865)));
        this.aoek = BigNumber.eufq;
        this.aoel = 2;
    }

    /// <summary>
    /// Keeps the packed array from CreateCompositeShading together with its operand count and the
    /// creating factory; the array reference is stored as passed.
    /// </summary>
    private sealed class CompositeData : BatchBase
    {
        private readonly ColorSpaceFactory owner;
        private readonly uint[] data;
        private readonly int count;

        internal CompositeData(ColorSpaceFactory owner, uint[] data, int count)
        {
            this.owner = owner;
            this.data = data;
            this.count = count;
        }
    }
}

/// <summary>
/// Receives nested begin/end callbacks and turns them into shapes. Callers must call BeginShapes,
/// then for each shape BeginShape, one or more BeginPath/AddPoint/EndPath runs and EndShape, then
/// EndShapes. GetShapes returns null until EndShapes has run.
/// </summary>
internal sealed class ShapeCollector : IFilterInput
{
    private List<DrawingElement> shapes;
    private Shape2[] shapeArray;
    private FormulaNode[] formulaNodes;
    /// <summary>
    /// Union of the bounds of the shapes selected in EndShape; Empty means no shape has been
    /// selected yet.
    /// </summary>
    private System.Drawing.RectangleF bounds = RectangleF.Empty;
    private PathBuilder2 pathBuilder;
    private List<PathFigure> figures;
    private readonly Matrix3 transform;
    /// <summary>
    /// Rebuilt in each BeginShapes from baseTransform (when given) and transform, in that order;
    /// only the painter receives it.
    /// </summary>
    private Matrix3 combinedTransform;
    private readonly Matrix3 baseTransform;
    private readonly IGlyphPainter painter;
    private readonly float offsetX;
    private readonly float offsetY;
    /// <summary>
    /// Next free slot in shapeArray and formulaNodes; BeginShapes resets it to 0.
    /// </summary>
    private int shapeIndex;
    private readonly BoundsCalculator boundsCalculator;

    internal ShapeCollector(Matrix3 transform, Matrix3 baseTransform, float offsetX, float offsetY, IGlyphPainter painter)
    {
        this.transform = transform;
        this.baseTransform = baseTransform;
        this.painter = painter;
        this.offsetX = offsetX;
        this.offsetY = offsetY;
        this.boundsCalculator = new BoundsCalculator();
    }

    /// <summary>
    /// Sizes both arrays to context.dbqj(). EndShape may run at most that many times before an
    /// IndexOutOfRangeException. If it runs fewer times, the remaining slots stay null and are
    /// still passed to the painter.
    /// </summary>
    public override void BeginShapes(ShapeContext context)
    {
        this.shapeArray = new Shape2[context.dbqj()];
        this.combinedTransform = new Matrix3();
        this.formulaNodes = new FormulaNode[context.dbqj()];
        this.bounds = RectangleF.Empty;
        if (this.baseTransform != null)
            this.combinedTransform.dmdj(this.baseTransform);
        this.combinedTransform.dmdj(this.transform);
        this.shapeIndex = 0;
    }

    /// <summary>
    /// Replaces each collected shape with the painter's result, handing it the shape's node, the
    /// combined transform and the bounds of all selected shapes, so the bounds must be complete
    /// before this runs. The array is then copied into the list and released.
    /// </summary>
    public override void EndShapes(ShapeContext context)
    {
        int index;
        for (index = 0; index < this.shapeArray.Length; ++index)
            this.shapeArray[index] = this.painter.PaintGlyph(this.shapeArray[index], this.formulaNodes[index], this.combinedTransform, this.bounds);
        this.shapes = new List<DrawingElement>(this.shapeArray.Length);
        this.shapes.AddRange((IEnumerable<DrawingElement>) this.shapeArray);
        this.shapeArray = (Shape2[]) null;
    }

    public override void BeginShape(FormulaNode node) => this.figures = new List<PathFigure>();

    /// <summary>
    /// Packs the figures gathered since BeginShape into a new Shape2 and stores it with its node at
    /// the same index, which keeps the two arrays aligned for EndShapes.
    /// </summary>
    public override void EndShape(FormulaNode node)
    {
        Shape2 shape = new Shape2();
        shape.ciov().cmct().AddRange((IEnumerable<PathFigure>) this.figures);
        this.shapeArray[this.shapeIndex] = shape;
        this.formulaNodes[this.shapeIndex] = node;
        // Only shapes whose node passes ShapeUtil.dviu add to the shared bounds. The first one
        // replaces Empty instead of being unioned with it, because RectangleF.Union with Empty
        // would stretch the result to the origin.
        if (ShapeUtil.dviu(node.ckla()))
        {
            RectangleF rectangleF = this.boundsCalculator.ejfk((DrawingElement) shape);
            this.bounds = this.bounds == RectangleF.Empty ? rectangleF : RectangleF.Union(this.bounds, rectangleF);
        }
        ++this.shapeIndex;
    }

    public override void BeginPath(FormulaList list) => this.pathBuilder = new PathBuilder2();

    /// <summary>
    /// Closes the current path into a figure using list.eopf() and drops the builder, so AddPoint
    /// called between paths would hit a null builder.
    /// </summary>
    public override void EndPath(FormulaList list)
    {
        this.figures.Add(PathFigure.eqjr(this.pathBuilder, false, list.eopf()));
        this.pathBuilder = (PathBuilder2) null;
    }

    /// <summary>
    /// Maps the point through transform only, not the combined transform, then shifts it by offsetX
    /// and offsetY. Example: a mapped point (10, 4) with offsets (2, 3) is added at (12, 7).
    /// </summary>
    public override void AddPoint(FormulaArgument argument)
    {
        FormulaArgument point = this.transform.dmdj(argument);
        this.pathBuilder.dkol(new PointF((float) point.ctsw() + this.offsetX, (float) point.ctsx() + this.offsetY));
    }

    internal List<DrawingElement> GetShapes() => this.shapes;
}

/// <summary>
/// Named node whose name is a fixed string table entry.
/// </summary>
internal sealed class PlaceholderNode2 : NamedBase
{
    internal PlaceholderNode2()
      : base(StringTable.cgza(1247615929))
    {
    }
}

/// <summary>
/// Wraps a DER sequence built from certificate sources and returns it as its ASN.1 object.
/// </summary>
internal sealed class ItemSetWrapper : Asn1Encodable
{
    private readonly Asn1Sequence sequence;

    /// <summary>
    /// No null check here: the params array goes straight to DerSequence.ahnj.
    /// </summary>
    public ItemSetWrapper(params CertificateSource2[] items)
    {
        Asn1Encodable[] elements = items;
        this.sequence = DerSequence.ahnj(elements);
    }

    /// <summary>
    /// Rejects null up front, then collects the items into an Asn1Vector before building the
    /// sequence.
    /// </summary>
    public ItemSetWrapper(IEnumerable<CertificateSource2> items)
    {
        if (items == null)
            throw new ArgumentNullException(StringTable.cgza(1245987027));
        this.sequence = DerSequence.ahnj(Asn1Vector.acer((IEnumerable<Asn1Encodable>) items));
    }

    public ItemSetWrapper(IReadOnlyCollection<CertificateSource2> items)
    {
        if (items == null)
            throw new ArgumentNullException(StringTable.cgza(1245987016));
        this.sequence = DerSequence.ahnj((IReadOnlyCollection<Asn1Encodable>) items);
    }

    /// <summary>
    /// Returns null for null and the same instance for an existing wrapper. Any other value is
    /// wrapped over whatever Asn1Sequence.brye makes of it.
    /// </summary>
    public static ItemSetWrapper FromObject(object value)
    {
        if (value == null)
            return (ItemSetWrapper) null;
        ItemSetWrapper wrapper = value as ItemSetWrapper;
        if (wrapper != null)
            return wrapper;
        return new ItemSetWrapper(Asn1Sequence.brye(value));
    }

    /// <summary>
    /// The two factories differ only in using brye or bryf to read the sequence from the source;
    /// isExplicit is passed through unchanged.
    /// </summary>
    public static ItemSetWrapper FromSource(Source2 source, bool isExplicit) => new ItemSetWrapper(Asn1Sequence.brye(source, isExplicit));

    public static ItemSetWrapper FromReadOnlySource(Source2 source, bool isExplicit) => new ItemSetWrapper(Asn1Sequence.bryf(source, isExplicit));

    public override Asn1Object GetCore() => (Asn1Object) this.sequence;
}

/// <summary>
/// Caches the Context4 reached through dvsi().dazc() when initialized; GetContext returns null
/// before OnInitialize has run.
/// </summary>
internal sealed class ScopedContext : ComponentBase2
{
    private Context4 context;

    protected override void OnInitialize() => this.SetContext(this.dvsi().dazc());

    public Context4 GetContext() => this.context;

    private void SetContext(Context4 value) => this.context = value;
}

/// <summary>
/// Font map whose root table is one shared instance, set up in the static constructor.
/// </summary>
internal sealed class SingleFontMap : FontMapBase
{
    private static readonly SingleFontMap DefaultInstance;

    /// <summary>
    /// The shared instance is handed to a new FontMapBase through eekw with true, then its entry
    /// 31020 is set to SpacingRule.Single. Every SingleFontMap reads this same table through
    /// GetRootTable.
    /// </summary>
    static SingleFontMap()
    {
        SingleFontMap.DefaultInstance = new SingleFontMap();
        FontMapBase map = new FontMapBase();
        map.eekw((AttributeContainer) SingleFontMap.DefaultInstance, true);
        SingleFontMap.DefaultInstance[31020] = (object) SpacingRule.Single;
    }

    protected override AttributeContainer GetRootTable() => (AttributeContainer) SingleFontMap.DefaultInstance;
}

/// <summary>
/// Key of kind Lut16 holding a 3x3 matrix, two item arrays and a sample table, with value equality
/// over all of them.
/// </summary>
internal sealed class AffineTransform : KeyBase, IEquatable<AffineTransform>
{
    /// <summary>
    /// Default matrix for the constructors that take none.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly float[,] IdentityMatrix = new float[3, 3]
    {
      {
        1f,
        0.0f,
        0.0f
      },
      {
        0.0f,
        1f,
        0.0f
      },
      {
        0.0f,
        0.0f,
        1f
      }
    };
    /// <summary>
    /// The 3x3 input, placed in the upper-left corner of a 4x4 matrix by ToMatrix.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Matrix4x4 matrix;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly mba[] primaryItems;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SampleTable mapping;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly mba[] secondaryItems;

    public AffineTransform(mba[] primaryItems, SampleTable mapping, mba[] secondaryItems)
      : this(AffineTransform.IdentityMatrix, primaryItems, mapping, secondaryItems, default(ResourceKind))
    {
    }

    public AffineTransform(mba[] primaryItems, SampleTable mapping, mba[] secondaryItems, ResourceKind kind)
      : this(AffineTransform.IdentityMatrix, primaryItems, mapping, secondaryItems, kind)
    {
    }

    public AffineTransform(
      float[,] matrix,
      mba[] primaryItems,
      SampleTable mapping,
      mba[] secondaryItems)
      : this(matrix, primaryItems, mapping, secondaryItems, default(ResourceKind))
    {
    }

    /// <summary>
    /// Every other constructor ends here. The matrix must be non-null and exactly 3x3, and all
    /// three references must be non-null. The item counts must also match the table:
    /// primaryItems.Length must equal mapping.GetDataLength() and secondaryItems.Length must equal
    /// mapping.GetSampleCount(). Example: 3 primary items need a data length of 3.
    /// </summary>
    public AffineTransform(float[,] matrix, mba[] primaryItems, SampleTable mapping, mba[] secondaryItems, ResourceKind kind)
      : base(KeyKind.Lut16, kind)
    {
        Guard.dhlr<float[,]>(matrix, StringTable.cgza(1247208916));
        Guard.dhlr(matrix.GetLength(0) == 3 && matrix.GetLength(1) == 3, StringTable.cgza(1247208916), StringTable.cgza(1246197726));
        // The matrix is validated and converted before the item arguments are checked, so a bad
        // matrix is reported ahead of a null argument.
        this.matrix = this.ToMatrix(matrix);
        this.primaryItems = primaryItems ?? throw new ArgumentNullException(StringTable.cgza(1246197678));
        this.mapping = mapping ?? throw new ArgumentNullException(StringTable.cgza(1246197659));
        this.secondaryItems = secondaryItems ?? throw new ArgumentNullException(StringTable.cgza(1246197648));
        Guard.dhlr(this.GetPrimaryCount() == mapping.GetDataLength(), StringTable.cgza(1246197645), StringTable.cgza(1246197628));
        Guard.dhlr(this.GetSecondaryCount() == mapping.GetSampleCount(), StringTable.cgza(1246197645), StringTable.cgza(1246197573));
    }

    public int GetPrimaryCount() => this.GetPrimaryItems().Length;

    public int GetSecondaryCount() => this.GetSecondaryItems().Length;

    public Matrix4x4 GetMatrix() => this.matrix;

    public mba[] GetPrimaryItems() => this.primaryItems;

    public SampleTable GetMapping() => this.mapping;

    public mba[] GetSecondaryItems() => this.secondaryItems;

    public override bool Equals(KeyBase other) => other is AffineTransform transform && this.Equals(transform);

    /// <summary>
    /// Same reference short-cuts to true. Otherwise the base part, matrix, mapping and both item
    /// arrays must match, with items compared in order, so the same items in another order are
    /// unequal.
    /// </summary>
    public bool Equals(AffineTransform other)
    {
        if (other == null)
            return false;
        if (this == other)
            return true;
        return base.Equals((KeyBase) other) && this.GetMatrix().Equals(other.GetMatrix()) && ((IEnumerable<mba>) this.GetPrimaryItems()).SequenceEqual<mba>((IEnumerable<mba>) other.GetPrimaryItems()) && this.GetMapping().Equals(other.GetMapping()) && ((IEnumerable<mba>) this.GetSecondaryItems()).SequenceEqual<mba>((IEnumerable<mba>) other.GetSecondaryItems());
    }

    public override bool Equals(object other) => other is AffineTransform transform && this.Equals(transform);

    /// <summary>
    /// Arrays are hashed by content through SequenceHash, so two equal instances holding distinct
    /// but equal arrays hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return HashHelper2.ztl<KeyKind, Matrix4x4, int, SampleTable, int>(this.bofu(), this.GetMatrix(), AffineTransform.SequenceHash(this.GetPrimaryItems()), this.GetMapping(), AffineTransform.SequenceHash(this.GetSecondaryItems()));
    }

    /// <summary>
    /// Order-sensitive 17/31 hash, computed in unchecked arithmetic so overflow wraps around.
    /// Example: items a and null give (17 * 31 + hash(a)) * 31 + 0; an empty array gives 17.
    /// </summary>
    private static int SequenceHash(mba[] items)
    {
        unchecked
        {
            int hash = 17;
            foreach (mba item in items)
                hash = hash * 31 + (item == null ? 0 : item.GetHashCode());
            return hash;
        }
    }

    /// <summary>
    /// Copies row r, column c of the input to the same row and column of the 4x4 matrix and pads
    /// the fourth row and column with 0, 0, 0, 1, so the identity input yields Matrix4x4.Identity.
    /// </summary>
    private Matrix4x4 ToMatrix(float[,] values)
    {
        return new Matrix4x4(values[0, 0], values[0, 1], values[0, 2], 0.0f, values[1, 0], values[1, 1], values[1, 2], 0.0f, values[2, 0], values[2, 1], values[2, 2], 0.0f, 0.0f, 0.0f, 0.0f, 1f);
    }
}

/// <summary>
/// Stack-only pair of a node and a reference; as a ref struct it cannot be boxed or stored in
/// fields of a class.
/// </summary>
internal readonly ref struct ResolvedPair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Node2 first;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Reference second;

    internal ResolvedPair(Node2 first, Reference second)
    {
        this.first = first;
        this.second = second;
    }

    internal Node2 GetFirst() => this.first;

    internal Reference GetSecond() => this.second;
}

internal sealed class CellSelectionParser : CellPattern
{
    public CellSelectionParser(int rows, int columns, byte flags)
      : base(rows, columns, flags)
    {
    }

    /// <summary>
    /// Reads the filter value from arguments and applies each number to the cells selected by the
    /// tokens before it. A null value is rejected with ArgumentException.
    /// </summary>
    public CellSelectionParser(int rows, int columns, byte flags, ArgumentMap arguments)
      : base(rows, columns, flags)
    {
        string filter = arguments.GetValue(StringTable.cgza(1247526932));
        if (filter == null)
            throw new ArgumentException(StringTable.cgza(1247528954));
        ByteConversion.CharacterEnumerator tokens = new ByteConversion.CharacterEnumerator(filter);
        // state tracks which masks are pending: 0 none, 1 a column mask from a c token, 2 a row
        // mask from a t token, 3 both.
        byte state = 0;
        bool[] rowMask = (bool[]) null;
        bool[] columnMask = (bool[]) null;
        while (tokens.addl())
        {
            string token = tokens.addk().ToLower();
            switch (token[0])
            {
                // A c token builds the column mask from its text and eiki. It moves state 2 or 3
                // to 3 and any other state to 1. A later c token replaces the earlier mask.
                case 'c':
                    columnMask = CellPattern.eikq(token, this.eiki);
                    if (state == (byte) 2 || state == (byte) 3)
                    {
                        state = (byte) 3;
                        continue;
                    }
                    state = (byte) 1;
                    continue;
                // A t token builds the row mask with eikh. Only state 1 moves to 3, so a t token
                // after state 3 goes back to 2 and the pending column mask no longer applies.
                // Example: c1 t2 5 and t2 c1 5 both reach state 3.
                case 't':
                    rowMask = CellPattern.eikq(token, this.eikh);
                    if (state == (byte) 1)
                    {
                        state = (byte) 3;
                        continue;
                    }
                    state = (byte) 2;
                    continue;
            }
            // Any other token must be a positive integer. A FormatException is rethrown as
            // ArgumentException with the token appended, while an OverflowException from int.Parse
            // passes through unchanged.
            int result;
            try
            {
                result = int.Parse(token);
            }
            catch (FormatException ex)
            {
                throw new ArgumentException(StringTable.cgza(1247528915) + token, (Exception) ex);
            }
            if (result <= 0)
                throw new ArgumentException(StringTable.cgza(1247528876) + result.ToString());
            // State 0 sets the overall value. States 2, 1 and 3 set it for each selected row, each
            // selected column, or each cell selected by both masks.
            if (state == (byte) 0)
            {
                this.bele((object) result);
            }
            else if (state == (byte) 2)
            {
                for (int index = rowMask.Length - 1; index >= 0; --index)
                {
                    if (rowMask[index])
                        this.belf(index, (object) result);
                }
            }
            else if (state == (byte) 1)
            {
                for (int index = columnMask.Length - 1; index >= 0; --index)
                {
                    if (columnMask[index])
                        this.bele(index, (object) result);
                }
            }
            else
            {
                for (int rowIndex = rowMask.Length - 1; rowIndex >= 0; --rowIndex)
                {
                    for (int columnIndex = columnMask.Length - 1; columnIndex >= 0; --columnIndex)
                    {
                        if (rowMask[rowIndex] && columnMask[columnIndex])
                            this.bele(rowIndex, columnIndex, (object) result);
                    }
                }
            }
            // Each number consumes the pending masks, so a second number with no new c or t token
            // in between sets the overall value.
            state = (byte) 0;
            rowMask = (bool[]) null;
            columnMask = (bool[]) null;
        }
        // If eiko() already holds a value the parse is finished; otherwise a fallback is chosen
        // below.
        if (this.eiko() != null)
            return;
        // Counts cells whose eikj entry is still 0.
        int unsetCount = 0;
        for (int rowIndex = rows - 1; rowIndex >= 0; --rowIndex)
        {
            for (int columnIndex = columns - 1; columnIndex >= 0; --columnIndex)
            {
                if (this.eikj[rowIndex][columnIndex] == (byte) 0)
                    ++unsetCount;
            }
        }
        // If any such cell exists, the overall value is read from the parent argument map under
        // the same key; a missing or non-numeric value there makes int.Parse throw.
        if (unsetCount != 0)
        {
            this.bele((object) int.Parse(arguments.GetParent().GetValue(StringTable.cgza(1247526932))));
            return;
        }
        // Otherwise the value at cell (0,0) becomes the overall value, and the entries that set
        // (0,0) are cleared. Kind 1 clears matching entries down column 0 and eikl[0]. Kind 2
        // clears matching entries along row 0 and eikm[0]. Kind 3 clears only (0,0) and one named
        // eikn entry.
        this.bele(this.bele(0, 0));
        switch (this.eikj[0][0])
        {
            case 1:
                for (int index = rows - 1; index >= 0; --index)
                {
                    if (this.eikj[index][0] == (byte) 1)
                        this.eikj[index][0] = (byte) 0;
                }
                this.eikl[0] = (bool[]) null;
                break;
            case 2:
                for (int index = columns - 1; index >= 0; --index)
                {
                    if (this.eikj[0][index] == (byte) 2)
                        this.eikj[0][index] = (byte) 0;
                }
                this.eikm[0] = (bool[]) null;
                break;
            case 3:
                this.eikj[0][0] = (byte) 0;
                this.eikn[StringTable.cgza(1247421066)] = (object) null;
                break;
        }
    }
}

/// <summary>
/// Mutable holder for a start, an end and a CheckState limit. The ints begin at int.MinValue and
/// the limit at CheckState.Unknown until set, and the setters store any value as given.
/// </summary>
internal sealed class RangeState : RangeBase
{
    private int start = int.MinValue;
    private int end = int.MinValue;
    private CheckState limit = CheckState.Unknown;

    internal RangeState()
    {
    }

    internal int GetStart() => this.start;

    internal void SetStart(int value) => this.start = value;

    internal int GetEnd() => this.end;

    internal void SetEnd(int value) => this.end = value;

    internal CheckState GetLimit() => this.limit;

    internal void SetLimit(CheckState value) => this.limit = value;
}

/// <summary>
/// Fixed lookup table of names, each resolved through StringTable when the class is first used.
/// </summary>
internal static class NameTable2
{
    private static readonly string[] names = new string[]
    {
      StringTable.cgza(1247024992),
      StringTable.cgza(1247024978),
      StringTable.cgza(1247024974),
      StringTable.cgza(1247024953),
      StringTable.cgza(1247024938),
      StringTable.cgza(1247024921),
      StringTable.cgza(1247024916),
      StringTable.cgza(1247024902),
      StringTable.cgza(1247024886),
      StringTable.cgza(1247024869),
      StringTable.cgza(1247024853),
      StringTable.cgza(1247024836),
      StringTable.cgza(1247024821),
      StringTable.cgza(1247024802),
      StringTable.cgza(1247024798),
      StringTable.cgza(1247024777),
      StringTable.cgza(1247024772),
      StringTable.cgza(1247024752),
      StringTable.cgza(1247024749),
      StringTable.cgza(1247024731),
      StringTable.cgza(1247024721),
      StringTable.cgza(1247024717),
      StringTable.cgza(1247024698),
      StringTable.cgza(1247024695),
      StringTable.cgza(1247024685),
      StringTable.cgza(1247024665),
      StringTable.cgza(1247024661),
      StringTable.cgza(1247024642),
      StringTable.cgza(1247024638),
      StringTable.cgza(1247024622),
      StringTable.cgza(1247024603),
      StringTable.cgza(1247024599),
      StringTable.cgza(1247024577),
      StringTable.cgza(1247024562),
      StringTable.cgza(1247024553),
      StringTable.cgza(1247024545),
      StringTable.cgza(1247024537),
      StringTable.cgza(1247031847),
      StringTable.cgza(1247024529),
      StringTable.cgza(1247024521),
      StringTable.cgza(1247024513),
      StringTable.cgza(1247024505),
      StringTable.cgza(1247024497),
      StringTable.cgza(1247024489),
      StringTable.cgza(1247024481),
      StringTable.cgza(1247024473),
      StringTable.cgza(1247024465),
      StringTable.cgza(1247024457),
      StringTable.cgza(1247024449),
      StringTable.cgza(1247024441),
      StringTable.cgza(1247024433),
      StringTable.cgza(1247031704),
      StringTable.cgza(1247024425),
      StringTable.cgza(1247024417),
      StringTable.cgza(1247024409),
      StringTable.cgza(1247024401),
      StringTable.cgza(1247024393),
      StringTable.cgza(1247031785),
      StringTable.cgza(1247024385),
      StringTable.cgza(1247024377),
      StringTable.cgza(1247024369),
      StringTable.cgza(1247024359),
      StringTable.cgza(1247024343),
      StringTable.cgza(1247024324),
      StringTable.cgza(1247024298),
      StringTable.cgza(1247024281),
      StringTable.cgza(1247024265),
      StringTable.cgza(1247037710),
      StringTable.cgza(1247031683),
      StringTable.cgza(1247024257),
      StringTable.cgza(1247024249),
      StringTable.cgza(1247024241),
      StringTable.cgza(1247080718),
      StringTable.cgza(1247024233),
      StringTable.cgza(1247037702),
      StringTable.cgza(1247024225),
      StringTable.cgza(1247024217),
      StringTable.cgza(1247024209),
      StringTable.cgza(1247024201),
      StringTable.cgza(1247024193),
      StringTable.cgza(1247024185),
      StringTable.cgza(1247024177),
      StringTable.cgza(1247024169),
      StringTable.cgza(1247024161),
      StringTable.cgza(1247024153),
      StringTable.cgza(1247024145),
      StringTable.cgza(1247024137),
      StringTable.cgza(1247024129),
      StringTable.cgza(1247022073),
      StringTable.cgza(1247031777),
      StringTable.cgza(1247022065),
      StringTable.cgza(1247022057),
      StringTable.cgza(1247022049),
      StringTable.cgza(1247022033),
      StringTable.cgza(1247022031),
      StringTable.cgza(1247022014),
      StringTable.cgza(1247021997),
      StringTable.cgza(1247021980),
      StringTable.cgza(1247021961),
      StringTable.cgza(1247021946),
      StringTable.cgza(1247021931),
      StringTable.cgza(1247021921),
      StringTable.cgza(1247021916),
      StringTable.cgza(1247021902),
      StringTable.cgza(1247021887),
      StringTable.cgza(1247021869),
      StringTable.cgza(1247021842),
      StringTable.cgza(1247021830),
      StringTable.cgza(1247021802),
      StringTable.cgza(1247021789),
      StringTable.cgza(1247021780),
      StringTable.cgza(1247021763),
      StringTable.cgza(1247021758),
      StringTable.cgza(1247021737),
      StringTable.cgza(1247021721),
      StringTable.cgza(1247021708),
      StringTable.cgza(1247021692),
      StringTable.cgza(1247021679),
      StringTable.cgza(1247021650),
      StringTable.cgza(1247021639),
      StringTable.cgza(1247021611),
      StringTable.cgza(1247021598),
      StringTable.cgza(1247021583),
      StringTable.cgza(1247021565),
      StringTable.cgza(1247021538),
      StringTable.cgza(1247021534),
      StringTable.cgza(1247021514),
      StringTable.cgza(1247021497),
      StringTable.cgza(1247021493),
      StringTable.cgza(1247021472),
      StringTable.cgza(1247021468),
      StringTable.cgza(1247021452),
      StringTable.cgza(1247021437),
      StringTable.cgza(1247021418),
      StringTable.cgza(1247021412),
      StringTable.cgza(1247021385),
      StringTable.cgza(1247021380),
      StringTable.cgza(1247021360),
      StringTable.cgza(1247021347),
      StringTable.cgza(1247021338),
      StringTable.cgza(1247021320),
      StringTable.cgza(1247021307),
      StringTable.cgza(1247021302),
      StringTable.cgza(1247021293),
      StringTable.cgza(1247021266),
      StringTable.cgza(1247021257),
      StringTable.cgza(1247021242),
      StringTable.cgza(1247021237),
      StringTable.cgza(1247021216),
      StringTable.cgza(1247021215),
      StringTable.cgza(1247021198),
      StringTable.cgza(1247021180),
      StringTable.cgza(1247021155),
      StringTable.cgza(1247021146),
      StringTable.cgza(1247021130),
      StringTable.cgza(1247021120),
      StringTable.cgza(1247021106),
      StringTable.cgza(1247021090),
      StringTable.cgza(1247021086),
      StringTable.cgza(1247021069),
      StringTable.cgza(1247023096),
      StringTable.cgza(1247023080),
      StringTable.cgza(1247023067),
      StringTable.cgza(1247023063),
      StringTable.cgza(1247023035),
      StringTable.cgza(1247023017),
      StringTable.cgza(1247023000),
      StringTable.cgza(1247022996),
      StringTable.cgza(1247022978),
      StringTable.cgza(1247022963),
      StringTable.cgza(1247022951),
      StringTable.cgza(1247022935),
      StringTable.cgza(1247022914),
      StringTable.cgza(1247022896),
      StringTable.cgza(1247022880),
      StringTable.cgza(1247022867),
      StringTable.cgza(1247022863),
      StringTable.cgza(1247022842),
      StringTable.cgza(1247022827),
      StringTable.cgza(1247022822),
      StringTable.cgza(1247022804),
      StringTable.cgza(1247022788),
      StringTable.cgza(1247022775),
      StringTable.cgza(1247022754),
      StringTable.cgza(1247022736),
      StringTable.cgza(1247022720),
      StringTable.cgza(1247022707),
      StringTable.cgza(1247022702),
      StringTable.cgza(1247022681),
      StringTable.cgza(1247022671),
      StringTable.cgza(1247022655),
      StringTable.cgza(1247022634),
      StringTable.cgza(1247022629),
      StringTable.cgza(1247022608),
      StringTable.cgza(1247022595),
      StringTable.cgza(1247022577),
      StringTable.cgza(1247022561),
      StringTable.cgza(1247022556),
      StringTable.cgza(1247022543),
      StringTable.cgza(1247022527),
      StringTable.cgza(1247022506),
      StringTable.cgza(1247022501),
      StringTable.cgza(1247022475),
      StringTable.cgza(1247022459),
      StringTable.cgza(1247022454),
      StringTable.cgza(1247022434),
      StringTable.cgza(1247022429),
      StringTable.cgza(1247022414),
      StringTable.cgza(1247022393),
      StringTable.cgza(1247022383),
      StringTable.cgza(1247022367),
      StringTable.cgza(1247022346),
      StringTable.cgza(1247022341),
      StringTable.cgza(1247022315),
      StringTable.cgza(1247022299),
      StringTable.cgza(1247022294),
      StringTable.cgza(1247022273),
      StringTable.cgza(1247022268),
      StringTable.cgza(1247022242),
      StringTable.cgza(1247022226),
      StringTable.cgza(1247022221),
      StringTable.cgza(1247022200),
      StringTable.cgza(1247022187),
      StringTable.cgza(1247022182),
      StringTable.cgza(1247022164),
      StringTable.cgza(1247022148),
      StringTable.cgza(1247022135),
      StringTable.cgza(1247022114),
      StringTable.cgza(1247022098),
      StringTable.cgza(1247022093),
      StringTable.cgza(1247020019),
      StringTable.cgza(1247019995),
      StringTable.cgza(1247019982),
      StringTable.cgza(1247019953),
      StringTable.cgza(1247019940),
      StringTable.cgza(1247019915),
      StringTable.cgza(1247019891),
      StringTable.cgza(1247019866),
      StringTable.cgza(1247019853),
      StringTable.cgza(1247019824),
      StringTable.cgza(1247019813),
      StringTable.cgza(1247019787),
      StringTable.cgza(1247019769),
      StringTable.cgza(1247019757),
      StringTable.cgza(1247019730),
      StringTable.cgza(1247019719),
      StringTable.cgza(1247019701),
      StringTable.cgza(1247019673),
      StringTable.cgza(1247019661),
      StringTable.cgza(1247019634),
      StringTable.cgza(1247019622),
      StringTable.cgza(1247019596),
      StringTable.cgza(1247019575),
      StringTable.cgza(1247019547),
      StringTable.cgza(1247019531),
      StringTable.cgza(1247019515),
      StringTable.cgza(1247019496),
      StringTable.cgza(1247019480),
      StringTable.cgza(1247019464),
      StringTable.cgza(1247019448),
      StringTable.cgza(1247019432),
      StringTable.cgza(1247019416),
      StringTable.cgza(1247019400),
      StringTable.cgza(1247019384),
      StringTable.cgza(1247019368),
      StringTable.cgza(1247019352),
      StringTable.cgza(1247019336),
      StringTable.cgza(1247019335),
      StringTable.cgza(1247019325),
      StringTable.cgza(1247019307),
      StringTable.cgza(1247019283),
      StringTable.cgza(1247019258),
      StringTable.cgza(1247019244),
      StringTable.cgza(1247019223),
      StringTable.cgza(1247019206),
      StringTable.cgza(1247019185),
      StringTable.cgza(1247019180),
      StringTable.cgza(1247019167),
      StringTable.cgza(1247019146),
      StringTable.cgza(1247019141),
      StringTable.cgza(1247019120),
      StringTable.cgza(1247019107),
      StringTable.cgza(1247019102),
      StringTable.cgza(1247019081),
      StringTable.cgza(1247019076),
      StringTable.cgza(1247019063),
      StringTable.cgza(1247019042),
      StringTable.cgza(1247019037),
      StringTable.cgza(1247019016),
      StringTable.cgza(1247021051),
      StringTable.cgza(1247021046),
      StringTable.cgza(1247021025),
      StringTable.cgza(1247021020),
      StringTable.cgza(1247021007),
      StringTable.cgza(1247020986),
      StringTable.cgza(1247020981),
      StringTable.cgza(1247020960),
      StringTable.cgza(1247020947),
      StringTable.cgza(1247020942),
      StringTable.cgza(1247020921),
      StringTable.cgza(1247020916),
      StringTable.cgza(1247020888),
      StringTable.cgza(1247020872),
      StringTable.cgza(1247020859),
      StringTable.cgza(1247020842),
      StringTable.cgza(1247020828),
      StringTable.cgza(1247020801),
      StringTable.cgza(1247020791),
      StringTable.cgza(1247020773),
      StringTable.cgza(1247020747),
      StringTable.cgza(1247020735),
      StringTable.cgza(1247020718),
      StringTable.cgza(1247020701),
      StringTable.cgza(1247020672),
      StringTable.cgza(1247020662),
      StringTable.cgza(1247020645),
      StringTable.cgza(1247020616),
      StringTable.cgza(1247020606),
      StringTable.cgza(1247020590),
      StringTable.cgza(1247020563),
      StringTable.cgza(1247020539),
      StringTable.cgza(1247020523),
      StringTable.cgza(1247020504),
      StringTable.cgza(1247020494),
      StringTable.cgza(1247020467),
      StringTable.cgza(1247020460),
      StringTable.cgza(1247020444),
      StringTable.cgza(1247020417),
      StringTable.cgza(1247020406),
      StringTable.cgza(1247020379),
      StringTable.cgza(1247020361),
      StringTable.cgza(1247020349),
      StringTable.cgza(1247020321),
      StringTable.cgza(1247020310),
      StringTable.cgza(1247020283),
      StringTable.cgza(1247020265),
      StringTable.cgza(1247020255),
      StringTable.cgza(1247020227),
      StringTable.cgza(1247020208),
      StringTable.cgza(1247020197),
      StringTable.cgza(1247020171),
      StringTable.cgza(1247020159),
      StringTable.cgza(1247020131),
      StringTable.cgza(1247020112),
      StringTable.cgza(1247020101),
      StringTable.cgza(1247020072),
      StringTable.cgza(1247020051),
      StringTable.cgza(1247020039),
      StringTable.cgza(1247149045),
      StringTable.cgza(1247149019),
      StringTable.cgza(1247149004),
      StringTable.cgza(1247148978),
      StringTable.cgza(1247148965),
      StringTable.cgza(1247148948),
      StringTable.cgza(1247148934),
      StringTable.cgza(1247148906),
      StringTable.cgza(1247148888),
      StringTable.cgza(1247148878),
      StringTable.cgza(1247148855),
      StringTable.cgza(1247148826),
      StringTable.cgza(1247148808),
      StringTable.cgza(1247148798),
      StringTable.cgza(1247148775),
      StringTable.cgza(1247148746),
      StringTable.cgza(1247148731),
      StringTable.cgza(1247148713),
      StringTable.cgza(1247148703),
      StringTable.cgza(1247148685),
      StringTable.cgza(1247148662),
      StringTable.cgza(1247148644),
      StringTable.cgza(1247148623),
      StringTable.cgza(1247148601),
      StringTable.cgza(1247148591),
      StringTable.cgza(1247148573),
      StringTable.cgza(1247148547),
      StringTable.cgza(1247148532),
      StringTable.cgza(1247148511),
      StringTable.cgza(1247148493),
      StringTable.cgza(1247148476),
      StringTable.cgza(1247148455),
      StringTable.cgza(1247148433),
      StringTable.cgza(1247148419),
      StringTable.cgza(1247148413),
      StringTable.cgza(1247148399),
      StringTable.cgza(1247148379),
      StringTable.cgza(1247148368),
      StringTable.cgza(1247148365),
      StringTable.cgza(1247148345),
      StringTable.cgza(1247148340),
      StringTable.cgza(1247148326),
      StringTable.cgza(1247148306)
    };

    /// <summary>
    /// Plain array indexing: a negative or too-large index throws IndexOutOfRangeException.
    /// </summary>
    public static string GetName(int index) => NameTable2.names[index];
}

/// <summary>
/// Holds 56 bytes of key data, filled from a random source, a byte array or a stream.
/// </summary>
internal sealed class KeyMaterial : ItemResult
{
    /// <summary>
    /// KeyLength sizes the buffer and every copy, and BlockLength has the same value; the literal
    /// 56 in ToKeyHandle and VerifyAgainst matches it.
    /// </summary>
    public static readonly int KeyLength = 56;
    public static readonly int BlockLength = 56;
    /// <summary>
    /// The field initializer runs before every constructor body, so each constructor fills an
    /// existing 56-byte array.
    /// </summary>
    private readonly byte[] data = new byte[KeyMaterial.KeyLength];

    public KeyMaterial(RandomSource random)
      : base(true)
    {
        // KeyCopier.eyql fills the buffer from the random source.
        KeyCopier.eyql(random, this.data);
    }

    /// <summary>
    /// CheckLength runs in the constructor initializer, so a buffer of the wrong length is rejected
    /// before the base constructor runs; a null buffer fails there with NullReferenceException.
    /// </summary>
    public KeyMaterial(byte[] buffer)
      : this(KeyMaterial.CheckLength(buffer), 0)
    {
    }

    /// <summary>
    /// Copies 56 bytes starting at offset, so the array may be longer than 56. Array.Copy throws
    /// ArgumentException when fewer than 56 bytes follow offset.
    /// </summary>
    public KeyMaterial(byte[] buffer, int offset)
      : base(true)
    {
        System.Array.Copy((Array) buffer, offset, (Array) this.data, 0, KeyMaterial.KeyLength);
    }

    public KeyMaterial(Stream stream)
      : base(true)
    {
        // The count returned by the reader must be exactly 56; a shorter stream ends in
        // EndOfStreamException.
        if (KeyMaterial.KeyLength != StreamReader2.dkmn(stream, this.data))
            throw new EndOfStreamException(StringTable.cgza(1246145898));
    }

    public void CopyKeyTo(byte[] buffer, int offset) => System.Array.Copy((Array) this.data, 0, (Array) buffer, offset, KeyMaterial.KeyLength);

    public byte[] ToBytes() => ArrayComparer.bxfv(this.data);

    /// <summary>
    /// Derives a 56-byte array from the key data through KeyCopier.eyql and wraps it in a new
    /// KeyHandle at offset 0.
    /// </summary>
    public KeyHandle ToKeyHandle()
    {
        byte[] dest = new byte[56];
        KeyCopier.eyql(this.data, 0, dest, 0);
        return new KeyHandle(dest, 0);
    }

    /// <summary>
    /// Writes the handle's bytes into a scratch array. It then passes the key data, those bytes and
    /// the caller's buffer at offset to KeyCopier.eyql; a false result throws
    /// InvalidOperationException.
    /// </summary>
    public void VerifyAgainst(KeyHandle handle, byte[] buffer, int offset)
    {
        byte[] dest = new byte[56];
        handle.bmlf(dest, 0);
        if (!KeyCopier.eyql(this.data, 0, dest, 0, buffer, offset))
            throw new InvalidOperationException(StringTable.cgza(1246145854));
    }

    /// <summary>
    /// Accepts only arrays of exactly KeyLength bytes; the ArgumentException message ends with the
    /// expected length.
    /// </summary>
    private static byte[] CheckLength(byte[] buffer)
    {
        if (buffer.Length != KeyMaterial.KeyLength)
            throw new ArgumentException(StringTable.cgza(1246150586) + KeyMaterial.KeyLength.ToString(), StringTable.cgza(1246145818));
        return buffer;
    }
}
