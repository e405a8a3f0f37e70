/*
 * Holds and writes a font-face at-rule: a family name, a descriptor, a Dimensions pair, a
 * FontStretch, optional unicode ranges and a ParameterList of local names and sources. Setters
 * check or normalise single values. Serialize writes each part as a declaration between the rule's
 * opening and closing text and skips the stretch when it is initial, the ranges when they are
 * default and the source list when it is empty. Nested types supply the bounded pair, an ordered
 * list of code point ranges and the source entries, which WriteSource resolves to text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed partial class FontFaceRule : LinkedNode, IPatchable, FunctionValue, INamed, ITextSerializer, IEquatable<FunctionValue>
{
	private string fontFamily;
	private readonly ParameterList arguments = new ParameterList();
	private Dimensions size;
	private UnicodeRangeList unicodeRanges;
	private FontStretch source;
	private AlgorithmKind descriptor;

	public FontFaceRule()
	{
	}

	
	public string AtRuleName()
	{
		return StringTable.Lookup(678475380);
	}

	
	public AtRuleKind Kind()
	{
		return AtRuleKind.FontFace;
	}

	public string FontFamily()
	{
		return fontFamily;
	}

	/// <summary>
	/// Blank input is refused; otherwise surrounding quotes are removed, and Serialize re-quotes
	/// the name with QuoteStyle.Quote in the state's cached format.
	/// </summary>
	public void FontFamily(string value)
	{
		if (TextFlow.IsBlank(value))
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678475188)), StringTable.Lookup(678475165));
		}

		fontFamily = QuoteStyle.StripQuotes(value);
	}

	public ParameterList Arguments()
	{
		return arguments;
	}

	public Dimensions Size()
	{
		return size;
	}

	public void Size(Dimensions value)
	{
		size = value;
	}

	public AlgorithmKind Descriptor()
	{
		return descriptor;
	}

	public void Descriptor(AlgorithmKind value)
	{
		descriptor = value;
	}

	public FontStretch Source()
	{
		return source;
	}

	/// <summary>
	/// Relative stretch keywords are refused with ArgumentOutOfRangeException; any other value,
	/// initial included, is stored, and an initial value is later left out of the output.
	/// </summary>
	public void Source(FontStretch value)
	{
		if (value.IsRelativeKeyword())
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678475242));
		}

		source = value;
	}

	public UnicodeRangeList UnicodeRanges()
	{
		return unicodeRanges;
	}

	public void UnicodeRanges(UnicodeRangeList value)
	{
		unicodeRanges = value;
	}

	/// <summary>
	/// Needs a non-blank family and at least one item in arguments.
	/// </summary>
	public bool IsRenderable()
	{
		return !TextFlow.IsBlank(FontFamily()) && arguments != null && arguments.ItemCount() > 0;
	}

	/// <summary>
	/// Equality is identity: two rules with the same content are unequal unless they are the same
	/// object.
	/// </summary>
	public bool Equals(FunctionValue other)
	{
		return ReferenceEquals(this, other);
	}
	/// <summary>
	/// The builder is rented from StringBuilderPool, and the writer is disposed before
	/// ReturnBuilder, whose return value is the finished string.
	/// </summary>
	public string Serialize(LayoutState state)
	{
		StringBuilder builder = StringBuilderPool.RentBuilder();
		StringWriter writer = new StringWriter(builder);
		try
		{
			Serialize(state, writer);
		}
		finally
		{
			writer.Dispose();
		}
		return StringBuilderPool.ReturnBuilder(builder);
	}

	public void Serialize(LayoutState state, TextWriter writer)
	{
		// In compact mode the rule line gets ChainLength() - 1 tabs and each declaration
		// ChainLength() tabs, each followed by a newline, so ChainLength() must be at least 1
		// there or new string throws on a negative count. Otherwise nothing is indented and a
		// looked-up separator is used.
		string indent = state.GetIsCompact() ? new string('\t', ChainLength() - 1) : string.Empty;
		string innerIndent = state.GetIsCompact() ? new string('\t', ChainLength()) : string.Empty;
		string separator = state.GetIsCompact() ? Environment.NewLine : StringTable.Lookup(678437205);
		writer.Write(indent);
		writer.Write(AtRuleName());
		writer.Write(StringTable.Lookup(678475239));
		writer.Write(separator);
		if (!TextFlow.IsBlank(FontFamily()))
		{
			writer.Write(innerIndent);
			writer.Write(CssProperty.Padding.GetName());
			writer.Write(StringTable.Lookup(678474366));
			writer.Write(QuoteStyle.Quote(FontFamily(), state.GetCachedFormat()));
			writer.Write(StringTable.Lookup(678447783));
			writer.Write(separator);
		}
		writer.Write(innerIndent);
		writer.Write(Descriptor().GetProperty().GetName());
		writer.Write(StringTable.Lookup(678474366));
		writer.Write(Descriptor().GetCssValue());
		writer.Write(StringTable.Lookup(678447783));
		writer.Write(separator);
		writer.Write(innerIndent);
		// size writes its own declaration through WriteTo, so only the indent and separator are
		// added around it.
		size.WriteTo(writer);
		writer.Write(separator);
		FontStretch stretch = this.source;

		if (!stretch.IsInitial())
		{
			writer.Write(innerIndent);
			writer.Write(this.source.GetPropertyName());
			writer.Write(StringTable.Lookup(678474366));
			writer.Write(this.source.CssText());
			writer.Write(StringTable.Lookup(678447783));
			writer.Write(separator);
		}
		if (UnicodeRanges() != null && !UnicodeRanges().IsDefault())
		{
			writer.Write(innerIndent);
			UnicodeRanges().WriteTo(writer);
			writer.Write(separator);
		}
		if (Arguments() != null && Arguments().ItemCount() > 0)
		{
			writer.Write(innerIndent);
			writer.Write(StringTable.Lookup(678475475));
			// Local names come first, then sources, with one separator between the two groups only
			// when both are present. In each group every item but the last is followed by a
			// separator, so the last is written after the loop; the emptiness checks guarantee
			// Count is at least 1 for that index. For example, two local names and one source give
			// local, sep, local, sep, source.
			bool hasLocalNames = !EnumerableExtensions.IsEmptySequence(Arguments().LocalNames());
			bool hasSources = !EnumerableExtensions.IsEmptySequence(Arguments().Sources());
			if (hasLocalNames)
			{
				for (int index = 0; index < Arguments().LocalNames().Count - 1; index++)
				{
					var localName = Arguments().LocalNames()[index];
					writer.Write(StringTable.Lookup(678475311));
					writer.Write(state.GetCachedFormat().GetQuoteChar());
					writer.Write(localName);
					writer.Write(state.GetCachedFormat().GetQuoteChar());
					writer.Write(')');
					writer.Write(StringTable.Lookup(678439662));
				}

				var lastLocalName = Arguments().LocalNames()[Arguments().LocalNames().Count - 1];
				writer.Write(StringTable.Lookup(678475311));
				writer.Write((char)state.GetCachedFormat());
				writer.Write(lastLocalName);
				writer.Write((char)state.GetCachedFormat());
				writer.Write(')');
			}

			if (hasSources)
			{
				if (hasLocalNames)
				{
					writer.Write(StringTable.Lookup(678439662));
				}

				for (int index = 0; index < Arguments().Sources().Count - 1; index++)
				{
					var parameter = Arguments().Sources()[index];

					// An entry with no resource writes its stored URL through WriteUrl; an entry
					// with a resource goes through WriteSource so it can be resolved.
					if (parameter.Resource() == null)
					{	
						parameter.WriteUrl(state.GetCachedFormat(), false, writer); 
					}
					else
					{ 
						WriteSource(parameter, state, writer);
					}

					writer.Write(StringTable.Lookup(678439662));
				}

				var lastParameter = Arguments().Sources()[Arguments().Sources().Count - 1];

				if (lastParameter.Resource() == null)
				{ 
					lastParameter.WriteUrl(state.GetCachedFormat(), false, writer); 
				}
				else
				{
					WriteSource(lastParameter, state, writer);
				}
			}

			writer.Write(StringTable.Lookup(678447783));
			writer.Write(separator);
		}
		writer.Write(indent);
		writer.Write(StringTable.Lookup(678475262));
	}

	/// <summary>
	/// The text comes from the footer layout's ResolveUrl. If that throws, or returns null or white
	/// space, the stored URL is used when there is one, otherwise the resource's file name. Format
	/// is appended unless it equals ViewKind.GetUnknown(), and technology only when it is
	/// non-blank.
	/// </summary>
	private static void WriteSource(ParameterList.Parameter2 parameter, LayoutState state, TextWriter writer)
	{
		writer.Write(StringTable.Lookup(678475540));
		writer.Write(state.GetCachedFormat().GetQuoteChar());
		string resolved;
		try
		{
			resolved = state.GetFooterLayout().ResolveUrl(parameter.Resource());
		}
		catch
		{
			resolved = parameter.HasUrl() ? parameter.Url() : parameter.Resource().GetFileName();
		}

		if (string.IsNullOrWhiteSpace(resolved))
		{
			resolved = parameter.HasUrl() ? parameter.Url() : parameter.Resource().GetFileName();
		}
		writer.Write(resolved);
		writer.Write(state.GetCachedFormat().GetQuoteChar());
		writer.Write(StringTable.Lookup(678439669));

		if (parameter.Format() != ViewKind.GetUnknown())
		{
			writer.Write(StringTable.Lookup(678475254));
			writer.Write(parameter.Format().GetLabel());
			writer.Write(StringTable.Lookup(678439669));
		}

		if (!string.IsNullOrWhiteSpace(parameter.Technology()))
		{
			writer.Write(StringTable.Lookup(678437205));
			writer.Write(StringTable.Lookup(678475449));
			writer.Write(parameter.Technology());
			writer.Write(StringTable.Lookup(678439669));
		}
	}

	#region classes

	internal delegate ResourceBase ItemResolver(string name, IEnumerable<ResourceBase> candidates);

	internal partial struct Dimensions : IEquatable<Dimensions>, IWritable
	{
		public static readonly Dimensions Regular = new Dimensions(400, 400);
		public static readonly Dimensions Bold = new Dimensions(700, 700);
		public static readonly Dimensions Unset = new Dimensions(-1, -1);

		private readonly short from;
		private readonly short to;

		/// <summary>
		/// Only values over 1000 are refused; negative bounds pass, as Unset's -1 shows.
		/// </summary>
		private Dimensions(short from, short to)
		{
			if (from > 1000)
			{
				throw new ArgumentOutOfRangeException(StringTable.Lookup(678474708), from, StringTable.Lookup(678474529));
			}

			if (to > 1000)
			{
				throw new ArgumentOutOfRangeException(StringTable.Lookup(678474515), to, StringTable.Lookup(678474600));
			}

			this.from = from;
			this.to = to;
		}

		/// <summary>
		/// Any two unset values are equal, and an unset value never equals a set one; otherwise
		/// both bounds must match.
		/// </summary>
		public bool Equals(Dimensions other)
		{
			if (IsUnset() && other.IsUnset())
			{
				return true;
			}

			if (IsUnset() && !other.IsUnset() || !IsUnset() && other.IsUnset())
			{
				return false;
			}

			return From() == other.From() && To() == other.To();
		}
		public override bool Equals(object o)
		{
			if (Validation.IsNull(o))
			{
				return false;
			}

			return o is Dimensions && Equals((Dimensions)o);
		}

		/// <summary>
		/// Shifts from left by 12 bits and ORs in to: Regular gives 400 &lt;&lt; 12 = 1638400, OR
		/// 400 = 1638800. For Unset, to = -1 sign-extends to all ones, so the hash is -1.
		/// </summary>
		public override int GetHashCode()
		{
			return from << 12 | to;
		}
	}

	internal sealed partial class UnicodeRangeList : NonEmptyList<UnicodeRangeList.CodePointRange>, IEquatable<UnicodeRangeList>, IWritable
	{
		/// <summary>
		/// NonEmptyList takes a starting item, so the parameterless list begins with one
		/// CodePointRange.Empty, whose start and end are both 0.
		/// </summary>
		internal UnicodeRangeList()
			: base(CodePointRange.Empty)
		{
		}

		internal UnicodeRangeList(int first, int last)
			: base(CodePointRange.Create(first, last))
		{
		}

		/// <summary>
		/// Comparison is by position, so lists holding the same ranges in a different order are
		/// unequal.
		/// </summary>
		public bool Equals(UnicodeRangeList other)
		{
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			if (other == null)
			{
				return false;
			}

			if (Count != other.Count)
			{
				return false;
			}

			for (var index = 0; index < Count; index++)
			{
				CodePointRange left = this[index];
				CodePointRange right = other[index];
				if (!left.Equals(right))
				{
					return false;
				}
			}

			return true;
		}

		internal partial struct CodePointRange : IEquatable<CodePointRange>, IComparable<CodePointRange>, IWritable
		{
			private readonly int start;
			private readonly int end;

			private CodePointRange(int start, int end)
			{
				this.start = start;
				this.end = end;
			}

			public static int MaxCodePoint = 0x10FFFF;

			public static readonly CodePointRange Empty = default(CodePointRange);

			public bool Equals(CodePointRange other)
			{
				return Start() == other.Start() && End() == other.End();
			}
			/// <summary>
			/// Orders by start alone, so ranges with the same start but different ends compare as
			/// 0; the subtraction cannot overflow for starts within 0 to 0x10FFFF.
			/// </summary>
			public int CompareTo(CodePointRange other)
			{
				return Start() - other.Start();
			}
			public override string ToString()
			{
				if (IsSingle())
				{
					return StringTable.Lookup(678475322) + Start().ToString(StringTable.Lookup(678475313));
				}
				return StringTable.Lookup(678475322) + Start().ToString(StringTable.Lookup(678475313)) + StringTable.Lookup(678475273) + End().ToString(StringTable.Lookup(678475313));
			}
		}
	}

	internal sealed partial class ParameterList
	{
		private readonly List<string> localNames;
		private readonly List<Parameter2> sources;

		internal ParameterList()
		{
			localNames = new List<string>();
			sources = new List<Parameter2>();
		}
		
		internal sealed partial class Parameter2
		{
			private string url;
			private ResourceBase resource;
			private ViewKind format;
			private string technology;

			/// <summary>
			/// An entry needs a non-blank url or a resource, and a resource whose IsReady() returns
			/// true is refused; the url is stored with surrounding quotes removed.
			/// </summary>
			public Parameter2(string url, ResourceBase resource, ViewKind format, string technology)
			{
				if (String.IsNullOrWhiteSpace(url) && resource == null)
				{
					throw new ArgumentException(StringTable.Lookup(678473995), StringTable.Lookup(678474101));
				}
				if (resource != null && resource.IsReady())
				{
					throw new ArgumentException(StringTable.Lookup(678474050), StringTable.Lookup(678473863));
				}

				this.url = QuoteStyle.StripQuotes(url);
				this.resource = resource;
				this.format = format;
				this.technology = technology;
			}
		}
	}

	#endregion
}
