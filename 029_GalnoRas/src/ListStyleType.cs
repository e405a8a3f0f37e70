/*
 * Represents a list-style-type value in one of three shapes, chosen by kind: a ListStyleKeyword, a
 * custom mark string, or one of four shared global instances. CssValue turns that shape into text.
 * Both Serialize overloads pass the text with the property name to MarkupWriter, quoting custom
 * strings first. Equality and hashing compare kind, keyword and string together, so separately
 * created instances with the same content are equal.
 */
using System;
using System.IO;

internal sealed class ListStyleType : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<ListStyleType>
{
	public const string Name = "list-style-type";

	/// <summary>
	/// 0 means a keyword held in identityV, 1 a custom string held in value, and 2 to 5 the
	/// Initial, Inherit, Unset and Revert instances; CssValue and every Is method branch on it.
	/// </summary>
	private readonly byte kind;
	private readonly ListStyleKeyword identityV;
	private readonly string value;

	/// <summary>
	/// Used only for kinds 2 to 5. identityV is fixed to Disc and value stays null, so these
	/// instances differ from each other by kind alone.
	/// </summary>
	private ListStyleType(byte kind)
	{
		this.kind = kind;
		this.identityV = ListStyleKeyword.Disc;
	}

	private ListStyleType(ListStyleKeyword identity)
	{
		this.kind = 0;
		this.identityV = identity;
	}

	/// <summary>
	/// identityV keeps the struct default, whose byte 0 equals Disc, so GetKeyword on a custom
	/// string returns Disc.
	/// </summary>
	private ListStyleType(string value)
	{
		this.kind = 1;
		this.value = value;
	}

	public static readonly ListStyleType Initial = new ListStyleType(2);
	public static readonly ListStyleType NoneValue = new ListStyleType(ListStyleKeyword.None);
	public static readonly ListStyleType Inherit = new ListStyleType(3);
	public static readonly ListStyleType Unset = new ListStyleType(4);
	public static readonly ListStyleType Revert = new ListStyleType(5);

	public string CssName()
	{
		return Name;
	}

	public bool HasContent()
	{
		return true;
	}

	public ValueKind2 GetValueKind()
	{
		return ValueKind2.ListStyleType;
	}

	/// <summary>
	/// True only for the keyword None, as in NoneValue or FromKeyword(None); custom strings and
	/// kinds 2 to 5 give false.
	/// </summary>
	public bool RequiresDeclaration()
	{
		return kind == 0 && identityV == ListStyleKeyword.None;
	}

	public bool IsImage()
	{
		// Covers kinds 3, 4 and 5, which are the Inherit, Unset and Revert instances.
		return kind >= 3 && !(kind > 5);
	}

	public bool IsKeywordKind()
	{
		return kind == 0;
	}

	public bool IsCustomString()
	{
		return kind == 1;
	}

	public ListStyleKeyword GetKeyword()
	{
		return identityV;
	}

	public string GetCustomString()
	{
		return value;
	}

	/// <summary>
	/// Kinds 2 to 5 return fixed strings from StringTable. The throw covers any kind outside 0 to
	/// 5, which no constructor here produces.
	/// </summary>
	public string CssValue()
	{
		if (kind == 0)
		{
			return identityV.ToCssText();
		}

		if (kind == 1)
		{
			return value;
		}

		if (kind == 2)
		{
			return StringTable.Lookup(678501645);
		}

		if (kind == 3)
		{
			return StringTable.Lookup(678468093);
		}

		if (kind == 4)
		{
			return StringTable.Lookup(678468047);
		}

		if (kind == 5)
		{
			return StringTable.Lookup(678467897);
		}

		throw new InvalidOperationException($"Unsupported list-style-type constant {kind}.");
	}

	public void Serialize(LayoutState styling, TextWriter writer)
	{
		char quote;
		string result;

		// Only custom strings are quoted, with the character taken from the cached format on
		// styling: string x with quote character q becomes qxq. Keywords and kinds 2 to 5 pass
		// through unquoted.
		if (IsCustomString())
		{
			quote = (char)styling.GetCachedFormat();
			result = string.Concat(quote.ToString(), CssValue(), quote.ToString());
		}
		else
		{
			result = CssValue();
		}

		MarkupWriter.WriteTag(Name, result, styling, writer);
	}

	/// <summary>
	/// Builds the same text as the writer overload, but returns the rendered tag instead of writing
	/// it.
	/// </summary>
	public string Serialize(LayoutState styling)
	{
		char quote;
		string result;

		if (IsCustomString())
		{
			quote = (char)styling.GetCachedFormat();
			result = string.Concat(quote.ToString(), CssValue(), quote.ToString());
		}
		else
		{
			result = CssValue();
		}

		return MarkupWriter.RenderTag(Name, result, styling);
	}

