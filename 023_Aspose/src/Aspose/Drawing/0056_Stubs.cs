#nullable disable
namespace Aspose.Drawing;

using System;
using System.Collections.Generic;

internal sealed class SingleValueSerializer : ValueSerializer
{
	public SingleValueSerializer()
	{
	}

	internal override bool SerializeTo(RecordBase4 record, System.IO.Stream stream)
	{
	    // Any record that is not a ShortValueRecord throws InvalidCastException here. A null
	    // record passes the cast and fails on GetValue.
	    ShortValueRecord wrp = (ShortValueRecord)record;
	    // The writer is left undisposed, because disposing a BinaryWriter also closes its stream,
	    // which the caller owns. BinaryWriter writes little-endian.
	    new System.IO.BinaryWriter(stream).Write(wrp.GetValue());
	    // This always reports success, so failures surface only as exceptions.
	    return true;
	}
}

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter, AllowMultiple = false)]
internal sealed class LengthAttribute : Attribute
{
    /// <summary>
    /// Defaults to 0 when not set.
    /// </summary>
    private int limit;

    public LengthAttribute() { }

    public int Limit
    {
        get { return limit; }
        set { limit = value; }
    }
}

internal sealed class DeviceConfig : RecordBase5
{
	private ModeKind mode;

    private ChannelKind channel;

    private FormatKind format;

    private PriorityKind priority;

    private short offset;

    private short step;

    private ushort flags;

    private Category kind;

    private TargetKind target;

    private SourceKind source;

    private OwnerKind owner;

    internal DeviceConfig(EmfPlusRecord wfAssoc) : base(wfAssoc) { }

    internal bool IsFlagOneSet()
    {
        return base.d(1);
    }

    internal bool IsFlagZeroSet()
    {
        return base.d(0);
    }

    internal ModeKind GetMode() { return this.mode; }
    internal void SetMode(ModeKind value) { this.mode = value; }

    internal ChannelKind GetChannel()
    {
        return this.channel;
    }

    internal void SetChannel(ChannelKind value)
    {
        this.channel = value;
    }

    internal FormatKind GetFormat()
    {
        return this.format;
    }

    internal void SetFormat(FormatKind value)
    {
        this.format = value;
    }

    internal PriorityKind GetPriority()
    {
        return this.priority;
    }

    internal void SetPriority(PriorityKind value)
    {
        this.priority = value;
    }

    internal short GetOffset()
    {
        return this.offset;
    }

    internal void SetOffset(short value)
    {
        this.offset = value;
    }

    internal short GetStep()
    {
        return this.step;
    }

    internal void SetStep(short value)
    {
        this.step = value;
    }

    internal ushort GetFlags()
    {
        return this.flags;
    }

    internal void SetFlags(ushort value)
    {
        this.flags = value;
    }

    internal Category GetKind()
    {
        return this.kind;
    }

    internal void SetKind(Category value)
    {
        this.kind = value;
    }

    internal TargetKind GetTarget()
    {
        return this.target;
    }

    internal void SetTarget(TargetKind value)
    {
        this.target = value;
    }

    internal SourceKind GetSource()
    {
        return this.source;
    }

    internal void SetSource(SourceKind value)
    {
        this.source = value;
    }

    internal OwnerKind GetOwner()
    {
        return this.owner;
    }

    internal void SetOwner(OwnerKind value)
    {
        this.owner = value;
    }

    /// <summary>
    /// This must cover the same fields as GetHashCode. A field added to one and not the other lets
    /// equal configs produce different hash codes.
    /// </summary>
    protected bool EqualsConfig(DeviceConfig other)
    {
        return base.d((EmfPlusRecord)other)
               && this.GetMode() == other.GetMode()
               && this.GetChannel() == other.GetChannel()
               && this.GetFormat() == other.GetFormat()
               && this.GetPriority() == other.GetPriority()
               && this.GetOffset() == other.GetOffset()
               && this.GetStep() == other.GetStep()
               && this.GetFlags() == other.GetFlags()
               && this.GetKind() == other.GetKind()
               && this.GetTarget() == other.GetTarget()
               && Equals(this.GetSource(), other.GetSource()) && Equals(this.GetOwner(), other.GetOwner());
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        // An exact type match keeps Equals symmetric. Because the class is sealed, the cast below
        // cannot fail.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return this.EqualsConfig((DeviceConfig)obj);
    }

    public override int GetHashCode()
    {
        // unchecked lets the repeated multiply by 397 wrap around instead of throwing in a checked
        // build.
        unchecked
        {
            int hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ (int)this.GetMode();
            hashCode = (hashCode * 397) ^ (int)this.GetChannel();
            hashCode = (hashCode * 397) ^ (int)this.GetFormat();
            hashCode = (hashCode * 397) ^ (int)this.GetPriority();
            hashCode = (hashCode * 397) ^ this.GetOffset().GetHashCode();
            hashCode = (hashCode * 397) ^ this.GetStep().GetHashCode();
            hashCode = (hashCode * 397) ^ this.GetFlags().GetHashCode();
            hashCode = (hashCode * 397) ^ (int)this.GetKind();
            hashCode = (hashCode * 397) ^ (int)this.GetTarget();
            // Source and Owner may be null; null hashes to 0. This matches the static Equals used
            // in EqualsConfig, which treats two nulls as equal.
            hashCode = (hashCode * 397) ^ (this.GetSource() != null ? this.GetSource().GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (this.GetOwner() != null ? this.GetOwner().GetHashCode() : 0);
            return hashCode;
        }
    }
}

internal sealed class XmlReportWriter : IDisposable
{
    private readonly System.Xml.XmlWriter writer;

