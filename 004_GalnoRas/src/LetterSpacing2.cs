using System;
using System.IO;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// Represents "letter-spacing" CSS property
/// </summary>
internal struct LetterSpacing2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<LetterSpacing2>
{
	/// <summary>
	/// The property name
	/// </summary>
	public const string Name = "letter-spacing";

	/// <summary>
	/// Holds one of the byte constants declared below. A default(LetterSpacing2) has 0 here, so it
	/// reads as the normal value.
	/// </summary>
	private readonly byte _type;
	/// <summary>
	/// Meaningful only when _type is LengthType. Otherwise it stays default(Length), so two keyword
	/// values with the same type always compare equal.
	/// </summary>
	private readonly Length _length;

	/// <summary>
	/// Determines whether this instance represents the normal value.
	/// </summary>
	/// <returns>True if this instance represents the normal value, otherwise false.</returns>
	public bool IsNormal { get { return _type == NormalType; } }

	/// <summary>
	/// Determines whether this instance represents defined inheritance value.
	/// </summary>
	/// <returns>True if this instance represents defined inheritance value, otherwise false.</returns>
	public bool IsSpecial { get { return _type >= InheritType && _type <= UnsetType; } }

	/// <summary>
	/// Determines whether this instance represents specific length.
	/// </summary>
	/// <returns>True if this instance represents specific length, otherwise false.</returns>
	public bool IsLength() { return _type == LengthType; }

	/// <summary>
	/// Gets length
	/// </summary>
	/// <returns>The length value</returns>
	public Length GetLength()
	{
		// Keyword values hold a default length; reading it would give a meaningless value, so it
		// is refused.
		if (!IsLength())
			throw new InvalidOperationException("Current lettter-spacing value is not a length-defined");

		return _length;
	}

	/// <summary>
	/// Gets the serialized property value
	/// </summary>
	public string SerializedValue
	{
		get
		{
			switch (_type)
			{
				case NormalType:
					return "normal";
				case LengthType:
					// A length value serializes through its own default format, with whatever unit
					// it carries.
					return _length.SerializeDefault();
				case InheritType:
					return "inherit";
				case InitialType:
					return "initial";
				case UnsetType:
					return "unset";
				// Reached only if _type holds a value outside the five constants.
				default:
					throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", _type));
			}
		}
	}

	/// <summary> 
	/// Serializes the property using given formatting. 
	/// </summary> 
	/// <param name="formatter">The formatting that will be used to output value.</param> 
	/// <returns>Returns a <see cref="System.String"/> object that represents the current <see cref="ICssValue"/> object.</returns> 
	public string ToCssString(IStringAttributes formatter) { return HtmlSerializer.FormatCssDeclaration(Name, SerializedValue, formatter); }
	/// <summary> 
	/// Serializes the property using given formatting. 
	/// </summary> 
	/// <param name="formatter">The formatting that will be used to output value.</param> 
	/// <param name="writer">The text writer object to perform serialization into.</param> 
	public void WriteCss(IStringAttributes formatter, TextWriter writer) { HtmlSerializer.WriteCssDeclaration(Name, SerializedValue, formatter, writer); }

	/// <summary>
	/// Returns hash code based on property value
	/// </summary>
	/// <returns>Property hash</returns>
	public override int GetHashCode()
	{
		// Only the type is hashed. Equal values always share a type, so the hash agrees with
		// Equals, but every length value hashes alike.
		return _type.GetHashCode();
	}

	/// <summary>
	/// Tests for equality with another property
	/// </summary>
	/// <param name="other">Property to compare</param>
	/// <returns>True if properties have the same value</returns>
	public bool Equals(LetterSpacing2 other) { return _type == other._type && _length == other._length; }
	/// <summary>
	/// Boxes the argument and defers to Equals(object), so only another LetterSpacing2 can compare
	/// equal.
	/// </summary>
	bool IEquatable<IValueItem>.Equals(IValueItem other) { return Equals((object)other); }

	/// <summary>
	/// Tests for equality with another property
	/// </summary>
	/// <param name="other">Property to compare (a letter-spacing value is expected)</param>
	/// <returns>True if properties have the same value</returns>
	public override bool Equals(object other) { return !Validator.IsNull(other) && other is LetterSpacing2 value && Equals(value); }

	/// <summary>
	/// Tests two properties for equality
	/// </summary>
	/// <param name="a">The first property</param>
	/// <param name="b">The second property</param>
	/// <returns><c>true</c> if the objects are equal; otherwise, <c>false</c></returns>
	public static bool operator ==(LetterSpacing2 a, LetterSpacing2 b) { return a.Equals(b); }

	/// <summary>
	/// Tests two properties for inequality.
	/// </summary>
	/// <param name="a">The first property</param>
	/// <param name="b">The second property</param>
	/// <returns><c>true</c> if the objects are not equal; otherwise, <c>false</c></returns>
	public static bool operator !=(LetterSpacing2 a, LetterSpacing2 b) { return !a.Equals(b); }


	/// <summary>
	/// Sets explicit length value for letter-spacing
	/// </summary>
	/// <param name="length">The length value. Unitless and percentage values are not allowed</param>
	/// <returns>The letter-spacing value</returns>
	public static LetterSpacing2 FromLength(Length length)
	{
		// Unitless and percentage lengths are rejected here, so a length-type value never carries
		// either unit.
		if (length.UnitType == Length.Unit.None)
			throw new ArgumentException("Unitless values are prohibited in the LetterSpacing property", "length");
		if (length.UnitType == Length.Unit.Percent)
			throw new ArgumentException("Percentage values are prohibited in the LetterSpacing property", "length");

		return new LetterSpacing2(length);
	}

	private LetterSpacing2(byte type)
	{
		_type = type;
		// Keyword values keep a default length so Equals, which also compares _length, matches on
		// type alone.
		_length = default(Length);
	}

	private LetterSpacing2(Length length)
	{
		// 1 is LengthType. This is the only constructor that stores a length.
		_type = 1;
		_length = length;
	}

	public string PropertyName { get { return Name; } }

	/// <summary>
	/// Every value that can be built is a legal letter-spacing value, so this is always true.
	/// </summary>
	public bool IsValid { get { return true; } }

	public CssValueKind ValueKind { get { return CssValueKind.Text; } }


	/// <summary>
	/// IsSpecial tests the range InheritType..UnsetType, so these three must stay contiguous and
	/// ordered. Renumbering them changes which values count as special.
	/// </summary>
	private const byte NormalType = 0;
	private const byte LengthType = 1;
	private const byte InheritType = 2;
	private const byte InitialType = 3;
	private const byte UnsetType = 4;

	/// <summary>
	/// Gets the Normal Letter Spacing instance
	/// </summary>
	public static readonly LetterSpacing2 Normal = new LetterSpacing2(NormalType);

	/// <summary>
	/// Gets the Inherit Letter Spacing instance
	/// </summary>
	public static readonly LetterSpacing2 Inherit = new LetterSpacing2(InheritType);

	/// <summary>
	/// Gets the Initial Letter Spacing instance
	/// </summary>
	public static readonly LetterSpacing2 Initial = new LetterSpacing2(InitialType);

	/// <summary>
	/// Gets the Unset Letter Spacing instance
	/// </summary>
	public static readonly LetterSpacing2 Unset = new LetterSpacing2(UnsetType);
}
