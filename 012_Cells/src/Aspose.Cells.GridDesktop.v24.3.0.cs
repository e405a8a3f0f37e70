/*
 * Groups several small internal helpers that share no state. EcPoint2 does point arithmetic on a
 * curve whose points carry an x value, an l value and one z coordinate, so Add, Double and
 * AddWithDoubling can work without first normalizing z to one. PageMetrics reads a fixed-layout
 * binary header into bounds and a frame rescaled from device millimetre and pixel counts.
 * SignatureHelper writes left-padded big numbers or byte strings into a digest and turns its
 * output into a big number. The rest are a DER-encodable pair, a boolean formula token whose truth
 * lives in bit 24, a chart list, a layout-mode holder, an attribute-driven option setter, a
 * reference visitor and a one-character tokenizer.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

#region Module 4

internal sealed partial class EcPoint2 : NumericBase
{
    /// <summary>
    /// Builds a new point from brqv and brqw with a null context; whatever those two return goes
    /// straight to the two-value constructor.
    /// </summary>
    protected override IPoint Copy()
    {
        FieldContext context = (FieldContext)null;

        return new EcPoint2(context, this.brqv(), this.brqw());
    }

    public override FieldElement2 ReducedX()
    {
        FieldElement2 x = this.brqz();
        FieldElement2 l = this.brra();

        // At infinity (brre) or when x is zero (llf), the stored l is returned as is. Otherwise l
        // is combined with x through lli, scaled by x through llk, and only adjusted by z through
        // llm when z is not one, so a point already holding z equal to one skips that step.
        if (this.brre() || x.llf())
        {
            return l;
        }
        else
        {
            FieldElement2 result = l.lli(x).llk(x);
            FieldElement2 z = this.brrb()[0];

            if (!z.llg())
            {
                result = result.llm(z);
            }

            return result;
        }
    }

    protected internal override bool IsDistinctPoint()
    {
        FieldElement2 x = this.brqz();

        // A point with zero x is never distinct; otherwise the result is true when the llh values
        // of l and x differ.
        return x.llf() ? false : this.brra().llh() != x.llh();
    }

    public override IPoint Add(IPoint other)
    {
        // The point at infinity is the identity, so the other operand itself is returned, not a
        // copy.
        if (this.brre())
        {
            return other;
        }
        else if (other.brre())
        {
            return this;
        }
        else
        {
            FieldContext context = this.brqt();
            FieldElement2 x1 = this.brqz();
            FieldElement2 x2 = other.brqz();

            // With x1 zero the operands are swapped so the general path runs with a nonzero x1; if
            // both x values are zero the sum is the context's ltx point.
            if (x1.llf())
            {
                return x2.llf() ? context.ltx() : other.Add((IPoint)this);
            }
            else
            {
                FieldElement2 l1 = this.brra();
                FieldElement2 z1 = this.brrb()[0];
                FieldElement2 l2 = other.brra();
                FieldElement2 z2 = other.brrb()[0];

                FieldElement2
                    u2 = x2,
                    s2 = l2;

                // Each side's x and l are cross-scaled by the other side's z so both are on a
                // common footing; the z-is-one checks skip those multiplications for points whose
                // z is already one.
                bool z1IsOne = z1.llg();

                if (!z1IsOne)
                {
                    u2 = u2.llk(z1);
                    s2 = s2.llk(z1);
                }

                FieldElement2
                    u1 = x1,
                    s1 = l1;

                bool z2IsOne = z2.llg();

                if (!z2IsOne)
                {
                    u1 = u1.llk(z2);
                    s1 = s1.llk(z2);
                }

                // After cross-scaling, sumX zero means both points share x: equal l as well means
                // the same point, so Double is used, while a different l gives the context's ltx
                // point.
                FieldElement2 sumL = s1.lli(s2);
                FieldElement2 sumX = u1.lli(u2);

                if (sumX.llf())
                {
                    return sumL.llf() ? this.Double() : context.ltx();
                }

                FieldElement2 x3;
                FieldElement2 l3;
                FieldElement2 z3;

                // When the other point has zero x, this point is normalized with brrd first and
                // the result's z is BigNumber2.anva passed through ltw rather than a product of z
                // values.
                if (x2.llf())
                {
                    IPoint normalized = this.brrd();
                    FieldElement2 pointX = normalized.brqx();
                    FieldElement2 pointY = normalized.ReducedX();
                    FieldElement2 lambda = pointY.lli(l2).llm(pointX);
                    x3 = lambda.llo().lli(lambda).lli(pointX).lll();

                    // A zero x3 yields a point built by the four-argument constructor from x3 and
                    // the fixed hxh.bpbr value, with no z array.
                    if (x3.llf())
                    {
                        return new EcPoint2(context, x3, hxh.bpbr, this.brrf());
                    }

                    l3 = lambda.llk(pointX.lli(x3)).lli(x3).lli(pointY).llm(x3).lli(x3);
                    z3 = context.ltw(BigNumber2.anva);
                }
                else
                {
                    // In the general path sumX is replaced by its llo result and the cross terms
                    // au1 and au2 give x3; z3 is sumL times sumX, times z2 and then z1 whenever
                    // those are not one.
                    sumX = sumX.llo();
                    FieldElement2
                        au1 = sumL.llk(u1),
                        au2 = sumL.llk(u2);

                    x3 = au1.llk(au2);

                    if (x3.llf())
                    {
                        return new EcPoint2(context, x3, hxh.bpbr, this.brrf());
                    }

                    FieldElement2 scaled = sumL.llk(sumX);

                    if (!z2IsOne)
                    {
                        scaled = scaled.llk(z2);
                    }

                    l3 = au2.lli(sumX).llj(scaled, l1.lli(z1));
                    z3 = scaled;

                    if (!z1IsOne)
                    {
                        z3 = z3.llk(z1);
                    }
                }

                // Each point built here receives this point's brrf value, so that setting always
                // comes from the left operand.
                return new EcPoint2(context, x3, l3, new FieldElement2[1]
                {
                    z3
                }, this.brrf());
            }
        }
    }

    public override IPoint Double()
    {
        // Doubling infinity returns the same object; a point with zero x doubles to the context's
        // ltx point.
        if (this.brre())
        {
            return this;
        }
        else
        {
            FieldContext context = this.brqt();
            FieldElement2 x1 = this.brqz();

            if (x1.llf())
            {
                return context.ltx();
            }
            else
            {
                FieldElement2 l1 = this.brra();
                FieldElement2 z1 = this.brrb()[0];
                bool z1IsOne = z1.llg();
                // When z1 is one, l1z1 and z1Squared collapse to l1 and z1, saving a
                // multiplication and a squaring.
                FieldElement2 l1z1 = z1IsOne ? l1 : l1.llk(z1);
                FieldElement2 z1Squared = z1IsOne ? z1 : z1.llo();
                // t folds l1 squared (llo), l1z1 and z1Squared together through lli; a zero t ends
                // with a point built from t and hxh.bpbr without a z array.
                FieldElement2 t = l1.llo().lli(l1z1).lli(z1Squared);

                if (t.llf())
                {
                    return new EcPoint2(context, t, hxh.bpbr, this.brrf());
                }
                else
                {
                    // x3 is t squared and z3 is t times z1Squared; l3 starts from x1 scaled by z1
                    // (unless z1 is one) and folds in t, l1z1, x3 and z3.
                    FieldElement2 x3 = t.llo();
                    FieldElement2 z3 = z1IsOne ? t : t.llk(z1Squared);
                    FieldElement2 l3 = (z1IsOne ? x1 : x1.llk(z1)).llj(t, l1z1).lli(x3).lli(z3);
                    return new EcPoint2(context, x3, l3, new FieldElement2[1]
                    {
                        z3
                    }, this.brrf());
                }
            }
        }
    }

    public override IPoint AddWithDoubling(IPoint other)
    {
        // An infinite this returns other; an infinite other reduces to doubling this point.
        if (this.brre())
        {
            return other;
        }
        if (other.brre())
        {
            return this.Double();
        }
        else
        {
            FieldContext context = this.brqt();
            FieldElement2 x1 = this.brqz();

            if (x1.llf())
            {
                return other;
            }
            else
            {
                FieldElement2 x2 = other.brqz();
                FieldElement2 z2 = other.brrb()[0];

                // The combined formula needs other to have nonzero x and z equal to one; otherwise
                // the work falls back to Double followed by Add.
                if (x2.llf() || !z2.llg())
                {
                    return this.Double().Add(other);
                }
                else
                {
                    FieldElement2 l1 = this.brra();
                    FieldElement2 z1 = this.brrb()[0];
                    FieldElement2 l2 = other.brra();
                    FieldElement2 x1Squared = x1.llo();
                    FieldElement2 l1Squared = l1.llo();
                    FieldElement2 z1Squared = z1.llo();
                    FieldElement2 l1z1 = l1.llk(z1);
                    // t is the same sum Double builds from z1 squared, l1 squared and l1 times z1;
                    // a and b then decide which result applies.
                    FieldElement2 t = z1Squared.lli(l1Squared).lli(l1z1);
                    FieldElement2 b = l2.llk(z1Squared).lli(l1Squared).llj(t, x1Squared, z1Squared);
                    FieldElement2 x2z1Squared = x2.llk(z1Squared);
                    FieldElement2 a = x2z1Squared.lli(t).llo();

                    // A zero a with a zero b gives other doubled, with a nonzero b the context's
                    // ltx point; b zero alone gives a point built from b and hxh.bpbr.
                    if (a.llf())
                    {
                        return b.llf() ? other.Double() : context.ltx();
                    }
                    else if (b.llf())
                    {
                        return new EcPoint2(context, b, hxh.bpbr, this.brrf());
                    }
                    else
                    {
                        // x3 is b squared times x2·z1², z3 is b·a·z1², and l3 combines (b + a)
                        // squared with t, the llj-adjusted l2 and z3.
                        FieldElement2 x3 = b.llo().llk(x2z1Squared);
                        FieldElement2 z3 = b.llk(a).llk(z1Squared);
                        FieldElement2 l3 = b.lli(a).llo().llj(t, l2.lll(), z3);

                        return new EcPoint2(context, x3, l3, new FieldElement2[1]
                        {
                            z3
                        }, this.brrf());
                    }
                }
            }
        }
    }

    public override IPoint Negate()
    {
        // Infinity and any point with zero x return this unchanged; otherwise only l changes,
        // becoming l combined with z through lli, while x, z and brrf carry over.
        if (this.brre())
        {
            return this;
        }
        FieldElement2 x = this.brqz();

        if (x.llf())
        {
            return this;
        }
        else
        {
            FieldElement2 l = this.brra();
            FieldElement2 z = this.brrb()[0];
            return new EcPoint2(this.brqt(), x, l.lli(z), new FieldElement2[1]
            {
                z
            }, this.brrf());
        }
    }
}

/// <summary>
/// Holds integer bounds, a pixel-scaled frame and the device size in pixels and millimetres; the
/// getters return only what Load stored, so Load must run first.
/// </summary>
internal sealed class PageMetrics
{
    private Rectangle bounds;
    private RectangleF frame;
    private int deviceWidthPixels;
    private int deviceHeightPixels;
    private int deviceWidthMillimeters;
    private int deviceHeightMillimeters;

    /// <summary>
    /// BinaryReader reads little-endian fields in a fixed order: one skipped value, the record
    /// size, two left-top-right-bottom rectangles, a run of skipped fields, then the device sizes.
    /// The frame is read before those sizes are known, so it is rescaled at the end.
    /// </summary>
    internal void Load(System.IO.BinaryReader reader)
    {
        reader.ReadUInt32();
        uint recordSize = reader.ReadUInt32();
        int left = reader.ReadInt32();
        int top = reader.ReadInt32();
        int right = reader.ReadInt32();
        int bottom = reader.ReadInt32();
        this.bounds = Rectangle.FromLTRB(left, top, right, bottom);
        left = reader.ReadInt32();
        top = reader.ReadInt32();
        right = reader.ReadInt32();
        bottom = reader.ReadInt32();
        this.frame = RectangleF.FromLTRB((float)left, (float)top, (float)right, (float)bottom);
        // These nine reads (four 32-bit, two 16-bit, three 32-bit) only advance the reader to the
        // device size fields.
        reader.ReadUInt32();
        reader.ReadUInt32();
        reader.ReadUInt32();
        reader.ReadUInt32();
        reader.ReadUInt16();
        reader.ReadUInt16();
        reader.ReadUInt32();
        reader.ReadUInt32();
        reader.ReadUInt32();
        this.deviceWidthPixels = reader.ReadInt32();
        this.deviceHeightPixels = reader.ReadInt32();
        this.deviceWidthMillimeters = reader.ReadInt32();
        this.deviceHeightMillimeters = reader.ReadInt32();
        // Each frame part becomes value·pixels/(millimetres·100), rounded. Example: a frame width
        // of 21000 on a 210 mm, 2480-pixel device gives 21000·2480/21000 = 2480 pixels.
        this.frame = new RectangleF((float)this.ToPixels(this.frame.X, this.deviceWidthMillimeters, this.deviceWidthPixels), (float)this.ToPixels(this.frame.Y, this.deviceHeightMillimeters, this.deviceHeightPixels), (float)this.ToPixels(this.frame.Width, this.deviceWidthMillimeters, this.deviceWidthPixels), (float)this.ToPixels(this.frame.Height, this.deviceHeightMillimeters, this.deviceHeightPixels));
        // recordSize is used as an absolute stream position, so the reader ends at that offset
        // from the stream start whatever position reading began at.
        reader.BaseStream.Position = (long)recordSize;
    }

    /// <summary>
    /// Same rounding as ToPixels, fixed to the width pixel and millimetre pair.
    /// </summary>
    private int ToHorizontalPixels(float value)
    {
        return (int)Math.Round((double)(value * (float)this.deviceWidthPixels / ((float)this.deviceWidthMillimeters * 100f)));
    }

    private int ToPixels(float value, int millimeters, int pixels)
    {
        return (int)Math.Round((double)(value * (float)pixels / ((float)millimeters * 100f)));
    }

    internal Rectangle GetBounds()
    {
        return this.bounds;
    }

    internal RectangleF GetBoundsF()
    {
        return this.frame;
    }

    internal float GetWidthInches()
    {
        // Returns pixels per inch: pixels divided by millimetres/25.4. Example: 2480 pixels over
        // 210 mm gives 2480/8.268 ≈ 300.
        return (float)((double)this.deviceWidthPixels / ((double)this.deviceWidthMillimeters / 25.4));
    }

    internal float GetHeightInches()
    {
        return (float)((double)this.deviceHeightPixels / ((double)this.deviceHeightMillimeters / 25.4));
    }
}

internal sealed class ShapeRenderer7 : ShapeBase2
{
    /// <summary>
    /// Draws the shape inside its integer-truncated rectangle with antialiasing; the graphics state
    /// is saved first and restored last so the smoothing change does not reach later drawing.
    /// </summary>
    internal override void RenderBorders()
    {
        int left = (int)this.Shape.rlq();
        int top = (int)this.Shape.rlr();
        int width = (int)this.Shape.rlo();
        int height = (int)this.Shape.rlp();
        RectangleF area = new RectangleF((float)left, (float)top, (float)width, (float)height);
        GraphicsState state = this.bird.lpx();
        this.bird.lpn(SmoothingMode.AntiAlias, true);
        ArrayList adjustments = this.Shape.rkv.amgj;
        // Defaults used when the shape has adjustment entries but lacks some of ids 327 to 330;
        // with no entries at all, adjustValues keeps whatever it held.
        int adjust1 = -8280;
        int adjust2 = 24300;
        int adjust3 = -1800;
        int adjust4 = 4050;
        if (this.Shape.rkv.amgj.Count > 0)
        {
            // Each match overwrites its local, so a later entry with the same id wins over an
            // earlier one.
            foreach (ShapeAdjustment adjustment in adjustments)
            {
                if (adjustment.aygn() == 327)
                {
                    adjust1 = Convert.ToInt32(adjustment.aygm());
                }

                if (adjustment.aygn() == 328)
                {
                    adjust2 = Convert.ToInt32(adjustment.aygm());
                }

                if (adjustment.aygn() == 329)
                {
                    adjust3 = Convert.ToInt32(adjustment.aygm());
                }

                if (adjustment.aygn() == 330)
                {
                    adjust4 = Convert.ToInt32(adjustment.aygm());
                }
            }

            this.adjustValues = new int[4]{
                adjust1,
                adjust2,
                adjust3,
                adjust4
            };
        }

        // The geometry uses a 21600 by 21600 reference space built from the static vertex,
        // command, segment, guide and text-point tables.
        ShapeGeometry3 geometry = new ShapeGeometry3(vertices, segmentCommands, segmentTypes, this.adjustValues, guides, 21600, 21600, int.MinValue, int.MinValue, textPoints);

        // When arxc reports true, the rlv object's colour is set to white before the drawing reads
        // arxa from it.
        if (this.Shape.rlv().arxc())
        {
            this.Shape.rlv().arwz(Color.White);
        }

        ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.AccentCallout1, left, top, width, height, this.Shape.rlw().nzp(), this.Shape.rlw().nzt(), this.Shape.rlv().arxa(), geometry);
        drawing.uet((float)this.Shape.rls());
        drawing.uet(this.bird, this.Shape, area);
        // Content is rendered after the outline and before the state is restored, so it too is
        // drawn with antialiasing on.
        this.RenderContent();
        this.bird.lpn(state);
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] vertices;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ushort[] segmentCommands;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] textPoints;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] segmentTypes;
    /// <summary>
    /// The four adjustments in id order 327, 328, 329, 330, replaced only when the shape has
    /// adjustment entries.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] adjustValues;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Guide[] guides;
}

/// <summary>
/// Pairs a KeyIdentifier with an optional AlgorithmIdentifier4 and encodes them as a DER sequence;
/// GetFill and GetOutline return these two fields.
/// </summary>
internal sealed class StyledFill : SerializableBase
{
    private readonly KeyIdentifier keyIdentifier;
    private readonly AlgorithmIdentifier4 algorithm;

    private StyledFill(ElementSet set)
    {
        // The first element becomes the key identifier and the second, when present, the
        // algorithm; further elements are ignored.
        this.keyIdentifier = KeyIdentifier.bynu((object)set[0]);

        if (set.Count() > 1)
        {
            this.algorithm = AlgorithmIdentifier4.oyv((object)set[1]);
        }
    }

    public StyledFill
        (KeyIdentifier keyIdentifier, AlgorithmIdentifier4 algorithm)
    {
        this.keyIdentifier = keyIdentifier;
        this.algorithm = algorithm;
    }

    public static StyledFill FromObject(object value)
    {
        // An existing StyledFill is returned as the same instance, null maps to null, and anything
        // else is parsed as an element set.
        if (value is StyledFill)
        {
            return (StyledFill)value;
        }
        else
        {
            return value != null ? new StyledFill(ElementSet.FromObject(value)) : (StyledFill)null;
        }
    }

    public KeyIdentifier GetFill()
    {
        return this.keyIdentifier;
    }

    public AlgorithmIdentifier4 GetOutline()
    {
        return this.algorithm;
    }

    public override Asn1Object GetIdentity()
    {
        // The key identifier goes first in the sequence and the algorithm is appended second
        // through xha.
        ElementCollection elements = new ElementCollection(new SerializableBase[1]
        {
            this.keyIdentifier
        });
        elements.xha(new SerializableBase[1]
        {
            this.algorithm
        });
        return new DerSequence(elements);
    }
}

/// <summary>
/// Boolean token whose truth is bit 24 (16777216 = 1 &lt;&lt; 24) of bits; the lower bits hold the
/// value given to the constructor and survive inversion and encoding.
/// </summary>
internal sealed class FlagValue3 : BoolValue
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int bits;

    internal FlagValue3
    (bool isSet, int value)
    {
        // Example: isSet true with value 5 stores 16777221, and IsSet then finds bit 24 set.
        this.bits = isSet ? 16777216 | value : value;
    }

    private FlagValue3(int bits)
    {
        this.bits = bits;
    }

    public override bool IsSet()
    {
        return (this.bits & 16777216) != 0;
    }

    public override BoolValue Inverse()
    {
        // XOR flips only bit 24, leaving every other bit as it was.
        return new FlagValue3(this.bits ^ 16777216);
    }

    public override object ToValue()
    {
        return this.IsSet() ? LocaleConstants.TrueValue : LocaleConstants.FalseValue;
    }

    public override NumberValue Evaluate
    (EvalContext context, ArgFlags flags)
    {
        // Returns null unless flag 2 is set in flags or the context's bkyd reports oqq; otherwise
        // false maps to axds and true to axdt.
        return !ValueFactory2.IsFlag2Set(flags) && !context.bkyd.oqq() ? (NumberValue)null : (!this.IsSet() ? NumberValue.axds : NumberValue.axdt);
    }

    public override SortKey GetResult
    (EvalContext context)
    {
        return !this.IsSet() ? SortKey.Constant3 : SortKey.Constant2;
    }

    public override int CompareTo
    (object obj)
    {
        // obj must be a Cell2 or the cast throws. Against another boolean cell (she true) false
        // sorts before true and equal values give 0; against any other cell the result is 3 minus
        // its ped value.
        Cell2 other = (Cell2)obj;

        if (other.she())
        {
            if (this.IsSet())
            {
                return ((BoolValue)(object)other).IsSet() ? 0 : 1;
            }
            else
            {
                return ((BoolValue)(object)other).IsSet() ? -1 : 0;
            }
        }
        else
        {
            return 3 - (int)other.ped();
        }
    }

    public override Expression2 Encode(char[] text, FormulaParser parser, ByteWriter2 writer)
    {
        // Writes bits through xxh, then moves the writer position on by two without writing those
        // bytes here.
        BitOps2.xxh(this.bits, writer);
        writer.bvbv += 2;
        return this;
    }

    public override Expression2 EncodeWithPadding(char[] text, FormulaParser parser, ByteWriter2 writer)
    {
        BitOps2.xxh(this.bits, writer, 0);
        // After the xxh output, a fixed byte 29 is written and then bit 24 as a 0 or 1 byte.
        writer.bvbx[writer.bvbv++] = (byte)29;
        writer.bvbx[writer.bvbv++] = (byte)(this.bits >> 24 & 1);
        return (Expression2)this;
    }

    public override int Bits()
    {
        return this.bits;
    }

    public override Expression2 Combine
    (int value)
    {
        // Zero returns this unchanged; any other value yields a new token from xxi of bits and
        // value.
        return value != 0 ? (Expression2)new FlagValue3(BitOps2.xxi(this.bits, value)) : (Expression2)this;
    }

    public override Expression2 Simplify()
    {
        return this.IsSet() ? BoolValue.ayqx : BoolValue.ayqy;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        BitOps2.xxh(this.bits, builder);
        // The text is what xxh writes for bits followed by one of two pooled strings chosen by bit
        // 24.
        builder.Append(this.IsSet() ? StringPool.Lookup(-187751066) : StringPool.Lookup(-187751061));
        return builder.ToString();
    }
}

internal sealed class ItemList11 : CollectionBase
{
    public int Append(ChartEntry entry)
    {
        this.InnerList.Add((object)entry);
        // The returned index is the count minus one after adding, which is where the entry landed.
        return this.InnerList.Count - 1;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ChartEntry this[int index] {
        get {
            // Out-of-range indexes throw as ArrayList does; the stored object is cast back to
            // ChartEntry.
            return (ChartEntry)this.InnerList[index];
        }
    }

    internal void InsertAt
    (int index, ChartEntry entry)
    {
        // Inserting shifts later entries up by one, so indexes earlier returned by Append can
        // point to different entries afterwards.
        this.InnerList.Insert(index, (object)entry);
    }
}

internal sealed class StateHolder3 : ControlProperties
{
    internal LayoutMode2 State;

    public StateHolder3
        () : base(FileFormat.LayoutOptions)
    {
        this.State = LayoutMode2.Default;
    }

    internal static StateHolder3 Wrap
    (ControlProperties properties)
    {
        // An existing StateHolder3 is returned as the same object, so changes through the result
        // reach the caller's instance; otherwise a new holder starting at Default copies the
        // properties through CopyFrom.
        StateHolder3 holder = properties as StateHolder3;

        if (holder != null)
        {
            return holder;
        }

        holder = new StateHolder3();
        holder.CopyFrom(properties);

        return holder;
    }

    public LayoutMode2 GetMode2()
    {
        return this.State;
    }

    public void SetMode(LayoutMode2 mode)
    {
        this.State = mode;
    }
}

internal sealed class ElementDecorator
{
    public static void ApplyOption
    (IDrawable target, ElementNode6 node)
    {
        // Acts only when the node's attributes hold the pooled key; the trimmed value is compared
        // with another pooled string and bvbq receives true when they differ.
        if (node.GetAttributes().ContainsKey((object)StringPool.Lookup(-187870512)))
        {
            string value = node.GetAttributes()[(object)StringPool.Lookup(-187870512)].ToString().Trim();
            target.bvbq(StringPool.Lookup(-187703450) != value);
        }
    }
}

internal sealed class SignatureHelper
{
    public static BigNumber2 SignDigest(BlockCipher digest, BigNumber2 modulus, BigNumber2 value)
    {
        // Hashes the modulus, padded to its own byte length, followed by value.
        return SignatureHelper.HashPair(digest, modulus, modulus, value);
    }

    public static BigNumber2 SignWithNonce(BlockCipher digest, BigNumber2 modulus, BigNumber2 first, BigNumber2 second)
    {
        return SignatureHelper.HashPair(digest, modulus, first, second);
    }

    public static BigNumber2 WriteSignatureBytes(BlockCipher digest, BigNumber2 modulus, byte[] salt, byte[] identity, byte[] password)
    {
        // Computes the digest of salt followed by the digest of identity, a single byte 58 and
        // password; the inner result is written into output and then fed back in as input.
        byte[] output = new byte[digest.Length()];
        digest.WriteBytes(identity, 0, identity.Length);
        digest.WriteByte((byte)58);
        digest.WriteBytes(password, 0, password.Length);
        digest.CopyTo(output, 0);
        digest.WriteBytes(salt, 0, salt.Length);
        digest.WriteBytes(output, 0, output.Length);
        digest.CopyTo(output, 0);
        return new BigNumber2(1, output);
    }

    public static BigNumber2 DeriveSecret(BlockCipher digest, BigNumber2 modulus, BigNumber2 generator, RandomSource3 random)
    {
        // bitCount is half the modulus bit length, capped at 256; a 2048-bit modulus gives
        // min(256, 1024) = 256. baxz draws the result between anva shifted through anwk by
        // bitCount - 1 and the modulus reduced by anva through anwn.
        int bitCount = Math.Min(256, modulus.anwa() / 2);
        BigNumber2 lower = BigNumber2.anva.anwk(bitCount - 1);
        BigNumber2 upper = modulus.anwn(BigNumber2.anva);

        return FieldSize.baxz(lower, upper, random);
    }

    public static BigNumber2 ReduceModulo
    (BigNumber2 modulus, BigNumber2 value)
    {
        // Reduces value by the modulus through anwa and throws djp when the result equals anuz, so
        // that value is never returned.
        value = value.anwa(modulus);

        if (value.Equals((object)BigNumber2.anuz))
        {
            throw new djp(StringPool.Lookup(-188390205));
        }
        else
        {
            return value;
        }
    }

    public static BigNumber2 SignWithTwoNonces(BlockCipher digest, BigNumber2 modulus, BigNumber2 first, BigNumber2 second, BigNumber2 third)
    {
        return SignatureHelper.HashTriple(digest, modulus, first, second, third);
    }

    public static BigNumber2 SignWithThreeTerms(BlockCipher digest, BigNumber2 modulus, BigNumber2 first, BigNumber2 second, BigNumber2 third)
    {
        return SignatureHelper.HashTriple(digest, modulus, first, second, third);
    }

    public static BigNumber2 SignRaw(BlockCipher digest, BigNumber2 modulus, BigNumber2 value)
    {
        // length is the modulus size in whole bytes, (bits + 7) / 8: a 2047-bit modulus gives 256
        // and a 2049-bit one 257.
        int length = (modulus.anwa() + 7) / 8;
        byte[] bytes = SignatureHelper.ToPaddedBytes(value, length);
        digest.WriteBytes(bytes, 0, bytes.Length);
        byte[] output = new byte[digest.Length()];
        digest.CopyTo(output, 0);
        return new BigNumber2(1, output);
    }

    private static BigNumber2 HashTriple(BlockCipher digest, BigNumber2 modulus, BigNumber2 first, BigNumber2 second, BigNumber2 third)
    {
        // Each operand is left-padded to the modulus byte length before hashing, so the digest
        // input has a fixed layout whatever the operands' sizes.
        int length = (modulus.anwa() + 7) / 8;
        byte[] firstBytes = SignatureHelper.ToPaddedBytes(first, length);
        byte[] secondBytes = SignatureHelper.ToPaddedBytes(second, length);
        byte[] thirdBytes = SignatureHelper.ToPaddedBytes(third, length);
        digest.WriteBytes(firstBytes, 0, firstBytes.Length);
        digest.WriteBytes(secondBytes, 0, secondBytes.Length);
        digest.WriteBytes(thirdBytes, 0, thirdBytes.Length);
        byte[] output = new byte[digest.Length()];
        digest.CopyTo(output, 0);
        // The sign argument 1 passed with the digest output sets the sign of the resulting number.
        return new BigNumber2(1, output);
    }

    private static BigNumber2 HashPair(BlockCipher digest, BigNumber2 modulus, BigNumber2 first, BigNumber2 second)
    {
        int length = (modulus.anwa() + 7) / 8;
        byte[] firstBytes = SignatureHelper.ToPaddedBytes(first, length);
        byte[] secondBytes = SignatureHelper.ToPaddedBytes(second, length);
        digest.WriteBytes(firstBytes, 0, firstBytes.Length);
        digest.WriteBytes(secondBytes, 0, secondBytes.Length);
        byte[] output = new byte[digest.Length()];
        digest.CopyTo(output, 0);
        return new BigNumber2(1, output);
    }

    private static byte[] ToPaddedBytes(BigNumber2 value, int length)
    {
        // Left-pads with zeros up to length; a value already at or over length is returned
        // unchanged, not truncated. Example: a 3-byte value with length 5 is copied to offset 2.
        byte[] bytes = FieldSize.baxz(value);

        if (bytes.Length < length)
        {
            byte[] padded = new byte[length];
            Array.Copy((Array)bytes, 0, (Array)padded, length - bytes.Length, bytes.Length);
            bytes = padded;
        }

        return bytes;
    }
}

internal sealed class ReferenceVisitor : IReferenceVisitor
{
    private readonly bool allowed;

    internal ReferenceVisitor
    (EvalContext context, ICursorOps cursor, bool allowed)
        : base(context, cursor)
    {

        // When allowed is false and bkyd exists and reports oqp, the flag is recomputed from
        // akqh.yvr with akqf; otherwise the passed value stands.
        if (!allowed && context.bkyd != null && context.bkyd.oqp())
        {
            allowed = context.akqh.yvr(context.akqf);
        }

        this.allowed = allowed;
    }

    protected override bool IsAllowedByFlag
    (ValueBuffer buffer)
    {
        // Both the outlined bit of the buffer's first byte and the constructor's flag must hold.
        return BorderInfo.ReadOutlined(buffer.GetByte(0)) && this.allowed;
    }

    protected override bool ApplyToState
    (FormulaCell2 cell)
    {
        // auqp is applied only when aura is false, and aurb is read after that possible update.
        if (!cell.aura())
        {
            cell.auqp(this.weh);
        }

        return cell.aurb();
    }
}

internal sealed class SeparatorTokenizer : TagParserBase
{
    public SeparatorTokenizer
        (TextBlock block)
    {
        this.Cache = block;
    }

    /// <summary>
    /// Looks only at the first character and leaves text unchanged although it is passed by
    /// reference; any nonempty text is reported Matched.
    /// </summary>
    public override ParseResult ConsumePrefix(ref string text)
    {
        if (text.Length == 0)
        {
            return ParseResult.NoMatch;
        }
        else
        {
            switch ((int)text[0])
            {
                // Line feed and carriage return (10 and 13) select justifyMode, 38 selects
                // scaleMode and any other character selects clipMode.
                case 10:
                case 13:
                    this.Cache.currentMode = this.Cache.justifyMode;
                    break;
                case 38:
                    this.Cache.currentMode = this.Cache.scaleMode;
                    break;
                default:
                    this.Cache.currentMode = this.Cache.clipMode;
                    break;
            }

            return ParseResult.Matched;
        }
    }
}

#endregion