    /// <summary>
    /// This creates or overwrites the file and at once opens the document and its root element. The
    /// file is complete only after Dispose.
    /// </summary>
    public XmlReportWriter(string filePath)
    {
        this.writer = System.Xml.XmlWriter.Create(filePath);
        this.WriteHeader();
    }

    public void WriteEntries(string name, IList<ChildEntry> comments)
    {
        // Layout whitespace is written explicitly, because XmlWriter.Create without settings adds
        // none.
        this.writer.WriteWhitespace(ResourceCache.Lookup(596697285));
        this.writer.WriteStartElement(ResourceCache.Lookup(596869908));
        this.writer.WriteAttributeString(ResourceCache.Lookup(596696669), name);
        this.writer.WriteWhitespace(ResourceCache.Lookup(596737514));

        // An empty list still writes the outer element, with no children. A null list throws.
        foreach (ChildEntry comment in comments)
        {
            this.writer.WriteWhitespace(ResourceCache.Lookup(596869796));
            this.writer.WriteStartElement(ResourceCache.Lookup(596869783));
            this.writer.WriteAttributeString(ResourceCache.Lookup(596869900), comment.d());
            this.writer.WriteAttributeString(ResourceCache.Lookup(596870000), comment.t());
            this.writer.WriteAttributeString(ResourceCache.Lookup(596696669), comment.v());
            this.writer.WriteAttributeString(ResourceCache.Lookup(596869991), comment.c());
            this.writer.WriteAttributeString(ResourceCache.Lookup(596869978), comment.n());
            this.writer.WriteAttributeString(ResourceCache.Lookup(596702341), comment.B());
            this.writer.WriteEndElement();
            this.writer.WriteWhitespace(ResourceCache.Lookup(596737514));
        }

        this.writer.WriteWhitespace(ResourceCache.Lookup(596697285));
        this.writer.WriteEndElement();
        this.writer.WriteWhitespace(ResourceCache.Lookup(596737514));
    }

    public void WriteTimestamp(DateTime date)
    {
        this.writer.WriteWhitespace(ResourceCache.Lookup(596869786));
        this.writer.WriteStartElement(ResourceCache.Lookup(596869810));
        // WriteValue formats the DateTime as an XML Schema dateTime, independent of the current
        // culture.
        this.writer.WriteValue(date);
        this.writer.WriteEndElement();
        this.writer.WriteWhitespace(ResourceCache.Lookup(596737514));
    }

    /// <summary>
    /// This must be called to finish the document and release the file.
    /// </summary>
    public void Dispose()
    {
        this.DisposeCore(true);
        GC.SuppressFinalize(this);
    }

    protected void DisposeCore(bool disposing)
    {
        if (disposing)
        {
            this.WriteFooter();
        }
    }

    private void WriteHeader()
    {
        this.writer.WriteStartDocument();
        this.writer.WriteWhitespace(ResourceCache.Lookup(596737514));
        this.writer.WriteStartElement(ResourceCache.Lookup(596869774));
    }

    private void WriteFooter()
    {
        // WriteEndDocument closes every element still open, including the root opened in
        // WriteHeader. The output is well-formed only once this has run.
        this.writer.WriteEndDocument();
        this.writer.Close();
    }
}

/// <summary>
/// Approximate floating-point comparisons.
/// </summary>
internal sealed class ApproxMath
{
	/// <summary>
	/// These are powers of two. SingleEpsilon is 2^-23, the float machine epsilon;
	/// HalfSingleEpsilon is 2^-24; LooseEpsilon is 2^-19, or 16 float epsilons; CoarseEpsilon is
	/// 2^-17; VeryCoarseEpsilon is 2^-15.
	/// </summary>
	private const double SingleEpsilon = 1.1920928955078125e-07;

	private const double HalfSingleEpsilon = 5.960464477539063e-08;

	private const double LooseEpsilon = 1.9073486328125e-06;

	/// <summary>
	/// TinyEpsilon is 2^-69. DoubleEpsilon is 2^-52, the double machine epsilon, and
	/// DoubleTinyEpsilon is four times that, 2^-50.
	/// </summary>
	private const double TinyEpsilon = 1.6940658945086007e-21;

	private const double DoubleTinyEpsilon = 8.881784197001252e-16;

	private const double DoubleEpsilon = 2.220446049250313e-16;

	private const double CoarseEpsilon = 7.62939453125e-06;

	private const double VeryCoarseEpsilon = 3.0517578125e-05;

	public ApproxMath() { }

	/// <summary>
	/// Restricts a value to the given range.
	/// </summary>
	/// <param name="value">Value to clamp.</param>
	/// <param name="min">Lower bound.</param>
	/// <param name="max">Upper bound.</param>
	/// <returns>The clamped value.</returns>
	public static double Clamp(double value, double min, double max)
	{
		// Max is applied last, so when min is greater than max the result is min. NaN in value
		// passes through Math.Min and Math.Max unchanged.
		return Math.Max(Math.Min(value, max), min);
	}

	/// <summary>
	/// Snaps a value that is nearly 0 or nearly above 1 to 0 or 1.
	/// </summary>
	/// <param name="value">Value to normalize.</param>
	/// <returns>The snapped value.</returns>
	public static double SnapToUnit(double value)
	{
		// Both checks are signed. Any negative value snaps to 0, and anything above 1 - 2^-50
		// snaps to 1: -5 gives 0, 1.5 gives 1, and 0.5 is returned unchanged. The zero check runs
		// first.
		if (IsBelowDoubleEpsilon(value))
		{
			return 0;
		}

		if (IsAboveOneDouble(value))
		{
			return 1;
		}

		return value;
	}

