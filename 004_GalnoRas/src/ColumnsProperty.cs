/*
 * Holds the CSS "columns" shorthand as either one of four global keywords or a pair of column
 * width and column count, and turns it into declaration text. The kind byte picks the form: 0
 * means the width and count fields carry the value, and 1 to 3 are the shared Inherit, Initial and
 * Unset instances. Value builds the text, which ToCssString and WriteCss hand to HtmlSerializer
 * together with the property name. Equality compares kind, count and width, so two separately
 * created instances with the same parts are equal.
 */
using System;
using System.IO;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal sealed class ColumnsProperty : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<ColumnsProperty>
{
	public const string Name = "columns";

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte kind;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ColumnWidth width;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ColumnCount count;

	private ColumnsProperty(byte enumValue)
	{
		kind = enumValue;
	}

	/// <summary>
	/// Leaves kind at 0, so instances built by Create always use the width/count form.
	/// </summary>
	private ColumnsProperty(ColumnWidth width, ColumnCount count)
	{
		this.width = width;
		this.count = count;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ColumnsProperty Auto = new ColumnsProperty(0);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ColumnsProperty Inherit = new ColumnsProperty(1);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ColumnsProperty Initial = new ColumnsProperty(2);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ColumnsProperty Unset = new ColumnsProperty(3);

	public string PropertyName
	{
		get
		{
			return Name;
		}
	}

	public bool IsValid
	{
		get
		{
			return false;
		}
	}

	public CssValueKind ValueKind
	{
		get
		{
			return CssValueKind.MultipleValues;
		}
	}

	public bool IsAuto
	{
		// True only for the width/count form with both parts auto; a global keyword never counts
		// as auto, even though Auto also has kind 0.
		get
		{
			if (kind == 0)
			{
				if (!width.IsAuto)
				{
					return false;
				}
				return count.IsAuto;
			}
			return false;
		}
	}

	public bool IsGlobal
	{
		get
		{
			return kind > 0;
		}
	}

	public ColumnWidth Width()
	{
		return width;
	}

	public void SetWidth(ColumnWidth value)
	{
		// Global keywords belong to the whole shorthand through kind, so a part carrying one is
		// rejected to keep the two forms apart.
		if (value.IsGlobal)
		{
			throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "column-width"), "value");
		}
		width = value;
	}

	public ColumnCount Count()
	{
		return count;
	}

	public void SetCount(ColumnCount value)
	{
		if (value.IsGlobal)
		{
			throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "column-count"), "value");
		}
		count = value;
	}

	public string Value
	{
		get
		{
			// For kind 0 an auto part is left out unless both are auto; for example a count of 3
			// with a width of "10em" gives "3 10em", count auto with width "10em" gives "10em",
			// and both auto give "auto auto".
			switch (kind)
			{
			case 0:
				if (count.IsAuto && width.IsAuto)
				{
					return "auto auto";
				}
				if (count.IsAuto)
				{
					return width.Value;
				}
				if (width.IsAuto)
				{
					return count.Value;
				}
				return count.GetNumber() + " " + width.Value;
			case 1:
				return "inherit";
			case 2:
				return "initial";
			case 3:
				return "unset";
			default:
				// Any kind outside 0 to 3 ends here with an exception rather than producing text.
				throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
			}
		}
	}

	public string ToCssString(IStringAttributes attributes)
	{
		string propertyName = PropertyName;
		string value = Value;
		IStringAttributes cssValueSimplification = attributes;
		return HtmlSerializer.FormatCssDeclaration(propertyName, value, cssValueSimplification);
	}

	public void WriteCss(IStringAttributes attributes, TextWriter writer)
	{
		string propertyName = PropertyName;
		string value = Value;
		IStringAttributes cssValueSimplification = attributes;
		TextWriter textWriter = writer;
		HtmlSerializer.WriteCssDeclaration(propertyName, value, cssValueSimplification, textWriter);
	}

	/// <summary>
	/// Checks reference identity first, so two nulls are equal, and a single null side is unequal
	/// before any field is read.
	/// </summary>
	private static bool AreEqual(ColumnsProperty instance1, ColumnsProperty instance2)
	{
		if ((object)instance1 == instance2)
		{
			return true;
		}
		if ((object)instance2 == null)
		{
			return false;
		}
		if ((object)instance1 == null)
		{
			return false;
		}
		if (instance1.kind != instance2.kind)
		{
			return false;
		}
		if (instance1.count == instance2.count)
		{
			return instance1.width == instance2.width;
		}
		return false;
	}

	public bool Equals(ColumnsProperty other)
	{
		return AreEqual(this, other);
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// Goes through the object overload, so any IValueItem that is not a ColumnsProperty
		// compares unequal.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj is ColumnsProperty other)
		{
			return Equals(other);
		}
		return false;
	}

	public static bool operator ==(ColumnsProperty instance1, ColumnsProperty instance2)
	{
		return AreEqual(instance1, instance2);
	}

	public static bool operator !=(ColumnsProperty instance1, ColumnsProperty instance2)
	{
		return !AreEqual(instance1, instance2);
	}

	public static ColumnsProperty Create(Length length, byte number)
	{
		return new ColumnsProperty(ColumnWidth.FromLength(length), ColumnCount.FromNumber(number));
	}
}
