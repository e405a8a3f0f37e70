using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// The byte packs every value: 0 is auto, 1 to 100 is a column count, and 101, 102 and 103 are
/// inherit, initial and unset.
/// </summary>
internal struct ColumnCount
	: IValueItem,
	 ICssValue,
	 IEquatable<IValueItem>,
	 IEquatable<ColumnCount>
{
	public const string Name = "column-count";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte number;

	/// <summary>
	///     Initializes a new instance of the <see cref="ColumnCount" /> structure
	/// </summary>
	/// <param name="number">The column count</param>
	private ColumnCount(byte number)
	{
		this.number = number;
	}

	/// <summary>
	///     Alias for the property value 'auto', indicating that column count value is decided by the user agent.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ColumnCount Auto = new ColumnCount(0);

	/// <summary>
	///     Alias for the property value 'inherit', which indicates that the value of the 'column-count'
	///     property of an element is to be inherited from the parent element of that element. If the element is a root
	///     element, then the value is set to the initial value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ColumnCount Inherit = new ColumnCount(101);

	/// <summary>
	///     Initial value of the 'column-count' property.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ColumnCount Initial = new ColumnCount(102);

	/// <summary>
	///     Alias for the property value 'unset', which indicates that the value of the 'column-count'
	///     property of an element is to be inherited from the parent element of that element if the
	///     property is an inherited property, and set the value to initial otherwise.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ColumnCount Unset = new ColumnCount(103);

	public string PropertyName() => Name;

	public bool IsValid() => false;

	public CssValueKind GetPropertyType() => CssValueKind.DistributionGrid;

	public bool IsPropertyTypeAuto() => number == 0;

	/// <summary>
	/// True for the inherit, initial and unset codes.
	/// </summary>
	public bool IsCssWideKeyword() => number >= 101;

	public bool IsNumber() => number >= 1 && number <= 100;

	/// <summary>
	///     Returns the count of columns, if the value is number-defined.
	/// </summary>
	/// <exception cref="T:System.InvalidOperationException">Value isn't number defined</exception>
	/// <returns>The count of columns</returns>
	public byte GetNumber()
	{
		if (!IsNumber())
		{
			throw new InvalidOperationException("Current value is not a number-defined");
		}

		return number;
	}

	/// <summary>
	/// Checks run from auto, through the numbers, to the keyword codes. Any other byte throws.
	/// </summary>
	public string ToValueString()
	{
		if (IsPropertyTypeAuto())
		{
			return "auto";
		}

		if (IsNumber())
		{
			return number.ToString();
		}

		if (number == 101)
		{
			return "inherit";
		}

		if (number == 102)
		{
			return "initial";
		}

		if (number == 103)
		{
			return "unset";
		}

		throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", (object)number));
	}

	public string ToCssString(IStringAttributes emitter)
		=> HtmlSerializer.FormatCssDeclaration(Name, ToValueString(), emitter);

	public void WriteCss(IStringAttributes emitter, TextWriter textWriter)
		=> HtmlSerializer.WriteCssDeclaration(Name, ToValueString(), emitter, textWriter);

	public bool Equals(ColumnCount other) => number == other.number;

	/// <summary>
	/// Boxes and compares through Equals(object), so only a ColumnCount with the same byte is
	/// equal.
	/// </summary>
	bool IEquatable<IValueItem>.Equals(IValueItem other) => Equals((object)other);

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		return obj is ColumnCount columnCount && Equals(columnCount);
	}

	public override int GetHashCode() => number.GetHashCode();

	public static bool operator ==(ColumnCount a, ColumnCount b) => a.Equals(b);

	public static bool operator !=(ColumnCount a, ColumnCount b) => !a.Equals(b);

	/// <summary>
	///     Returns a new instance of <see cref="ColumnCount" />, which represents the property value
	///     'number', that is <paramref name="columnCountNumber" />. Number is a number-defined value, which can be checked by using
	///     <see cref="IsNumber" /> method
	/// </summary>
	/// <param name="columnCountNumber">A count of columns</param>
	/// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="columnCountNumber" /> is out of range</exception>
	/// <returns>New instance of column count</returns>
	public static ColumnCount FromNumber(byte columnCountNumber)
	{
		if (columnCountNumber < 1)
		{
			throw new ArgumentOutOfRangeException(nameof(columnCountNumber), columnCountNumber,
				"Number, which represents a column count, should be strictly positive integer for the 'column-count' declaration");
		}

		const byte maxColumnCount = 100;
		if (columnCountNumber > maxColumnCount)
		{
			throw new ArgumentOutOfRangeException(nameof(columnCountNumber), columnCountNumber,
				string.Format("Numbers bigger then '{0}' are not supported for the '{1}' declaration", maxColumnCount,
					"column-count"));
		}

		return new ColumnCount(columnCountNumber);
	}
}