	/// <summary>
	/// Returns true if value is smaller than epsilon.
	/// </summary>
	/// <param name="value">Value to compare to zero.</param>
	/// <returns>True if value is smaller than epsilon.</returns>
	public static bool IsNearZeroSingle(double value)
	{
		return Math.Abs(value) < SingleEpsilon;
	}

	/// <summary>
	/// Returns true if value is smaller than a loose epsilon.
	/// </summary>
	/// <param name="value">Value to compare to zero.</param>
	/// <returns>True if value is smaller than a loose epsilon.</returns>
	public static bool IsNearZeroLoose(double value)
	{
		return Math.Abs(value) < LooseEpsilon;
	}

	/// <summary>
	/// Returns true if the value has a large absolute value.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <returns>True if the absolute value is larger than 2^23.</returns>
	public static bool IsLargeMagnitude(double value)
	{
		return Math.Abs(value) > 1.0 / SingleEpsilon;
	}

	/// <summary>
	/// Returns true if value is zero or very close to it.
	/// </summary>
	/// <param name="value">Value to compare to zero.</param>
	/// <returns>True if value is smaller than a small threshold.</returns>
	public static bool IsNearZeroTiny(double value)
	{
		return Math.Abs(value) < TinyEpsilon;
	}

	/// <summary>
	/// Returns true if value is greater than -epsilon.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <returns>True if value is greater than -epsilon.</returns>
	public static bool IsNotNegativeSingle(double value)
	{
		return value > -SingleEpsilon;
	}

	/// <summary>
	/// Returns true if value is less than 1 + epsilon.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <returns>True if value is less than 1 + epsilon.</returns>
	public static bool IsBelowOneSingle(double value)
	{
		return value < 1 + SingleEpsilon;
	}

	/// <summary>
	/// Returns true if a value is smaller than epsilon.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <returns>True if value is smaller than epsilon.</returns>
	public static bool IsBelowEpsilonSingle(double value)
	{
		// The test is signed, so every negative value passes, however large.
		return value < SingleEpsilon;
	}

	/// <summary>
	/// Returns true if value is greater than 1 - epsilon.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <returns>True if value is greater than 1 - epsilon.</returns>
	public static bool IsAboveOneSingle(double value)
	{
		return value > 1 - SingleEpsilon;
	}

	/// <summary>
	/// Returns true if the values are within epsilon of each other.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if the difference is within epsilon of zero.</returns>
	public static bool AreEqualSingle(double a, double b)
	{
		return IsNearZeroSingle(a - b);
	}

	/// <summary>
	/// Returns true if the values are within a loose epsilon of each other.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if the difference is within a loose epsilon of zero.</returns>
	public static bool AreEqualLoose(double a, double b)
	{
		return IsNearZeroLoose(a - b);
	}

	/// <summary>
	/// Returns true if the values are within half a float epsilon of each other.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if within half a float epsilon of the given value.</returns>
	public static bool AreCloseTiny(double a, double b)
	{
		return IsNearZeroHalf(a - b);
	}

	/// <summary>
	/// Returns true if value is smaller than half a float epsilon.
	/// </summary>
	/// <param name="value">Value to compare to zero.</param>
	/// <returns>True if value is smaller than half a float epsilon.</returns>
	public static bool IsNearZeroHalf(double value)
	{ 
		return Math.Abs(value) < HalfSingleEpsilon;
	}

	/// <summary>
	/// Returns true if value is less than epsilon.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <returns>True if value is less than epsilon.</returns>
	public static bool IsBelowEpsilonOnly(double value)
	{
		return value < SingleEpsilon;
	}

	/// <summary>
	/// Returns true if value is less than a loose epsilon.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <returns>True if value is less than a loose epsilon.</returns>
	public static bool IsBelowLooseEpsilon(double value)
	{
		return value < LooseEpsilon;
	}

	/// <summary>
	/// Checks that 'check' lies in the range bounded by 'bound1' and 
	/// 'bound2', allowing for rounding errors.
	/// </summary>
	/// <param name="check">Value to check.</param>
	/// <param name="bound1">First bound.</param>
	/// <param name="bound2">Second bound.</param>
	/// <returns>True if value is within epsilon of the range.</returns>
	public static bool IsWithinSingleRange(double check, double bound1, double bound2)
	{
		if (!(check <= bound2))
		{
			return IsBelowEpsilonOnly(bound1 - check) && IsBelowEpsilonOnly(bound2 - bound1);
		}
		return IsBelowEpsilonOnly(check - bound1) && IsBelowEpsilonOnly(bound1 - bound2);
	}

	/// <summary>
	/// Checks that 'check' lies in the range bounded by 'bound1' and 
	/// 'bound2', allowing for a loose rounding error.
	/// </summary>
	/// <param name="check">Value to check.</param>
	/// <param name="bound1">First bound.</param>
	/// <param name="bound2">Second bound.</param>
	/// <returns>True if value is within a loose epsilon of the range.</returns>
	public static bool IsWithinLooseRange(double check, double bound1, double bound2)
	{
		if (!(check <= bound2))
		{
			return IsBelowLooseEpsilon(bound1 - check) && IsBelowLooseEpsilon(bound2 - bound1);
		}
		return IsBelowLooseEpsilon(check - bound1) && IsBelowLooseEpsilon(bound1 - bound2);
	}

