/*
 * Holds a distinguished name as three parallel lists: attribute types, string values, and a flag
 * marking whether each attribute joins the one before it in the same component. The lists are
 * filled in one of three ways: by decoding an ASN.1 sequence of sets of type/value pairs, from
 * types and values the caller supplies, or by parsing a string split into components and then on
 * '+' into attributes. yvv rebuilds the sets from the flags and caches the encoding, and FormatRfc
 * turns the lists back into text. The two Matches methods compare names through ValuesEqual, which
 * normalizes case, spacing and encoded values. A process-wide strict flag sets the default
 * ordering for parsing and for ToString.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

internal sealed class DistinguishedName : Asn1Encodable
{
	public static readonly AlgorithmIdentifier2 KnownAttributeType01;
	public static readonly AlgorithmIdentifier2 KnownAttributeType02;
	public static readonly AlgorithmIdentifier2 KnownAttributeType03;
	public static readonly AlgorithmIdentifier2 KnownAttributeType04;
	public static readonly AlgorithmIdentifier2 KnownAttributeType05;
	public static readonly AlgorithmIdentifier2 KnownAttributeType06;
	public static readonly AlgorithmIdentifier2 KnownAttributeType07;
	public static readonly AlgorithmIdentifier2 KnownAttributeType08;
	public static readonly AlgorithmIdentifier2 KnownAttributeType09;
	public static readonly AlgorithmIdentifier2 KnownAttributeType10;
	public static readonly AlgorithmIdentifier2 KnownAttributeType11;
	public static readonly AlgorithmIdentifier2 KnownAttributeType12;
	public static readonly AlgorithmIdentifier2 KnownAttributeType13;
	public static readonly AlgorithmIdentifier2 KnownAttributeType14;
	public static readonly AlgorithmIdentifier2 KnownAttributeType15;
	public static readonly AlgorithmIdentifier2 KnownAttributeType16;
	public static readonly AlgorithmIdentifier2 KnownAttributeType17;
	public static readonly AlgorithmIdentifier2 KnownAttributeType18;
	public static readonly AlgorithmIdentifier2 KnownAttributeType19;
	public static readonly AlgorithmIdentifier2 KnownAttributeType20;
	public static readonly AlgorithmIdentifier2 KnownAttributeType21;
	public static readonly AlgorithmIdentifier2 KnownAttributeType22;
	public static readonly AlgorithmIdentifier2 KnownAttributeType23;
	public static readonly AlgorithmIdentifier2 KnownAttributeType24;
	public static readonly AlgorithmIdentifier2 KnownAttributeType25;
	public static readonly AlgorithmIdentifier2 KnownAttributeType26;
	public static readonly AlgorithmIdentifier2 KnownAttributeType27;
	public static readonly AlgorithmIdentifier2 KnownAttributeType28;
	public static readonly AlgorithmIdentifier2 KnownAttributeType29;
	public static readonly AlgorithmIdentifier2 KnownAttributeType30;
	public static readonly AlgorithmIdentifier2 KnownAttributeType31;
	public static readonly AlgorithmIdentifier2 KnownAttributeType32;
	public static readonly AlgorithmIdentifier2 KnownAttributeType33;
	public static readonly AlgorithmIdentifier2 KnownAttributeType34;
	public static readonly AlgorithmIdentifier2 KnownAttributeType35;
	public static readonly AlgorithmIdentifier2 KnownAttributeType36;
	public static readonly AlgorithmIdentifier2 KnownAttributeType37;
	public static readonly AlgorithmIdentifier2 KnownAttributeType38;
	public static readonly AlgorithmIdentifier2 KnownAttributeType39;
	public static readonly AlgorithmIdentifier2 KnownAttributeType40;

	/// <summary>
	/// Stored as a long so Interlocked can read and swap it atomically; zero means false, so the
	/// flag starts off. It supplies the reverse argument for the string constructors that take none
	/// and for ToString.
	/// </summary>
	private static long strictFlag;

	private static readonly IDictionary<AlgorithmIdentifier2, string> canonicalLabels;
	public static readonly IDictionary<AlgorithmIdentifier2, string> CanonicalLabels;

	private static readonly IDictionary<AlgorithmIdentifier2, string> alternateLabels;
	public static readonly IDictionary<AlgorithmIdentifier2, string> AlternateLabels;

	private static readonly IDictionary<AlgorithmIdentifier2, string> defaultLabels;
	public static readonly IDictionary<AlgorithmIdentifier2, string> DefaultLabels;

	private static readonly IDictionary<string, AlgorithmIdentifier2> keywordOids;
	public static readonly IDictionary<string, AlgorithmIdentifier2> KeywordOids;

	/// <summary>
	/// Turns each attribute type and string value into an ASN.1 object when yvv builds the
	/// encoding; it stays null for names decoded from a sequence, which keep that sequence instead.
	/// </summary>
	private readonly gza converter;
	/// <summary>
	/// Cached encoding, set directly by the decoding constructor and lazily by yvv, and never
	/// cleared afterwards.
	/// </summary>
	private Asn1Sequence sequence;
	private readonly List<AlgorithmIdentifier2> attributeTypes = new List<AlgorithmIdentifier2>();
	private List<string> attributeValues = new List<string>();
	/// <summary>
	/// True when the attribute at the same index belongs to the same component as the one before
	/// it; false starts a new component.
	/// </summary>
	private List<bool> addedFlags = new List<bool>();

	private DistinguishedName()
	{
	}

	// Creates the name from its encoded sequence.
	private DistinguishedName(Asn1Sequence source)
	{
		// Keeping the source lets yvv return it unchanged instead of re-encoding from the lists.
		sequence = source;

		// Each element is one set, and every pair in a set is one attribute, so a set of two pairs
		// yields the flags false, then true.
		foreach (Asn1Encodable item in source)
		{
			CertificateName set = CertificateName.awfu((object)item);

			for (int index = 0; index < set.Count; index++)
			{
				Asn1Sequence pair = Asn1Sequence.brye((object)set[index]);

				// Each pair must hold exactly a type and a value; any other count throws
				// ArgumentException.
				if (pair.Count != 2)
				{
					throw new ArgumentException(StringTable.cgza(1246083146));
				}

				Asn1Object type = pair[0].yvv();
				Asn1Object attributeValue = pair[1].yvv();

				attributeTypes.Add(AlgorithmIdentifier2.czgd((object)type));

				iss text = attributeValue as iss;

				// Values of type iss other than mmy are kept as text. The else branch stores all
				// other values as a fixed prefix followed by a string form of their encoding, so a
				// text value beginning with that same prefix gets a further fixed string put in
				// front of it.
				if (text != null && !(attributeValue is mmy))
				{
					string str = text.zfd();

					if (str.StartsWith(StringTable.cgza(1247086518)))
					{
						str = StringTable.cgza(1247031650) + str;
					}

					attributeValues.Add(str);
				}
				else
				{
					attributeValues.Add(StringTable.cgza(1247086518) + FieldFactory.defa(attributeValue.ewmy()));
				}

				// The first pair in each set starts a new component; later pairs in the same set
				// are marked as joined to it.
				addedFlags.Add(index != 0);
			}
		}
	}

	public DistinguishedName(IList<AlgorithmIdentifier2> types, IDictionary<AlgorithmIdentifier2, string> lookup)
		: this(types, lookup, new kjx())
	{
	}

	/// <summary>
	/// Takes each value from the lookup by its type, in the order of types; a type missing from the
	/// lookup throws ArgumentException, and every attribute starts its own component.
	/// </summary>
	public DistinguishedName(IList<AlgorithmIdentifier2> types, IDictionary<AlgorithmIdentifier2, string> lookup, gza valueConverter)
	{
		converter = valueConverter;

		foreach (AlgorithmIdentifier2 type in types)
		{
			string text;

			if (!lookup.TryGetValue(type, out text))
			{
				throw new ArgumentException(StringTable.cgza(1246083106) + (type == null ? null : type.ToString()) + StringTable.cgza(1246083078));
			}

			attributeTypes.Add(type);
			attributeValues.Add(text);
			addedFlags.Add(false);
		}
	}

	public DistinguishedName(IList<AlgorithmIdentifier2> types, IList<string> texts)
		: this(types, texts, new kjx())
	{
	}

	public DistinguishedName(IList<AlgorithmIdentifier2> types, IList<string> texts, gza valueConverter)
	{
		converter = valueConverter;

		// Types and values are paired by index, so lists of different lengths throw before
		// anything is added.
		if (types.Count != texts.Count)
		{
			throw new ArgumentException(StringTable.cgza(1246085080));
		}

		for (int index = 0; index < types.Count; index++)
		{
			attributeTypes.Add(types[index]);
			attributeValues.Add(texts[index]);
			addedFlags.Add(false);
		}
	}

	/// <summary>
	/// Parses with the KeywordOids table, reversing component order when the strict flag is set.
	/// </summary>
	public DistinguishedName(string name)
		: this(IsStrictFlagEnabled(), KeywordOids, name)
	{
	}

	public DistinguishedName(string name, gza valueConverter)
		: this(IsStrictFlagEnabled(), KeywordOids, name, valueConverter)
	{
	}

	public DistinguishedName(bool reverse, string name)
		: this(reverse, KeywordOids, name)
	{
	}

	public DistinguishedName(bool reverse, string name, gza valueConverter)
		: this(reverse, KeywordOids, name, valueConverter)
	{
	}

	public DistinguishedName(bool reverse, IDictionary<string, AlgorithmIdentifier2> lookup, string name)
		: this(reverse, lookup, name, new kjx())
	{
	}

	public DistinguishedName(bool reverse, IDictionary<string, AlgorithmIdentifier2> lookup, string name, gza valueConverter)
	{
		converter = valueConverter;

		// The string is split into components, and each component is split on '+' into attributes.
		// The first attribute of a component gets flag false and the rest get true, so a component
		// with two attributes followed by one with a single attribute gives false, true, false.
		qem tokens = new qem(name);

		while (tokens.domh())
		{
			qem components = new qem(NextToken(tokens), '+');
			AddAttribute(lookup, NextToken(components), false);

			while (components.domh())
			{
				AddAttribute(lookup, NextToken(components), true);
			}
		}

		// Reverses the order of components while keeping the attributes inside a component in
		// their order. position is ANDed with -1 (kept) for a joined attribute and with 0 (reset
		// to the front) for a new component. Types a, b, c with flags false, true, false: a goes
		// to 0, b to 1, c to 0, giving c, a, b with flags false, false, true.
		if (reverse)
		{
			List<AlgorithmIdentifier2> types = new List<AlgorithmIdentifier2>();
			List<string> texts = new List<string>();
			List<bool> flags = new List<bool>();

			int position = 1;

			for (int index = 0; index < attributeTypes.Count; index++)
			{
				position &= addedFlags[index] ? -1 : 0;

				types.Insert(position, attributeTypes[index]);
				texts.Insert(position, attributeValues[index]);
				flags.Insert(position, addedFlags[index]);
				position++;
			}

			attributeTypes = types;
			attributeValues = texts;
			addedFlags = flags;
		}
	}

	/// <summary>
	/// Reads the shared flag atomically; any nonzero value is true.
	/// </summary>
	public static bool IsStrictFlagEnabled()
	{
		return Convert.ToBoolean(Interlocked.Read(ref strictFlag));
	}

	public static void SetStrictFlagEnabled(bool enabled)
	{
		Interlocked.Exchange(ref strictFlag, Convert.ToInt64(enabled));
	}

	/// <summary>
	/// Returns null for null and the same instance for a DistinguishedName; anything else is
	/// decoded as a sequence through the decoding constructor.
	/// </summary>
	public static DistinguishedName FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}

		DistinguishedName name = obj as DistinguishedName;

		if (name != null)
		{
			return name;
		}

		return new DistinguishedName(Asn1Sequence.brye(obj));
	}

	public static DistinguishedName Decode(Source2 source, bool explicitTagging)
	{
		return new DistinguishedName(Asn1Sequence.brye(source, explicitTagging));
	}

	/// <summary>
	/// Unlike FromObject, a null argument throws ArgumentNullException; null is returned only when
	/// brye yields null.
	/// </summary>
	public static DistinguishedName FromNode(Asn1Encodable node)
	{
		if (node == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246085034));
		}

		DistinguishedName name = node as DistinguishedName;

		if (name != null)
		{
			return name;
		}

		Asn1Sequence source = Asn1Sequence.brye(node);

		if (source != null)
		{
			return new DistinguishedName(source);
		}

		return null;
	}

	/// <summary>
	/// Differs from Decode only in using Asn1Sequence.bryf instead of brye.
	/// </summary>
	public static DistinguishedName DecodeLenient(Source2 source, bool explicitTagging)
	{
		return new DistinguishedName(Asn1Sequence.bryf(source, explicitTagging));
	}

	// Converts an attribute keyword or numeric identifier to its attribute type.
	private AlgorithmIdentifier2 ParseAttributeType(string keyword, IDictionary<string, AlgorithmIdentifier2> lookup)
	{
		// A keyword starting with a fixed prefix, compared case-insensitively, becomes a new
		// identifier built from the text after its first four characters. Otherwise czgd is tried
		// first and the lookup table only when czgd fails; if both fail, ArgumentException names
		// the keyword.
		if (keyword.StartsWith(StringTable.cgza(1246085031), StringComparison.OrdinalIgnoreCase))
		{
			return new AlgorithmIdentifier2(keyword.Substring(4));
		}

		AlgorithmIdentifier2 type;

		if (AlgorithmIdentifier2.czgd(keyword, out type) || lookup.TryGetValue(keyword, out type))
		{
			return type;
		}

		throw new ArgumentException(StringTable.cgza(1246085020) + keyword + StringTable.cgza(1246083078));
	}

	/// <summary>
	/// Returns a copy, so callers cannot change this name's types through the list.
	/// </summary>
	public IList<AlgorithmIdentifier2> GetOids()
	{
		return new List<AlgorithmIdentifier2>(attributeTypes);
	}

	public IList<string> GetAllValues()
	{
		// A null type makes ValuesFor keep every value.
		return ValuesFor(null);
	}

	public IList<string> ValuesFor(AlgorithmIdentifier2 type)
	{
		List<string> result = new List<string>();

		for (int index = 0; index != attributeValues.Count; index++)
		{
			// Include every attribute or only those of the requested type.
			if (type == null || type.bqoy(attributeTypes[index]))
			{
				string text = attributeValues[index];

				// A value beginning with a fixed marker string loses its first character before it
				// is returned.
				if (text.StartsWith(StringTable.cgza(1247236173)))
				{
					text = text.Substring(1);
				}

				result.Add(text);
			}
		}

		return result;
	}

	/// <summary>
	/// Builds the encoding once. A new set starts at each attribute whose flag is false, except the
	/// first attribute, which opens the first set. Each attribute becomes a pair of its type and
	/// the converter's encoding of its value. Flags false, true, false give two sets, holding two
	/// pairs and one pair. An empty name still yields one empty set.
	/// </summary>
	public override Asn1Object yvv()
	{
		if (sequence == null)
		{
			Asn1Vector sets = new Asn1Vector();
			Asn1Vector current = new Asn1Vector();

			AlgorithmIdentifier2 previous = null;

			for (int index = 0; index != attributeTypes.Count; index++)
			{
				if (previous != null && !addedFlags[index])
				{
					sets.acer(swt.ecdx(current));
					current = new Asn1Vector();
				}

				previous = attributeTypes[index];
				Asn1Object encoded = converter.bpdk(previous, attributeValues[index]);

				current.acer(new DerSequence(previous, encoded));
			}

			sets.acer(swt.ecdx(current));

			sequence = new DerSequence(sets);
		}

		return sequence;
	}

	// Compares attribute lists with exact ordering.
	public bool MatchesOrdered(DistinguishedName other, bool inOrder)
	{
		// Compares position by position: counts must match, and at each index the types must
		// satisfy bqoy and the values ValuesEqual. null gives false and the same instance gives
		// true.
		if (!inOrder)
		{
			return MatchesAnyOrder(other);
		}

		if (other == null)
		{
			return false;
		}

		if (ReferenceEquals(other, this))
		{
			return true;
		}

		int count = attributeTypes.Count;

		if (count != other.attributeTypes.Count)
		{
			return false;
		}

		for (int index = 0; index < count; index++)
		{
			AlgorithmIdentifier2 ownType = attributeTypes[index];
			AlgorithmIdentifier2 otherType = other.attributeTypes[index];

			if (!ownType.bqoy(otherType))
			{
				return false;
			}

			string ownValue = attributeValues[index];
			string otherValue = other.attributeValues[index];

			if (!ValuesEqual(ownValue, otherValue))
			{
				return false;
			}
		}

		return true;
	}

	// Compares attribute lists independently of ordering.
	public bool MatchesAnyOrder(DistinguishedName other)
	{
		if (other == null)
		{
			return false;
		}

		if (ReferenceEquals(other, this))
		{
			return true;
		}

		int count = attributeTypes.Count;

		if (count != other.attributeTypes.Count)
		{
			return false;
		}

		if (count == 0)
		{
			return true;
		}

		// matched marks attributes of other already paired, so each is used at most once. The scan
		// runs forward if the first types agree, otherwise from the last attribute back. Every
		// attribute here must find a distinct unmatched one in other with an equal type and value,
		// or the result is false. Types a, b against b, a: the first types differ, so b is scanned
		// first and takes other[0], then a takes other[1], giving true.
		int index;
		bool[] matched = new bool[count];
		int start, stop, step;

		if (attributeTypes[0].bqoy(other.attributeTypes[0]))
		{
			start = 0;
			stop = count;
			step = 1;
		}
		else
		{
			start = count - 1;
			stop = -1;
			step = -1;
		}

		for (index = start; index != stop; index += step)
		{
			AlgorithmIdentifier2 type = attributeTypes[index];
			string text = attributeValues[index];

			bool found = false;

			for (int candidate = 0; candidate < count; candidate++)
			{
				if (!matched[candidate] && type.bqoy(other.attributeTypes[candidate]) && ValuesEqual(text, other.attributeValues[candidate]))
				{
					matched[candidate] = true;
					found = true;
					break;
				}
			}

			if (!found)
			{
				return false;
			}
		}

		return true;
	}

	// Formats the name using the labels supplied by the caller.
	public string FormatRfc(bool reverse, IDictionary<AlgorithmIdentifier2, string> labels)
	{
		// Each attribute with flag false opens a new builder, and joined attributes are appended
		// to the current builder after '+'. Components are then joined with ',', reversed first
		// when reverse is true. Attributes a=1 joined with b=2, then c=3, give "a=1+b=2,c=3", or
		// "c=3,a=1+b=2" when reversed.
		List<StringBuilder> components = new List<StringBuilder>();
		StringBuilder current = null;

		int index;
		for (index = 0; index < attributeTypes.Count; index++)
		{
			if (addedFlags[index])
			{
				current.Append('+');
				AppendAttribute(current, labels, attributeTypes[index], attributeValues[index]);
			}
			else
			{
				current = new StringBuilder();

				AppendAttribute(current, labels, attributeTypes[index], attributeValues[index]);

				components.Add(current);
			}
		}

		if (reverse)
		{
			components.Reverse();
		}

		StringBuilder result = new StringBuilder();

		if (components.Count > 0)
		{
			for (int position = 0; position < components.Count; position++)
			{
				if (position > 0)
				{
					result.Append(',');
				}

				result.Append(components[position].ToString());
			}
		}

		return result.ToString();
	}

	public override string ToString()
	{
		// Uses the strict flag for ordering, as the string constructors do, and CanonicalLabels
		// for the keywords.
		return FormatRfc(IsStrictFlagEnabled(), CanonicalLabels);
	}

	// Registers one parsed attribute pair.
	private void AddAttribute(IDictionary<string, AlgorithmIdentifier2> lookup, string token, bool added)
	{
		// The token must split into exactly a keyword followed by a value: NextAttributeToken
		// throws if nothing follows the keyword or if more follows the value. The keyword is
		// trimmed before lookup, and the value is passed through vec.emry before it is stored.
		qem parts = new qem(token, '=');
		string keyword = NextAttributeToken(parts, true);
		string rawValue = NextAttributeToken(parts, false);

		AlgorithmIdentifier2 type = ParseAttributeType(keyword.Trim(), lookup);
		string text = vec.emry(rawValue);

		attributeTypes.Add(type);
		attributeValues.Add(text);
		addedFlags.Add(added);
	}

	// Appends a single attribute and escapes special characters in its value.
	private static void AppendAttribute(StringBuilder builder, IDictionary<AlgorithmIdentifier2, string> labels, AlgorithmIdentifier2 type, string text)
	{
		// Uses the caller's label for the type when there is one, otherwise type.czge().
		string label;

		if (labels.TryGetValue(type, out label))
		{
			builder.Append(label);
		}
		else
		{
			builder.Append(type.czge());
		}

		builder.Append('=');

		int start = builder.Length;
		builder.Append(text);
		int end = builder.Length;

		// A value that begins with a backslash followed by '#' keeps those two characters
		// unescaped.
		int index = start;

		if (index + 1 < end && builder[index] == '\\' && builder[index + 1] == '#')
		{
			index += 2;
		}

		// Each listed character gets a fixed escape string inserted before it. index moves by two
		// to step past the inserted text and the character, and end grows by one to track the
		// longer value.
		while (index != end)
		{
			switch (builder[index])
			{
				case '"':
				case '+':
				case ',':
				case ';':
				case '<':
				case '=':
				case '>':
				case '\\':
					builder.Insert(index, StringTable.cgza(1247031650));

					index += 2;
					end++;
					break;
				default:
					index++;
					break;
			}
		}

		// Every leading space gets a backslash; start moves past the pair so the next character is
		// checked.
		while (start < end && builder[start] == ' ')
		{
			builder.Insert(start, '\\');
			start += 2;
			end++;
		}

		// Trailing spaces are escaped walking back from the end. Inserting at end pushes the space
		// right, so the next decrement lands on the character before it. A value "a" followed by
		// two spaces ends with a backslash before each space.
		while (--end > start && builder[end] == ' ')
		{
			builder.Insert(end, '\\');
		}
	}

	// Normalizes values for comparison.
	private static string Canonicalize(string text)
	{
		// Lowercases and trims. A value starting with the encoded-form prefix is parsed from its
		// encoding, and if that yields a string type, its text, lowercased and trimmed, replaces
		// the value; other decoded types leave the encoded string as it is.
		string result = text.ToLowerInvariant().Trim();

		if (result.StartsWith(StringTable.cgza(1247086518)))
		{
			iss decoded = DecodeHexValue(result) as iss;

			if (decoded != null)
			{
				result = decoded.zfd().ToLowerInvariant().Trim();
			}
		}

		return result;
	}

	private static Asn1Object DecodeHexValue(string text)
	{
		try
		{
			// Skips the first character, passes the rest to FieldFactory.defa and parses the
			// result as an ASN.1 object; an IOException is rethrown as InvalidOperationException
			// carrying its message.
			return Asn1Object.bqoy(FieldFactory.defa(text, 1, text.Length - 1));
		}
		catch (IOException ex)
		{
			throw new InvalidOperationException(StringTable.cgza(1246089773) + ex.Message, ex);
		}
	}

	// Matches attribute values with normalization around case, spaces and encoding.
	private static bool ValuesEqual(string first, string second)
	{
		// Identical strings match at once. Otherwise both are canonicalized, and if they still
		// differ, runs of spaces are collapsed before a last comparison, so "Foo  Bar" equals "
		// foo bar". A malformed encoded value makes this throw through DecodeHexValue.
		if (first != second)
		{
			string left = Canonicalize(first);
			string right = Canonicalize(second);

			if (left != right)
			{
				// Compare again after collapsing repeated spaces.
				left = StripInternalSpaces(left);
				right = StripInternalSpaces(right);

				if (left != right)
				{
					return false;
				}
			}
		}

		return true;
	}

	private static string NextToken(qem tokens)
	{
		// A missing token throws ArgumentException instead of returning null.
		return tokens.domi() ?? throw new ArgumentException(StringTable.cgza(1246084985));
	}

	// Reads a token and checks whether more tokens follow as expected.
	private static string NextAttributeToken(qem tokens, bool expectMore)
	{
		string token = tokens.domi();

		if (token == null || tokens.domh() != expectMore)
		{
			throw new ArgumentException(StringTable.cgza(1246084985));
		}

		return token;
	}

	// Collapses runs of spaces into a single space.
	private static string StripInternalSpaces(string text)
	{
		// Keeps the first character and then drops any space that follows another space, so "a
		// b" becomes "a b"; an empty string returns empty.
		StringBuilder result = new StringBuilder();

		if (text.Length != 0)
		{
			char previous = text[0];
			result.Append(previous);

			for (int index = 1; index < text.Length; index++)
			{
				char current = text[index];

				if (previous != ' ' || current != ' ')
				{
					result.Append(current);
				}

				previous = current;
			}
		}

		return result.ToString();
	}
}
