using System;
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// Represents possible values of the <b>tab-size</b> property.
/// </summary>
internal struct TabSize : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<TabSize>
{
	/// <summary>
	/// Name of the property this type corresponds to.
	/// </summary>
	public const string Name = "tab-size";

	/// <summary>
	/// Contains a length value, when current instance stores one.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Length length;

	/// <summary>
	/// The constructor is private, so every stored length comes from the keyword fields or the two
	/// factories, which enforce the rules below.
	/// </summary>
	private TabSize(Length length)
	{
		this.length = length;
	}

	/// <summary>
	/// Represents a value of <c>inherit</c> keyword.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Length inherit = Length.FromValueWithUnit(-1, Length.Unit.Unitless);

	/// <summary>
	/// Represents a value of <c>initial</c> keyword.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Length initial = Length.FromValueWithUnit(-2, Length.Unit.Unitless);

	/// <summary>
	/// Represents a value of <c>unset</c> keyword.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Length unset = Length.FromValueWithUnit(-3, Length.Unit.Unitless);

	/// <summary>
	/// Represents an unassigned property value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TabSize Unspecified = default(TabSize);

	/// <summary>
	/// Represents a value, which indicates that the parent value of the property instance should be used.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TabSize Inherit = new TabSize(inherit);

	/// <summary>
	/// Represents a value, which indicates that the initial value of the property instance should be used.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TabSize Initial = new TabSize(initial);

	/// <summary>
	/// Represents a value, which indicates that either <see cref="Inherit"/> or <see cref="Initial"/> should be used, depending on the property's inheritedness.
	/// </summary>
	/// <remarks>
	/// If the property is <i>inherited</i>, this value acts as inherited, otherwise this value acts as initial.
	/// </remarks>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TabSize Unset = new TabSize(unset);

	/// <summary>
	/// Returns the name of the property this type corresponds to.
	/// </summary>
	/// <returns>The property name.</returns>
	public string PropertyName()
	{
		return Name;
	}

	/// <summary>
	/// Returns a value indicating whether this instance is valid.
	/// </summary>
	/// <returns>Always <c>true</c>.</returns>
	public bool IsValid()
	{
		// Every instance counts as valid, including Unspecified and the keywords.
		return true;
	}

	/// <summary>
	/// Returns the kind of this value.
	/// </summary>
	/// <returns>The kind of this value.</returns>
	public CssValueKind GetValueKind()
	{
		return CssValueKind.Single;
	}

	/// <summary>
	/// Returns a value indicating whether the stored length value is empty.
	/// </summary>
	/// <returns><c>true</c> if the stored length value is empty, otherwise <c>false</c>.</returns>
	public bool IsEmpty()
	{
		return this.length.IsEmpty();
	}

	/// <summary>
	/// Returns a value indicating whether this instance holds the <c>inherit</c>, <c>initial</c> or <c>unset</c> keyword.
	/// </summary>
	/// <returns><c>true</c> if this instance holds a keyword, otherwise <c>false</c>.</returns>
	public bool HoldsKeyword()
	{
		// Keywords are stored as unitless lengths of -1, -2 and -3. FromInteger refuses negatives
		// and FromLength refuses unitless values, so no real value can equal one of them.
		if (this.length == inherit)
			return true;

		if (this.length == initial)
			return true;

		return this.length == unset;
	}

	/// <summary>
	/// Gets a value indicates whether an authentic <see cref="DataTypes.Length"/> value has been stored in this instance.
	/// </summary>
	/// <returns><c>true</c> if an authentic <see cref="DataTypes.Length"/> value has been stored in this instance, otherwise <c>false</c>.</returns>
	/// <seealso cref="GetLength"/>
	public bool IsLength()
	{
		// Keywords are ruled out first because they are unitless too; after that, any unit other
		// than unitless marks a length.
		if (!HoldsKeyword())
			return this.length.UnitType != Length.Unit.Unitless;

		return false;
	}