	/// <summary>
	/// Compares two values as floats within 16 units in the last place.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if the values are nearly equal.</returns>
	public static bool AreEqualFloatHalf(double a, double b)
	{
		// Casting to float rounds both values first, so doubles that differ only below float
		// precision compare equal.
		return AreEqualFloatUlps((float)a, (float)b);
	}

	/// <summary>
	/// Compares two values as floats within 16 units in the last place.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if the values are nearly equal.</returns>
	public static bool AreEqualFloatQuarter(double a, double b)
	{
		// No near-zero band applies here, unlike AreEqualFloatHalf, so very small values are
		// compared only by their integer distance.
		return AreCloseFloat((float)a, (float)b);
	}
	
	/// <summary>
	/// Returns true if the floats are within 2 units in the last place,
	/// or both are close to zero.
	/// </summary>
	/// <param name="a">Value 1 to check.</param>
	/// <param name="b">Value 2 to check.</param>
	/// <returns>True if the values are nearly equal.</returns>
	public static bool AreEqualUlpSmall(float a, float b)
	{
		return EqualsWithinUlps(a, b, 2, 2);
	}

	/// <summary>
	/// Returns true if the values, as floats, are within 2 units in the last place.
	/// </summary>
	/// <param name="a">Value 1 to check.</param>
	/// <param name="b">Value 2 to check.</param>
	/// <returns>True if the values are nearly equal.</returns>
	public static bool IsLessUlpSmall(double a, double b)
	{
		return AreEqualUlpSmall((float)a, (float)b);
	}

	/// <summary>
	/// Returns true if the floats are within 8 units in the last place,
	/// or both are close to zero.
	/// </summary>
	/// <param name="a">Value 1 to check.</param>
	/// <param name="b">Value 2 to check.</param>
	/// <returns>True if the values are nearly equal.</returns>
	public static bool AreEqualUlpLarge(float a, float b)
	{
		return EqualsWithinUlps(a, b, 8, 8);
	}

	/// <summary>
	/// Returns true if the values, as floats, are within 8 units in the last place.
	/// </summary>
	/// <param name="a">Value 1 to check.</param>
	/// <param name="b">Value 2 to check.</param>
	/// <returns>True if the values are nearly equal.</returns>
	public static bool IsGreaterUlpSmall(double a, double b)
	{
		return AreEqualUlpLarge((float)a, (float)b);
	}

	/// <summary>
	/// Using sign magnitude ordering, returns true if both finite floats are within
	/// a given precision.
	/// </summary>
	/// <param name="a">Value 1 to check.</param>
	/// <param name="b">Value 2 to check.</param>
	/// <param name="ulPrecisionFloat">Precision to compare float.</param>
	/// <param name="ulPrecisionFixed">Precision for values close to zero.</param>
	/// <returns>
	/// True if the floats are within the precision of each other.
	/// </returns>
	public static bool AreEqualUlpBounded(float a, float b, int ulPrecisionFloat, int ulPrecisionFixed)
	{
		// Non-finite values are rejected before the near-zero test, so NaN or infinity never
		// counts as equal, not even to itself.
		if (!FixedPoint.IsFinite(a) || !FixedPoint.IsFinite(b))
		{
			return false;
		}

		if (AreBothNearZero(a, b, ulPrecisionFixed))
		{
			return true;
		}

		int n = FixedPoint.FloatBitsAbs(a);
		int b2 = FixedPoint.FloatBitsAbs(b);
		return n < b2 + ulPrecisionFloat && b2 < n + ulPrecisionFloat;
	}

	/// <summary>
	/// Returns true if the values, as floats, are within 16 units in the last place.
	/// </summary>
	/// <param name="a">Value 1 to check.</param>
	/// <param name="b">Value 2 to check.</param>
	/// <returns>True if the values are nearly equal.</returns>
	public static bool AreEqualUlpMedium(double a, double b)
	{
		// Values beyond float range become infinity in the cast and then fail the finiteness
		// check, giving false.
		return AreEqualUlpBounded((float)a, (float)b, 16, 16);
	}

	/// <summary>
	/// Using sign magnitude ordering, returns True if the floats are different 
	/// by enough units in the last place.
	/// </summary>
	/// <param name="a">The first value to compare.</param>
	/// <param name="b">The second value to compare.</param>
	/// <param name="ulPrecisionFloat">Precision to compare float.</param>
	/// <param name="precisionFixed">Precision for values close to zero.</param>
	/// <returns>
	/// True if the floats differ by at least the precision.
	/// </returns>
	public static bool IsGreaterUlpBounded(float a, float b, int ulPrecisionFloat, int precisionFixed)
	{
		// There is no finiteness check here, unlike AreEqualUlpBounded, so infinities and NaN go
		// straight to the integer comparison.
		if (AreBothNearZero(a, b, precisionFixed))
		{
			return false;
		}

		int n = FixedPoint.FloatBitsAbs(a);
		int b2 = FixedPoint.FloatBitsAbs(b);
		// This is the exact negation of the integer test in AreEqualUlpBounded. Here, though,
		// values inside the near-zero band return false rather than being compared.
		return n >= b2 + ulPrecisionFloat || !(b2 < n + ulPrecisionFloat);
	}

	/// <summary>
	/// Returns True if the floats differ by at least 16 units in the last place.
	/// </summary>
	/// <param name="a">The first value to compare.</param>
	/// <param name="b">The second value to compare.</param>
	/// <returns>True if the floats differ.</returns>
	public static bool IsGreaterUlpMedium(float a, float b)
	{
		return IsGreaterUlpBounded(a, b, 16, 16);
	}

