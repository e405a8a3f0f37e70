/*
 * Models a CSS @page rule as a selector list, a page size value and a declaration block, with
 * nested value types for page pseudo-classes, named paper sizes and the size property. The small
 * value types each wrap a single byte or a few fields, compare by those fields and turn back into
 * CSS text through ToString. Casts from byte return the shared static instances and reject bytes
 * outside the known set. The list and selector types build their text from their parts: each
 * selector's text joins its pseudo-classes, and the list joins its selectors.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;
using System.Text;

internal sealed partial class PageRule : ListNodeBase, IFontResource, ComparisonBase2, CssRule2, ITextSerializer, IEquatable<ComparisonBase2>, IEquatable<PageRule>
{
	/// <summary>
	/// Every constructor assigns a non-null list: the first two create an empty one, and the third
	/// rejects null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly PageRule.PageSelectorList selectors;

	/// <summary>
	/// No constructor sets this field, so a new rule holds the default struct value (specState 0)
	/// until something assigns it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PageRule.PageSizeValue size;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly DeclarationBlock declarations;

	public PageRule()
	{
		this.declarations = new DeclarationBlock();
		this.selectors = new PageRule.PageSelectorList();
	}

	/// <summary>
	/// The caller's block is stored as given, with no copy and no null check, so later changes to
	/// it show through this rule.
	/// </summary>
	public PageRule(DeclarationBlock declarations)
	{
		this.declarations = declarations;
		this.selectors = new PageRule.PageSelectorList();
	}

	public PageRule(PageRule.PageSelectorList selectors, DeclarationBlock declarations)
	{
		if (selectors == null)
		{
			throw new ArgumentNullException("selectors");
		}
		this.declarations = declarations;
		this.selectors = selectors;
	}

	/// <summary>
	/// All three Equals overloads pass the other value as object to the same AreEqual call, so the
	/// result does not depend on the static type the caller used.
	/// </summary>
	public bool Equals(PageRule other)
	{
		return AreEqual(this, (object)other);
	}

	public bool Equals(ComparisonBase2 other)
	{
		return AreEqual(this, (object)other);
	}

	public override bool Equals(object obj)
	{
		return AreEqual(this, obj);
	}

	internal partial struct PagePseudoClass : IEquatableText, IEquatable<IEquatableText>, IEquatable<PageRule.PagePseudoClass>
	{
		public override string ToString()
		{
			return this.GetName();
		}

		/// <summary>
		/// The four instances hold the bytes 0 to 3, which the explicit byte casts below map to and
		/// from.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PagePseudoClass First = new PageRule.PagePseudoClass(0);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PagePseudoClass Blank = new PageRule.PagePseudoClass(1);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PagePseudoClass Left = new PageRule.PagePseudoClass(2);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PagePseudoClass Right = new PageRule.PagePseudoClass(3);

		public bool Equals(PageRule.PagePseudoClass other)
		{
			return this.value == other.value;
		}

		/// <summary>
		/// Boxes the argument and defers to Equals(object), so it is true only when the other value
		/// is also a PagePseudoClass with the same byte.
		/// </summary>
		public bool Equals(IEquatableText other)
		{
			return this.Equals((object)other);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (obj is PageRule.PagePseudoClass)
			{
				return this.Equals((PageRule.PagePseudoClass)obj);
			}
			return false;
		}

		public static bool operator ==(PageRule.PagePseudoClass left, PageRule.PagePseudoClass right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(PageRule.PagePseudoClass left, PageRule.PagePseudoClass right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Hashes the same byte that Equals compares, so equal pseudo-classes always hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return this.value.GetHashCode();
		}

		public static explicit operator byte(PageRule.PagePseudoClass instance)
		{
			return instance.value;
		}

		/// <summary>
		/// Maps a byte back to the matching shared instance, for example (PagePseudoClass)(byte)2
		/// gives Left. Any byte above 3 throws ArgumentOutOfRangeException.
		/// </summary>
		public static explicit operator PageRule.PagePseudoClass(byte raw)
		{
			switch (raw)
			{
			case 0:
				return PageRule.PagePseudoClass.First;
			case 1:
				return PageRule.PagePseudoClass.Blank;
			case 2:
				return PageRule.PagePseudoClass.Left;
			case 3:
				return PageRule.PagePseudoClass.Right;
			}
			throw new ArgumentOutOfRangeException("raw", (object)raw, "Input byte value is invalid and thus cannot be casted to valid pseudo-class value");
		}

		private PagePseudoClass(byte rawValue)
		{
			this.value = rawValue;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly byte value;
	}

	/// <summary>
	/// Wraps a byte from 0 to 10. The value 0, Undefined, also matches default(PredefinedPageSize),
	/// so an unset field reads as no named size.
	/// </summary>
	internal struct PredefinedPageSize : IEquatable<PageRule.PredefinedPageSize>, IEquatableText, IEquatable<IEquatableText>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PredefinedPageSize Undefined = new PageRule.PredefinedPageSize(0);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PredefinedPageSize A5 = new PageRule.PredefinedPageSize(1);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PredefinedPageSize A4 = new PageRule.PredefinedPageSize(2);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PredefinedPageSize A3 = new PageRule.PredefinedPageSize(3);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PredefinedPageSize B5 = new PageRule.PredefinedPageSize(4);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PredefinedPageSize B4 = new PageRule.PredefinedPageSize(5);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PredefinedPageSize FendeviaB5 = new PageRule.PredefinedPageSize(6);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PredefinedPageSize FendeviaB4 = new PageRule.PredefinedPageSize(7);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PredefinedPageSize Letter = new PageRule.PredefinedPageSize(8);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PredefinedPageSize Legal = new PageRule.PredefinedPageSize(9);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly PageRule.PredefinedPageSize Ledger = new PageRule.PredefinedPageSize(10);

		public override string ToString()
		{
			byte b = this.value;
			// The returned strings are the exact CSS text: paper-series names stay upper case and
			// letter, legal and ledger stay lower case. Undefined yields an empty string, and any
			// byte outside 0 to 10 throws.
			switch (b)
			{
			case 0:
				return "";
			case 1:
				return "A5";
			case 2:
				return "A4";
			case 3:
				return "A3";
			case 4:
				return "B5";
			case 5:
				return "B4";
			case 6:
				return "FENDEVIA-B5";
			case 7:
				return "FENDEVIA-B4";
			case 8:
				return "letter";
			case 9:
				return "legal";
			case 10:
				return "ledger";
			default:
				throw new InvalidOperationException("Unknown invalid page size value cannot be processed");
			}
		}

		public bool Equals(PageRule.PredefinedPageSize other)
		{
			return this.value == other.value;
		}

		public bool Equals(IEquatableText other)
		{
			if (other == null)
			{
				return false;
			}
			if (other is PageRule.PredefinedPageSize)
			{
				return this.Equals((PageRule.PredefinedPageSize)other);
			}
			return false;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (obj is PageRule.PredefinedPageSize)
			{
				return this.Equals((PageRule.PredefinedPageSize)obj);
			}
			return false;
		}

		public override int GetHashCode()
		{
			return this.value.GetHashCode();
		}

		public static bool operator ==(PageRule.PredefinedPageSize left, PageRule.PredefinedPageSize right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(PageRule.PredefinedPageSize left, PageRule.PredefinedPageSize right)
		{
			return !left.Equals(right);
		}

		public static explicit operator byte(PageRule.PredefinedPageSize instance)
		{
			return instance.value;
		}

		/// <summary>
		/// This cast throws ArgumentException for unknown bytes, while the pseudo-class cast throws
		/// ArgumentOutOfRangeException, so callers catching one type will miss the other.
		/// </summary>
		public static explicit operator PageRule.PredefinedPageSize(byte raw)
		{
			switch (raw)
			{
			case 0:
				return PageRule.PredefinedPageSize.Undefined;
			case 1:
				return PageRule.PredefinedPageSize.A5;
			case 2:
				return PageRule.PredefinedPageSize.A4;
			case 3:
				return PageRule.PredefinedPageSize.A3;
			case 4:
				return PageRule.PredefinedPageSize.B5;
			case 5:
				return PageRule.PredefinedPageSize.B4;
			case 6:
				return PageRule.PredefinedPageSize.FendeviaB5;
			case 7:
				return PageRule.PredefinedPageSize.FendeviaB4;
			case 8:
				return PageRule.PredefinedPageSize.Letter;
			case 9:
				return PageRule.PredefinedPageSize.Legal;
			case 10:
				return PageRule.PredefinedPageSize.Ledger;
			default:
				throw new ArgumentException("Input byte value is invalid and thus cannot be casted to valid page-size value", "raw");
			}
		}

		private PredefinedPageSize(byte rawValue)
		{
			this.value = rawValue;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly byte value;
	}

	internal sealed partial class PageSelectorList : Collection<PageRule.PageSelector>, IEquatable<PageRule.PageSelectorList>
	{
		/// <summary>
		/// Chains to the parameterless constructor and then adds the one selector, rejecting null
		/// so the list never holds a null first entry.
		/// </summary>
		public PageSelectorList(PageRule.PageSelector selector) : this()
		{
			if (selector == null)
			{
				throw new ArgumentNullException("selector");
			}
			this.Add(selector);
		}

		/// <summary>
		/// An empty list gives an empty string. Otherwise every selector but the last is followed
		/// by ", ", and the last is appended alone, so two selectors a and b give "a, b" with no
		/// trailing comma.
		/// </summary>
		public override string ToString()
		{
			if (this.IsEmpty())
			{
				return string.Empty;
			}
			// The builder comes from a shared pool, and Return both hands it back and yields the
			// built string, so the builder must not be used after that call.
			StringBuilder stringBuilder = StringBuilderPool2.Rent();
			for (int i = 0; i < this.Count - 1; i++)
			{
				PageRule.PageSelector selector = this[i];
				stringBuilder.Append(selector.ToString());
				stringBuilder.Append(", ");
			}
			stringBuilder.Append(this[this.Count - 1].ToString());
			return StringBuilderPool2.Return(stringBuilder);
		}

		public bool Equals(PageRule.PageSelectorList other)
		{
			return AreEqual(this, other);
		}
	}

	[DefaultMember("Item")]
	internal sealed partial class PageSelector : IEquatable<PageRule.PageSelector>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string text;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private short state;

		/// <summary>
		/// Stores the raw text and state directly, without the SetElementName and AddPseudoClass
		/// calls the public constructors make.
		/// </summary>
		private PageSelector(string text, short dummy)
		{
			this.text = text;
			this.state = dummy;
		}

		public PageSelector(string text)
		{
			this.SetElementName(text);
		}

		public PageSelector(PageRule.PagePseudoClass subelement)
		{
			this.AddPseudoClass(subelement);
		}

		public PageSelector(string text, PageRule.PagePseudoClass subelement)
		{
			this.SetElementName(text);
			this.AddPseudoClass(subelement);
		}

		/// <summary>
		/// A null element name becomes an empty string. Pseudo-classes are read with indexes 1 to
		/// PseudoClassCount() inclusive, and each is appended as ":" plus its lowercased name, so a
		/// selector with no name and one pseudo-class renders as just ":" followed by that name.
		/// </summary>
		public override string ToString()
		{
			string text = (this.text == null) ? "" : this.text;
			for (int i = 1; i <= this.PseudoClassCount(); i++)
			{
				PageRule.PagePseudoClass pseudoClass = this.GetPseudoClass(i);
				text = text + ":" + pseudoClass.ToString().ToLowerInvariant();
			}
			return text;
		}

		public bool Equals(PageRule.PageSelector other)
		{
			return AreEqual(this, other);
		}

		/// <summary>
		/// Returns false for null and true at once for the same reference. Only then does it
		/// type-check and run the full AreEqual comparison.
		/// </summary>
		public override bool Equals(object o)
		{
			if (o == null)
			{
				return false;
			}
			if ((object)this == o)
			{
				return true;
			}
			return o is PageRule.PageSelector && this.Equals((PageRule.PageSelector)o);
		}

		/// <summary>
		/// Both operators go through AreEqual rather than Equals, so they can be applied to null
		/// operands without calling an instance method.
		/// </summary>
		public static bool operator ==(PageRule.PageSelector self, PageRule.PageSelector another)
		{
			return AreEqual(self, another);
		}

		public static bool operator !=(PageRule.PageSelector self, PageRule.PageSelector another)
		{
			return !AreEqual(self, another);
		}
	}

	internal partial struct PageSizeValue : IEquatable<PageRule.PageSizeValue>, IEquatableText, IEquatable<IEquatableText>, IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>
	{
		/// <summary>
		/// Kept private, so instances come only from Auto, from default(PageSizeValue), or from
		/// other members of the struct.
		/// </summary>
		private PageSizeValue(byte specState, CssLength2 pageDimensions, CssLength2 pageSizeDimensions)
		{
			this.specState = specState;
			this.pageDimensions = pageDimensions;
			this.pageSizeDimensions = pageSizeDimensions;
		}

		/// <summary>
		/// Holds specState 0 and two CssLength2.Empty lengths.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly PageRule.PageSizeValue Auto = new PageRule.PageSizeValue(0, CssLength2.Empty, CssLength2.Empty);

		public override string ToString()
		{
			// The checks run in a fixed order: auto first, then an explicit size, and only then
			// the named-size and orientation combinations.
			if (this.HashKey())
			{
				return "auto";
			}
			if (this.IsExplicitSize())
			{
				// When both sides are equal, the size is written as one length instead of two,
				// matching the CSS one-value form of the size property.
				if (this.GetWidth() == this.GetHeight())
				{
					return this.GetWidth().ToString();
				}
				return this.GetWidth().ToString() + " " + this.GetHeight().ToString();
			}
			else
			{
				// In the named-size branch, at least one of size and orientation must be present,
				// so a value with neither is an invalid state and throws.
				if (this.GetPredefinedSize() == PageRule.PredefinedPageSize.Undefined && this.GetOrientation() == PageRule.PageSizeValue.PageOrientation2.Absent)
				{
					throw new InvalidOperationException("Internal error — PageRule.Size instance has invalid state, because it is in predefined page size state, but both 'orientation' and 'predefined page size' entities are absent");
				}
				// With both parts present the output is, for example, "A4 landscape": the size
				// text followed by the lowercased enum name. With only an orientation, it is just
				// "portrait" or "landscape".
				if (this.GetPredefinedSize() != PageRule.PredefinedPageSize.Undefined && this.GetOrientation() != PageRule.PageSizeValue.PageOrientation2.Absent)
				{
					return this.GetPredefinedSize().ToString() + " " + this.GetOrientation().ToString().ToLowerInvariant();
				}
				if (this.GetPredefinedSize() != PageRule.PredefinedPageSize.Undefined && this.GetOrientation() == PageRule.PageSizeValue.PageOrientation2.Absent)
				{
					return this.GetPredefinedSize().ToString();
				}
				return this.GetOrientation().ToString().ToLowerInvariant();
			}
		}

		public bool Equals(PageRule.PageSizeValue other)
		{
			// Compares all three stored fields, so two values that print the same text can still
			// differ if their stored lengths differ.
			return this.specState == other.specState && this.pageDimensions == other.pageDimensions && this.pageSizeDimensions == other.pageSizeDimensions;
		}

		public bool Equals(IEquatableText other)
		{
			if (other == null)
			{
				return false;
			}
			if (other is PageRule.PageSizeValue)
			{
				return this.Equals((PageRule.PageSizeValue)other);
			}
			return false;
		}

		public bool Equals(IVersionedItem other)
		{
			if (other == null)
			{
				return false;
			}
			if (other is PageRule.PageSizeValue)
			{
				return this.Equals((PageRule.PageSizeValue)other);
			}
			return false;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (obj is PageRule.PageSizeValue)
			{
				return this.Equals((PageRule.PageSizeValue)obj);
			}
			return false;
		}

		public static bool operator ==(PageRule.PageSizeValue left, PageRule.PageSizeValue right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(PageRule.PageSizeValue left, PageRule.PageSizeValue right)
		{
			return !left.Equals(right);
		}

		public override int GetHashCode()
		{
			// Mixes the same three fields that Equals compares, multiplying by 397 and XOR-ing
			// before each next field, which keeps equal values hashing alike.
			return ((this.specState.GetHashCode() * 397 ^ this.pageDimensions.GetHashCode()) * 397 ^ this.pageSizeDimensions.GetHashCode());
		}

		/// <summary>
		/// The CSS property name this value belongs to.
		/// </summary>
		public const string Name = "size";

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly byte specState;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly CssLength2 pageDimensions;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly CssLength2 pageSizeDimensions;

		/// <summary>
		/// Absent is 0, so a default orientation means no orientation was given.
		/// </summary>
		internal enum PageOrientation2 : byte
		{
			Absent,
			Portrait,
			Landscape
		}
	}
}
