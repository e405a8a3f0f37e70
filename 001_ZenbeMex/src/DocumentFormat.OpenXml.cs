/*
 * Holds several unrelated internal types. RationalElement does point-style arithmetic on
 * FieldElement values: each instance has two values and one extra coordinate in bwow()[0], and
 * Add, Negate and Multiply combine them with field operations, calling each other for special
 * cases. ContentStreamWriter turns a tree of drawables into a binary command stream. Its
 * constructor writes the header and the session start, Accept walks drawables through the
 * INodeVisitor2 callbacks, and WriteFooter must come last to close the session. MappingCaches
 * keeps dictionaries that map a value to an equal stored instance, so equal values can share one
 * object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

/// <summary>
/// Identity is tested with bwoz(). An element whose bwou() is zero takes its own path in every
/// operation. Results that have a zero first value are built with only two values, the second being
/// context.egdt().Halve().
/// </summary>
internal sealed class RationalElement : ExpressionBase
{
	internal RationalElement(ExpressionContext context, FieldElement first, FieldElement second)
		: base(context, first, second)
	{
	}

	internal RationalElement(ExpressionContext context, FieldElement first, FieldElement second, FieldElement[] extra)
		: base(context, first, second, extra)
	{
	}

	protected override Expression3 CreateInstance()
	{
		// The copy gets no context and is built from bwoq() and bwor() alone, so no extra
		// coordinate is passed on.
		return new RationalElement(null, bwoq(), bwor());
	}

	/// <summary>
	/// Returns bwov() unchanged for the identity or when bwou() is zero. Otherwise it computes
	/// (bwov() + z) * z and divides by the extra coordinate, skipping the division when that
	/// coordinate is one.
	/// </summary>
	public override FieldElement GetQuotient()
	{
		FieldElement z = bwou();
		FieldElement value = bwov();
		if (bwoz() || z.IsZero())
		{
			return value;
		}
		FieldElement result = value.Add(z).Multiply(z);
		FieldElement w = bwow()[0];
		if (!w.IsOne())
		{
			result = result.Divide(w);
		}
		return result;
	}

	/// <summary>
	/// True only when bwou() is non-zero and exactly one of bwov() and bwou() is even. A zero
	/// bwou() always gives false.
	/// </summary>
	protected internal override bool IsNonZeroDivisor()
	{
		FieldElement z = bwou();
		if (z.IsZero())
		{
			return false;
		}
		return bwov().IsEven() != z.IsEven();
	}

	/// <summary>
	/// The identity on either side returns the other operand. When this element's bwou() is zero
	/// the work is handed to other.Add(this), unless both are zero, which gives context.aafn().
	/// </summary>
	public override Expression3 Add(Expression3 other)
	{
		if (bwoz())
		{
			return other;
		}
		if (other.bwoz())
		{
			return this;
		}
		ExpressionContext context = bwoo();
		FieldElement z1 = bwou();
		FieldElement z2 = other.bwou();
		if (z1.IsZero())
		{
			if (z2.IsZero())
			{
				return context.aafn();
			}
			return other.Add(this);
		}
		FieldElement l1 = bwov();
		FieldElement w1 = bwow()[0];
		FieldElement l2 = other.bwov();
		FieldElement w2 = other.bwow()[0];
		bool w1IsOne = w1.IsOne();
		FieldElement u2 = z2;
		FieldElement s2 = l2;
		// Scales the other operand's two values by this extra coordinate, and the next block
		// scales this operand's values by the other's. This puts a and b on one common scale. A
		// multiply by one is skipped.
		if (!w1IsOne)
		{
			u2 = u2.Multiply(w1);
			s2 = s2.Multiply(w1);
		}
		bool w2IsOne = w2.IsOne();
		FieldElement u1 = z1;
		FieldElement s1 = l1;
		if (!w2IsOne)
		{
			u1 = u1.Multiply(w2);
			s1 = s1.Multiply(w2);
		}
		FieldElement a = s1.Add(s2);
		FieldElement b = u1.Add(u2);
		// When both sums are zero the result is this element's Negate(). When only b is zero the
		// result is context.aafn().
		if (b.IsZero())
		{
			if (a.IsZero())
			{
				return Negate();
			}
			return context.aafn();
		}
		FieldElement x3;
		FieldElement l3;
		FieldElement z3;
		// If the other operand's bwou() is zero, this operand is first normalized with bwoy(), and
		// the result is built from its bwos() and GetQuotient() values. The extra coordinate of
		// the result is fixed at aafm(BigNumber.axid).
		if (z2.IsZero())
		{
			Expression3 normalized = bwoy();
			FieldElement nx = normalized.bwos();
			FieldElement ny = normalized.GetQuotient();
			FieldElement ratio = ny.Add(l2).Divide(nx);
			x3 = ratio.Increment().Add(ratio).Add(nx)
				.Negate();
			// A zero x3 gives the two-value form with egdt().Halve() as the second value, as
			// Negate and Multiply also do.
			if (x3.IsZero())
			{
				return new RationalElement(context, x3, context.egdt().Halve());
			}
			l3 = ratio.Multiply(nx.Add(x3)).Add(x3).Add(ny)
				.Divide(x3)
				.Add(x3);
			z3 = context.aafm(BigNumber.axid);
		}
		else
		{
			// b is replaced by b.Increment() before it enters ab and l3.
			b = b.Increment();
			FieldElement au1 = a.Multiply(u1);
			FieldElement au2 = a.Multiply(u2);
			x3 = au1.Multiply(au2);
			if (x3.IsZero())
			{
				return new RationalElement(context, x3, context.egdt().Halve());
			}
			FieldElement ab = a.Multiply(b);
			if (!w2IsOne)
			{
				ab = ab.Multiply(w2);
			}
			// l3 combines au2 + b with ab and l1 + w1 through SubtractScaled. z3 reuses ab, scaled
			// by w1 when that is not one, so the result carries exactly one extra coordinate.
			l3 = au2.Add(b).SubtractScaled(ab, l1.Add(w1));
			z3 = ab;
			if (!w1IsOne)
			{
				z3 = z3.Multiply(w1);
			}
		}
		return new RationalElement(context, x3, l3, new FieldElement[1] { z3 });
	}

	/// <summary>
	/// Builds the result from this element alone: the identity returns itself, and a zero bwou()
	/// gives context.aafn(). Add calls this when both of its sums are zero, and Multiply calls it
	/// directly.
	/// </summary>
	public override Expression3 Negate()
	{
		if (bwoz())
		{
			return this;
		}
		ExpressionContext context = bwoo();
		FieldElement z = bwou();
		if (z.IsZero())
		{
			return context.aafn();
		}
		FieldElement l = bwov();
		FieldElement w = bwow()[0];
		// wIsOne lets the code skip multiplications by one; in that case lw and wTerm reduce to l
		// and w.
		bool wIsOne = w.IsOne();
		FieldElement lw = (wIsOne ? l : l.Multiply(w));
		FieldElement wTerm = (wIsOne ? w : w.Increment());
		FieldElement t = l.Increment().Add(lw)
			.Add(wTerm);
		// A zero t gives the two-value form before t is used to build x3.
		if (t.IsZero())
		{
			return new RationalElement(context, t, context.egdt().Halve());
		}
		FieldElement x3 = t.Increment();
		FieldElement z3 = (wIsOne ? t : t.Multiply(wTerm));
		FieldElement zw = (wIsOne ? z : z.Multiply(w));
		FieldElement l3 = zw.SubtractScaled(t, lw).Add(x3).Add(z3);
		return new RationalElement(context, x3, l3, new FieldElement[1] { z3 });
	}

	/// <summary>
	/// The identity on this returns other, and the identity on other returns Negate(). A zero
	/// bwou() on this also returns other. When other has a zero bwou() or an extra coordinate other
	/// than one, the result is Negate().Add(other). Otherwise both steps are merged into one
	/// formula.
	/// </summary>
	public override Expression3 Multiply(Expression3 other)
	{
		if (bwoz())
		{
			return other;
		}
		if (other.bwoz())
		{
			return Negate();
		}
		ExpressionContext context = bwoo();
		FieldElement z1 = bwou();
		if (z1.IsZero())
		{
			return other;
		}
		FieldElement z2 = other.bwou();
		FieldElement w2 = other.bwow()[0];
		if (z2.IsZero() || !w2.IsOne())
		{
			return Negate().Add(other);
		}
		FieldElement l1 = bwov();
		FieldElement w1 = bwow()[0];
		FieldElement l2 = other.bwov();
		FieldElement z1Term = z1.Increment();
		FieldElement l1Term = l1.Increment();
		FieldElement w1Term = w1.Increment();
		FieldElement lw = l1.Multiply(w1);
		FieldElement t = w1Term.Add(l1Term).Add(lw);
		FieldElement a = l2.Multiply(w1Term).Add(l1Term)
			.MultiplyAndSubtract(t, z1Term, w1Term);
		FieldElement xw = z2.Multiply(w1Term);
		FieldElement b = xw.Add(t).Increment();
		// Zero b with zero a returns other.Negate(), and zero b alone returns context.aafn(). A
		// zero a with a non-zero b returns the two-value form.
		if (b.IsZero())
		{
			if (a.IsZero())
			{
				return other.Negate();
			}
			return context.aafn();
		}
		if (a.IsZero())
		{
			return new RationalElement(context, a, context.egdt().Halve());
		}
		FieldElement x3 = a.Increment().Multiply(xw);
		FieldElement z3 = a.Multiply(b).Multiply(w1Term);
		FieldElement l3 = a.Add(b).Increment().MultiplyAndSubtract(t, l2.Negate(), z3);
		return new RationalElement(context, x3, l3, new FieldElement[1] { z3 });
	}

	/// <summary>
	/// Returns a new element with bwou() as its first value, bwov() + w as its second, and w as its
	/// extra coordinate. The identity and elements with a zero bwou() are returned as they are.
	/// </summary>
	public override Expression3 Normalize()
	{
		if (bwoz())
		{
			return this;
		}
		FieldElement z = bwou();
		if (z.IsZero())
		{
			return this;
		}
		FieldElement value = bwov();
		FieldElement w = bwow()[0];
		return new RationalElement(bwoo(), z, value.Add(w), new FieldElement[1] { w });
	}
}
internal sealed class DefaultDescriptor : FilteredSelector
{
	internal DefaultDescriptor()
		: base(StringTable2.Lookup(-2076439344), false, null, ArrayHelper3.ejks)
	{
	}
}
/// <summary>
/// Six ResourceKey2 instances are built once from StringTable2 lookups and shared. The protected
/// constructor means the class can be used only as a base.
/// </summary>
internal abstract class WellKnownNames
{
	public static readonly ResourceKey2 FirstName = new ResourceKey2(StringTable2.Lookup(-2077942120));

	public static readonly ResourceKey2 SecondName = new ResourceKey2(StringTable2.Lookup(-2077942088));

	public static readonly ResourceKey2 ThirdName = new ResourceKey2(StringTable2.Lookup(-2077942056));

	public static readonly ResourceKey2 FourthName = new ResourceKey2(StringTable2.Lookup(-2077942024));

	public static readonly ResourceKey2 FifthName = new ResourceKey2(StringTable2.Lookup(-2077945576));

	public static readonly ResourceKey2 SixthName = new ResourceKey2(StringTable2.Lookup(-2077945544));

	protected WellKnownNames()
	{
	}
}
internal sealed class ContentStreamWriter : INodeVisitor2
{
	private readonly dws options;

	private DocumentContext context;

	private ByteEmitter emitter;

	private ColorWriter colorWriter;

	private GlyphPathEmitter glyphEmitter;

	/// <summary>
	/// Output starts at once: the header and the session start are written before the constructor
	/// returns.
	/// </summary>
	public ContentStreamWriter(Stream stream, dws options)
	{
		this.options = options;
		Initialize(stream, options);
	}

	public void Accept(Drawable drawable)
	{
		// Wraps the drawable with vow.eozw and the stored options, and lets the wrapper call back
		// into this visitor.
		vow.eozw(drawable, options).aaec(this);
	}

	/// <summary>
	/// Call this once after the last drawable. It writes a closing opcode, then the escape byte and
	/// the first header string again.
	/// </summary>
	public void WriteFooter()
	{
		WriteTrailer();
	}

	public override void VisitPicture(BlockData page)
	{
		BeginPage(page);
	}

	public override void EndPicture(BlockData page)
	{
		EndPage();
	}

	public override void BeginContainer(ShapeGroup group)
	{
		BeginGroup((IColorPair)group, false);
	}

	public override void EndContainer(ShapeGroup group)
	{
		EndGroup((IColorPair)group, false);
	}

	/// <summary>
	/// A path always opens a group, whatever tyt.eitr says. Fill bounds are measured only when
	/// PathBuilder2.HasFillPattern reports a pattern; otherwise RectangleF.Empty goes to both
	/// layout registrations.
	/// </summary>
	public override void VisitPath(DrawingShape shape)
	{
		BeginGroup((IColorPair)shape, true);
		emitter.cpfo((byte)2);
		emitter.cpfn((Operand)3);
		emitter.cpfn((Opcode)106);
		if (tyt.eitt(shape))
		{
			ApplyState(shape.GetSecondColor());
		}
		RectangleF bounds = (PathBuilder2.HasFillPattern(shape) ? BoundsMeasurer.Measure(shape.dbye()) : RectangleF.Empty);
		context.GetLayouts().dyep(shape.dbyd(), bounds);
		context.GetLayouts().dyep(shape.dbyc(), bounds);
		shape.dbye().aegy(colorWriter);
		emitter.cpfn((Opcode)134);
		EndGroup((IColorPair)shape, true);
	}

	public override void VisitTextRun(Border3 run)
	{
		ApplyState(run.ecrh());
		ImageRegion region = context.GetTables().brer(run);
		region.eqbr(emitter);
		region.eqbs(emitter);
	}

	public override void VisitBitmap(ShapeNode2 node)
	{
		// Nodes for which ebqf() is true are skipped with no output at all.
		if (!node.ebqf())
		{
			BeginGroup((IColorPair)node, false);
			ApplyState(node.GetFirstColor());
			glyphEmitter.WriteGlyph(node);
			EndGroup((IColorPair)node, false);
		}
	}

	private void Initialize(Stream stream, dws options)
	{
		// A null stream throws before any writer exists, so nothing is written.
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2076966178));
		}
		emitter = new ByteEmitter(stream);
		context = new DocumentContext(emitter, options);
		colorWriter = new ColorWriter(context);
		glyphEmitter = new GlyphPathEmitter(context);
		WriteHeader();
		BeginSession();
	}

	private void WriteHeader()
	{
		// The header is an escape byte, two looked-up strings and a CR LF pair.
		emitter.cpfn((byte)27);
		emitter.cpfn(StringTable2.Lookup(-2076966197));
		emitter.cpfn(StringTable2.Lookup(-2076966204));
		emitter.cpfn((byte)13);
		emitter.cpfn((byte)10);
		emitter.cpfn();
	}

	private void BeginSession()
	{
		emitter.cpfo((byte)0);
		emitter.cpfn((Operand)134);
		emitter.cpfn((ushort)600, (ushort)600);
		emitter.cpfn((Operand)137);
		emitter.cpfo((byte)2);
		emitter.cpfn((Operand)143);
		emitter.cpfn((Opcode)65);
	}

	/// <summary>
	/// force makes the group unconditional; otherwise tyt.eitr decides. EndGroup must get the same
	/// force value, so that each opening opcode 97 is matched by a closing 96.
	/// </summary>
	private void BeginGroup(IColorPair item, bool force)
	{
		if (force || tyt.eitr(item))
		{
			emitter.cpfn((Opcode)97);
			if (tyt.eitt(item))
			{
				ApplyState(item.GetSecondColor());
			}
		}
	}

	private void EndGroup(IColorPair item, bool force)
	{
		if (force || tyt.eitr(item))
		{
			emitter.cpfn((Opcode)96);
		}
	}

	private void WriteTrailer()
	{
		emitter.cpfn((Opcode)66);
		emitter.cpfn((byte)27);
		emitter.cpfn(StringTable2.Lookup(-2076966197));
	}

	private void BeginPage(BlockData page)
	{
		emitter.cpfo((byte)0);
		emitter.cpfn((Operand)136);
		emitter.cpfo((byte)1);
		emitter.cpfn((Operand)130);
		emitter.cpfn((Opcode)72);
		// The orientation byte is 1 when aaeb() is true and 0 otherwise. The same flag swaps width
		// and height in WriteMediaSize.
		emitter.cpfo((byte)(page.aaeb() ? 1 : 0));
		emitter.cpfn((Operand)40);
		WriteMediaSize(page);
		emitter.cpfo((byte)0);
		emitter.cpfn((Operand)52);
		emitter.cpfo((byte)page.aaea());
		emitter.cpfn((Operand)38);
		emitter.cpfn((Opcode)67);
		emitter.cpfn((ushort)0, (ushort)0);
		emitter.cpfn((Operand)42);
		emitter.cpfn((Opcode)117);
		emitter.cpfn(GetResolutionScale(), GetResolutionScale());
		emitter.cpfn((Operand)43);
		emitter.cpfn((Opcode)119);
	}

	private void WriteMediaSize(BlockData page)
	{
		// oti.dgac maps the page size to a known media code. If it returns kfb.Unknown, the
		// explicit size is written as two floats, swapped when aaeb() is true. For example, if
		// dpsc gives 612 and 792, the pair written is 792, 612.
		kfb mediaSize = oti.dgac(UnitConverter.dprs(page.aadv().Width), UnitConverter.dprs(page.aadv().Height), page.aaeb());
		if (mediaSize == kfb.Unknown)
		{
			float width = (float)UnitConverter.dpsc(page.aadv().Width);
			float height = (float)UnitConverter.dpsc(page.aadv().Height);
			if (page.aaeb())
			{
				emitter.cpfn(height, width);
			}
			else
			{
				emitter.cpfn(width, height);
			}
			emitter.cpfn((Operand)47);
			emitter.cpfo((byte)1);
			emitter.cpfn((Operand)48);
		}
		else
		{
			emitter.cpfo((byte)mediaSize);
			emitter.cpfn((Operand)37);
		}
	}

	private static float GetResolutionScale()
	{
		return 8.333333f;
	}

	private void EndPage()
	{
		emitter.cpfn((ushort)1);
		emitter.cpfn((Operand)49);
		emitter.cpfn((Opcode)68);
		emitter.cpfn((Opcode)73);
	}

	private void ApplyState(TransformMatrix transform)
	{
		// Nothing is written for a null matrix or when elga() or elfu() is true. Otherwise the
		// first two elfr() values are written as a pair, the third is paired with 0, and the
		// fourth is negated.
		if (!(transform == null) && !transform.elga() && !transform.elfu())
		{
			float[] values = transform.elfr();
			emitter.cpfn(values[0], values[1]);
			emitter.cpfn((Operand)164);
			emitter.cpfn((Opcode)101);
			emitter.cpfn(values[2], 0f);
			emitter.cpfn((Operand)165);
			emitter.cpfn((Opcode)102);
			emitter.cpfn(0f - values[3]);
			emitter.cpfn((Operand)161);
			emitter.cpfn((Opcode)100);
		}
	}

	private void ApplyState(PointF position)
	{
		emitter.cpfn(position);
		emitter.cpfn((Operand)76);
		emitter.cpfn((Opcode)107);
	}

	private void ApplyState(PathData clip)
	{
		emitter.cpfn((Opcode)133);
		clip.aegy(colorWriter);
		emitter.cpfo((byte)0);
		emitter.cpfn((Operand)83);
		emitter.cpfn((Opcode)98);
		emitter.cpfn((Opcode)133);
	}
}
/// <summary>
/// Each dictionary maps a value to an equal stored instance, so lookups depend on each key type's
/// Equals and GetHashCode. LfbToWfrMap is the only map between two different types.
/// </summary>
internal sealed class MappingCaches
{
	internal og Owner;

	internal readonly IDictionary<PageSetupData, PageSetupData> PageSetupInterning = new Dictionary<PageSetupData, PageSetupData>();

	internal readonly IDictionary<ShadingProperties, ShadingProperties> BslInterning = new Dictionary<ShadingProperties, ShadingProperties>();

	internal readonly IDictionary<CellFormatProps, CellFormatProps> HdsInterning = new Dictionary<CellFormatProps, CellFormatProps>();

	internal readonly IDictionary<CellFormat2, CellFormat2> EzrInterning = new Dictionary<CellFormat2, CellFormat2>();

	internal readonly IDictionary<ParagraphFormat3, ParagraphFormat3> OfrInterning = new Dictionary<ParagraphFormat3, ParagraphFormat3>();

	internal readonly IDictionary<BaselineShift, BaselineShift> BaselineShiftInterning = new Dictionary<BaselineShift, BaselineShift>();

	internal readonly IDictionary<DocumentSettings, DocumentSettings> RvvInterning = new Dictionary<DocumentSettings, DocumentSettings>();

	internal readonly IDictionary<FrameFormat2, FrameFormat2> FrameFormatInterning = new Dictionary<FrameFormat2, FrameFormat2>();

	internal readonly IDictionary<BorderCollection2, BorderCollection2> DqzInterning = new Dictionary<BorderCollection2, BorderCollection2>();

	internal readonly IDictionary<BorderLine, BorderLine> IlpInterning = new Dictionary<BorderLine, BorderLine>();

	internal readonly IDictionary<BorderCollection3, BorderCollection3> MbmInterning = new Dictionary<BorderCollection3, BorderCollection3>();

	internal readonly IDictionary<TabStopList2, TabStopList2> TabStopInterning = new Dictionary<TabStopList2, TabStopList2>();

	internal readonly IDictionary<ListLevelProperties, ListLevelProperties> AdrInterning = new Dictionary<ListLevelProperties, ListLevelProperties>();

	internal readonly IDictionary<pwz, pwz> PwzInterning = new Dictionary<pwz, pwz>();

	internal readonly IDictionary<ReferenceKey, ScaleInfo> LfbToWfrMap = new Dictionary<ReferenceKey, ScaleInfo>();

	public MappingCaches()
	{
	}
}