	/// <summary>
	/// Returns True if the values, as floats, differ by at least 16 units in the last place.
	/// </summary>
	/// <param name="a">The first value to compare.</param>
	/// <param name="b">The second value to compare.</param>
	/// <returns>True if the values differ.</returns>
	public static bool AreEqualUlpHalf(double a, double b)
	{
		return IsGreaterUlpMedium((float)a, (float)b);
	}

	/// <summary>
	/// Returns True if the finite floats differ by at least 16 units in the last place.
	/// </summary>
	/// <param name="a">The first value to compare.</param>
	/// <param name="b">The second value to compare.</param>
	/// <returns>True if the floats differ.</returns>
	public static bool AreEqualUlpWide(float a, float b)
	{
		return DiffersFiniteByUlps(a, b, 16, 16);
	}

	/// <summary>
	/// Returns True if the values, as finite floats, differ by at least 16 units
	/// in the last place.
	/// </summary>
	/// <param name="a">The first value to compare.</param>
	/// <param name="b">The second value to compare.</param>
	/// <returns>True if the values differ.</returns>
	public static bool IsLessUlpWide(double a, double b)
	{
		return AreEqualUlpWide((float)a, (float)b);
	}

	/// <summary>
	/// Returns True if the floats differ by at least 16 units in the last place.
	/// </summary>
	/// <param name="a">The first value to compare.</param>
	/// <param name="b">The second value to compare.</param>
	/// <returns>True if the floats differ.</returns>
	public static bool IsGreaterUlpNarrow(float a, float b)
	{
		return DifferByUlps(a, b, 16);
	}

	/// <summary>
	/// Returns True if the values, as floats, differ by at least 16 units in the last place.
	/// </summary>
	/// <param name="a">The first value to compare.</param>
	/// <param name="b">The second value to compare.</param>
	/// <returns>True if the values differ.</returns>
	public static bool IsLessUlpNarrow(double a, double b)
	{
		return IsGreaterUlpNarrow((float)a, (float)b);
	}

	/// <summary>
	/// Returns true if a and b are nearly equal, using a relative check
	/// for values outside the float range.
	/// </summary>
	/// <param name="a">Value 1 to check.</param>
	/// <param name="b">Value 2 to check.</param>
	/// <returns>True if a and b are nearly equal.</returns>
	public static bool AreEqualRelative(double a, double b)
	{
		// 3.4028234663852886E+38 is float.MaxValue. Values at or above it would become infinity
		// when cast, so they take the relative path instead, where the difference must be under
		// 2^-19 of the larger magnitude. NaN fails both tests and returns false.
		if (Math.Abs(a) < 3.4028234663852886E+38d && Math.Abs(b) < 3.4028234663852886E+38d)
		{
			return AreNearlyEqualFloat((float)a, (float)b);
		}
		return Math.Abs(a - b) / Math.Max(Math.Abs(a), Math.Abs(b)) < LooseEpsilon;
	}

	/// <summary>
	/// Returns true if a is less than b by at least 16 units in the last place.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if a is less than b.</returns>
	public static bool IsLessUlpBounded(float a, float b)
	{
		return IsLessByUlps(a, b, 16, 16);
	}

	/// <summary>
	/// Returns true if a is not greater than b by 16 units in the last place or more.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if a is not significantly greater than b.</returns>
	public static bool IsGreaterUlpBounded(float a, float b)
	{
		return IsNotGreaterByUlps(a, b, 16, 16);
	}

	/// <summary>
	/// PinCheck.
	/// </summary>
	/// <param name="check">Value to check.</param>
	/// <param name="limit1">First limit.</param>
	/// <param name="limit2">Second limit.</param>
	/// <returns>True if within float precision of the range bounds, false
	/// otherwise.</returns>
	public static bool IsWithinFloatRange(float check, float limit1, float limit2)
	{
		if (!(check <= limit2))
		{
			return IsNotGreaterByUlps(limit1, check, 2, 2) && IsNotGreaterByUlps(limit2, limit1, 2, 2);
		}
		return IsNotGreaterByUlps(check, limit1, 2, 2) && IsNotGreaterByUlps(limit1, limit2, 2, 2);
	}

	/// <summary>
	/// GuaranteePin.
	/// </summary>
	/// <param name="check">Value to check.</param>
	/// <param name="limit1">First limit.</param>
	/// <param name="limit2">Second limit.</param>
	/// <returns>True if within float precision of the range bounds.
	/// </returns>
	public static bool IsWithinDoubleUlp(double check, double limit1, double limit2)
	{
		return IsWithinFloatRange((float)check, (float)limit1, (float)limit2);
	}

	/// <summary>
	/// Checks the sign of the product of the offsets of 'check' and 'limit2' from 'limit1'.
	/// </summary>
	/// <param name="check">Value to check.</param>
	/// <param name="limit1">First limit.</param>
	/// <param name="limit2">Second limit.</param>
	/// <returns>True if the product is not positive.</returns>
	public static bool IsBetweenDouble(double check, double limit1, double limit2)
	{
		const double Tolerance = 0;
		return (check - limit1) * (limit2 - limit1) <= Tolerance;
	}

	/// <summary>
	/// Returns true if value is zero or tiny relative to another value.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <param name="dividend">Value to check against.</param>
	/// <returns>True if value is zero or negligible compared to dividend.
	/// </returns>
	public static bool IsZeroOrTiny(double value, double dividend)
	{
		// The zero test keeps a value of 0 true even when dividend is 0, where the relative
		// threshold is also 0. With a dividend of 1000 the threshold is about 1.19e-4.
		return value == 0
				|| Math.Abs(value) < Math.Abs(dividend * SingleEpsilon);
	}

