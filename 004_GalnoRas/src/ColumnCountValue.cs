using System;
using System.Diagnostics;

/// <summary>
/// Represents the `column-count` CSS declaration.
/// </summary>
internal struct ColumnCountValue : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<ColumnCountValue>
{
	/// <summary>
	/// The declaration name.
	/// </summary>
	public const string Name = "column-count";

	// IMPLEMENTATION NOTE:
	// Zero value is an auto-keyword. Other "common css keywords" are presented with values over 100.
	// All non-negative integer values must be presented by the underlying value itself. Negative integers are not supported.
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte value;

	/// <summary>
	/// Initializes a new <see cref="ColumnCountValue"/> instance.
	/// </summary>
	private ColumnCountValue(byte value) => this.value = value;

	/// <summary>
	/// The `auto` keyword value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ColumnCountValue Auto = new ColumnCountValue(0);

	/// <summary>
	/// Predefined CSS keyword value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ColumnCountValue Inherit = new ColumnCountValue(101);

	/// <summary>
	/// Predefined CSS keyword value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ColumnCountValue Initial = new ColumnCountValue(102);

	/// <summary>
	/// Predefined CSS keyword value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ColumnCountValue Unset = new ColumnCountValue(103);

	/// <summary>
	/// The declaration name.
	/// </summary>
	public string Version() => Name;

	/// <summary>
	/// Always returns `false`.
	/// </summary>
	public bool IsDeprecated() => false;

	/// <summary>
	/// Returns a category of this value.
	/// </summary>
	public ValueKind Origin() => ValueKind.Number;

	/// <summary>
	/// Returns a value indicating whether the current value represents
	/// the `auto` CSS keyword.
	/// </summary>
	public bool HashKey() => this.value == 0;

	/// <summary>
	/// Returns a value indicating whether the current value represents a value
	/// that is defined with a CSS keyword.
	/// </summary>
	public bool IsStable() => this.value >= 101;

	/// <summary>
	/// Returns a value indicating whether the current value represents
	/// a count.
	/// </summary>
	/// <returns>
	/// `true` if <see cref="GetNumber"/> provides a non-breaking value; otherwise `false`.
	/// </returns>
	public bool IsNumber() => this.value >= 1 && this.value <= 100;

	/// <summary>
	/// Gets the declaration value as a numeric value.
	/// </summary>
	/// <returns>
	/// When the value represents a count a corresponding number is returned; otherwise an exception is raised.
	/// </returns>
	/// <exception cref="InvalidOperationException">
	/// Raised when the value is not defined by a number.
	/// </exception>
	public byte GetNumber()
	{
		// Only 1–100 count. Auto and the keywords throw instead of leaking their internal codes;
		// Inherit would otherwise read as 101.
		if (this.IsNumber())
		{
			return this.value;
		}
		else
		{
			throw new InvalidOperationException("Current value is not a number-defined");
		}
	}

	/// <summary>
	/// Returns a textual representation of the current value.
	/// </summary>
	public string Revision()
	{
		// Order matters: 0 (auto) is tested before the 1–100 count range and the keyword codes
		// 101–103 after it. default(ColumnCountValue) also holds 0, so it prints "auto".
		if (this.HashKey())
		{
			return "auto";
		}
		else if (this.IsNumber())
		{
			return this.value.ToString();
		}
		else if (this.value == 101)
		{
			return "inherit";
		}
		else if (this.value == 102)
		{
			return "initial";
		}
		else if (this.value == 103)
		{
			return "unset";
		}

		// Only bytes 104–255 get here, and no member shown produces them because the constructor
		// is private and FromNumber stops at 100.
		throw new InvalidOperationException(
			String.Format("Unexpected value '{0}' has occurred", this.value));
	}

	/// <summary>
	/// Creates a string representing the overall CSS declaration for the current value.
	/// </summary>
	public string FormatDeclaration(FormatOptions format)
	{
		var name = Name;
		// Revision throws for an unknown code, so no declaration text is built for it.
		var value = this.Revision();

		var declaration = CssWriter.WriteDeclaration(name, value, format);
		return declaration;
	}

	/// <summary>
	/// Writes the overall CSS declaration for the current value to the specified <paramref name="output"/>.
	/// </summary>
	public void FormatDeclaration(FormatOptions format, System.IO.TextWriter output)
	{
		var name = Name;
		var value = this.Revision();

		// Same text as the string overload, written to output instead of returned.
		CssWriter.WriteDeclaration(name, value, format, output);
	}

	/// <summary>
	/// Returns a value indicating whether the current <see cref="ColumnCountValue"/> value is equal to the <paramref name="other"/>.
	/// </summary>
	public bool Equals(ColumnCountValue other) => this.value == other.value;

	/// <summary>
	/// Returns a value indicating whether the current <see cref="ColumnCountValue"/> value is equal to the <paramref name="other"/>.
	/// </summary>
	bool IEquatable<IVersionedItem>.Equals(IVersionedItem other) => this.Equals((object)other);

	/// <inheritdoc />
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		// Only a boxed ColumnCountValue can match. The IVersionedItem overload also routes here,
		// so any other IVersionedItem type is never equal, even one named "column-count".
		if (obj is ColumnCountValue)
		{
			return this.Equals((ColumnCountValue)obj);
		}

		return false;
	}

	/// <inheritdoc />
	public override int GetHashCode() => this.value.GetHashCode();

	/// <summary>
	/// Returns a value indicating whether two <see cref="ColumnCountValue"/> values are equal.
	/// </summary>
	public static bool operator ==(ColumnCountValue left, ColumnCountValue right) => left.Equals(right);

	/// <summary>
	/// Returns a value indicating whether two <see cref="ColumnCountValue"/> values are not equal.
	/// </summary>
	public static bool operator !=(ColumnCountValue left, ColumnCountValue right) => !(left.Equals(right));

	/// <summary>
	/// Creates a <see cref="ColumnCountValue"/> instance representing a number defined value.
	/// </summary>
	/// <exception cref="ArgumentOutOfRangeException">
	/// Raised when <paramref name="columnCountNumber"/> is invalid.
	/// </exception>
	public static ColumnCountValue FromNumber(byte columnCountNumber)
	{
		// Zero is rejected because it encodes auto; use Auto instead.
		if (columnCountNumber < 1)
		{
			throw new ArgumentOutOfRangeException(
				"columnCountNumber",
				columnCountNumber,
				"Number, which represents a column count, should be strictly positive integer for the 'column-count' declaration");
		}

		// The cap keeps counts apart from the keyword codes 101–103. For example, 101 would
		// otherwise turn into Inherit.
		if (columnCountNumber > 100)
		{
			const byte limit = 100;
			throw new ArgumentOutOfRangeException(
				"columnCountNumber",
				columnCountNumber,
				"Numbers bigger then '" + limit + "' are not supported for the 'column-count' declaration");
		}

		// For example, FromNumber(3) prints as "3" in the column-count declaration.
		return new ColumnCountValue(columnCountNumber);
	}
}
