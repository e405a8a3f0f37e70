/*
 * Gathers several unrelated internal types. FieldElement9 does point arithmetic on values held as
 * an x value, a second value (called lambda here) and one z value, and it handles infinity and a
 * zero x before its general formulas. BrushSource wraps a System.Drawing TextureBrush built from
 * an image, and keeps the image and a placement rectangle beside it. PolygonShape4 outlines a
 * 28-vertex polygon scaled into a rectangle and draws text inside it. ShapeOptions reads and
 * writes an ASN.1 sequence, DefinedName clears formula cells inside a range, and MeasureCache and
 * ReferenceRecord hold plain settings.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed partial class FieldElement9 : NumericBase
{
    /// <summary>
    /// The copy is built from the affine x and y with a null context, so it does not reuse this
    /// point's raw lambda and z values.
    /// </summary>
    protected override IPoint Duplicate()
    {
        return new FieldElement9(null, GetAffineX(), GetAffineY());
    }

    /// <summary>
    /// Turns the stored lambda back into a y value: y = (lambda + x)·x, then divided by z unless z
    /// is one. At infinity, or when x is zero, the raw second value is returned unchanged, because
    /// zero-x points are built with sqrt(b) stored there directly (see the x3 zero branches in
    /// Add).
    /// </summary>
    public override FieldElement2 Reduce()
    {
        FieldElement2 x = GetRawX();
        FieldElement2 lambda = GetRawY();
        if (IsInfinity() || x.IsZero())
        {
            return lambda;
        }

        FieldElement2 y = lambda.Add(x).Multiply(x);
        FieldElement2 z = GetRawZCoords()[0];
        if (!z.IsOne())
        {
            y = y.Divide(z);
        }

        return y;
    }

    /// <summary>
    /// Returns false for a zero x. Otherwise it returns true exactly when the lowest bits of the
    /// raw lambda and the raw x differ.
    /// </summary>
    protected internal override bool IsDistinctRoot()
    {
        FieldElement2 x = GetRawX();
        if (x.IsZero())
        {
            return false;
        }

        return !(GetRawY().TestBitZero() == x.TestBitZero());
    }

    /// <summary>
    /// Both operands are brought to a common denominator by multiplying each point's x and lambda
    /// by the other point's z: u1 = x1·z2, u2 = x2·z1, s1 = l1·z2, s2 = l2·z1. Each multiply is
    /// skipped when that z is one.
    /// </summary>
    public override IPoint Add(IPoint other)
    {
        if (IsInfinity())
        {
            return other;
        }

        if (other.IsInfinity())
        {
            return this;
        }

        FieldContext context = GetFieldContext();
        FieldElement2 x1 = GetRawX();
        FieldElement2 b;
        FieldElement2 z1;
        FieldElement2 z2;
        FieldElement2 u2;
        FieldElement2 u1;
        FieldElement2 x3;
        FieldElement2 l3;
        FieldElement2 x2 = other.GetRawX();
        // A zero-x operand on the left is swapped to the right, where the x2 zero branch below
        // handles it. Two zero-x points give infinity.
        if (x1.IsZero())
        {
            if (x2.IsZero())
            {
                return context.GetInfinity();
            }

            return other.Add(this);
        }

        FieldElement2 l1 = GetRawY();
        z1 = GetRawZCoords()[0];
        FieldElement2 l2 = other.GetRawY();
        z2 = other.GetRawZCoords()[0];
        bool z1IsOne = z1.IsOne();
        u2 = x2;
        FieldElement2 s2 = l2;
        if (!z1IsOne)
        {
            u2 = u2.Multiply(z1);
            s2 = s2.Multiply(z1);
        }

        bool z2IsOne = z2.IsOne();
        u1 = x1;
        FieldElement2 s1 = l1;
        if (!z2IsOne)
        {
            u1 = u1.Multiply(z2);
            s1 = s1.Multiply(z2);
        }

        // b is zero when the x values match after cross-multiplying. If a is also zero the points
        // are the same and Negate gives the result; if a is nonzero the sum is infinity.
        FieldElement2 a = s1.Add(s2);
        b = u1.Add(u2);
        if (b.IsZero())
        {
            if (a.IsZero())
            {
                return Negate();
            }

            return context.GetInfinity();
        }

        // With a zero-x second operand the sum is worked in affine terms. This point is
        // normalized, lambda is (y1 + l2)/x1, and the result gets z set to one.
        if (x2.IsZero())
        {
            IPoint normalized = Normalize();
            x1 = normalized.GetX();
            FieldElement2 y1 = normalized.Reduce();
            FieldElement2 lambda = y1.Add(l2).Divide(x1);
            x3 = lambda.Square().Add(lambda).Add(x1)
                .Add(context.GetA());
            // A zero x3 yields the point with x zero and sqrt(b) as its second value, the same
            // form that Reduce returns unchanged.
            if (x3.IsZero())
            {
                return new FieldElement9(context, x3, context.GetB().Sqrt(), IsCompressed());
            }

            l3 = lambda.Multiply(x1.Add(x3)).Add(x3).Add(y1)
                .Divide(x3)
                .Add(x3);
            z2 = context.CreateElement(BigNumber2.One);
        }
        else
        {
            // General case: x3 = (a·u1)(a·u2) and z3 = a·b²·z2·z1, with unit factors skipped. l3
            // comes from SquarePlusProduct on a·u2 + b², with a·b²·z2 and l1 + z1.
            b = b.Square();
            FieldElement2 au1 = a.Multiply(u1);
            FieldElement2 au2 = a.Multiply(u2);
            x3 = au1.Multiply(au2);
            if (x3.IsZero())
            {
                return new FieldElement9(context, x3, context.GetB().Sqrt(), IsCompressed());
            }

            FieldElement2 abz2 = a.Multiply(b);
            if (!z2IsOne)
            {
                abz2 = abz2.Multiply(z2);
            }

            l3 = au2.Add(b).SquarePlusProduct(abz2, l1.Add(z1));
            z2 = abz2;
            if (!z1IsOne)
            {
                z2 = z2.Multiply(z1);
            }
        }

        return new FieldElement9(context, x3, l3, new FieldElement2[1] { z2 }, IsCompressed());
    }

    /// <summary>
    /// Computes t = l1² + l1·z1 + a·z1², then x3 = t² and z3 = t·z1², and a new lambda from x1·z1,
    /// t and l1·z1. Add calls this when both operands are the same point, so this gives that case's
    /// result. A zero x gives infinity, and a zero t gives the zero-x point with sqrt(b).
    /// </summary>
    public override IPoint Negate()
    {
        if (IsInfinity())
        {
            return this;
        }

        FieldContext context = GetFieldContext();
        FieldElement2 x1 = GetRawX();
        if (x1.IsZero())
        {
            return context.GetInfinity();
        }

        FieldElement2 l1 = GetRawY();
        FieldElement2 z1 = GetRawZCoords()[0];
        bool z1IsOne = z1.IsOne();
        // Each product with z1 is skipped when z1 is one, so affine inputs cost fewer
        // multiplications.
        FieldElement2 l1z1 = (z1IsOne ? l1 : l1.Multiply(z1));
        FieldElement2 z1Sq = (z1IsOne ? z1 : z1.Square());
        FieldElement2 curveA = context.GetA();
        FieldElement2 aZ1Sq = (z1IsOne ? curveA : curveA.Multiply(z1Sq));
        FieldElement2 t = l1.Square().Add(l1z1).Add(aZ1Sq);
        if (t.IsZero())
        {
            return new FieldElement9(context, t, context.GetB().Sqrt(), IsCompressed());
        }

        FieldElement2 x3 = t.Square();
        FieldElement2 z3 = (z1IsOne ? t : t.Multiply(z1Sq));
        FieldElement2 l3 = (z1IsOne ? x1 : x1.Multiply(z1)).SquarePlusProduct(t, l1z1).Add(x3).Add(z3);
        return new FieldElement9(context, x3, l3, new FieldElement2[1] { z3 }, IsCompressed());
    }

    /// <summary>
    /// The result equals Negate() followed by Add(other), as the fallback below shows. The inline
    /// formulas do this in one pass, but only when other has a nonzero x and z equal to one.
    /// Infinity on the left returns other, and infinity on the right returns Negate() alone.
    /// </summary>
    public override IPoint Subtract(IPoint other)
    {
        if (IsInfinity())
        {
            return other;
        }

        if (other.IsInfinity())
        {
            return Negate();
        }

        FieldContext context = GetFieldContext();
        FieldElement2 x1 = GetRawX();
        if (x1.IsZero())
        {
            return other;
        }

        FieldElement2 x2 = other.GetRawX();
        FieldElement2 z2 = other.GetRawZCoords()[0];
        // Such an other goes through the two-step path, because the formulas below never read z2.
        if (x2.IsZero() || !z2.IsOne())
        {
            return Negate().Add(other);
        }

        FieldElement2 l1 = GetRawY();
        FieldElement2 z1 = GetRawZCoords()[0];
        FieldElement2 l2 = other.GetRawY();
        FieldElement2 x1Sq = x1.Square();
        FieldElement2 l1Sq = l1.Square();
        FieldElement2 z1Sq = z1.Square();
        FieldElement2 l1z1 = l1.Multiply(z1);
        // t = a·z1² + l1² + l1·z1, the same value Negate computes before squaring it.
        FieldElement2 t = context.GetA().Multiply(z1Sq).Add(l1Sq)
            .Add(l1z1);
        FieldElement2 l2Plus1 = l2.AddOne();
        FieldElement2 a = context.GetA().Add(l2Plus1)
            .Multiply(z1Sq)
            .Add(l1Sq)
            .MultiplyPlusProduct(t, x1Sq, z1Sq);
        FieldElement2 x2z1Sq = x2.Multiply(z1Sq);
        FieldElement2 b = x2z1Sq.Add(t).Square();
        // As in Add, a zero b means the x values coincide: a zero a returns other.Negate(), and a
        // nonzero a returns infinity.
        if (b.IsZero())
        {
            if (a.IsZero())
            {
                return other.Negate();
            }

            return context.GetInfinity();
        }

        // A zero a with a nonzero b yields the zero-x point with sqrt(b).
        if (a.IsZero())
        {
            return new FieldElement9(context, a, context.GetB().Sqrt(), IsCompressed());
        }

        // x3 = a²·x2·z1² and z3 = a·b·z1². No z2 factor is needed because z2 is one here.
        FieldElement2 x3 = a.Square().Multiply(x2z1Sq);
        FieldElement2 z3 = a.Multiply(b).Multiply(z1Sq);
        FieldElement2 l3 = a.Add(b).Square().MultiplyPlusProduct(t, l2Plus1, z3);
        return new FieldElement9(context, x3, l3, new FieldElement2[1] { z3 }, IsCompressed());
    }

    /// <summary>
    /// Keeps x and z and replaces lambda with lambda + z. Infinity and zero-x points are returned
    /// unchanged.
    /// </summary>
    public override IPoint Double()
    {
        if (IsInfinity())
        {
            return this;
        }

        FieldElement2 x = GetRawX();
        if (x.IsZero())
        {
            return this;
        }

        FieldElement2 lambda = GetRawY();
        FieldElement2 z = GetRawZCoords()[0];
        return new FieldElement9(GetFieldContext(), x, lambda.Add(z), new FieldElement2[1] { z }, IsCompressed());
    }
}

internal sealed partial class BrushSource : Brush, BrushProvider
{
    /// <summary>
    /// The brush that GetBrush returns and that the wrap-mode and transform setters change. Dispose
    /// releases it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TextureBrush texture;

    /// <summary>
    /// The placement rectangle from the constructor. It can be larger than the image, because only
    /// the texture source is clamped to the image size.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private RectangleF bounds;

    /// <summary>
    /// Dispose does not release the source image; Clone makes its own copy of it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Image image;

    /// <summary>
    /// Uses the whole image with default wrapping, and sets bounds to the image size at the origin.
    /// </summary>
    public BrushSource(Image image)
    {
        this.image = image;
        texture = new TextureBrush(image);
        bounds = new RectangleF(0f, 0f, image.Width, image.Height);
    }

    public BrushSource(Image image, WrapMode wrapMode)
    {
        this.image = image;
        texture = new TextureBrush(image, wrapMode);
        bounds = new RectangleF(0f, 0f, image.Width, image.Height);
    }

    /// <summary>
    /// Scale values are percentages. Scaling is skipped when either value is not positive, or when
    /// both are 100. Example: image 100×80, x=10, y=20, width 300, height 50, scales 50 and 200
    /// give source (0,0,100,50), a shift of (10,20), scale factors 0.5 and 2, and bounds
    /// (10,20,300,50).
    /// </summary>
    public BrushSource(Image image, WrapMode wrapMode, float x, float y, float width, float height, float scaleX, float scaleY)
    {
        this.image = image;
        texture = new TextureBrush(image, wrapMode, new RectangleF(0f, 0f, Math.Min(image.Width, width), Math.Min(image.Height, height)));
        texture.Transform = new Matrix(1f, 0f, 0f, 1f, x, y);
        if (scaleX > 0f && scaleY > 0f && (scaleX != 100f || scaleY != 100f))
        {
            texture.ScaleTransform(scaleX / 100f, scaleY / 100f);
        }

        bounds = new RectangleF(x, y, width, height);
    }

    /// <summary>
    /// Same clamping and shift as the constructor above, with default wrapping and no scaling.
    /// </summary>
    public BrushSource(Image image, RectangleF area)
    {
        this.image = image;
        texture = new TextureBrush(image, new RectangleF(0f, 0f, Math.Min(image.Width, area.Width), Math.Min(image.Height, area.Height)));
        texture.Transform = new Matrix(1f, 0f, 0f, 1f, area.X, area.Y);
        bounds = new RectangleF(area.X, area.Y, area.Width, area.Height);
    }

    /// <summary>
    /// Only the texture brush is disposed; the image stays with the code that passed it in.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        texture.Dispose();
    }

    /// <summary>
    /// The clone gets its own texture and image copies, plus a new rectangle with the same bounds
    /// values.
    /// </summary>
    public override object Clone()
    {
        return new BrushSource
        {
            texture = (TextureBrush)texture.Clone(),
            image = (Image)image.Clone(),
            bounds = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height)
        };
    }

    public Image GetImage()
    {
        return image;
    }

    public WrapMode GetWrapMode()
    {
        return texture.WrapMode;
    }

    public void SetWrapMode(WrapMode wrapMode)
    {
        texture.WrapMode = wrapMode;
    }

    public Matrix GetTransform()
    {
        return texture.Transform;
    }

    public void SetTransform(Matrix matrix)
    {
        texture.Transform = matrix;
    }

    public RectangleF GetBounds()
    {
        return new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
    }

    public Brush GetBrush()
    {
        return texture;
    }
}

/// <summary>
/// The outline is a fixed 28-point polygon whose coordinates are fractions of the bounding
/// rectangle, with text drawn in an inner box.
/// </summary>
internal sealed class PolygonShape4 : ShapeBase3
{
    /// <summary>
    /// Each vertex is x + fx·width, y + fy·height. For area (10, 20, 200, 100) the first vertex is
    /// (21.14, 58.32). The fractions reach 0 and 1 on both axes, so the polygon touches all four
    /// sides of the area.
    /// </summary>
    internal override GraphicsPath CreatePath(RectangleF area)
    {
        float x = area.X;
        float y = area.Y;
        float width = area.Width;
        float height = area.Height;

        PointF[] pts =
        {
            new PointF(x + 0.0557f * width, y + 0.3832f * height),
            new PointF(x + 0.2516f * width, y + 0.3641f * height),
            new PointF(x + 0.2103f * width, y + 0.1712f * height),
            new PointF(x + 0.3979f * width, y + 0.2962f * height),
            new PointF(x + 0.4516f * width, y + 0.0898f * height),
            new PointF(x + 0.532f * width, y + 0.2038f * height),
            new PointF(x + 0.6866f * width, y + 0.0f * height),
            new PointF(x + 0.6742f * width, y + 0.269f * height),
            new PointF(x + 0.8351f * width, y + 0.1495f * height),
            new PointF(x + 0.7588f * width, y + 0.3044f * height),
            new PointF(x + 1.0f * width, y + 0.3098f * height),
            new PointF(x + 0.7876f * width, y + 0.4375f * height),
            new PointF(x + 0.8474f * width, y + 0.5245f * height),
            new PointF(x + 0.7588f * width, y + 0.5734f * height),
            new PointF(x + 0.8742f * width, y + 0.7228f * height),
            new PointF(x + 0.6784f * width, y + 0.6658f * height),
            new PointF(x + 0.6928f * width, y + 0.8043f * height),
            new PointF(x + 0.5649f * width, y + 0.7391f * height),
            new PointF(x + 0.5402f * width, y + 0.875f * height),
            new PointF(x + 0.4598f * width, y + 0.8043f * height),
            new PointF(x + 0.4062f * width, y + 0.913f * height),
            new PointF(x + 0.3505f * width, y + 0.8397f * height),
            new PointF(x + 0.2287f * width, y + 1.0f * height),
            new PointF(x + 0.2247f * width, y + 0.8451f * height),
            new PointF(x + 0.0619f * width, y + 0.8261f * height),
            new PointF(x + 0.1567f * width, y + 0.712f * height),
            new PointF(x + 0.0f * width, y + 0.5978f * height),
            new PointF(x + 0.1835f * width, y + 0.538f * height)
        };

        GraphicsPath path = new GraphicsPath();
        path.AddPolygon(pts);
        return path;
    }

    /// <summary>
    /// The text box starts 28% across and 36% down, and covers 37% of the width and 40% of the
    /// height. For bounds (0, 0, 200, 100) it is (56, 36, 74, 40); a visible line of width 2
    /// shrinks it by 1 on each side to (57, 37, 72, 38).
    /// </summary>
    internal override void DrawContent()
    {
        float left = ShapeSettings.GetBounds().X + ShapeSettings.GetBounds().Width * 0.28f;
        float top = ShapeSettings.GetBounds().Y + ShapeSettings.GetBounds().Height * 0.36f;
        float width = ShapeSettings.GetBounds().Width * 0.37f;
        RectangleF rect = new RectangleF(left, top, width, ShapeSettings.GetBounds().Height * 0.4f);
        if (!ShapeSettings.GetLine().IsHidden())
        {
            rect.Inflate(0f - ShapeSettings.GetLine().GetWidth() / 2f, 0f - ShapeSettings.GetLine().GetWidth() / 2f);
        }

        float offset = BrushTransforms.GetFontScale(ShapeSettings.GetFont());
        // The font-based offset moves the left edge in for Left and Justify, and trims the width
        // for General and Right. Other alignments leave the box unchanged.
        if (ShapeSettings.GetHorizontalAlignment() == AutoFitMode.Left || ShapeSettings.GetHorizontalAlignment() == AutoFitMode.Justify)
        {
            rect.X += offset;
        }
        else if (ShapeSettings.GetHorizontalAlignment() == AutoFitMode.General || ShapeSettings.GetHorizontalAlignment() == AutoFitMode.Right)
        {
            rect.Width -= offset;
        }

        rect.X += (float)ShapeSettings.GetTextOffset().GetX();
        rect.Y += (float)ShapeSettings.GetTextOffset().GetY();
        // Text equal to the literal "none" is not drawn.
        if (!ShapeSettings.GetText().Equals("none"))
        {
            BrushTransforms.DrawText(GraphicsCanvas, ShapeSettings, rect, ShapeSettings.GetText(), ShapeSettings.GetTextFormat(), ShapeSettings.GetFont(), ShapeSettings.GetFontColor(), ShapeSettings.GetHorizontalAlignment(), ShapeSettings.GetVerticalAlignment(), ShapeSettings.GetTextDirection());
        }
    }

    /// <summary>
    /// Returns the vertices at indexes 4, 26, 17 and 10 of CreatePath's polygon. The leftmost and
    /// rightmost of them are written directly as the area's left and right edges.
    /// </summary>
    internal static PointF[] GetArrowPoints(RectangleF area)
    {
        float x = area.X;
        float y = area.Y;
        float right = area.X + area.Width;
        float width = area.Width;
        float height = area.Height;
        return new PointF[]
        {
            new PointF(x + 0.4516f * width, y + 0.0898f * height),
            new PointF(x, y + 0.5978f * height),
            new PointF(x + 0.5649f * width, y + 0.7391f * height),
            new PointF(right, y + 0.3098f * height)
        };
    }
}

/// <summary>
/// A sequence of an algorithm, a bit string and optional extensions, parsed from and written back
/// to ASN.1.
/// </summary>
internal sealed class ShapeOptions : SerializableBase
{
    internal Algorithm Algorithm;

    internal DerBitString Parameters;

    internal ElementSet Extensions;

    /// <summary>
    /// A null algorithm or null parameters throws ArgumentException; extensions may be null.
    /// </summary>
    public ShapeOptions(Algorithm algorithm, DerBitString parameters, ElementSet extensions)
    {
        if (algorithm == null)
        {
            throw new ArgumentException("hashAlgorithm");
        }

        if (parameters == null)
        {
            throw new ArgumentException("issuerNameHash");
        }

        Algorithm = algorithm;
        Parameters = parameters;
        Extensions = extensions;
    }

    /// <summary>
    /// Reads elements 0 and 1 by position. A third element is read as an explicitly tagged set only
    /// when the sequence has exactly three elements.
    /// </summary>
    private ShapeOptions(ElementSet set)
    {
        Algorithm = Algorithm.CreateFromObject(set[0]);
        Parameters = (DerBitString)set[1];
        if (set.Count() == 3)
        {
            Extensions = ElementSet.FromAsn1Object((Source)set[2], true);
        }
    }

    public static ShapeOptions Create(Source source, bool isExplicit)
    {
        return Create(ElementSet.FromAsn1Object(source, isExplicit));
    }

    /// <summary>
    /// Null or an existing ShapeOptions is returned as it is, an ElementSet is parsed, and any
    /// other type throws.
    /// </summary>
    public static ShapeOptions Create(object obj)
    {
        if (obj != null && !(obj is ShapeOptions))
        {
            if (obj is ElementSet)
            {
                return new ShapeOptions((ElementSet)obj);
            }

            throw new ArgumentException("unknown object in factory: " + StreamUtil.GetTypeName(obj), "obj");
        }

        return (ShapeOptions)obj;
    }

    public Algorithm GetAlgorithm()
    {
        return Algorithm;
    }

    public DerBitString GetParameters()
    {
        return Parameters;
    }

    public byte[] GetParameterBytes()
    {
        return Parameters.GetBytesStrict();
    }

    public ElementSet GetExtensions()
    {
        return Extensions;
    }

    /// <summary>
    /// Writes the algorithm, then the parameters, then the extensions as an optional element with
    /// tag 0 and the explicit flag set. This matches what the parsing constructor reads back.
    /// </summary>
    public override Asn1Object GetIdentity()
    {
        ElementCollection elements = new ElementCollection(new SerializableBase[2] { Algorithm, Parameters });
        elements.AddOptional(true, 0, Extensions);
        return new DerSequence(elements);
    }
}

/// <summary>
/// A formula cell that always reports itself as volatile and holds a cell range. RebindFormulas
/// clears the formula cells inside that range.
/// </summary>
internal class DefinedName : FormulaCell2
{
    protected CellRange6 context;

    protected DefinedName(int row, int column, CellRange6 range)
        : base(row, column)
    {
        context = range;
    }

    internal CellRange6 GetContext()
    {
        return context;
    }

    internal void SetContext(CellRange6 range)
    {
        context = range;
    }

    internal override bool IsVolatile()
    {
        return true;
    }

    /// <summary>
    /// Walks each row of the range and each column within it. For each formula cell it removes the
    /// entry from the sheet's formula list and writes a plain value in its place. With no row
    /// cursor, or an empty formula list, nothing changes.
    /// </summary>
    internal void RebindFormulas(Worksheet2 sheet, bool keepValues)
    {
        IMatrixSource rows = sheet.GetRowSource();
        Cursor rowCursor = rows.CreateCursor(context.StartRow, context.EndRow, false);
        if (rowCursor == null)
        {
            return;
        }

        CellCollection3 formulaCells = sheet.FormulaCells;
        if (formulaCells.Count < 1)
        {
            return;
        }

        bool shared = IsShared();
        BinaryReader2 reader = null;
        if (shared)
        {
            // The reader is created only in shared mode, to inspect each formula's data.
            reader = sheet.workbook.GetContext().CreateReader();
        }

        CellValue2 value = new CellValue2();
        FormulaCell2 cell = null;
        while (true)
        {
            // A negative index from MoveNext ends the walk, both here and for columns.
            int index = rowCursor.MoveNext();
            if (index < 0)
            {
                break;
            }

            ValueBuffer buffer = rows.GetRow(index);
            Cursor columnCursor = buffer.CreateCursor(context.StartColumn, context.EndColumn, false);
            if (columnCursor == null)
            {
                continue;
            }

            while (true)
            {
                index = columnCursor.MoveNext();
                if (index < 0)
                {
                    break;
                }

                if (buffer.GetHandle(index) != ValueKind11.Formula)
                {
                    continue;
                }

                if (shared)
                {
                    // The buffer's length value for a formula slot serves as the index into
                    // formulaCells.
                    int cellIndex = buffer.GetLength(index);
                    cell = formulaCells[cellIndex];
                    // A non-volatile formula is removed only when its data holds exactly one token
                    // whose row and column, read after skipping one item, equal this cell's Row
                    // and Column. Any other non-volatile formula is left in place, because
                    // continue skips the value write. Volatile ones are always removed.
                    if (!cell.IsVolatile())
                    {
                        reader.Reset(cell.FormulaData, 0, -1);
                        if (reader.ReadTokenCount() != 1)
                        {
                            continue;
                        }

                        reader.Skip();
                        if (reader.ReadRow() != Row)
                        {
                            continue;
                        }

                        if (reader.ReadColumn() != Column)
                        {
                            continue;
                        }
                    }

                    formulaCells.RemoveAt(cellIndex);
                }
                else if (keepValues)
                {
                    int cellIndex = buffer.GetLength(index);
                    cell = formulaCells[cellIndex];
                    formulaCells.RemoveAt(cellIndex);
                }
                else
                {
                    formulaCells.RemoveAt(buffer.GetLength(index));
                }

                // With keepValues, the removed cell's value and kind are kept, and strings go
                // through the workbook's string table. Without it, value is never assigned, so
                // every cleared cell gets the same default CellValue2.
                if (keepValues)
                {
                    value.Kind = cell.ValueKind;
                    if (value.Kind == ValueKind11.String)
                    {
                        value.Value = sheet.GetWorkbookData().Strings.Intern((string)cell.Value);
                    }
                    else
                    {
                        value.Value = cell.Value;
                    }
                }

                buffer.SetItem(index, value);
            }

            buffer.Contains(-1, -1);
        }
    }
}

/// <summary>
/// Holds text formatting flags and three collections; Enabled starts true and the other flags start
/// false. The getters create each collection on first call, so they never return null, but the
/// fields themselves may still be null.
/// </summary>
internal sealed class MeasureCache
{
    internal double Scale = 11.53;

    internal string Label;

    internal bool Enabled = true;

    internal bool Bold;

    internal bool Italic;

    internal bool Underline;

    internal bool Strikethrough;

    internal string FontName;

    internal string FontFamily;

    internal OutlineFormat Outline;

    internal bool Wrap;

    internal System.Collections.ArrayList Items;

    internal System.Collections.ArrayList Overrides;

    internal ItemList3 Style;

    internal System.Collections.ArrayList GetItems()
    {
        if (Items == null)
        {
            Items = new System.Collections.ArrayList();
        }

        return Items;
    }

    internal System.Collections.ArrayList GetOverrides()
    {
        if (Overrides == null)
        {
            Overrides = new System.Collections.ArrayList();
        }

        return Overrides;
    }

    internal ItemList3 GetStyle()
    {
        if (Style == null)
        {
            Style = new ItemList3();
        }

        return Style;
    }
}

/// <summary>
/// A record holding only a size. GetContext always reports RecordKind.Reference.
/// </summary>
internal sealed class ReferenceRecord : ContextBase2
{
    internal int Size;

    internal ReferenceRecord(int size)
    {
        Size = size;
    }

    internal override RecordKind GetContext()
    {
        return RecordKind.Reference;
    }
}