	/// <summary>
	/// When a value is either equal to zero or 1.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <returns>True if value is equal to 0 or 1.</returns>
	public static bool IsZeroOrOne(double value)
	{
		return value == 0 || value == 1;
	}

	/// <summary>
	/// Returns the cube root of x.
	/// </summary>
	/// <param name="x">Value to take cube root of.</param>
	/// <returns>Value of cube root of x.</returns>
	public static double CubeRootApprox(double x)
	{
		// Tiny inputs return zero directly. For a target of 0, each refinement only halves the
		// guess, so three steps could not reach 0. The threshold is 2^-69, about 1.7e-21.
		if (IsNearZeroTiny(x))
		{
			return 0.0f;
		}
 
		// CubeRoot needs a non-negative input. The sign is restored afterwards, which holds
		// because the cube root is odd: the cube root of -8 is -2.
		double y = CubeRoot(Math.Abs(x));
		if (x < 0)
		{
			y = -y;
		}
		
		return y;
	}

	/// <summary>
	/// Returns true if value is within a tiny double epsilon of zero.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <returns>True if the absolute value is below the threshold.</returns>
	public static bool IsNearZeroDouble(double value)
	{
		return Math.Abs(value) < DoubleTinyEpsilon;
	}

	/// <summary>
	/// Equals Sq.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if a equals b.</returns>
	public static bool AreEqualDouble(double a, double b)
	{
		return IsNearZeroDouble(a - b);
	}

	/// <summary>
	/// Equals Zero Sq.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <returns>True if value is below the double threshold.</returns>
	public static bool IsBelowDoubleEpsilon(double value)
	{
		// The test is signed, unlike IsNearZeroDouble, so any negative value passes.
		return value < DoubleTinyEpsilon; 
	}

	/// <summary>
	/// Equals One Sq.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <returns>True if value is greater than 1 minus the double threshold.</returns>
	public static bool IsAboveOneDouble(double value)
	{
		return value > 1 - DoubleTinyEpsilon; 
	}

	/// <summary>
	/// Less than zero Sq.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <returns>True if value is below the double threshold.</returns>
	public static bool IsBelowDoubleTiny(double value)
	{
		return value < DoubleTinyEpsilon; 
	}

	/// <summary>
	/// Equals Sq Pin.
	/// </summary>
	/// <param name="check">Value to check.</param>
	/// <param name="limit1">First limit.</param>
	/// <param name="limit2">Second limit.</param>
	/// <returns>True if check is within the range.</returns>
	public static bool IsWithinDoubleRange(double check, double limit1, double limit2)
	{
		if (!(check <= limit2))
		{
			return IsBelowDoubleTiny(limit1 - check) && IsBelowDoubleTiny(limit2 - limit1);
		}
		return IsBelowDoubleTiny(check - limit1) && IsBelowDoubleTiny(limit1 - limit2);
	}

	/// <summary>
	/// Equal Sq one.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if a is zero or negligible compared to b.</returns>
	public static bool AreEqualDoubleRelative(double a, double b)
	{
		// The threshold is 2^-52 times |b|. The zero test keeps a = 0 true when b is 0.
		return a == 0 || Math.Abs(a) < Math.Abs(b * DoubleEpsilon);
	}

	/// <summary>
	/// Near Equal Zero Sq.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if a and b near equal.</returns>
	public static bool AreEqualDoubleAbsolute(double a, double b)
	{
		return Math.Abs(a - b) < CoarseEpsilon; 
	}

	/// <summary>
	/// Equal Sq one.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if a is zero or negligible compared to b.</returns>
	public static bool AreEqualDoubleLoose(double a, double b)
	{
		// The threshold is 2^-17 times |b|, about 7.6e-6 · |b|. The zero test keeps a = 0 true
		// when b is 0.
		return a == 0 || Math.Abs(a) < Math.Abs(b * CoarseEpsilon);
	}

	/// <summary>
	/// Doubles near equal gdi.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if a and b near equal.</returns>
	public static bool AreEqualFloatWide(float a, float b)
	{
		// The near-zero band is wider than the integer window: two values both within 2^-14 ≈
		// 6.1e-5 are equal. Otherwise they must lie within 256 units.
		return EqualsWithinUlps(a, b, 256, 1024);
	}

	/// <summary>
	/// Near equal sq gdi.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if a and b near equal.</returns>
	public static bool AreEqualDoubleWide(double a, double b)
	{
		return AreEqualFloatWide((float)a, (float)b);
	}

	/// <summary>
	/// Real zero to sq.
	/// </summary>
	/// <param name="value">Value to check.</param>
	/// <returns>True if value is below the coarse threshold.</returns>
	public static bool IsBelowLooseDouble(double value)
	{
		return value < CoarseEpsilon;
	}

	/// <summary>
	/// Real less or equals sq.
	/// </summary>
	/// <param name="check">Value to check.</param>
	/// <param name="limit1">First limit.</param>
	/// <param name="limit2">Second limit.</param>
	/// <returns>True if check is within the range.</returns>
	public static bool IsWithinLooseDoubleRange(double check, double limit1, double limit2)
	{
		if (!(check <= limit2))
		{
			return IsBelowLooseDouble(limit1 - check) && IsBelowLooseDouble(limit2 - limit1);
		}
		return IsBelowLooseDouble(check - limit1) && IsBelowLooseDouble(limit1 - limit2);
	}

