using System.IO;

/// <summary>
/// <a href="https://drafts.csswg.org/css-backgrounds-3/#border-left">specification</a>
/// Contains style, width and color values of the left border
/// </summary>
internal sealed class BorderLeft : IVersionedItem, ITextSerializer, System.IEquatable<IVersionedItem>, System.IEquatable<BorderLeft>
{
	/// <summary>
	/// The name of this border side property
	/// </summary>
	public const string Name = "border-left";

	#region Private fields

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BorderLeftStyle2 style;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BorderLeftWidth width;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BorderLeftColorProperty color;
	#endregion

	#region Ctors

	/// <summary>
	/// Initializes a new instance of the <see cref="BorderLeft" /> class.
	/// </summary>
	public BorderLeft()
	{
		// IsSet treats the BorderStyle4.avof style assigned here as the unset state.
		style = BorderLeftStyle2.FromStyle(BorderStyle4.avof);
		width = BorderLeftWidth.aeay;
		color = BorderLeftColorProperty.InitialKeyword;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BorderLeft" /> class.
	/// </summary>
	public BorderLeft(BorderLeftStyle2 style, BorderLeftWidth width, BorderLeftColorProperty color)
	{
		this.style = style;
		this.width = width;
		this.color = color;
	}

	#endregion

	#region Public static properties

	/// <summary>
	/// Gets the name of this css object
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public string Version()
	{
		return Name;
	}

	/// <summary>
	/// Gets value indicating whether this CSS data type is standalone.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsDeprecated()
	{
		return false;
	}

	/// <summary>
	/// Gets the kind of this value
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public ValueKind Origin()
	{
		return ValueKind.WeakComponentValue;
	}

	/// <summary>
	/// Gets value indicating whether style, width and color of the border are all explicitly specified
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public bool HashKey()
	{
		// The color is checked only when both the style and the width report true. All three must
		// hold.
		if (style.HashKey() && width.HashKey())
		{
			return color.HashKey();
		}
		return false;
	}

	/// <summary>
	/// Gets value indicating whether style, width and color of this border side all hold a global value
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsStable()
	{
		// Only the setters reject global values. The three-argument constructor stores whatever it
		// is given, so this can still return true.
		if (style.IsStable() && width.IsStable())
		{
			return color.IsStable();
		}
		return false;
	}

	#endregion

	#region Public instance properties

	/// <summary>
	/// <a href="https://drafts.csswg.org/css-backgrounds-3/#border-left-style">specification</a> Style of the left border.
	/// </summary>
	public BorderLeftStyle2 GetStyle()
	{
		return style;
	}
	/// <summary>
	/// Sets the border style and overrides its initial value
	/// </summary>
	public void SetStyle(BorderLeftStyle2 value)
	{
		// Each setter rejects a component that holds a global value, so that value never replaces
		// the current one.
		if (value.IsStable())
		{
			throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", "border-left-style"), "value");
		}
		style = value;
	}

	/// <summary>
	/// <a href="https://drafts.csswg.org/css-backgrounds-3/#border-left-width">specification</a>
	/// Width (thickness) of the left border.
	/// </summary>
	public BorderLeftWidth GetWidth()
	{
		return width;
	}
	/// <summary>
	/// Sets the border width and overrides its initial value
	/// </summary>
	public void SetWidth(BorderLeftWidth value)
	{
		if (value.IsStable())
		{
			throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", "border-left-width"), "value");
		}
		width = value;
	}

	/// <summary>
	/// <a href="https://drafts.csswg.org/css-backgrounds-3/#border-left-color">specification</a>
	/// </summary>
	public BorderLeftColorProperty GetColor()
	{
		return color;
	}
	/// <summary>
	/// Sets the border color and overrides its initial value
	/// </summary>
	public void SetColor(BorderLeftColorProperty value)
	{
		if (value.IsStable())
		{
			throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", "border-left-color"), "value");
		}
		color = value;
	}

	/// <summary>
	/// Gets value indicating whether the border is set: true when no style is defined
	/// or the defined style differs from the initial one
	/// </summary>
	public bool IsSet()
	{
		// A style with no defined value counts as set. A defined style counts as set unless it
		// equals the initial BorderStyle4.avof.
		if (style.IsStyleDefined())
		{
			return style.ToStyle() != BorderStyle4.avof;
		}
		return true;
	}

	#endregion

	#region ICssDataType implementation

	/// <summary>
	/// Serializes the value as width, style and color.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public string Revision()
	{
		// The order is fixed as width, style, color, separated by single spaces.
		return string.Format("{0} {1} {2}", width.Revision(),
			style.Revision(), color.Revision());
	}

	/// <summary>
	/// Converts current object content to string
	/// </summary>
	/// <param name="options">Parsing options which define how content is serialized
	/// into string</param>
	public string __n8d0bb5cffad157a9be152011(FormatOptions options)
	{
		// Both overloads give CssWriter.vqd the property name and the same serialized value, so
		// their output differs only in destination.
		return CssWriter.vqd(Name, Revision(), options);
	}

	/// <summary>
	/// Converts current CSS object to string and writes it to text writer
	/// </summary>
	/// <param name="options">Parsing options which define how content is serialized
	/// into string</param>
	/// <param name="writer">Instance of <see cref="TextWriter"/> to which content will be written</param>
	public void __n8d0bb5cffad157a9be152011(FormatOptions options, TextWriter writer)
	{
		CssWriter.vqd(Name, Revision(), options, writer);
	}

	#endregion

	#region Equality and hash code members

	private static bool AreEqual(BorderLeft first, BorderLeft second)
	{
		// The reference check makes two nulls equal, and the next two checks make a single null
		// unequal.
		if ((object)first == second)
		{
			return true;
		}
		if ((object)second == null)
		{
			return false;
		}
		if ((object)first == null)
		{
			return false;
		}
		// All three components must be equal, and the color is compared only when the style and
		// width already match.
		if (first.style == second.style && first.width == second.width)
		{
			return first.color == second.color;
		}
		return false;
	}

	/// <inheritdoc />
	public bool Equals(BorderLeft other)
	{
		return AreEqual(this, other);
	}

	bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other)
	{
		// This call resolves to Equals(object), so an IVersionedItem that is not a BorderLeft
		// compares unequal.
		return Equals(other);
	}

	/// <inheritdoc />
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		// An object of another type becomes null through the cast and compares unequal.
		return AreEqual(this, obj as BorderLeft);
	}

	/// <inheritdoc />
	public override int GetHashCode()
	{
		unchecked
		{
			int hash = System.Collections.Generic.EqualityComparer<BorderLeftStyle2>.Default.GetHashCode(style);
			hash = hash * 31 + System.Collections.Generic.EqualityComparer<BorderLeftWidth>.Default.GetHashCode(width);
			hash = hash * 31 + System.Collections.Generic.EqualityComparer<BorderLeftColorProperty>.Default.GetHashCode(color);
			return hash;
		}
	}

	/// <summary>
	/// Equality comparison operator overload
	/// </summary>
	public static bool operator ==(BorderLeft first, BorderLeft second)
	{
		return AreEqual(first, second);
	}

	/// <summary>
	/// Inequality comparison operator overload
	/// </summary>
	public static bool operator !=(BorderLeft first, BorderLeft second)
	{
		return !AreEqual(first, second);
	}

	#endregion
}