	/// <summary>
	/// Gets a value indicates whether an integer value has been stored in this instance.
	/// </summary>
	/// <returns><c>true</c> if an integer value has been stored in this instance, otherwise <c>false</c>.</returns>
	/// <seealso cref="GetInteger"/>
	public bool IsInteger()
	{
		// Unitless storage marks an integer, since FromLength never stores a unitless value.
		if (!HoldsKeyword())
			return this.length.UnitType == Length.Unit.Unitless;

		return false;
	}

	/// <summary>
	/// Returns an integer value stored in this instance. Do not call this method if <see cref="IsInteger"/> method returned <c>false</c>.
	/// </summary>
	/// <returns>An integer value stored in this instance.</returns>
	/// <seealso cref="IsInteger"/>
	public int GetInteger()
	{
		if (!IsInteger())
			throw new InvalidOperationException("Cannot return an integer value, because current instance of 'TabSize' holds value of another type");

		// An empty stored length reads as 8.
		if (IsEmpty())
			return 8;

		// A stored 8 comes from FromInteger(0), so it is read back as 0.
		if (this.length.IntegerValue == 8)
			return 0;

		return this.length.IntegerValue;
	}

	/// <summary>
	/// Returns a <see cref="DataTypes.Length"/> value stored in this instance. Do not call this method if <see cref="IsLength"/> method returned <c>false</c>.
	/// </summary>
	/// <returns>An <see cref="DataTypes.Length"/> value stored in this instance.</returns>
	/// <seealso cref="IsLength"/>
	public Length GetLength()
	{
		if (!IsLength())
			throw new InvalidOperationException("Cannot return a Length value, because current instance of 'TabSize' holds value of another type");

		return this.length;
	}

	/// <summary>
	/// Converts the value of this instance to its equivalent string representation.
	/// </summary>
	/// <returns>A string representation of the value of this instance.</returns>
	public string GetValueText()
	{
		// Keywords are matched against the stored sentinel lengths and written by name; anything
		// else is written as an integer or a length.
		if (this.length == inherit) // is 'inherit'
			return "inherit";

		if (this.length == initial) // is 'initial'
			return "initial";

		if (this.length == unset) // is 'unset'
			return "unset";
		
		// Integer output goes through GetInteger so the 0/8 swap is undone before printing.
		if (IsInteger())
			return GetInteger().ToString();

		if (IsLength())
			return GetLength().SerializeDefault();

		throw new InvalidOperationException($"Unexpected value '{this.length.SerializeDefault()}' has occurred");
	}

	/// <summary>
	/// Returns a string that represents the property name and property value of this instance.
	/// </summary>
	/// <returns>A string that represents the property name and property value of this instance.</returns>
	public string ToCssString(IStringAttributes options)
	{
		return HtmlSerializer.FormatCssDeclaration(Name, GetValueText(), options);
	}

	/// <summary>
	/// Writes a string that represents the property name and property value of this instance to a <see cref="TextWriter"/>.
	/// </summary>
	/// <param name="options">An object that specifies style declaration options.</param>
	/// <param name="writer">An instance of <see cref="TextWriter"/> that text should be written to.</param>
	public void WriteCss(IStringAttributes options, System.IO.TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration(Name, GetValueText(), options, writer);
	}

	/// <summary>
	/// Indicates whether the current <see cref="TabSize"/> value is equal to another <see cref="TabSize"/> value.
	/// </summary>
	/// <param name="other">A <see cref="TabSize"/> value to compare with this instance.</param>
	/// <returns><c>true</c> if the current <see cref="TabSize"/> value is equal to <paramref name="other"/>; otherwise <c>false</c></returns>
	public bool Equals(TabSize other)
	{
		// Equality compares the stored length, so two values are equal exactly when they hold the
		// same keyword, the same stored integer or the same length.
		return this.length == other.length;
	}