	/// <summary>
	/// Near equal real.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Value to check against.</param>
	/// <returns>True if a and b near equal.</returns>
	public static bool AreEqualCoarse(double a, double b)
	{
		return Math.Abs(a - b) < VeryCoarseEpsilon;
	}

	/// <summary>
	/// Cube root: returns about ten digits of accuracy.
	/// </summary>
	/// <param name="x">Value to take cube root.</param>
	/// <returns>Value of cube root.</returns>
	private static double CubeRoot(double x)            
	{
		return RefineCubeRoot(RefineCubeRoot(RefineCubeRoot(EstimateCubeRoot(x), x), x), x);
	}

	/// <summary>
	/// Refine the guess value for the cube root.
	/// </summary>
	/// <param name="x">Current guess.</param>
	/// <param name="y">Value to take cube root of.</param>
	/// <returns>The refined guess.</returns>
	private static double RefineCubeRoot(double x, double y)           
	{
		double cube = x * x * x;
		// This is Halley's step for g³ = y with x as the guess: x · (x³ + 2y) / (2x³ + y). An
		// exact root is a fixed point. One step from 1.5 toward the cube root of 8 gives 1.5 ·
		// 19.375 / 14.75 ≈ 1.970. With y = 0 the step returns x / 2.
		return x * (cube + y + y) / (cube + cube + y);
	}

	/// <summary>
	/// Cuberoot: Returns an approximation of a cube root.
	/// </summary>
	/// <param name="x">Value to take cuberoot.</param>
	/// <returns>Value of cuberoot.</returns>
	private static double EstimateCubeRoot(double x)             
	{
		// Works on the upper 32 bits of the double, which hold the sign, the exponent and the top
		// of the mantissa. Dividing that word by 3 roughly divides the exponent by 3, and the
		// fixed offset moves the result back near the right scale. The guess is rough, which is
		// why CubeRoot refines it three times. x must not be negative, since a set sign bit would
		// be divided along with the rest.
		byte[] buf = BitConverter.GetBytes(BitConverter.ToUInt32(BitConverter.GetBytes(x), 4) / 3 + 715094163);
		byte[] buf2 = BitConverter.GetBytes((double)0);
		// BitConverter follows the machine's byte order, so offset 4 is the upper word only on a
		// little-endian platform. The lower word of the result stays zero.
		Array.Copy(buf, 0, buf2, 4, buf.Length);
		return BitConverter.ToDouble(buf2, 0);
	}

	/// <summary>
	/// Compares floats within 16 units in the last place.
	/// </summary>
	/// <param name="a">First value to compare.</param>
	/// <param name="b">Second value to compare.</param>
	/// <returns>True if they are within the precision.</returns>
	private static bool AreEqualFloatUlps(float a, float b)
	{
		return EqualsWithinUlps(a, b, 16, 16);
	}

	/// <summary>
	/// FloatsNearlyEqual.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Check against.</param>
	/// <returns>True they are within the precision.</returns>
	private static bool AreCloseFloat(float a, float b)
	{
		return AreWithinUlps(a, b, 16);
	}

	/// <summary>
	/// FloatsNearlyEqual.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Check against.</param>
	/// <returns>True they are within the precision.</returns>
	private static bool AreNearlyEqualFloat(float a, float b)
	{
		return AreWithinUlps(a, b, 16);
	}

	/// <summary>
	/// FloatsEqual within ulps.
	/// </summary>
	/// <param name="a">First value to compare.</param>
	/// <param name="b">Second value to compare.</param>
	/// <param name="ulPrecisionFloat">Precision to compare float.</param>
	/// <param name="ulPrecisionFixed">Precision for values close to zero.</param>
	/// <returns>True if they are within the precision.</returns>
	private static bool EqualsWithinUlps(float a, float b, int ulPrecisionFloat, int ulPrecisionFixed)
	{
		if (AreBothNearZero(a, b, ulPrecisionFixed))
		{
			return true;
		}

		return AreWithinUlps(a, b, ulPrecisionFloat);
	}

	/// <summary>
	/// FloatsAlmostEqual gdi.
	/// </summary>
	/// <param name="a">First value to compare.</param>
	/// <param name="b">Second value to compare.</param>
	/// <param name="ulPrecisionFloat">Precision to compare float.</param>
	/// <returns>True if a and b are within the precision.</returns>
	private static bool AreWithinUlps(float a, float b, int ulPrecisionFloat)
	{
		// Values are compared as the integers FloatBitsAbs returns, so the precision counts those
		// units, not an absolute distance.
		int n = FixedPoint.FloatBitsAbs(a);
		int b2 = FixedPoint.FloatBitsAbs(b);
		// True only when the two integers differ by strictly less than the precision. With 100 and
		// 110 and a precision of 16 the result is true; with 100 and 116 it is false.
		return n < b2 + ulPrecisionFloat && b2 < n + ulPrecisionFloat;
	}

	/// <summary>
	/// Float not equal ulps gdi.
	/// </summary>
	/// <param name="a">First value to compare.</param>
	/// <param name="b">Second value to compare.</param>
	/// <param name="ulPrecisionFloat">Precision to compare float.</param>
	/// <param name="ulPrecisionFixed">Precision for values close to zero.</param>
	/// <returns>True if both are finite and differ by at least the precision.</returns>
	private static bool DiffersFiniteByUlps(float a, float b, int ulPrecisionFloat, int ulPrecisionFixed)
	{
		// A non-finite value never counts as different either. This method is therefore not the
		// negation of AreEqualUlpBounded for NaN or infinity.
		if (!FixedPoint.IsFinite(a) || !FixedPoint.IsFinite(b))
		{
			return false;
		}

		if (AreBothNearZero(a, b, ulPrecisionFixed))
		{
			return false;
		}

		int n = FixedPoint.FloatBitsAbs(a);
		int b2 = FixedPoint.FloatBitsAbs(b);
		// This is the exact negation of the within-precision test: true once the integers differ
		// by the precision or more, in either direction.
		return n >= b2 + ulPrecisionFloat || !(b2 < n + ulPrecisionFloat);
	}

