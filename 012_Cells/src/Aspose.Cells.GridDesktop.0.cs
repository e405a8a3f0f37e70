/*
 * Implements arithmetic on 239-bit binary-field elements stored as 64-bit words, builds cached PNG
 * images of 8×8 hatch patterns, lays out a double-headed arrow callout outline and its text box,
 * and reads and writes a four-field structure whose fields fall back to shared defaults. The field
 * element type hands its word arrays to BinaryFieldArithmetic3 and wraps each fresh result in a
 * new instance. BrushBytes shares one static pattern table and one lock-guarded cache across all
 * callers. TextStyle4 decodes tagged elements into fields and encodes back only the fields that
 * differ from the defaults.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;

internal sealed class SecT239FieldElement : FieldElementBase
{
	/// <summary>
	/// Coefficient words of the element, lowest word first; 239 bits fit in four 64-bit words, the
	/// count GetHashCode reads. Each operation writes into a new array, so an instance's words are
	/// not changed after construction.
	/// </summary>
	protected internal readonly ulong[] limbs;

	public SecT239FieldElement(BigNumber2 x)
	{
		// Rejects null, and values for which anwl() is negative or anwa() is above 239, before
		// conversion to words.
		if (x == null || x.anwl() < 0 || x.anwa() > 239)
		{
			throw new ArgumentException(StringPool.Lookup(-188357870), StringPool.Lookup(-188357690));
		}
		limbs = BinaryFieldArithmetic3.ToWords(x);
	}

	public SecT239FieldElement()
	{
		limbs = ArrayHelper2.alpt();
	}

	/// <summary>
	/// Keeps the given array itself rather than a copy, so callers must pass an array they no
	/// longer write to; the methods below pass only arrays they have just filled.
	/// </summary>
	protected internal SecT239FieldElement(ulong[] x)
	{
		limbs = x;
	}

	public override bool IsOne()
	{
		return ArrayHelper2.alpr(limbs);
	}

	public override bool IsZero()
	{
		return ArrayHelper2.alps(limbs);
	}

	public override bool IsOdd()
	{
		// Tests only bit 0 of the lowest word.
		return (limbs[0] & 1L) != 0L;
	}

	public override BigNumber2 Value()
	{
		return ArrayHelper2.alpt(limbs);
	}

	public override string Text()
	{
		return StringPool.Lookup(-188357685);
	}

	public override int BitLength()
	{
		return 239;
	}

	/// <summary>
	/// In characteristic 2, addition is a word-wise XOR with no carries, which is also why Subtract
	/// below simply calls Add.
	/// </summary>
	public override FieldElement2 Add(FieldElement2 x)
	{
		ulong[] numArray = ArrayHelper2.alpt();
		BinaryFieldArithmetic3.XorBlock4(limbs, ((SecT239FieldElement)x).limbs, numArray);
		return new SecT239FieldElement(numArray);
	}

	public override FieldElement2 Inverse()
	{
		ulong[] numArray = ArrayHelper2.alpt();
		BinaryFieldArithmetic3.XorOneAndCopy(limbs, numArray);
		return new SecT239FieldElement(numArray);
	}

	public override FieldElement2 Subtract(FieldElement2 x)
	{
		return Add(x);
	}

	public override FieldElement2 Multiply(FieldElement2 x)
	{
		ulong[] numArray = ArrayHelper2.alpt();
		BinaryFieldArithmetic3.MultiplyMod(limbs, ((SecT239FieldElement)x).limbs, numArray);
		return new SecT239FieldElement(numArray);
	}

	/// <summary>
	/// Since subtraction equals addition over GF(2), the add and subtract forms give the same
	/// result and share one body.
	/// </summary>
	public override FieldElement2 MulAdd(FieldElement2 fdw, FieldElement2 fdw2, FieldElement2 fdw3)
	{
		return MulSub(fdw, fdw2, fdw3);
	}

	/// <summary>
	/// Accumulates this·fdw2 and fdw3·fdw4 unreduced into one wide buffer, then reduces once. This
	/// costs a single reduction instead of two reductions and an addition.
	/// </summary>
	public override FieldElement2 MulSub(FieldElement2 fdw2, FieldElement2 fdw3, FieldElement2 fdw4)
	{
		ulong[] array = limbs;
		ulong[] array2 = ((SecT239FieldElement)fdw2).limbs;
		ulong[] array3 = ((SecT239FieldElement)fdw3).limbs;
		ulong[] array4 = ((SecT239FieldElement)fdw4).limbs;
		ulong[] array5 = ArrayHelper2.alpu();
		BinaryFieldArithmetic3.MultiplyXorInto(array, array2, array5);
		BinaryFieldArithmetic3.MultiplyXorInto(array3, array4, array5);
		ulong[] array6 = ArrayHelper2.alpt();
		BinaryFieldArithmetic3.ReduceProduct(array5, array6);
		return new SecT239FieldElement(array6);
	}

	/// <summary>
	/// Multiplies this element by whatever x.Square() returns; in this class that Square call runs
	/// BinaryFieldArithmetic3.Invert.
	/// </summary>
	public override FieldElement2 Divide(FieldElement2 x)
	{
		return Multiply(x.Square());
	}

	public override FieldElement2 Half()
	{
		// Returns the same instance without computing anything.
		return this;
	}

	public override FieldElement2 Double()
	{
		ulong[] numArray = ArrayHelper2.alpt();
		BinaryFieldArithmetic3.SquareModP(limbs, numArray);
		return new SecT239FieldElement(numArray);
	}

	public override FieldElement2 MulAddPair(FieldElement2 fdw, FieldElement2 fdw2)
	{
		return MulSubPair(fdw, fdw2);
	}

	/// <summary>
	/// Same single-reduction pattern as MulSub: SquareAccumulate adds this element's term to the
	/// wide buffer, the fdw·fdw2 product is XORed in, and one ReduceProduct yields the result.
	/// </summary>
	public override FieldElement2 MulSubPair(FieldElement2 fdw, FieldElement2 fdw2)
	{
		ulong[] array = limbs;
		ulong[] array2 = ((SecT239FieldElement)fdw).limbs;
		ulong[] array3 = ((SecT239FieldElement)fdw2).limbs;
		ulong[] array4 = ArrayHelper2.alpu();
		BinaryFieldArithmetic3.SquareAccumulate(array, array4);
		BinaryFieldArithmetic3.MultiplyXorInto(array2, array3, array4);
		ulong[] array5 = ArrayHelper2.alpt();
		BinaryFieldArithmetic3.ReduceProduct(array4, array5);
		return new SecT239FieldElement(array5);
	}

	public override FieldElement2 SquareTimes(int n)
	{
		// A count of zero or below returns this instance unchanged and allocates nothing.
		if (n < 1)
		{
			return this;
		}
		ulong[] numArray = ArrayHelper2.alpt();
		BinaryFieldArithmetic3.SquareNTimes(limbs, n, numArray);
		return new SecT239FieldElement(numArray);
	}

	public override FieldElement2 SquareRoot()
	{
		ulong[] numArray = ArrayHelper2.alpt();
		BinaryFieldArithmetic3.SquareRepeatedly(limbs, numArray);
		return new SecT239FieldElement(numArray);
	}

	public override bool HasSquareRoot()
	{
		// Answers true for every element; no value is examined.
		return true;
	}

	public override int LegendreSymbol()
	{
		return (int)BinaryFieldArithmetic3.ExtractLowBit(limbs);
	}

	public override FieldElement2 Square()
	{
		ulong[] numArray = ArrayHelper2.alpt();
		BinaryFieldArithmetic3.Invert(limbs, numArray);
		return new SecT239FieldElement(numArray);
	}

	public override FieldElement2 Negate()
	{
		ulong[] numArray = ArrayHelper2.alpt();
		BinaryFieldArithmetic3.SquareDirect(limbs, numArray);
		return new SecT239FieldElement(numArray);
	}

	/// <summary>
	/// Characteristic 2 and degree 239, followed by reduction terms 158, 0 and 0, describe the
	/// field these words are reduced in.
	/// </summary>
	public int Characteristic()
	{
		return 2;
	}

	public int Degree()
	{
		return 239;
	}

	public int ReductionTermA()
	{
		return 158;
	}

	public int ReductionTermB()
	{
		return 0;
	}

	public int ReductionTermC()
	{
		return 0;
	}

	public override bool Equals(object x)
	{
		return IsEqualTo(x as SecT239FieldElement);
	}

	public override bool IsSameAs(FieldElement2 other)
	{
		return IsEqualTo(other as SecT239FieldElement);
	}

	public bool IsEqualTo(SecT239FieldElement x)
	{
		// Reference equality short-circuits; a null, which also covers a non-SecT239FieldElement
		// passed through Equals or IsSameAs, gives false; otherwise the word arrays are compared.
		if (this == x)
		{
			return true;
		}
		if (x == null)
		{
			return false;
		}
		return ArrayHelper2.alps(limbs, x.limbs);
	}

	public override int GetHashCode()
	{
		// Hashes the first four words, which equal elements share, keeping the result consistent
		// with IsEqualTo.
		return 23900158 ^ ByteUtil.mha(limbs, 0, 4);
	}
}

internal sealed class BrushBytes
{
	/// <summary>
	/// Table of 8-byte patterns, one per hatch style, loaded once from an embedded resource in the
	/// static constructor.
	/// </summary>
	private static readonly byte[] patternData;

	/// <summary>
	/// Maps a key built from hatch style and both colors to finished PNG bytes; every access goes
	/// through syncRoot.
	/// </summary>
	private static readonly Hashtable cache;

	private static readonly object syncRoot;

	static BrushBytes()
	{
		cache = new Hashtable();
		syncRoot = new object();
		patternData = ResourceLoader.ReadPlainResource();
	}

	internal static byte[] GetPatternBytes(GradientCapableBrush brush)
	{
		// The key is computed outside the lock because it only reads the brush.
		string key = GetCacheKey(brush);
		bool lockTaken = false;
		byte[] array;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			array = (byte[])cache[key];
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
		// On a miss the lock is taken again and the entry checked again, so a thread that lost the
		// race reuses the array another thread just stored. Creation runs inside the lock, so each
		// key is built at most once. Every caller for a key gets the same array instance.
		if (array == null)
		{
			lockTaken = false;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				array = (byte[])cache[key];
				if (array == null)
				{
					array = CreatePatternBytes(brush);
					cache[key] = array;
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
		}
		return array;
	}

	private static byte[] CreatePatternBytes(GradientCapableBrush brush)
	{
		byte[] array = new byte[8];
		// Each style occupies 8 consecutive bytes, one per row; style 3, for example, reads bytes
		// 24 to 31.
		Array.Copy(patternData, (int)brush.GetHatchStyle() * 8, array, 0, 8);
		using (BrushWrapper bitmap = new BrushWrapper(8, 8))
		{
			for (int i = 0; i < 8; i++)
			{
				for (int i2 = 0; i2 < 8; i2++)
				{
					// Bit 7 (value 128) maps to column 0, so a row byte of 0x81 paints columns 0
					// and 7 in the fore color and the rest in the back color.
					Color color = ((array[i] & (128 >> i2)) <= 0) ? brush.GetBackColor() : brush.GetForeColor();
					// Row i is drawn at y = 7 − i, so the first pattern byte becomes the bottom
					// row of the bitmap.
					bitmap.SetPixel(i2, 7 - i, color);
				}
			}
			MemoryStream memoryStream = new MemoryStream();
			bitmap.Save(memoryStream, ImageFormatCode.Png);
			return StreamHelper.ReadStreamBytes(memoryStream, false);
		}
	}

	private static string GetCacheKey(GradientCapableBrush brush)
	{
		Color backColor = brush.GetBackColor();
		Color foreColor = brush.GetForeColor();
		// Hatch style name followed by the formatted ARGB values of back and fore color; brushes
		// equal in all three share one cache entry.
		return brush.GetHatchStyle().ToString() + StringConverter.FormatIntSpecE(backColor.ToArgb()) + StringConverter.FormatIntSpecE(foreColor.ToArgb());
	}
}

internal sealed class CalloutArrowShape : ShapeBase3
{
	/// <summary>
	/// Adjust values are in 1/100000 units. Indices 0 to 3 are read only when avsr holds all four.
	/// The first three scale with the shorter side and the fourth scales with the width.
	/// </summary>
	internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(RectangleF dhf)
	{
		System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		PointF[] array = new PointF[18];
		// Arrowhead and shaft sizes scale with the shorter side, so the heads keep their
		// proportions in wide or tall boxes.
		float val = Math.Min(dhf.Width, dhf.Height);
		// Missing settings, or fewer than four adjust values, fall back to the same defaults:
		// three quarter-of-shorter-side values and a centre box 48.123% of the width.
		if (ShapeSettings.bfno() != null)
		{
			if (ShapeSettings.bfno().avsr.Count > 3)
			{
				num = val * (Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f);
				num2 = val * Convert.ToSingle(ShapeSettings.bfno().avsr[1]) / 100000f;
				num3 = val * Convert.ToSingle(ShapeSettings.bfno().avsr[2]) / 100000f;
				num4 = dhf.Width * Convert.ToSingle(ShapeSettings.bfno().avsr[3]) / 100000f;
			}
			else
			{
				num = val * 0.25f;
				num2 = val * 25000f / 100000f;
				num3 = val * 25000f / 100000f;
				num4 = dhf.Width * 48123f / 100000f;
			}
		}
		else
		{
			num = val * 0.25f;
			num2 = val * 25000f / 100000f;
			num3 = val * 25000f / 100000f;
			num4 = dhf.Width * 48123f / 100000f;
		}
		// Traces the 18-point outline clockwise from the left tip (point 0) through the top of the
		// centre box to the right tip (point 9) and back along the bottom. The box spans the full
		// height, and the shaft is num thick around the vertical midline. Example, a 200×100 box
		// at the origin with defaults: val = 100, num = num2 = num3 = 25, num4 ≈ 96.25. The centre
		// box runs from x ≈ 51.88 to 148.12, the left head's base is at x = 25 spanning y 25 to
		// 75, and the shaft spans y 37.5 to 62.5.
		array[0] = new PointF(dhf.X, dhf.Y + dhf.Height / 2f);
		array[1] = new PointF(dhf.X + num3, dhf.Y + dhf.Height / 2f - num2);
		array[2] = new PointF(dhf.X + num3, dhf.Y + dhf.Height / 2f - num / 2f);
		array[3] = new PointF(dhf.X + (dhf.Width - num4) / 2f, dhf.Y + dhf.Height / 2f - num / 2f);
		array[4] = new PointF(dhf.X + (dhf.Width - num4) / 2f, dhf.Y);
		array[5] = new PointF(dhf.X + (dhf.Width - num4) / 2f + num4, dhf.Y);
		array[6] = new PointF(dhf.X + (dhf.Width - num4) / 2f + num4, dhf.Y + dhf.Height / 2f - num / 2f);
		array[7] = new PointF(dhf.X + dhf.Width - num3, dhf.Y + dhf.Height / 2f - num / 2f);
		array[8] = new PointF(dhf.X + dhf.Width - num3, dhf.Y + dhf.Height / 2f - num2);
		array[9] = new PointF(dhf.X + dhf.Width, dhf.Y + dhf.Height / 2f);
		array[10] = new PointF(dhf.X + dhf.Width - num3, dhf.Y + dhf.Height / 2f + num2);
		// Height/2 − num/2 + num is the lower shaft edge, the midline plus num/2.
		array[11] = new PointF(dhf.X + dhf.Width - num3, dhf.Y + dhf.Height / 2f - num / 2f + num);
		array[12] = new PointF(dhf.X + (dhf.Width - num4) / 2f + num4, dhf.Y + dhf.Height / 2f - num / 2f + num);
		array[13] = new PointF(dhf.X + (dhf.Width - num4) / 2f + num4, dhf.Y + dhf.Height);
		array[14] = new PointF(dhf.X + (dhf.Width - num4) / 2f, dhf.Y + dhf.Height);
		array[15] = new PointF(dhf.X + (dhf.Width - num4) / 2f, dhf.Y + dhf.Height / 2f - num / 2f + num);
		array[16] = new PointF(dhf.X + num3, dhf.Y + dhf.Height / 2f - num / 2f + num);
		array[17] = new PointF(dhf.X + num3, dhf.Y + dhf.Height / 2f + num2);
		graphicsPath.AddPolygon(array);
		return graphicsPath;
	}

	internal override void DrawContent()
	{
		RectangleF bounds = ShapeSettings.bfmi();
		// Copies the shape bounds so that narrowing it below leaves the settings' own rectangle
		// untouched.
		RectangleF rectangleF = new RectangleF(bounds.X, ShapeSettings.bfmi().Y, ShapeSettings.bfmi().Width, ShapeSettings.bfmi().Height);
		float val = 0f;
		if (ShapeSettings.bfno() != null)
		{
			if (ShapeSettings.bfno().avsr.Count > 3)
			{
				// Uses the same fourth adjust value and default as CreatePath, so the text sits
				// exactly inside the centre box.
				val = rectangleF.Width * Convert.ToSingle(ShapeSettings.bfno().avsr[3]) / 100000f;
			}
			else
			{
				val = rectangleF.Width * 48123f / 100000f;
			}
		}
		else
		{
			val = rectangleF.Width * 48123f / 100000f;
		}
		rectangleF.X = rectangleF.X + (rectangleF.Width - val) / 2f;
		rectangleF.Width = val;
		DrawText(rectangleF);
	}
}

internal sealed class TextStyle4 : SerializableBase
{
	private Algorithm shadowColor;

	private Algorithm highlightColor;

	private Header shadowSize;

	private Header highlightSize;

	public static readonly Algorithm DefaultShadowColor = new Algorithm(StringTags.tagNine, Defaults.kdx);

	/// <summary>
	/// Built from DefaultShadowColor, which C# initializes first because it is declared earlier;
	/// moving this field above it would pass null.
	/// </summary>
	public static readonly Algorithm DefaultHighlightColor = new Algorithm(ResourceKeys.aimu, DefaultShadowColor);

	public static readonly Header DefaultShadowSize = new Header(20);

	public static readonly Header DefaultHighlightSize = new Header(1);

	public TextStyle4()
	{
		shadowColor = DefaultShadowColor;
		highlightColor = DefaultHighlightColor;
		shadowSize = DefaultShadowSize;
		highlightSize = DefaultHighlightSize;
	}

	public TextStyle4(Algorithm shadowColor, Algorithm highlightColor, Header shadowSize, Header highlightSize)
	{
		this.shadowColor = shadowColor;
		this.highlightColor = highlightColor;
		this.shadowSize = shadowSize;
		this.highlightSize = highlightSize;
	}

	public TextStyle4(ElementSet elements)
	{
		shadowColor = DefaultShadowColor;
		highlightColor = DefaultHighlightColor;
		shadowSize = DefaultShadowSize;
		highlightSize = DefaultHighlightSize;
		// Each element's tag, read by GetCount, picks the field it fills. An absent tag keeps its
		// default, a repeated tag keeps the last value, and any tag other than 0 to 3 throws.
		for (int i = 0; i != elements.Count(); i++)
		{
			Source element = (Source)elements[i];
			switch (element.GetCount())
			{
			case 0:
				shadowColor = Algorithm.CreateFromTagged(element, true);
				break;
			case 1:
				highlightColor = Algorithm.CreateFromTagged(element, true);
				break;
			case 2:
				shadowSize = Header.GetInstanceFrom(element, true);
				break;
			case 3:
				highlightSize = Header.GetInstanceFrom(element, true);
				break;
			default:
				throw new ArgumentException(StringPool.Lookup(-188231985));
			}
		}
	}

	public static TextStyle4 FromObject(object x)
	{
		// Null passes through as null and an existing instance is returned as is; only an
		// ElementSet is decoded, and any other type throws with its type name in the message.
		if (x == null || x is TextStyle4)
		{
			return (TextStyle4)x;
		}
		if (x is ElementSet)
		{
			return new TextStyle4((ElementSet)x);
		}
		throw new ArgumentException(StringPool.Lookup(-188232898) + StreamUtil.GetTypeName(x), StringPool.Lookup(-188346312));
	}

	public Algorithm GetShadowColor()
	{
		return shadowColor;
	}

	public Algorithm GetHighlightColor()
	{
		return highlightColor;
	}

	public Header GetShadowSize()
	{
		return shadowSize;
	}

	public Header GetHighlightSize()
	{
		return highlightSize;
	}

	/// <summary>
	/// Writes a field only when it differs from its default, as DER requires, so a freshly
	/// constructed default instance encodes as an empty sequence. The tags 0 to 3 match those the
	/// ElementSet constructor reads back.
	/// </summary>
	public override Asn1Object GetIdentity()
	{
		ElementCollection collection = new ElementCollection();
		if (!shadowColor.Equals(DefaultShadowColor))
		{
			collection.xgz(new AsnContextTag(true, 0, shadowColor));
		}
		if (!highlightColor.Equals(DefaultHighlightColor))
		{
			collection.xgz(new AsnContextTag(true, 1, highlightColor));
		}
		if (!shadowSize.Equals(DefaultShadowSize))
		{
			collection.xgz(new AsnContextTag(true, 2, shadowSize));
		}
		if (!highlightSize.Equals(DefaultHighlightSize))
		{
			collection.xgz(new AsnContextTag(true, 3, highlightSize));
		}
		return new DerSequence(collection);
	}
}
