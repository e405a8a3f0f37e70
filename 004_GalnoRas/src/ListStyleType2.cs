/*
 * Represents a value of the CSS list-style-type property as one of six kinds: a named keyword, a
 * custom string, none, or one of the wide keywords inherit, initial and unset. The kind byte
 * selects which fields matter and drives GetValueString. The two serializers quote custom strings
 * before handing the value to HtmlSerializer. Equality compares kind, keyword and string together,
 * and the nested ListStyleKeyword struct gives the keywords byte-backed value equality.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class ListStyleType2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<ListStyleType2> {
	/// <summary>
	/// Encodes the variant: 0 keyword, 1 custom string, 2 none, 3 inherit, 4 initial, 5 unset.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte kind;
	public const string Name = "list-style-type";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ListStyleKeyword keyword;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string customString;

	/// <summary>
	/// Used only for the keywordless kinds 2 to 5; keyword is pinned to Automatic so equality and
	/// hashing stay stable across instances.
	/// </summary>
	private ListStyleType2(byte kind) {
		this.kind = kind;
		keyword = ListStyleKeyword.Automatic;
	}

	private ListStyleType2(ListStyleKeyword keyword) {
		kind = 0;
		this.keyword = keyword;
	}

	/// <summary>
	/// keyword stays at the struct default, whose byte is 0 like Automatic, so custom values
	/// compare on the string alone.
	/// </summary>
	private ListStyleType2(string customString) {
		kind = 1;
		this.customString = customString;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ListStyleType2 None = new ListStyleType2((byte)(2));
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ListStyleType2 Disc = new ListStyleType2(ListStyleKeyword.Disc);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ListStyleType2 Inherit = new ListStyleType2((byte)(3));
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ListStyleType2 Initial = new ListStyleType2((byte)(4));
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ListStyleType2 Unset = new ListStyleType2((byte)(5));

	[SpecialName]
	public string PropertyName() {
		return Name;
	}

	[SpecialName]
	public bool IsValid() {
		return true;
	}

	[SpecialName]
	public CssValueKind GetValueKind() {
		return default(CssValueKind);
	}

	/// <summary>
	/// True only for the Disc keyword, matching the Disc instance; none and the wide keywords do
	/// not count as defaults.
	/// </summary>
	[SpecialName]
	public bool IsDefault() {
		if (kind != 0)
		{
			return false;
		}
		return keyword == ListStyleKeyword.Disc;
	}

	/// <summary>
	/// Kinds 3 to 5 count as wide keywords; none (kind 2) is a value of its own and returns false.
	/// </summary>
	[SpecialName]
	public bool IsCssWideKeyword() {
		if (kind < 3)
		{
			return false;
		}
		return kind <= 5;
	}

	public bool IsKeyword() {
		return kind == 0;
	}

	public bool IsCustom() {
		return kind == 1;
	}

	public ListStyleKeyword GetKeyword() {
		return keyword;
	}

	public string GetCustomString() {
		return customString;
	}

	[SpecialName]
	public string GetValueString() {
		if (kind == 0)
		{
			return keyword.ToKeywordString();
		}
		if (kind == 1)
		{
			return customString;
		}
		if (kind == 2)
		{
			return "none";
		}
		if (kind == 3)
		{
			return "inherit";
		}
		if (kind == 4)
		{
			return "initial";
		}
		if (kind == 5)
		{
			return "unset";
		}
		// Reached only if kind lies outside 0 to 5, which the constructors here never produce.
		throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
	}

	public string ToCssString(IStringAttributes attributes) {
		char quote;
		string	value;
		// Custom strings are wrapped in the closing quote from attributes, so with a double quote
		// the string abc becomes "abc"; keywords are written bare.
		if (IsCustom())
		{
			quote = (char)attributes.GetClosingQuote();
			value = quote.ToString() + GetValueString() + quote.ToString();
		}
		else
		{
			value = GetValueString();
		}
		// FormatCssDeclaration receives the property name, the possibly quoted value and the same
		// attributes.
		return HtmlSerializer.FormatCssDeclaration(Name, value, attributes);
	}

	/// <summary>
	/// Builds the value the same way as ToCssString, but writes the declaration to writer instead
	/// of returning it.
	/// </summary>
	public void WriteCss(IStringAttributes attributes, TextWriter writer) {
		char quote;
		string	value;
		if (IsCustom())
		{
			quote = (char)attributes.GetClosingQuote();
			value = quote.ToString() + GetValueString() + quote.ToString();
		}
		else
		{
			value = GetValueString();
		}
		HtmlSerializer.WriteCssDeclaration(Name, value, attributes, writer);
	}

	private static bool AreEqual(ListStyleType2 left, ListStyleType2 right) {
		// This also covers both sides being null, which counts as equal.
		if (ReferenceEquals(left, right))
		{
			return true;
		}
		if (ReferenceEquals(right, null))
		{
			return false;
		}
		if (ReferenceEquals(left, null))
		{
			return false;
		}
		// Comparing keyword for every kind works because the non-keyword kinds all hold the byte 0
		// there.
		return (left.kind == right.kind && left.keyword == right.keyword && string.Equals(left.customString, right.customString, StringComparison.Ordinal));
	}

	public bool Equals(ListStyleType2 other) {
		return AreEqual(this, other);
	}

	/// <summary>
	/// Routes through Equals(object), so any IValueItem that is not a ListStyleType2 compares
	/// false.
	/// </summary>
	bool IEquatable<IValueItem>.Equals(IValueItem other) {
		return Equals((object)other);
	}

	public override bool Equals(object obj) {
		if (obj == null)
		{
			return false;
		}
		return AreEqual(this, obj as ListStyleType2);
	}

	public override int GetHashCode() {
		// Example for Disc: kind 0 gives 0, then (0 ^ 1) * 397 = 397, and a null string adds
		// nothing, so the hash is 397.
		int	hash = kind.GetHashCode() * 397;
		hash = (hash ^ keyword.GetHashCode()) * 397;
		return hash ^ (customString != null ? customString.GetHashCode() : 0);
	}

	public static bool operator ==(ListStyleType2 left, ListStyleType2 right) {
		return AreEqual(left, right);
	}

	public static bool operator !=(ListStyleType2 left, ListStyleType2 right) {
		return !AreEqual(left, right);
	}

	/// <summary>
	/// Returns a new instance each time; value equality makes FromKeyword(ListStyleKeyword.Disc) ==
	/// Disc true.
	/// </summary>
	public static ListStyleType2 FromKeyword(ListStyleKeyword keyword) {
		return new ListStyleType2(keyword);
	}

	public static ListStyleType2 FromCustomString(string customString) {
		// Throws ArgumentException when TextDirectionAlt.IsNullOrWhiteSpace reports the string;
		// otherwise the string is stored unchanged.
		if (TextDirectionAlt.IsNullOrWhiteSpace(customString))
		{
			throw new ArgumentException("Specified string should not be NULL, empty or whitespace", "customString");
		}
		return new ListStyleType2(customString);
	}

	/// <summary>
	/// Byte-backed keyword whose default value equals Automatic; equality and hashing use only the
	/// byte.
	/// </summary>
	internal struct ListStyleKeyword : IEquatable<ListStyleKeyword> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly byte value;

		private ListStyleKeyword(byte value) {
			this.value = value;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword Automatic = new ListStyleKeyword((byte)(0));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword Disc = new ListStyleKeyword((byte)(1));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword Circle = new ListStyleKeyword((byte)(2));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword Square = new ListStyleKeyword((byte)(3));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword Decimal = new ListStyleKeyword((byte)(4));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword DecimalLeadingZero = new ListStyleKeyword((byte)(5));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword LowerRoman = new ListStyleKeyword((byte)(6));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword UpperRoman = new ListStyleKeyword((byte)(7));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword LowerGreek = new ListStyleKeyword((byte)(8));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword LowerLatin = new ListStyleKeyword((byte)(9));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword UpperLatin = new ListStyleKeyword((byte)(10));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword Armenian = new ListStyleKeyword((byte)(11));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword Georgian = new ListStyleKeyword((byte)(12));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword LowerAlpha = new ListStyleKeyword((byte)(13));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword UpperAlpha = new ListStyleKeyword((byte)(14));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly ListStyleKeyword Hebrew = new ListStyleKeyword((byte)(15));

		public bool Equals(ListStyleKeyword other) {
			return value == other.value;
		}

		public override bool Equals(object obj) {
			if (obj == null)
			{
				return false;
			}
			if (obj is ListStyleKeyword)
			{
				return Equals((ListStyleKeyword)obj);
			}
			return false;
		}

		public override int GetHashCode() {
			return value.GetHashCode();
		}

		/// <summary>
		/// Compares the bytes directly, giving the same answer as Equals.
		/// </summary>
		public static bool operator ==(ListStyleKeyword left, ListStyleKeyword right) {
			return left.value == right.value;
		}

		public static bool operator !=(ListStyleKeyword left, ListStyleKeyword right) {
			return !(left.value == right.value);
		}
	}
}