	/// <summary>
	/// Two nulls give true through ReferenceEquals, and one null gives false. Otherwise all three
	/// fields must match, with value compared ordinally, so FromKeyword(None) equals NoneValue
	/// although they are distinct instances.
	/// </summary>
	private static bool Equals(ListStyleType first, ListStyleType second)
	{
		if (ReferenceEquals(first, second))
		{
			return true;
		}

		if (ReferenceEquals(second, null))
		{
			return false;
		}

		if (ReferenceEquals(first, null))
		{
			return false;
		}

		return first.kind == second.kind && first.identityV == second.identityV && string.Equals(first.value, second.value, StringComparison.Ordinal);
	}

	public bool Equals(ListStyleType other)
	{
		return Equals(this, other);
	}

	bool IEquatable<ITextNode>.Equals(ITextNode other)
	{
		return Equals(other as ListStyleType);
	}

	/// <summary>
	/// An object of another type casts to null and so compares unequal.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		ListStyleType typedValue = obj as ListStyleType;
		return Equals(this, typedValue);
	}

	public override int GetHashCode()
	{
		// Mixes the same three fields Equals compares, multiplying by 397 between steps; a null
		// value contributes 0.
		return ((kind.GetHashCode() * 397) ^ identityV.GetHashCode()) * 397 ^ (value != null ? value.GetHashCode() : 0);
	}

	public static bool operator ==(ListStyleType first, ListStyleType second)
	{
		return Equals(first, second);
	}

	public static bool operator !=(ListStyleType first, ListStyleType second)
	{
		return !Equals(first, second);
	}

	public static ListStyleType FromKeyword(ListStyleKeyword value)
	{
		return new ListStyleType(value);
	}

	/// <summary>
	/// Rejects values that TextFlow.IsNullOrEmpty flags; FromKeyword has no such check and returns
	/// a new instance each call.
	/// </summary>
	public static ListStyleType FromCustomString(string value)
	{
		if (TextFlow.IsNullOrEmpty(value))
		{
			throw new ArgumentException("List style mark constant string is null or empty.", "value");
		}

		return new ListStyleType(value);
	}

	/// <summary>
	/// A keyword identity stored as a byte from 0 to 15, with equality and hashing on that byte
	/// alone; ListStyleKeyword.Inherit (15) is unrelated to the ListStyleType.Inherit instance
	/// (kind 3).
	/// </summary>
	internal struct ListStyleKeyword : IEquatable<ListStyleType.ListStyleKeyword>
	{
		private readonly byte identitifier;

		private ListStyleKeyword(byte identitifier)
		{
			this.identitifier = identitifier;
		}

		internal static readonly ListStyleType.ListStyleKeyword Disc = new ListStyleType.ListStyleKeyword(0);
		internal static readonly ListStyleType.ListStyleKeyword None = new ListStyleType.ListStyleKeyword(1);
		internal static readonly ListStyleType.ListStyleKeyword Circle = new ListStyleType.ListStyleKeyword(2);
		internal static readonly ListStyleType.ListStyleKeyword Square = new ListStyleType.ListStyleKeyword(3);
		internal static readonly ListStyleType.ListStyleKeyword Decimal = new ListStyleType.ListStyleKeyword(4);
		internal static readonly ListStyleType.ListStyleKeyword DecimalLeadingZero = new ListStyleType.ListStyleKeyword(5);
		internal static readonly ListStyleType.ListStyleKeyword LowerRoman = new ListStyleType.ListStyleKeyword(6);
		internal static readonly ListStyleType.ListStyleKeyword UpperRoman = new ListStyleType.ListStyleKeyword(7);
		internal static readonly ListStyleType.ListStyleKeyword LowerAlpha = new ListStyleType.ListStyleKeyword(8);
		internal static readonly ListStyleType.ListStyleKeyword UpperAlpha = new ListStyleType.ListStyleKeyword(9);
		internal static readonly ListStyleType.ListStyleKeyword LowerLatin = new ListStyleType.ListStyleKeyword(10);
		internal static readonly ListStyleType.ListStyleKeyword UpperLatin = new ListStyleType.ListStyleKeyword(11);
		internal static readonly ListStyleType.ListStyleKeyword LowerGreek = new ListStyleType.ListStyleKeyword(12);
		internal static readonly ListStyleType.ListStyleKeyword Armenian = new ListStyleType.ListStyleKeyword(13);
		internal static readonly ListStyleType.ListStyleKeyword Georgian = new ListStyleType.ListStyleKeyword(14);
		internal static readonly ListStyleType.ListStyleKeyword Inherit = new ListStyleType.ListStyleKeyword(15);

		public bool Equals(ListStyleType.ListStyleKeyword other)
		{
			return identitifier == other.identitifier;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return obj is ListStyleType.ListStyleKeyword identifier && Equals(identifier);
		}

		public override int GetHashCode()
		{
			return identitifier.GetHashCode();
		}

		public static bool operator ==(ListStyleType.ListStyleKeyword left, ListStyleType.ListStyleKeyword right)
		{
			return left.identitifier == right.identitifier;
		}

		public static bool operator !=(ListStyleType.ListStyleKeyword left, ListStyleType.ListStyleKeyword right)
		{
			return !(left.identitifier == right.identitifier);
		}
	}
}
