/*
 * Converts numbers, booleans and dates to and from text, draws a bevelled box with three shaded
 * faces and optionally mirrored text, and wraps small encoded records. StringConverter's static
 * helpers pass date and padded-integer work to FormatHelper and take fixed format patterns from
 * StringPool, so their output depends on those pooled strings. BevelShape.Draw reads size, fill,
 * outline and adjustment values from ShapeSettings, saves the canvas state, fills and then
 * outlines the faces, restores the state and saves it again for the text pass. ValuePair4 pairs an
 * index header with a blob and writes both as a two-element DER sequence, while RecordBase keeps a
 * payload set through SetDictionary, resolves it in GetVersion and hands both to records built in
 * GetStore.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;

/// <summary>
/// Every member is static and keeps no state; overloads without a culture argument use
/// InvariantCulture, except the pattern overloads, which format with the current thread culture.
/// </summary>
internal sealed class StringConverter
{
	public static string FormatDateTime(DateTime value)
	{
		// Twenty is only the starting capacity; the builder grows if FormatHelper appends more.
		StringBuilder stringBuilder = new StringBuilder(20);
		FormatHelper.AppendIsoDateTime(value, stringBuilder);
		return stringBuilder.ToString();
	}

	public static void AppendDateTime(DateTime value, StringBuilder builder)
	{
		FormatHelper.AppendIsoDateTime(value, builder);
	}

	public static void AppendDateTimeCompact(DateTime value, StringBuilder builder)
	{
		FormatHelper.AppendCompactDateTime(value, builder);
	}

	public static double ParseDouble(string text)
	{
		return double.Parse(text, CultureInfo.InvariantCulture);
	}

	public static bool TryParseFloat(string text, out float result)
	{
		// Only a sign, a decimal point and an exponent are allowed, with no whitespace or group
		// separators, so " 1.5" or "1,000" returns false and sets result to 0.
		return float.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out result);
	}

	public static int ParseInt(string text)
	{
		return int.Parse(text, CultureInfo.InvariantCulture);
	}

	public static int ParseHexInt(string text)
	{
		// The text must have no prefix; "FF" gives 255, and "FFFFFFFF" gives -1 because all 32
		// bits are set.
		return int.Parse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
	}

	public static bool ParseBool(string text)
	{
		// bool.Parse ignores culture and case; text other than the two boolean words throws
		// FormatException.
		return bool.Parse(text);
	}

	public static string BoolToText(bool value)
	{
		// False takes the default branch; each value maps to its own pooled string.
		switch (value)
		{
		default:
			return StringPool.Lookup(-187809341);
		case true:
			return StringPool.Lookup(-187809282);
		}
	}

	public static string ByteToText(byte value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	public static string LongToText(long value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	public static string IntToText(int value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	public static string IntToTextOrEmpty(int value)
	{
		// Zero becomes the empty string so the value can be left out; every other value, negatives
		// included, goes through IntToText.
		switch (value)
		{
		default:
			return IntToText(value);
		case 0:
			return string.Empty;
		}
	}

	public static string FormatIntSpecA(int value)
	{
		return value.ToString(StringPool.Lookup(-187706924), CultureInfo.InvariantCulture);
	}

	public static string FormatIntSpecB(int value)
	{
		return value.ToString(StringPool.Lookup(-187886137), CultureInfo.InvariantCulture);
	}

	public static string FormatIntSpecC(int value)
	{
		return value.ToString(StringPool.Lookup(-187858921), CultureInfo.InvariantCulture);
	}

	public static string FormatIntSpecD(int value)
	{
		return value.ToString(StringPool.Lookup(-187858914), CultureInfo.InvariantCulture);
	}

	public static string FormatIntSpecE(int value)
	{
		return value.ToString(StringPool.Lookup(-187858719), CultureInfo.InvariantCulture);
	}

	public static string FormatIntSpecF(int value)
	{
		return value.ToString(StringPool.Lookup(-187858712), CultureInfo.InvariantCulture);
	}

	public static string FormatIntSpecG(int value)
	{
		return value.ToString(StringPool.Lookup(-187858701), CultureInfo.InvariantCulture);
	}

	public static string FormatIntWithWidth(int value, int width)
	{
		// The capacity is width or 10, whichever is larger; for example, width 4 gives 10 and
		// width 15 gives 15.
		StringBuilder stringBuilder = new StringBuilder((width > 10) ? width : 10);
		FormatHelper.AppendPadded(value, width, stringBuilder);
		return stringBuilder.ToString();
	}

	public static void AppendIntWithWidth(int value, int width, StringBuilder builder)
	{
		FormatHelper.AppendPadded(value, width, builder);
	}

	public static string FormatDoubleDigits(double value, int digits)
	{
		// Digit counts 0 through 10 use prebuilt pooled patterns; any other count adds that many
		// '#' characters to the digits-0 pattern, so 12 adds twelve, and a negative count throws
		// from the string constructor.
		switch (digits)
		{
		default:
			return value.ToString(StringPool.Lookup(-187825552) + new string('#', digits), CultureInfo.InvariantCulture);
		case 0:
			return value.ToString(StringPool.Lookup(-187825552), CultureInfo.InvariantCulture);
		case 1:
			return value.ToString(StringPool.Lookup(-187858694), CultureInfo.InvariantCulture);
		case 2:
			return value.ToString(StringPool.Lookup(-187858740), CultureInfo.InvariantCulture);
		case 3:
			return value.ToString(StringPool.Lookup(-187858735), CultureInfo.InvariantCulture);
		case 4:
			return value.ToString(StringPool.Lookup(-187858779), CultureInfo.InvariantCulture);
		case 5:
			return value.ToString(StringPool.Lookup(-187858776), CultureInfo.InvariantCulture);
		case 6:
			return value.ToString(StringPool.Lookup(-187858754), CultureInfo.InvariantCulture);
		case 7:
			return value.ToString(StringPool.Lookup(-187858801), CultureInfo.InvariantCulture);
		case 8:
			return value.ToString(StringPool.Lookup(-187858785), CultureInfo.InvariantCulture);
		case 9:
			return value.ToString(StringPool.Lookup(-187858066), CultureInfo.InvariantCulture);
		case 10:
			return value.ToString(StringPool.Lookup(-187858056), CultureInfo.InvariantCulture);
		}
	}

	public static void AppendDoubleDigits(double value, int digits, StringBuilder builder)
	{
		builder.Append(FormatDoubleDigits(value, digits));
	}

	public static bool DoubleEquals(double first, double second)
	{
		// Compares the invariant text instead of the numbers, so two values match only when their
		// default strings are identical; NaN against NaN gives true here, though == gives false.
		return first.ToString(CultureInfo.InvariantCulture).Equals(second.ToString(CultureInfo.InvariantCulture));
	}

	public static string DoubleToText(double value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	public static string DoubleToTextAlt(double value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	public static string FormatDoubleWithCulture(double value, CultureInfo culture)
	{
		return value.ToString(culture);
	}

	public static string DoubleToInvariantText(double value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	public static string FormatDoubleRounded(double value, int digits)
	{
		// Only 17 has its own pooled pattern; every other count is ignored, and the value gets
		// default invariant formatting.
		switch (digits)
		{
		default:
			return FormatDoubleWithCulture(value, CultureInfo.InvariantCulture);
		case 17:
			return value.ToString(StringPool.Lookup(-187858091), CultureInfo.InvariantCulture);
		}
	}

	public static string FormatIntWithPattern(int value, string format)
	{
		// No culture is passed, so separators and symbols follow the current thread culture.
		return value.ToString(format);
	}

	public static void AppendIntWithPattern(int value, string format, StringBuilder builder)
	{
		builder.Append(value.ToString(format));
	}

	public static string FormatIntWithPatternCulture(int value, string format, CultureInfo culture)
	{
		return value.ToString(format, culture);
	}

	public static void AppendIntWithPatternCulture(int value, string format, CultureInfo culture, StringBuilder builder)
	{
		builder.Append(value.ToString(format, culture));
	}

	public static string FormatDoubleWithPattern(double value, string format)
	{
		return value.ToString(format);
	}

	public static void AppendDoubleWithPattern(double value, string format, StringBuilder builder)
	{
		builder.Append(value.ToString(format));
	}

	public static string FormatDoubleWithPatternCulture(double value, string format, CultureInfo culture)
	{
		return value.ToString(format, culture);
	}

	public static void AppendDoubleWithPatternCulture(double value, string format, CultureInfo culture, StringBuilder builder)
	{
		builder.Append(value.ToString(format, culture));
	}

	public static string FormatDoubleWithPatternAlt(double value, string format)
	{
		return value.ToString(format);
	}

	public static void AppendDoubleWithPatternAlt(double value, string format, StringBuilder builder)
	{
		builder.Append(value.ToString(format));
	}

	public static string FormatDoubleWithPatternCultureAlt(double value, string format, CultureInfo culture)
	{
		return value.ToString(format, culture);
	}

	public static void AppendDoubleWithPatternCultureAlt(double value, string format, CultureInfo culture, StringBuilder builder)
	{
		builder.Append(value.ToString(format, culture));
	}

	public static string FormatDoubleSpecA(double value)
	{
		return value.ToString(StringPool.Lookup(-187858066), CultureInfo.InvariantCulture);
	}

	public static string FloatToText(float value)
	{
		// The float is widened to double and formatted with the same pooled pattern that
		// FormatDoubleDigits uses for 8 digits; the widened value keeps the float's binary error.
		return ((double)value).ToString(StringPool.Lookup(-187858785), CultureInfo.InvariantCulture);
	}

	public static string FloatToTextAlt(float value)
	{
		// Uses the same pooled pattern as FormatDoubleDigits with 9 and FormatDoubleSpecA.
		return ((double)value).ToString(StringPool.Lookup(-187858066), CultureInfo.InvariantCulture);
	}

	public static string FormatDoubleSpecB(double value)
	{
		return value.ToString(StringPool.Lookup(-187858081), CultureInfo.InvariantCulture);
	}

	public static string FormatDateWithPattern(DateTime value, string format, CultureInfo culture)
	{
		return value.ToString(format, culture);
	}

	public static void AppendDateWithPattern(DateTime value, string format, CultureInfo culture, StringBuilder builder)
	{
		builder.Append(value.ToString(format, culture));
	}
}
/// <summary>
/// Draws a box as a front face, a top strip and a right strip, then places text on the front face.
/// </summary>
internal sealed class BevelShape : ShapeBase3
{
	internal override void Draw()
	{
		// This is assigned only when the text is mirrored.
		float centerX = default(float);
		RectangleF bounds = ShapeSettings.bfmi();
		float width = bounds.Width;
		bounds = ShapeSettings.bfmi();
		float height = bounds.Height;
		RectangleF rect = new RectangleF(currentX, currentY, width, height);
		// Saves the state so the antialias change is undone before the text pass.
		GraphicsState state = GraphicsCanvas.lpx();
		GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
		float bevel = 0f;
		float minSide = Math.Min(width, height);
		// The bevel depth is a quarter of the shorter side unless a first adjustment exists; then
		// it is adjustment/100000 of that side, so 200x100 with 12500 gives 100*12500/100000 =
		// 12.5.
		bevel = ((ShapeSettings.bfno() == null) ? (minSide * 0.25f) : ((ShapeSettings.bfno().avsr.Count <= 0) ? (minSide * 0.25f) : (minSide * Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f)));
		PointF[] points = new PointF[7];
		RectangleF faceBounds = default(RectangleF);
		GraphicsPath topPath = new GraphicsPath();
		GraphicsPath frontPath = new GraphicsPath();
		GraphicsPath sidePath = new GraphicsPath();
		// Points: 0 is on the left edge one bevel down, 1 is one bevel along the top, 2 is the
		// top-right corner, 3 is the inner corner, 4 is on the right edge one bevel up, 5 is one
		// bevel left on the bottom, and 6 is the bottom-left corner. The top face is 0-1-2-3, the
		// front is 0-3-5-6 and the side is 3-2-4-5.
		points[0] = new PointF(currentX, bevel + currentY);
		points[1] = new PointF(bevel + currentX, currentY);
		points[2] = new PointF(rect.Width + currentX, currentY);
		points[3] = new PointF(rect.Width - bevel + currentX, bevel + currentY);
		points[4] = new PointF(rect.Width + currentX, rect.Height - bevel + currentY);
		points[5] = new PointF(rect.Width - bevel + currentX, rect.Height + currentY);
		points[6] = new PointF(currentX, rect.Height + currentY);
		topPath.AddLine(points[0], points[1]);
		topPath.AddLine(points[1], points[2]);
		topPath.AddLine(points[2], points[3]);
		topPath.AddLine(points[3], points[0]);
		topPath.CloseFigure();
		frontPath.AddLine(points[0], points[3]);
		frontPath.AddLine(points[3], points[5]);
		frontPath.AddLine(points[5], points[6]);
		frontPath.AddLine(points[6], points[0]);
		frontPath.CloseFigure();
		sidePath.AddLine(points[3], points[2]);
		sidePath.AddLine(points[2], points[4]);
		sidePath.AddLine(points[4], points[5]);
		sidePath.AddLine(points[5], points[3]);
		sidePath.CloseFigure();
		// The text area is the front face: it starts at point 0 and is one bevel smaller in each
		// dimension.
		faceBounds = new RectangleF(points[0].X, points[0].Y, rect.Width - bevel, rect.Height - bevel);
		GraphicsPath boundsPath = new GraphicsPath();
		boundsPath.AddRectangle(rect);
		// All three brushes are built over the whole bounds rectangle from one fill, so a gradient
		// spans the shape; they differ only in the numbers passed.
		Brush topBrush = BrushTransforms.CreateBrush(ShapeSettings.bfmj(), boundsPath, 1f, 20f);
		Brush frontBrush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), boundsPath);
		Brush sideBrush = BrushTransforms.CreateBrush(ShapeSettings.bfmj(), boundsPath, 0.8f, 0f);
		// No fill is drawn when the fill's xgr() is true; with a zero bevel the faces collapse, so
		// the plain rectangle is filled instead.
		if (!ShapeSettings.bfmj().xgr())
		{
			if (bevel == 0f)
			{
				GraphicsCanvas.lpo(frontBrush, rect);
			}
			else
			{
				GraphicsCanvas.lpn(topBrush, topPath);
				GraphicsCanvas.lpn(frontBrush, frontPath);
				GraphicsCanvas.lpn(sideBrush, sidePath);
			}
		}
		OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.bfmk());
		if (!ShapeSettings.bfmk().bcjx())
		{
			// With a zero bevel the rectangle outline is drawn, and the collapsed face paths are
			// still stroked after it.
			if (bevel == 0f)
			{
				GraphicsCanvas.lpr(pen, (int)rect.X, (int)rect.Y, (int)width, (int)height);
			}
			GraphicsCanvas.lpn(pen, topPath);
			GraphicsCanvas.lpn(pen, frontPath);
			GraphicsCanvas.lpn(pen, sidePath);
		}
		GraphicsCanvas.lpn(state);
		state = GraphicsCanvas.lpx();
		Matrix mirror = null;
		// The mirror applies when exactly one of the two flags is set. The matrix maps x to
		// 2*centerX - x, a reflection about the vertical line through the face centre; with
		// centerX 50, x 30 goes to 70.
		if ((!ShapeSettings.bfnk() && ShapeSettings.bfnj()) || (ShapeSettings.bfnk() && !ShapeSettings.bfnj()))
		{
			centerX = faceBounds.X + faceBounds.Width / 2f;
			mirror = new Matrix(-1f, 0f, 0f, 1f, centerX * 2f, 0f);
			GraphicsCanvas.lpn(mirror);
		}
		base.DrawText(faceBounds);
		GraphicsCanvas.lpn(state);
		// The resources are released after the state is restored; the matrix stays null when no
		// mirroring happened.
		mirror?.Dispose();
		pen?.Dispose();
		topBrush?.Dispose();
		frontBrush?.Dispose();
		sideBrush?.Dispose();
		boundsPath.Dispose();
		topPath.Dispose();
		frontPath.Dispose();
		sidePath.Dispose();
	}

	/// <summary>
	/// Uses the first adjustment as a direct fraction of the shorter side, not divided by 100000,
	/// with a default of 0.24; for 100x60 the bevel is 14.4 and point 0 is at right - (100-14.4)/2
	/// = right - 42.8.
	/// </summary>
	internal static PointF[] ComputeBevelPoints(RectangleF bounds, CopyableItem adjustments)
	{
		float left = bounds.X;
		float top = bounds.Y;
		float right = bounds.X + bounds.Width;
		float bottom = bounds.Y + bounds.Height;
		float width = bounds.Width;
		float height = bounds.Height;
		float bevel = Math.Min(width, height) * 0.24f;
		if (adjustments != null && adjustments.GetOrCreateItems().Count > 0)
		{
			bevel = (float)(Math.Min(width, height) * adjustments.GetOrCreateItems()[0].argg());
		}
		PointF[] points = new PointF[6];
		points[0] = new PointF(right - (width - bevel) / 2f, top);
		points[1] = new PointF(left + (width - bevel) / 2f, top + bevel);
		points[2] = new PointF(left, bottom - (height - bevel) / 2f);
		points[3] = new PointF(left + (width - bevel) / 2f, bottom);
		points[4] = new PointF(right - bevel, points[2].Y);
		return points;
	}
}
internal sealed class ValuePair4 : SerializableBase
{
	private readonly Header indexHeader;

	private readonly BlobValue target;

	/// <summary>
	/// Needs exactly two elements, the index header first and the blob second; any other count
	/// throws ArgumentException.
	/// </summary>
	private ValuePair4(ElementSet elements)
	{
		if (elements.Count() != 2)
		{
			throw new ArgumentException(StringPool.Lookup(-188230759), StringPool.Lookup(-188348254));
		}
		indexHeader = Header.abwv(elements[0]);
		target = BlobValue.FromObject(elements[1]);
	}

	public ValuePair4(int index, BlobValue target)
	{
		indexHeader = new Header(index);
		this.target = target;
	}

	/// <summary>
	/// Returns an existing instance unchanged, parses any other non-null object through ElementSet,
	/// and maps null to null.
	/// </summary>
	public static ValuePair4 Wrap(object value)
	{
		if (value is ValuePair4)
		{
			return (ValuePair4)value;
		}
		if (value != null)
		{
			return new ValuePair4(ElementSet.FromObject(value));
		}
		return null;
	}

	public int GetIndex()
	{
		return indexHeader.abwz();
	}

	public BlobValue GetTarget()
	{
		return target;
	}

	/// <summary>
	/// Writes the index before the target, the same order the private constructor reads them back.
	/// </summary>
	public override Asn1Object GetIdentity()
	{
		SerializableBase[] items = new SerializableBase[2];
		items[0] = indexHeader;
		items[1] = target;
		return new DerSequence(items);
	}
}
internal sealed class EncodedString : RecordBase3
{
	/// <summary>
	/// The record type is 577.
	/// </summary>
	internal EncodedString(CellReference3 reference)
	{
		typeCode = 577;
		int offset = 0;
		string text = reference.apdr();
		// The body has room for two bytes per character plus four more, so "AB" gives 8 bytes.
		bodyBytes = new byte[text.Length * 2 + 4];
		offset = BinaryCodec.WriteString(bodyBytes, offset, text);
	}
}
internal sealed class RecordBase : BaseCodecContext
{
	protected hk resolver;

	protected byte[] payload;

	protected ResourceBundle resolved;

	public RecordBase(ListOwner owner, hk resolver)
		: base(owner)
	{
		this.resolver = resolver;
	}

	protected IDigestProvider UnsupportedResult()
	{
		throw new ProtocolException2(80);
	}

	protected IDigestProvider UnsupportedResultAlt()
	{
		throw new ProtocolException2(80);
	}

	/// <summary>
	/// Stores the encoded payload taken from the dictionary; GetVersion resolves it later.
	/// </summary>
	public override void SetDictionary(IDictionary values)
	{
		base.SetDictionary(values);
		payload = hqa.bmwm(values);
	}

	/// <summary>
	/// When the version passes hqa.bmwm, the payload is resolved through the resolver. It throws
	/// code 115 when nothing is resolved, that is, when there is no payload and no earlier resolved
	/// value, or when the resolver returns null. A value resolved once stays for later calls.
	/// </summary>
	public override int GetVersion()
	{
		int result = base.GetVersion();
		if (hqa.bmwm(result))
		{
			if (payload != null)
			{
				resolved = resolver.lpa(payload);
			}
			if (resolved == null)
			{
				throw new ProtocolException2(115);
			}
		}
		return result;
	}

	public override ValueNode GetSource()
	{
		// Code 21 gives null, codes 22 and 23 throw code 80 through the helpers, and any other
		// code throws code 80 directly.
		switch (StreamIO.azem(bvig))
		{
		default:
			throw new ProtocolException2(80);
		case 21:
			return null;
		case 22:
			return UnsupportedResult();
		case 23:
			return UnsupportedResultAlt();
		}
	}

	/// <summary>
	/// Accepts the same three codes as GetSource and builds a record from them; resolved is
	/// whatever GetVersion last stored, or null.
	/// </summary>
	public override IDocumentSerializer GetStore()
	{
		int code = StreamIO.azem(bvig);
		switch (code)
		{
		case 21:
		case 22:
		case 23:
			return CreateRecordFromCode(code);
		default:
			throw new ProtocolException2(80);
		}
	}

	protected IDocumentSerializer CreateRecordFromCode(int code)
	{
		// The stream code becomes the record type as it stands, and the payload and resolved value
		// pass through unchanged.
		int recordType = code;
		RecordInstance result = new RecordInstance(recordType, bvia, payload, resolved);
		return result;
	}
}