	/// <summary>
	/// FloatsSufficientlyDifferent.
	/// </summary>
	/// <param name="a">First value to compare.</param>
	/// <param name="b">Second value to compare.</param>
	/// <param name="ulPrecisionFloat">Precision to compare float.</param>
	/// <returns>True if they differ by at least the precision.</returns>
	private static bool DifferByUlps(float a, float b, int ulPrecisionFloat)
	{
		int n = FixedPoint.FloatBitsAbs(a);
		int b2 = FixedPoint.FloatBitsAbs(b);
		// This is the exact negation of AreWithinUlps for the same precision. A difference of
		// exactly the precision counts as different.
		return n >= b2 + ulPrecisionFloat || !(b2 < n + ulPrecisionFloat);
	}

	/// <summary>
	/// Returns true if check is less than limit by at least the given number of ulps.
	/// </summary>
	/// <param name="check">Value to check.</param>
	/// <param name="limit1">Value to check against.</param>
	/// <param name="numberOfUlps">Number of ulps to compare float.</param>
	/// <param name="nearZeroUlps">Precision for values close to zero.</param>
	/// <returns>True if check is significantly less than limit1.</returns>
	private static bool IsLessByUlps(float check, float limit1, int numberOfUlps, int nearZeroUlps)
	{
		if (AreBothNearZero(check, limit1, nearZeroUlps))
		{
			// Near zero, the integer comparison is replaced by an absolute margin of numberOfUlps
			// float epsilons; 16 gives 2^-19 ≈ 1.9e-6. A value exactly at the margin counts as
			// less.
			return check <= limit1 - 1.1920929E-07f * numberOfUlps;
		}

		int num = FixedPoint.FloatBitsAbs(check);
		int num2 = FixedPoint.FloatBitsAbs(limit1);
		return num <= num2 - numberOfUlps;
	}

	/// <summary>
	/// Returns true if check is not greater than limit by the given number of ulps or more.
	/// </summary>
	/// <param name="check">Value to check.</param>
	/// <param name="limit1">Value to check against.</param>
	/// <param name="numberOfUlps">Number of ulps to compare float.</param>
	/// <param name="nearZeroUlps">Precision for values close to zero.</param>
	/// <returns>True if check is not significantly greater than limit1.</returns>
	private static bool IsNotGreaterByUlps(float check, float limit1, int numberOfUlps, int nearZeroUlps)
	{
		if (AreBothNearZero(check, limit1, nearZeroUlps))
		{
			// Same absolute margin as IsLessByUlps, but the comparison is strict, so reaching the
			// margin counts as greater.
			return check < limit1 + 1.1920929E-07f * numberOfUlps;
		}

		int num = FixedPoint.FloatBitsAbs(check);
		int num2 = FixedPoint.FloatBitsAbs(limit1);
		return num < num2 + numberOfUlps;
	}

	/// <summary>
	/// Returns true if both values are close to zero.
	/// </summary>
	/// <param name="a">Value to check.</param>
	/// <param name="b">Check against.</param>
	/// <param name="numberOfUlps">Number of ulps defining the threshold.</param>
	/// <returns>True if both are within the threshold of zero.</returns>
	private static bool AreBothNearZero(float a, float b, int numberOfUlps)
	{
		// The threshold is half the precision in float epsilons, computed in float. A precision of
		// 16 gives 2^-20 ≈ 9.5e-7, 2 gives 2^-23 ≈ 1.2e-7, and 1024 gives 2^-14 ≈ 6.1e-5. Both
		// values must lie inside it.
		float eps = 1.1920929E-07f * numberOfUlps / 2f;
		return Math.Abs(a) <= eps && Math.Abs(b) <= eps;
	}
}

internal sealed class EnumHeaderDeserializer : HeaderReaderBase
{
	public EnumHeaderDeserializer()
	{
	}

	internal override bool DeserializeFrom(ref RecordBase4 wrp, System.IO.Stream wfStr)
	{
	    var wfAssoc = new ChannelWrapper(wrp);
	    var reader = new System.IO.BinaryReader(wfStr);
	    // BinaryReader reads little-endian, and a stream with fewer than 2 bytes left throws
	    // EndOfStreamException. The reader is left undisposed so the caller's stream stays open.
	    var recordType = reader.ReadUInt16();
	    // Enum.IsDefined throws when the value's type differs from the enum's underlying type, so
	    // ChannelState2 must be backed by ushort. Only declared members pass, not combinations of
	    // them.
	    if (Enum.IsDefined(typeof(ChannelState2), recordType))
	    {
	        wfAssoc.SetStateHandle((ChannelState2)recordType);
	    }
	    else
	    {
	        // On an unknown type, wrp is left unchanged, but its 2 bytes have already been
	        // consumed from the stream.
	        return false;
	    }

	    // The gain is read only when lsz() exceeds 4. Otherwise no further bytes are consumed and
	    // SetGain is not called.
	    if (wfAssoc.lsz() > 4U)
	    {
	        wfAssoc.SetGain(reader.ReadInt16());
	    }
	    // The caller's reference is replaced with the wrapper only on success.
	    wrp = wfAssoc;
	    return true;
	}
}