	bool System.IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// Routed through Equals(object), so only another TabSize can compare equal.
		return Equals((object) other);
	}

	/// <summary>
	/// Indicates whether the current <see cref="TabSize"/> value is equal to another object.
	/// </summary>
	/// <param name="other">A object to compare with this instance.</param>
	/// <returns>true, if 'other' parameter is not null and equal to this instance; otherwise false.</returns>
	public override bool Equals(object other)
	{
		if (other == null)
			return false;

		if (other is TabSize)
			return Equals((TabSize) other);

		return false;
	}

	/// <summary>
	/// Returns the hash code for this instance.
	/// </summary>
	/// <returns>A 32-bit signed integer hash code.</returns>
	public override int GetHashCode()
	{
		// Hashes the same field Equals compares, so equal values get equal hash codes.
		return this.length.GetHashCode();
	}

	/// <summary>
	/// Indicates whether the left operand is equal to second operand.
	/// </summary>
	/// <param name="left">A first operand.</param>
	/// <param name="right">A second operand.</param>
	/// <returns><c>true</c> if 'left' is equal to 'right', otherwise <c>false</c>.</returns>
	public static bool operator ==(TabSize left, TabSize right)
	{
		return left.Equals(right);
	}

	/// <summary>
	/// Indicates whether the left operand is NOT equal to second operand.
	/// </summary>
	/// <param name="left">A first operand.</param>
	/// <param name="right">A second operand.</param>
	/// <returns><c>false</c> if 'left' is equal to 'right', otherwise <c>true</c>.</returns>
	public static bool operator !=(TabSize left, TabSize right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// Creates a new instance of <see cref="TabSize"/> structure which holds specified integer value.
	/// </summary>
	/// <param name="value">A value to be stored in a <see cref="TabSize"/> instance.</param>
	/// <returns>An instance of <see cref="TabSize"/> structure that holds specified value.</returns>
	/// <exception cref="ArgumentOutOfRangeException">Value cannot be negative.</exception>
	public static TabSize FromInteger(int value)
	{
		// Negative integers are refused because negative unitless lengths are reserved for the
		// keywords.
		if (value < 0)
			throw new ArgumentOutOfRangeException(nameof(value), value, "Integer value must be nonnegative");

		// 0 and 8 trade places in storage. For example, FromInteger(8) stores 0 and FromInteger(0)
		// stores 8, and GetInteger undoes this.
		if (value == 0) // swapped with the default value
			return new TabSize(Length.FromValueWithUnit(8, Length.Unit.Unitless));

		if (value == 8) // the default value is stored as zero
			return new TabSize(Length.FromValueWithUnit(0, Length.Unit.Unitless));

		return new TabSize(Length.FromValueWithUnit(value, Length.Unit.Unitless));
	}

	/// <summary>
	/// Creates a new instance of <see cref="TabSize"/> structure which holds specified <see cref="Length"/> value.
	/// </summary>
	/// <param name="value">A value to be stored in a <see cref="TabSize"/> instance.</param>
	/// <returns>An instance of <see cref="TabSize"/> structure that holds specified value.</returns>
	/// <exception cref="ArgumentOutOfRangeException">A specified <see cref="Length"/> value has unexpected unit type or negative value.</exception>
	public static TabSize FromLength(Length value)
	{
		if (value.IsNegative)
			throw new ArgumentOutOfRangeException(nameof(value), value, "Length value must be nonnegative");

		// Unitless lengths are refused because unitless storage means an integer or a keyword.
		if (value.UnitType == Length.Unit.Unitless)
			throw new ArgumentOutOfRangeException(nameof(value), value, "Length value cannot be a unitless");

		// Percentages are refused, so only lengths with a non-percent unit are stored.
		if (value.UnitType == Length.Unit.Percent)
			throw new ArgumentOutOfRangeException(nameof(value), value, "Length value cannot be a percentage");

		return new TabSize(value);
	}
}
