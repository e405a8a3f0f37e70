/*
 * Gathers several independent helpers used by the larger program. KerningTable parses a versioned
 * header, a list of fixed-stride tagged records and a trailing data block from a binary stream,
 * then answers tag lookups by handing the matched record's values to that data block.
 * Field193Element does arithmetic on 193-bit elements of a characteristic-two field by delegating
 * to bit-array routines. StrokeFactory2 turns shape stroke settings into a configured writer, and
 * GlyphPathEmitter writes font selection and glyph code sequences to the document session. The
 * remaining classes cover a linked child list, array copy checks, bounds-clamped transforms, a
 * binary record header, a four-axis tensor transpose and a per-code-point glyph support cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenbeMex;

internal sealed partial class KerningTable
{
	private sealed partial class TableRecord
	{
		/// <summary>
		/// Four characters read straight from the stream; FindRecord compares them ordinally, so
		/// case and padding must match exactly.
		/// </summary>
		private readonly string tag;

		private readonly ushort firstValue;

		private readonly ushort secondValue;

		public TableRecord(string tag, ushort firstValue, ushort secondValue)
		{
			this.tag = tag;
			this.firstValue = firstValue;
			this.secondValue = secondValue;
		}
	}

	/// <summary>
	/// Filled in stream order by Read; lookups scan it linearly and return the first matching tag,
	/// so a duplicate tag shadows any later one.
	/// </summary>
	private TableRecord[] records;

	private qdi data;

	private KerningTable()
	{
	}

	/// <summary>
	/// Returns null instead of throwing when the header is not version 1 with both reserved words
	/// zero, or when records are declared without a size or without a data offset. The header is
	/// six unsigned 16-bit values, so records begin 12 bytes after startPosition.
	/// </summary>
	public static KerningTable Read(EndianBinaryReader reader)
	{
		KerningTable table = new KerningTable();
		long startPosition = reader.BaseStream.Position;
		ushort version = reader.ReadUInt16();
		ushort reserved1 = reader.ReadUInt16();
		ushort reserved2 = reader.ReadUInt16();
		if (version != 1 || reserved1 != 0 || reserved2 != 0)
		{
			return null;
		}
		ushort recordSize = reader.ReadUInt16();
		ushort recordCount = reader.ReadUInt16();
		ushort dataOffset = reader.ReadUInt16();
		if (recordCount > 0 && recordSize == 0)
		{
			return null;
		}
		if (recordCount > 0 && dataOffset == 0)
		{
			return null;
		}
		long recordsPosition = reader.BaseStream.Position;
		table.records = new TableRecord[recordCount];
		for (int i = 0; i < recordCount; i++)
		{
			// Each record is located by stride rather than by sequential reading, so any bytes
			// beyond the 8 read per record are skipped; with recordSize 12, record 2 starts 24
			// bytes past recordsPosition.
			reader.BaseStream.Position = recordsPosition + recordSize * i;
			string tag = new string(reader.ReadChars(4));
			ushort first = reader.ReadUInt16();
			ushort second = reader.ReadUInt16();
			table.records[i] = new TableRecord(tag, first, second);
		}
		// dataOffset is measured from the table start; with no records the stream stays right
		// after the header and the data block is parsed from there.
		if (recordCount != 0)
		{
			reader.BaseStream.Position = startPosition + dataOffset;
		}
		table.data = qdi.dnvb(reader);
		return table;
	}

	/// <summary>
	/// Unknown tags yield 0.0, so callers can apply the result without checking for a match.
	/// </summary>
	public double GetAdjustment(string tag, GlyphOptions options)
	{
		TableRecord record = FindRecord(tag);
		if (record == null)
		{
			return 0.0;
		}
		return data.dnvb(record.cdow(), record.cdov(), options);
	}

	private TableRecord FindRecord(string tag)
	{
		TableRecord[] array = records;
		foreach (TableRecord record in array)
		{
			if (string.Equals(record.cdou(), tag, StringComparison.Ordinal))
			{
				return record;
			}
		}
		return null;
	}
}
/// <summary>
/// In characteristic two, addition, subtraction and negation coincide, so Subtract forwards to Add
/// and Negate returns the same instance. The other operations allocate a result array and wrap it
/// in a new element.
/// </summary>
internal sealed class Field193Element : FieldElementBase
{
	/// <summary>
	/// Held by reference: the protected constructor adopts the caller's array without copying, so
	/// later writes through that array show up in the element.
	/// </summary>
	protected internal readonly ulong[] bits;

	[SpecialName]
	public override bool IsZero()
	{
		return BigIntArithmetic.eblr(bits);
	}

	[SpecialName]
	public override bool IsOne()
	{
		return BigIntArithmetic.ebls(bits);
	}

	public override bool IsOdd()
	{
		return (bits[0] & 1ul) != 0;
	}

	public override BigNumber ToBigInteger()
	{
		return BigIntArithmetic.eblt(bits);
	}

	[SpecialName]
	public override string FieldName()
	{
		return StringTable2.Lookup(-2077771885);
	}

	[SpecialName]
	public override int FieldSize()
	{
		return 193;
	}

	public override FieldElement Add(FieldElement other)
	{
		ulong[] result = BigIntArithmetic.eblt();
		qdl.dnvi(bits, ((Field193Element)other).bits, result);
		return new Field193Element(result);
	}

	public override FieldElement Square()
	{
		ulong[] result = BigIntArithmetic.eblt();
		qdl.dnvi(bits, result);
		return new Field193Element(result);
	}

	/// <summary>
	/// In characteristic two, a − b equals a + b, so no separate routine is needed.
	/// </summary>
	public override FieldElement Subtract(FieldElement other)
	{
		return Add(other);
	}

	public override FieldElement Multiply(FieldElement other)
	{
		ulong[] result = BigIntArithmetic.eblt();
		qdl.dnvl(bits, ((Field193Element)other).bits, result);
		return new Field193Element(result);
	}

	/// <summary>
	/// Plus and minus coincide in characteristic two, so both names share one implementation.
	/// </summary>
	public override FieldElement MultiplyPlusProduct(FieldElement b, FieldElement x, FieldElement y)
	{
		return MultiplyMinusProduct(b, x, y);
	}

	/// <summary>
	/// Both products, this·b and x·y, are written into the same buffer from eblu, and only after
	/// that is the buffer turned by dnvm into the result array.
	/// </summary>
	public override FieldElement MultiplyMinusProduct(FieldElement b, FieldElement x, FieldElement y)
	{
		ulong[] ax = bits;
		ulong[] bx = ((Field193Element)b).bits;
		ulong[] xx = ((Field193Element)x).bits;
		ulong[] yx = ((Field193Element)y).bits;
		ulong[] product = BigIntArithmetic.eblu();
		qdl.dnvm(ax, bx, product);
		qdl.dnvm(xx, yx, product);
		ulong[] result = BigIntArithmetic.eblt();
		qdl.dnvm(product, result);
		return new Field193Element(result);
	}

	public override FieldElement Divide(FieldElement other)
	{
		return Multiply(other.Invert());
	}

	public override FieldElement Negate()
	{
		return this;
	}

	public override FieldElement SquareRoot()
	{
		ulong[] result = BigIntArithmetic.eblt();
		qdl.dnvo(bits, result);
		return new Field193Element(result);
	}

	public override FieldElement SquareTimes(FieldElement x, FieldElement y)
	{
		return SquareMultiply(x, y);
	}

	/// <summary>
	/// As in MultiplyMinusProduct, the square of this and the product x·y go into one shared buffer
	/// before a single dnvm step produces the result.
	/// </summary>
	public override FieldElement SquareMultiply(FieldElement x, FieldElement y)
	{
		ulong[] ax = bits;
		ulong[] xx = ((Field193Element)x).bits;
		ulong[] yx = ((Field193Element)y).bits;
		ulong[] product = BigIntArithmetic.eblu();
		qdl.dnvq(ax, product);
		qdl.dnvm(xx, yx, product);
		ulong[] result = BigIntArithmetic.eblt();
		qdl.dnvm(product, result);
		return new Field193Element(result);
	}

	/// <summary>
	/// Any n below 1, including 0, returns this element itself instead of computing a power.
	/// </summary>
	public override FieldElement Power(int n)
	{
		if (n < 1)
		{
			return this;
		}
		ulong[] result = BigIntArithmetic.eblt();
		qdl.dnvi(bits, n, result);
		return new Field193Element(result);
	}

	public override FieldElement HalfTrace()
	{
		ulong[] result = BigIntArithmetic.eblt();
		qdl.dnvk(bits, result);
		return new Field193Element(result);
	}

	[SpecialName]
	public override bool IsCharTwo()
	{
		return true;
	}

	public override int Trace()
	{
		return (int)qdl.dnvi(bits);
	}

	public override FieldElement Invert()
	{
		ulong[] result = BigIntArithmetic.eblt();
		qdl.dnvl(bits, result);
		return new Field193Element(result);
	}

	public override FieldElement Cube()
	{
		ulong[] result = BigIntArithmetic.eblt();
		qdl.dnvn(bits, result);
		return new Field193Element(result);
	}

	/// <summary>
	/// These methods return fixed constants: characteristic 2, degree 193, and term degrees 15, 0
	/// and 0.
	/// </summary>
	public int Characteristic()
	{
		return 2;
	}

	public int Degree()
	{
		return 193;
	}

	public int Term1Degree()
	{
		return 15;
	}

	public int Term2Degree()
	{
		return 0;
	}

	public int Term3Degree()
	{
		return 0;
	}

	public override bool Equals(object obj)
	{
		return Equals2(obj as Field193Element);
	}

	public override bool IsEqualTo(FieldElement other)
	{
		return Equals2(other as Field193Element);
	}

	/// <summary>
	/// Reference equality short-circuits; a null argument, which is also what the as casts in
	/// Equals and IsEqualTo produce for other types, gives false; otherwise the word arrays are
	/// compared with ebls.
	/// </summary>
	public bool Equals2(Field193Element other)
	{
		if (this == other)
		{
			return true;
		}
		if (other == null)
		{
			return false;
		}
		return BigIntArithmetic.ebls(bits, other.bits);
	}

	public override int GetHashCode()
	{
		return 1930015 ^ ByteArrayHelper.achx(bits, 0, 4);
	}

	/// <summary>
	/// Rejects null and any value whose axjm is negative or whose axjc exceeds 193, throwing
	/// ArgumentException with a looked-up message and parameter name.
	/// </summary>
	public Field193Element(BigNumber value)
	{
		if (value == null || value.axjm() < 0 || value.axjc() > 193)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077771958), StringTable2.Lookup(-2077771930));
		}
		bits = qdl.dnvi(value);
	}

	/// <summary>
	/// Starts from the array eblt returns, the same call the other operations use for a blank
	/// result buffer.
	/// </summary>
	public Field193Element()
	{
		bits = BigIntArithmetic.eblt();
	}

	protected internal Field193Element(ulong[] bits)
	{
		this.bits = bits;
	}
}
/// <summary>
/// Builds a NodeWriter2 for a shape stroke. The brush is picked from the stroke's tier, then join,
/// width, compound bands, dash pattern and caps are applied in that order.
/// </summary>
internal sealed class StrokeFactory2
{
	/// <summary>
	/// Each array runs from 0 to 1 in start/end pairs; ThickThin, for example, gives 0–0.6 and
	/// 0.8–1, and ThinThick mirrors it with 0–0.2 and 0.4–1. An unrecognised style falls back to
	/// the single pair 0–1 and raises a warning only when a callback was supplied.
	/// </summary>
	private static void ApplyLineStyle(NodeWriter2 path, ZenbeMex.Drawing.ShapeLineStyle lineStyle, IWarningCallback warningCallback)
	{
		switch (lineStyle)
		{
		case ZenbeMex.Drawing.ShapeLineStyle.Double:
			path.cedx(new float[4] { 0f, 1f / 3f, 2f / 3f, 1f });
			break;
		case ZenbeMex.Drawing.ShapeLineStyle.Single:
			path.cedx(new float[2] { 0f, 1f });
			break;
		case ZenbeMex.Drawing.ShapeLineStyle.ThickThin:
			path.cedx(new float[4] { 0f, 0.6f, 0.8f, 1f });
			break;
		case ZenbeMex.Drawing.ShapeLineStyle.ThinThick:
			path.cedx(new float[4] { 0f, 0.2f, 0.4f, 1f });
			break;
		case ZenbeMex.Drawing.ShapeLineStyle.Triple:
			path.cedx(new float[6] { 0f, 1f / 6f, 1f / 3f, 2f / 3f, 5f / 6f, 1f });
			break;
		default:
			path.cedx(new float[2] { 0f, 1f });
			if (warningCallback != null)
			{
				warningCallback.Warning(new ZenbeMex.WarningInfo(WarningType.UnexpectedContent, ZenbeMex.WarningSource.Shapes, StringTable2.Lookup(-2076761044)));
			}
			break;
		}
	}

	/// <summary>
	/// Dash, DashDot, Dot and the Long variants get explicit dash/gap arrays, such as 8, 3, 1, 3
	/// for LongDashDot. The Short variants and Solid map onto System.Drawing.Drawing2D DashStyle
	/// values. Unknown styles become solid and warn only when a callback exists.
	/// </summary>
	private static void ApplyDashStyle(NodeWriter2 path, ZenbeMex.Drawing.DashStyle dashStyle, IWarningCallback warningCallback)
	{
		switch (dashStyle)
		{
		case ZenbeMex.Drawing.DashStyle.Dash:
			path.cedw(new float[2] { 4f, 3f });
			break;
		case ZenbeMex.Drawing.DashStyle.DashDot:
			path.cedw(new float[4] { 4f, 3f, 1f, 3f });
			break;
		case ZenbeMex.Drawing.DashStyle.Dot:
			path.cedw(new float[2] { 1f, 3f });
			break;
		case ZenbeMex.Drawing.DashStyle.LongDash:
			path.cedw(new float[2] { 8f, 3f });
			break;
		case ZenbeMex.Drawing.DashStyle.LongDashDot:
			path.cedw(new float[4] { 8f, 3f, 1f, 3f });
			break;
		case ZenbeMex.Drawing.DashStyle.LongDashDotDot:
			path.cedw(new float[6] { 8f, 3f, 1f, 3f, 1f, 3f });
			break;
		case ZenbeMex.Drawing.DashStyle.ShortDash:
			path.cedw(DashStyle.Dash);
			break;
		case ZenbeMex.Drawing.DashStyle.ShortDashDot:
			path.cedw(DashStyle.DashDot);
			break;
		case ZenbeMex.Drawing.DashStyle.ShortDashDotDot:
			path.cedw(DashStyle.DashDotDot);
			break;
		case ZenbeMex.Drawing.DashStyle.ShortDot:
			path.cedw(DashStyle.Dot);
			break;
		case ZenbeMex.Drawing.DashStyle.Solid:
			path.cedw(DashStyle.Solid);
			break;
		default:
			path.cedw(DashStyle.Solid);
			if (warningCallback != null)
			{
				warningCallback.Warning(new ZenbeMex.WarningInfo(WarningType.UnexpectedContent, ZenbeMex.WarningSource.Shapes, StringTable2.Lookup(-2076760980)));
			}
			break;
		}
	}

	internal static NodeWriter2 CreateStroke(ZenbeMex.Drawing.Stroke stroke, float strokeThickness, IWarningCallback warningCallback)
	{
		NodeWriter2 writer = null;
		// Tier i5 builds its brush with rzn.dwaj from the image bytes, two stroke values and the
		// opacity as float. Tiers i6 and i7 wrap the raw image bytes in a BrushTarget. Every other
		// tier uses rzn.dwak with fesj and the opacity.
		switch (stroke.fesn())
		{
		case OpaqueTier.i5:
			writer = new NodeWriter2(rzn.dwaj(stroke.ImageBytes, stroke.fesj(), stroke.fesl(), (float)stroke.Opacity));
			break;
		case OpaqueTier.i6:
		case OpaqueTier.i7:
			writer = new NodeWriter2(new BrushTarget(stroke.ImageBytes));
			break;
		default:
			writer = new NodeWriter2(rzn.dwak(stroke.fesj(), stroke.Opacity));
			break;
		}
		writer.cedw(ImageHelper.ahun(stroke.JoinStyle));
		writer.cedw(strokeThickness);
		ApplyLineStyle(writer, stroke.LineStyle, warningCallback);
		ApplyDashStyle(writer, stroke.DashStyle, warningCallback);
		// The EndCap conversion is done once and the same LineCap value feeds both the cedw and
		// the cedx call, after the separate ahuo value has been set.
		LineCap lineCap = ImageHelper.ahun(stroke.EndCap);
		writer.cedw(ImageHelper.ahuo(stroke.EndCap));
		writer.cedw(lineCap);
		writer.cedx(lineCap);
		return writer;
	}
}
/// <summary>
/// Passes four fixed strings from StringTable2 to the NamedAttributeBuilder base and holds no state
/// of its own.
/// </summary>
internal sealed class DefaultEncodingInfo : NamedAttributeBuilder
{
	internal DefaultEncodingInfo()
		: base(StringTable2.Lookup(-2076428840), StringTable2.Lookup(-2076438839), StringTable2.Lookup(-2076438870), StringTable2.Lookup(-2076438808))
	{
	}
}
/// <summary>
/// Holds exactly four components in a fixed order and rebuilds them in that same order in
/// ToContentInfo, so GetFirst to GetFourth match sequence positions 0 to 3.
/// </summary>
internal sealed class FourPartValue : NodeBase2
{
	private readonly CertificateChain chain;

	private readonly ByteSource2 firstSource;

	private readonly ByteSource2 secondSource;

	private readonly HeaderBlock header;

	/// <summary>
	/// The count is appended to the message, so a malformed sequence reports its actual length, for
	/// example 3.
	/// </summary>
	private FourPartValue(ArgumentList seq)
	{
		int count = seq.Count;
		if (count != 4)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077907819) + count, StringTable2.Lookup(-2077945411));
		}
		chain = CertificateChain.Wrap(seq[0]);
		firstSource = ByteSource2.cqyu(seq[1]);
		secondSource = ByteSource2.cqyu(seq[2]);
		header = HeaderBlock.ewhj(seq[3]);
	}

	/// <summary>
	/// null maps to null and an existing instance is returned as is; anything else is converted
	/// with amml and must then hold four elements.
	/// </summary>
	public static FourPartValue FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (obj is FourPartValue result)
		{
			return result;
		}
		return new FourPartValue(ArgumentList.amml(obj));
	}

	public static FourPartValue Create(SourceStream obj, bool isExplicit)
	{
		return new FourPartValue(ArgumentList.amml(obj, isExplicit));
	}

	/// <summary>
	/// Differs from Create only in building the sequence with ammm instead of amml.
	/// </summary>
	public static FourPartValue CreateAlternate(SourceStream obj, bool isExplicit)
	{
		return new FourPartValue(ArgumentList.ammm(obj, isExplicit));
	}

	public CertificateChain GetFirst()
	{
		return chain;
	}

	public ByteSource2 GetSecond()
	{
		return firstSource;
	}

	public ByteSource2 GetThird()
	{
		return secondSource;
	}

	public HeaderBlock GetFourth()
	{
		return header;
	}

	public override AsnObject ToContentInfo()
	{
		return new ValueCollection2(new NodeBase2[] { chain, firstSource, secondSource, header });
	}

	public FourPartValue(CertificateChain chain, ByteSource2 firstSource, ByteSource2 secondSource, HeaderBlock header)
	{
		this.chain = chain ?? throw new ArgumentNullException(StringTable2.Lookup(-2077945503));
		this.firstSource = firstSource ?? throw new ArgumentNullException(StringTable2.Lookup(-2077945442));
		this.secondSource = secondSource ?? throw new ArgumentNullException(StringTable2.Lookup(-2077945461));
		this.header = header ?? throw new ArgumentNullException(StringTable2.Lookup(-2077945472));
	}
}
internal sealed class GlyphPathEmitter
{
	private readonly DocumentContext context;

	internal GlyphPathEmitter(DocumentContext parent)
	{
		context = parent;
	}

	/// <summary>
	/// Nothing is written when both ebpn() and ebpo() report dicj. Otherwise the font is selected
	/// once and the codes and widths are computed once. They are reused for up to two passes: ebpn
	/// with fillText false, then ebpo with fillText true. Each pass is written as one positioned
	/// run, or glyph by glyph when bcgj() holds a transform that is not elga.
	/// </summary>
	internal void WriteGlyph(ShapeNode2 shape)
	{
		if (shape.ebpn().dicj() && shape.ebpo().dicj())
		{
			return;
		}
		SelectFont(shape);
		int count = shape.ebpq().Length;
		ushort[] codes = new ushort[count];
		ushort[] widths = new ushort[count];
		FillCodes(shape, codes, widths);
		bool transformed = shape.bcgj() != null && !shape.bcgj().elga();
		if (!shape.ebpn().dicj())
		{
			if (transformed)
			{
				WriteTransformedText(shape, codes, widths, false, shape.ebpn());
			}
			else
			{
				WriteText(shape.ebpp(), codes, widths, false, shape.ebpn());
			}
		}
		if (!shape.ebpo().dicj())
		{
			if (transformed)
			{
				WriteTransformedText(shape, codes, widths, true, shape.ebpo());
			}
			else
			{
				WriteText(shape.ebpp(), codes, widths, true, shape.ebpo());
			}
		}
	}

	/// <summary>
	/// Always moves to the point and writes the code array before operand 171. The width array with
	/// operand 175 is added only when widths is non-empty, which is why WriteTransformedText can
	/// pass null. The fill pass also calls dyep(false) and ends with opcodes 169, 132, 134; the
	/// other pass ends with 168.
	/// </summary>
	private void WriteText(PointF point, ushort[] codes, ushort[] widths, bool fillText, ColorValue2 mode)
	{
		context.GetLayouts().dyep(mode, fillText);
		if (fillText)
		{
			context.GetLayouts().dyep(false);
		}
		MoveTo(point);
		context.GetSession().cpfn(codes);
		context.GetSession().cpfn((Operand)171);
		if (widths != null && widths.Length != 0)
		{
			context.GetSession().cpfn(widths);
			context.GetSession().cpfn((Operand)175);
		}
		if (fillText)
		{
			context.GetSession().cpfn((Opcode)169);
			context.GetSession().cpfn((Opcode)132);
			context.GetSession().cpfn((Opcode)134);
		}
		else
		{
			context.GetSession().cpfn((Opcode)168);
		}
	}

	/// <summary>
	/// Each glyph is placed at the run origin plus the sum of the earlier widths, mapped through
	/// bcgj(). With widths 500 and 600, the first three glyphs sit at offsets 0, 500 and 1100
	/// before mapping.
	/// </summary>
	private void WriteTransformedText(ShapeNode2 shape, ushort[] codes, ushort[] widths, bool fillText, ColorValue2 mode)
	{
		int index = 0;
		float offset = 0f;
		using (IEnumerator<int> enumerator = new CodePointEnumerator(shape.ebpq()).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				offset += (float)((index == 0) ? 0 : widths[index - 1]);
				PointF point = shape.bcgj().elfp(new PointF(shape.ebpp().X + offset, shape.ebpp().Y));
				WriteText(point, new ushort[1] { codes[index] }, null, fillText, mode);
				index++;
			}
		}
	}

	/// <summary>
	/// Writes the binding name, then fixed operands and the value 590, then the font's cfvw() value
	/// and opcode 111. WriteGlyph ignores the returned binding.
	/// </summary>
	private ValueBinding SelectFont(ShapeNode2 shape)
	{
		ValueBinding binding = GetFontBinding(shape.ebpm());
		Output().cpfo(binding.GetName());
		Output().cpfn((Operand)168);
		Output().cpfn((ushort)590);
		Output().cpfn((Operand)170);
		Output().cpfn(shape.ebpm().cfvw());
		Output().cpfn((Operand)166);
		Output().cpfn((Opcode)111);
		return binding;
	}

	private ValueBinding GetFontBinding(FontBase font)
	{
		return context.GetTables().brer(font);
	}

	private void MoveTo(PointF point)
	{
		Output().cpfn(point);
		Output().cpfn((Operand)76);
		Output().cpfn((Opcode)107);
	}

	/// <summary>
	/// Codes outside 0–65535 are stored as 0 so that they fit a ushort, while the width is still
	/// looked up with the original code point. Convert.ToUInt16 throws OverflowException if cfvq
	/// yields a number outside the ushort range.
	/// </summary>
	private static void FillCodes(ShapeNode2 shape, ushort[] codes, ushort[] widths)
	{
		int index = 0;
		using (IEnumerator<int> enumerator = new CodePointEnumerator(shape.ebpq()).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				int current = enumerator.Current;
				codes[index] = (ushort)((current > 65535 || current < 0) ? 0 : current);
				widths[index] = Convert.ToUInt16(shape.ebpm().cfvq(current));
				index++;
			}
		}
	}

	private ByteEmitter Output()
	{
		return context.GetSession();
	}
}
/// <summary>
/// Keeps child nodes in a chain bounded by first and last. The ends are updated from each node's
/// dnwt and dnwv links, and every inserted node gets this instance as its span parent.
/// </summary>
internal abstract class LinkedNodeBase : CellClone
{
	private CellClone first;

	private CellClone last;

	/// <summary>
	/// With both anchors null and a non-empty list, the node is placed relative to the first child
	/// as if before had been given. On an empty list no links are set and the node becomes both
	/// first and last. After linking, first or last moves to the node when the old end now points
	/// at it.
	/// </summary>
	internal override void InsertChild(CellClone after, CellClone before, CellClone node)
	{
		if (before == null && after == null && GetFirst() != null)
		{
			before = GetFirst();
		}
		if (before != null)
		{
			node.dnww(before.dnwv());
			node.dnwu(before);
		}
		else if (after != null)
		{
			node.dnww(after);
			node.dnwu(after.dnwt());
		}
		if (node.dnwt() != null)
		{
			node.dnwt().dnww(node);
		}
		if (node.dnwv() != null)
		{
			node.dnwv().dnwu(node);
		}
		if (GetFirst() == null || GetFirst().dnwv() == node)
		{
			SetFirst(node);
		}
		if (GetLast() == null || GetLast().dnwt() == node)
		{
			SetLast(node);
		}
		node.SetSpanParent(this);
	}

	/// <summary>
	/// Unlinks the node from its neighbours and moves first or last past it when it was an end. It
	/// then clears the node's own links and parent, and calls yfd() once the list is empty.
	/// </summary>
	internal override void RemoveChild(CellClone node)
	{
		if (GetFirst() == node)
		{
			SetFirst(GetFirst().dnwt());
		}
		if (GetLast() == node)
		{
			SetLast(GetLast().dnwv());
		}
		if (node.dnwv() != null)
		{
			node.dnwv().dnwu(node.dnwt());
		}
		if (node.dnwt() != null)
		{
			node.dnwt().dnww(node.dnwv());
		}
		node.dnww(null);
		node.dnwu(null);
		node.SetSpanParent(null);
		if (GetFirst() == null)
		{
			yfd();
		}
	}

	/// <summary>
	/// A null start means the first child. The walk follows dnwt and stops before end, or at the
	/// end of the chain when end is null or never met.
	/// </summary>
	internal override IList<CellClone> CollectRange(CellClone start, CellClone end)
	{
		if (start == null)
		{
			start = GetFirst();
		}
		List<CellClone> list = new List<CellClone>();
		while (start != null && end != start)
		{
			list.Add(start);
			start = start.dnwt();
		}
		return list;
	}

	/// <summary>
	/// Inserts the node from aeps() into the span parent relative to this instance, then calls
	/// yfb(null) on every node after node, working from the last one backwards.
	/// </summary>
	internal override void DetachSubtree(CellClone node)
	{
		GetSpanParent().InsertChild(this, null, aeps());
		if (node.dnwt() != null)
		{
			IList<CellClone> list = CollectRange(node.dnwt(), null);
			for (int index = list.Count - 1; index >= 0; index--)
			{
				list[index].yfb(null);
			}
		}
	}

	internal override void DetachFollowing()
	{
		if (dnwt() != null)
		{
			DetachSubtree(dnwt().dnwq());
			IList<CellClone> list = dnwt().CollectRange(null, null);
			for (int i = 0; i < list.Count; i++)
			{
				list[i].yfd(null);
			}
		}
	}

	/// <summary>
	/// Makes two full passes from last to first, so every child gets bgox before any child gets
	/// bgoy.
	/// </summary>
	internal override void NotifyPhases()
	{
		for (CellClone node = GetLast(); node != null; node = node.dnwv())
		{
			node.bgox();
		}
		for (CellClone node2 = GetLast(); node2 != null; node2 = node2.dnwv())
		{
			node2.bgoy();
		}
	}

	internal CellClone GetFirst()
	{
		return first;
	}

	internal void SetFirst(CellClone node)
	{
		first = node;
	}

	internal CellClone GetLast()
	{
		return last;
	}

	internal void SetLast(CellClone node)
	{
		last = node;
	}

	internal bool IsEmpty()
	{
		return GetFirst() == null;
	}

	internal StyledNode ToRange()
	{
		return StyledNode.ResolveLink(GetFirst(), true);
	}

	/// <summary>
	/// Delegates to the last child and returns null when the list is empty.
	/// </summary>
	internal override LayoutEntity GetOwnerKey()
	{
		if (GetLast() != null)
		{
			return GetLast().GetOwnerKey();
		}
		return null;
	}
}
internal static class ArrayCopyHelper
{
	/// <summary>
	/// Validates in this order: null, rank, lower bound, offset range, then room for count. An
	/// offset equal to the length passes only when count is 0. With length 10, offset 8 and count
	/// 3, 10 − 8 = 2 &lt; 3, so it throws.
	/// </summary>
	internal static void CheckCopyArgs(int count, Array dst, int dstOffset)
	{
		if (dst == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077861924));
		}
		if (dst.Rank != 1)
		{
			throw new ArgumentException(ico.bxyd(), StringTable2.Lookup(-2077861943));
		}
		if (dst.GetLowerBound(0) != 0)
		{
			throw new ArgumentException(ico.bxye(), StringTable2.Lookup(-2077861946));
		}
		if (dstOffset < 0 || dstOffset > dst.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077861901));
		}
		if (dst.Length - dstOffset < count)
		{
			throw new ArgumentException(ico.bxyc());
		}
	}

	/// <summary>
	/// Tries the non-generic ICollection copy first, then a typed T[] copy, and finally a per-item
	/// copy into object[]. An element that the object array cannot store raises
	/// ArrayTypeMismatchException, which is rethrown as ArgumentException, possibly after earlier
	/// items were already written.
	/// </summary>
	internal static void CopyCollection<T>(ICollection<T> collection, Array array, int index)
	{
		CheckCopyArgs(collection.Count, array, index);
		ICollection collection2 = collection as ICollection;
		if (collection2 != null)
		{
			collection2.CopyTo(array, index);
			return;
		}
		T[] array2 = array as T[];
		if (array2 != null)
		{
			collection.CopyTo(array2, index);
			return;
		}
		object[] array3 = array as object[];
		if (array3 == null)
		{
			throw new ArgumentException(ico.bxyf(), StringTable2.Lookup(-2077861912));
		}
		try
		{
			foreach (T item in collection)
			{
				array3[index++] = item;
			}
		}
		catch (ArrayTypeMismatchException)
		{
			throw new ArgumentException(ico.bxyf(), StringTable2.Lookup(-2077861915));
		}
	}
}
/// <summary>
/// Bounds arrays hold a min/max pair per value, so their length is twice the input or output count.
/// A null bounds array skips clamping.
/// </summary>
internal abstract class BoundedTransform2
{
	private readonly float[] inputBounds;

	private readonly float[] outputBounds;

	internal virtual int GetInputCount()
	{
		return GetInputBounds().Length / 2;
	}

	internal virtual int GetOutputCount()
	{
		return GetOutputBounds().Length / 2;
	}

	protected float[] GetInputBounds()
	{
		return inputBounds;
	}

	protected float[] GetOutputBounds()
	{
		return outputBounds;
	}

	protected abstract SpanView<float> ApplyCore(SpanView<float> input);

	/// <summary>
	/// Rejects input whose length differs from the input count and clamps the input in place before
	/// ApplyCore sees it, then clamps the result to the output bounds.
	/// </summary>
	internal virtual SpanView<float> Apply(SpanView<float> input)
	{
		if (input.Length() != GetInputCount())
		{
			throw new ArgumentException(StringTable2.Lookup(-2077006672), StringTable2.Lookup(-2077006638));
		}
		ClampAll(input, GetInputBounds());
		SpanView<float> output = ApplyCore(input);
		ClampAll(output, GetOutputBounds());
		return output;
	}

	protected void ClampAll(SpanView<float> array, float[] clippingRange)
	{
		if (clippingRange != null)
		{
			for (int i = 0; i < array.Length(); i++)
			{
				array[i] = Clamp(array[i], clippingRange[2 * i], clippingRange[2 * i + 1]);
			}
		}
	}

	/// <summary>
	/// With bounds 0 and 1, 1.5 becomes 1 and −0.2 becomes 0; if min exceeds max, the result is
	/// max.
	/// </summary>
	protected float Clamp(float val, float min, float max)
	{
		return Math.Min(Math.Max(min, val), max);
	}
}
internal sealed class RecordHeader3
{
	internal EncryptionFlags Kind;

	internal int Flags;

	internal AlgorithmId Alignment;

	internal HashAlgorithmId Format;

	internal int Width;

	internal int Height;

	internal string Name;

	/// <summary>
	/// Reads nine 32-bit integers in fixed order, discarding the last two, then passes size − 32 to
	/// ReadString, so a size of 96 passes 64.
	/// </summary>
	internal RecordHeader3(BinaryReader reader)
	{
		int size = reader.ReadInt32();
		Kind = (EncryptionFlags)reader.ReadInt32();
		Flags = reader.ReadInt32();
		Alignment = (AlgorithmId)reader.ReadInt32();
		Format = (HashAlgorithmId)reader.ReadInt32();
		Width = reader.ReadInt32();
		Height = reader.ReadInt32();
		reader.ReadInt32();
		reader.ReadInt32();
		Name = UnicodeStringHelper.ReadString(reader, size - 32);
	}
}
internal static class ArrayAxisSwapper
{
	/// <summary>
	/// Swaps two of the four axes into a new tensor; equal axes return the original instance rather
	/// than a copy.
	/// </summary>
	internal static Tensor<T> SwapAxes<T>(Tensor<T> tensor, int[] axes) where T : struct
	{
		if (axes.Length != 2)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076932133));
		}
		if (axes.Any(axis => axis < 0 || axis > 3))
		{
			throw new ArgumentException(StringTable2.Lookup(-2076932099));
		}
		int firstAxis = axes[0];
		int secondAxis = axes[1];
		if (firstAxis == secondAxis)
		{
			return tensor;
		}
		// order starts as the identity and has the two chosen entries exchanged. For axes 1 and 3
		// it becomes 0, 3, 2, 1, so the result shape is (s0, s3, s2, s1).
		int[] order = new int[4] { 0, 1, 2, 3 };
		order[firstAxis] = secondAxis;
		order[secondAxis] = firstAxis;
		Tensor<T> result = new Tensor<T>(tensor.GetShape()[order[0]], tensor.GetShape()[order[1]], tensor.GetShape()[order[2]], tensor.GetShape()[order[3]]);
		T[] source = tensor.GetData(false);
		int[] indices = new int[4];
		int sourceIndex = 0;
		// The nested loops read the flat source data with the last axis varying fastest and write
		// each element to its swapped position. For axes 1 and 3, source (i, j, k, l) lands at (i,
		// l, k, j).
		for (int i = 0; i < tensor.GetShape()[0]; i++)
		{
			indices[0] = i;
			for (int j = 0; j < tensor.GetShape()[1]; j++)
			{
				indices[1] = j;
				for (int k = 0; k < tensor.GetShape()[2]; k++)
				{
					indices[2] = k;
					for (int l = 0; l < tensor.GetShape()[3]; l++)
					{
						indices[3] = l;
						result[indices[order[0]], indices[order[1]], indices[order[2]], indices[order[3]]] = source[sourceIndex++];
					}
				}
			}
		}
		return result;
	}
}
/// <summary>
/// Transform runs widthScale through a DateTimeSplitter configured with cbnz() and pairs the
/// splitter's dckt() result with widthScale.dicf(). CloneEmpty returns a fresh instance without
/// copying any state.
/// </summary>
internal sealed class DefaultTransformer : AdjusterBase
{
	protected override AdjusterBase CloneEmpty()
	{
		return new DefaultTransformer();
	}

	public override ColorValue2 Transform(ColorValue2 widthScale)
	{
		DateTimeSplitter splitter = new DateTimeSplitter(widthScale);
		splitter.dckv(cbnz());
		return new ColorValue2(widthScale.dicf(), splitter.dckt());
	}

	[SpecialName]
	public override BlendMode Kind()
	{
		return BlendMode.i43;
	}

	public override void Report(string path, IDocumentContext2 fontOptions)
	{
		cbny(StringTable2.Lookup(-2076800070), path, cbnz(), fontOptions);
	}

	public DefaultTransformer()
	{
	}
}
/// <summary>
/// Caches, for each code point below 65536, whether the font can show it: 0 means not yet computed,
/// 1 supported, −1 not supported. Higher code points are recomputed on every call.
/// </summary>
internal sealed class GlyphSupportCache
{
	private readonly sbyte[] supportCache = new sbyte[65536];

	private readonly FontMatch font;

	private readonly bool isSpecialFont;

	/// <summary>
	/// True for C0 controls 0–31 and C1 controls 128–159, which ComputeSupported accepts without
	/// consulting the font.
	/// </summary>
	private bool IsControlChar(int code)
	{
		if ((code < 0 || code > 31) && (code < 128 || code > 159))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// U+00A0 is refused outright when isSpecialFont is set, and U+2002 and U+2003 are checked as
	/// an ordinary space. A code passes when it is a control character, when font is null, when the
	/// font's adbx() accepts it, or when HasSymbolGlyph finds it.
	/// </summary>
	private bool ComputeSupported(int code)
	{
		if (isSpecialFont && code == 160)
		{
			return false;
		}
		if (code == 8194 || code == 8195)
		{
			code = 32;
		}
		if (!IsControlChar(code) && font != null && !font.adbx().bhko(code, false) && !HasSymbolGlyph(code))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Applies only when font.adda() is true and the code is in 32–255. The code is then shifted
	/// into the 0xF000 block, so 65 is checked as 61505.
	/// </summary>
	private bool HasSymbolGlyph(int code)
	{
		if (!font.adda())
		{
			return false;
		}
		if (code < 32 || code > 255)
		{
			return false;
		}
		return font.adbx().bhko(61440 + code, false);
	}

	/// <summary>
	/// isSpecialFont is an exact string comparison with a looked-up name. If FindFont returns null,
	/// ComputeSupported treats every code as supported.
	/// </summary>
	internal GlyphSupportCache(IFontFactory fontFactory, string fontName)
	{
		font = fontFactory.FindFont(fontName, System.Drawing.FontStyle.Regular);
		isSpecialFont = fontName == StringTable2.Lookup(-2076913400);
	}

	internal bool IsSupported(int code)
	{
		if (code < supportCache.Length)
		{
			sbyte state = supportCache[code];
			if (state == 0)
			{
				state = ((!ComputeSupported(code)) ? ((sbyte)(-1)) : ((sbyte)1));
				supportCache[code] = state;
			}
			return state > 0;
		}
		return ComputeSupported(code);
	}

	/// <summary>
	/// U+00A0 gets a fixed name when isSpecialFont is set. Otherwise a font is looked up for the
	/// code and its adbr() result is returned, or null when that lookup yields nothing.
	/// </summary>
	internal string GetGlyphName(int code, IFontFactory fontFactory)
	{
		if (isSpecialFont && code == 160)
		{
			return StringTable2.Lookup(-2076888577);
		}
		return fontFactory.FindFont(font, code, false)?.adbr();
	}
}
