using System;
using System.IO;

/// <summary>
/// Max height CSS property value
/// https://www.w3.org/TR/css-box-3/#max-height
/// </summary>
internal struct MaxHeight : ICssLengthValue, IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<MaxHeight>
{
	/// <summary>
	/// Property name written in front of the value text by ToCssString and WriteCss.
	/// </summary>
	public const string Name = "max-height";

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte valueType;
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length;
	/// <summary>
	/// Keyword values store UnitlessZero as their length, so Equals and GetHashCode, which include
	/// the length, give one result per keyword.
	/// </summary>
	private MaxHeight(byte valueType)
	{
		this.valueType = valueType;
		length = GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.UnitlessZero;
	}
	/// <summary>
	/// Code 1 marks a length-defined value. Code 0 is none, and codes 2 to 4 are the global
	/// keywords.
	/// </summary>
	private MaxHeight(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length)
	{
		this.valueType = 1;
		this.length = length;
	}
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly MaxHeight None = new MaxHeight((byte) 0);
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly MaxHeight Inherit = new MaxHeight((byte) 2);
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly MaxHeight Initial = new MaxHeight((byte) 3);
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly MaxHeight Unset = new MaxHeight((byte) 4);
	[global::System.Runtime.CompilerServices.SpecialName]
	public string PropertyName() { return Name; }
	[global::System.Runtime.CompilerServices.SpecialName]
	public bool IsValid() { return false; }
	[global::System.Runtime.CompilerServices.SpecialName]
	public CssValueKind GetValueKind() { return CssValueKind.MaxHeight; }
	[global::System.Runtime.CompilerServices.SpecialName]
	public bool IsNone() { return valueType == 0; }
	[global::System.Runtime.CompilerServices.SpecialName]
	public bool IsGlobalKeyword() { return valueType >= 2 && valueType <= 4; } // See https://www.w3.org/TR/css3-values/#common-keywords
	[global::System.Runtime.CompilerServices.SpecialName]
	public bool IsZero() { return valueType == 1; } // Not a keyword, according to https://www.w3.org/TR/css3-values/#common-keywords
	[global::System.Runtime.CompilerServices.SpecialName]
	public GalnoRas.Editor.HtmlCss.Css.DataTypes.Length GetLength()
	{
		// Only length-defined values carry a length; calling this on none or a keyword throws.
		if (IsZero())
			return length;
		throw new InvalidOperationException("Current value is not a length-defined");
	}
	[global::System.Runtime.CompilerServices.SpecialName]
	public string GetCssText()
	{
		switch (valueType)
		{
			case 0:
				return "none";
			case 1:
				return length.SerializeDefault();
			case 2:
				return "inherit";
			case 3:
				return "initial";
			case 4:
				return "unset";
			default:
				// Reached only if a code outside 0 to 4 gets into valueType.
				throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", valueType));
		}
	}
	public string ToCssString(IStringAttributes options) { return HtmlSerializer.FormatCssDeclaration(Name, GetCssText(), options); }
	public void WriteCss(IStringAttributes options, TextWriter textWriter) { HtmlSerializer.WriteCssDeclaration(Name, GetCssText(), options, textWriter); }
	public bool Equals(MaxHeight other) { return valueType == other.valueType && length == other.length; }
	/// <summary>
	/// Goes through the object overload, so only another MaxHeight can compare equal.
	/// </summary>
	bool IEquatable<IValueItem>.Equals(IValueItem other) { return Equals((object) other); }
	public override bool Equals(object obj) { return obj != null && obj is MaxHeight && Equals((MaxHeight) obj); }
	public override int GetHashCode() { return (valueType.GetHashCode() * 397) ^ length.GetHashCode(); }
	public static bool operator ==(MaxHeight left, MaxHeight right) { return left.Equals(right); }
	public static bool operator !=(MaxHeight left, MaxHeight right) { return !left.Equals(right); }
	public static MaxHeight FromLength(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length)
	{
		// Lengths with Unknown units are rejected, so every length-defined value has a known unit.
		if (length.UnitType == GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.Units.Unknown)
			throw new ArgumentOutOfRangeException("length");
		return new MaxHeight(length);
	}
}
