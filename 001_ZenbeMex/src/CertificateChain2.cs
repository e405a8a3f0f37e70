/*
 * Holds an ordered list of key/value entries grouped into runs, and converts between three forms:
 * a node tree, a delimited text string and key/value lists. Three parallel lists hold each entry's
 * key, its string value and whether it joins the previous entry's group, and every filling
 * constructor keeps them the same length. Text is split into groups, then on '+' into entries,
 * then on '=' into name and value. BuildNode turns the groups back into nested collections and
 * caches the result, while Format writes text with escaping. Matching compares entries by key and
 * by values normalized through case, trimming, hex decoding and space collapsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

internal sealed class CertificateChain2 : NodeBase2
{
	public static readonly ResourceKey2 WellKnownKey01;
	public static readonly ResourceKey2 WellKnownKey02;
	public static readonly ResourceKey2 WellKnownKey03;
	public static readonly ResourceKey2 WellKnownKey04;
	public static readonly ResourceKey2 WellKnownKey05;
	public static readonly ResourceKey2 WellKnownKey06;
	public static readonly ResourceKey2 WellKnownKey07;
	public static readonly ResourceKey2 WellKnownKey08;
	public static readonly ResourceKey2 WellKnownKey09;
	public static readonly ResourceKey2 WellKnownKey10;
	public static readonly ResourceKey2 WellKnownKey11;
	public static readonly ResourceKey2 WellKnownKey12;
	public static readonly ResourceKey2 WellKnownKey13;
	public static readonly ResourceKey2 WellKnownKey14;
	public static readonly ResourceKey2 WellKnownKey15;
	public static readonly ResourceKey2 WellKnownKey16;
	public static readonly ResourceKey2 WellKnownKey17;
	public static readonly ResourceKey2 WellKnownKey18;
	public static readonly ResourceKey2 WellKnownKey19;
	public static readonly ResourceKey2 WellKnownKey20;
	public static readonly ResourceKey2 WellKnownKey21;
	public static readonly ResourceKey2 WellKnownKey22;
	public static readonly ResourceKey2 WellKnownKey23;
	public static readonly ResourceKey2 WellKnownKey24;
	public static readonly ResourceKey2 WellKnownKey25;
	public static readonly ResourceKey2 WellKnownKey26;
	public static readonly ResourceKey2 WellKnownKey27;
	public static readonly ResourceKey2 WellKnownKey28;
	public static readonly ResourceKey2 WellKnownKey29;
	public static readonly ResourceKey2 WellKnownKey30;
	public static readonly ResourceKey2 WellKnownKey31;
	public static readonly ResourceKey2 WellKnownKey32;
	public static readonly ResourceKey2 WellKnownKey33;
	public static readonly ResourceKey2 WellKnownKey34;
	public static readonly ResourceKey2 WellKnownKey35;
	public static readonly ResourceKey2 WellKnownKey36;
	public static readonly ResourceKey2 WellKnownKey37;
	public static readonly ResourceKey2 WellKnownKey38;
	public static readonly ResourceKey2 WellKnownKey39;
	public static readonly ResourceKey2 WellKnownKey40;
	/// <summary>
	/// Read and written only through Interlocked as a 0/1 long, so the default text ordering can be
	/// switched atomically from any thread.
	/// </summary>
	private static long sharedFlag;
	private static readonly IDictionary<ResourceKey2, string> ShortNamesSource;
	/// <summary>
	/// ShortNames is the name table ToString writes keys with.
	/// </summary>
	public static readonly IDictionary<ResourceKey2, string> ShortNames;
	private static readonly IDictionary<ResourceKey2, string> LegacyNamesSource;
	public static readonly IDictionary<ResourceKey2, string> LegacyNames;
	private static readonly IDictionary<ResourceKey2, string> AltNamesSource;
	public static readonly IDictionary<ResourceKey2, string> AltNames;
	private static readonly IDictionary<string, ResourceKey2> KeysByNameSource;
	/// <summary>
	/// KeysByName is the default name-to-key lookup for the text constructors.
	/// </summary>
	public static readonly IDictionary<string, ResourceKey2> KeysByName;
	/// <summary>
	/// keys, values and addedFlags are parallel: entry i is keys[i]=values[i], and addedFlags[i]
	/// true means it belongs to the same group as entry i-1, as with '+' in text.
	/// </summary>
	private readonly List<ResourceKey2> keys = new List<ResourceKey2>();
	private readonly TextParserBase parser;
	private List<string> values = new List<string>();
	private List<bool> addedFlags = new List<bool>();
	/// <summary>
	/// Cached node form, set by the node constructor or on the first BuildNode call and returned as
	/// is afterwards.
	/// </summary>
	private ArgumentList encoded;
	protected CertificateChain2()
	{
	}
	/// <summary>
	/// Reads a sequence of collections of two-item (key, value) pairs; the sequence is kept as the
	/// cached encoding, so parser stays null here and BuildNode never needs it.
	/// </summary>
	protected CertificateChain2(ArgumentList sequence)
	{
		encoded = sequence;
		IEnumerator enumerator = sequence.GetEnumerator();
		for (; enumerator.MoveNext(); )
		{
			NodeBase2 item = (NodeBase2)enumerator.Current;
			Asn1Collection set = Asn1Collection.GetInstance(item);
			for (int e = 0; e < set.Count; e++)
			{
				ArgumentList pair = ArgumentList.FromObject(set[e]);
				if (pair.Count != 2)
				{
					throw new ArgumentException(StringTable2.Lookup(-2077957539));
				}
				AsnObject keyObject = pair[0].BuildNode();
				AsnObject valueObject = pair[1].BuildNode();
				keys.Add(ResourceKey2.GetInstance(keyObject));
				// A named value that already begins with the same marker text used for hex values
				// in the else branch gets an extra prefix, keeping it apart from that hex form.
				INamed named = valueObject as INamed;
				if (named != null && !(valueObject is RawValue))
				{
					string text = named.GetName();
					if (text.StartsWith(StringTable2.Lookup(-2076957806)))
					{
						text = StringTable2.Lookup(-2076896382) + text;
					}
					values.Add(text);
				}
				else
				{
					values.Add(StringTable2.Lookup(-2076957806) + NumberParser2.ToHex(valueObject.GetEncoded()));
				}
				// The first pair of each collection starts a group and later pairs join it, e.g.
				// three pairs give flags false, true, true.
				addedFlags.Add(e != 0);
			}
		}
	}
	public CertificateChain2(IList<ResourceKey2> keys, IDictionary<ResourceKey2, string> values) : this(keys, values, new DefaultTextParser())
	{
	}
	/// <summary>
	/// Entries follow the order of keys; each key must be present in values or an ArgumentException
	/// is thrown. Every flag is false, so each entry forms its own group.
	/// </summary>
	public CertificateChain2(IList<ResourceKey2> keys, IDictionary<ResourceKey2, string> values, TextParserBase parser)
	{
		this.parser = parser;
		foreach (ResourceKey2 item in keys)
		{
			string value;
			if (!values.TryGetValue(item, out value))
			{
				throw new ArgumentException(StringTable2.Lookup(-2077957515) + item + StringTable2.Lookup(-2077957495));
			}
			this.keys.Add(item);
			this.values.Add(value);
			addedFlags.Add(false);
		}
	}
	public CertificateChain2(IList<ResourceKey2> keys, IList<string> values) : this(keys, values, new DefaultTextParser())
	{
	}
	public CertificateChain2(IList<ResourceKey2> keys, IList<string> values, TextParserBase parser)
	{
		this.parser = parser;
		// Keys and values pair up by index, so differing counts are rejected before anything is
		// added.
		if (keys.Count != values.Count)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077957469));
		}
		for (int i = 0; i < keys.Count; i++)
		{
			this.keys.Add(keys[i]);
			this.values.Add(values[i]);
			addedFlags.Add(false);
		}
	}
	public CertificateChain2(string text) : this(GetSharedFlag(), KeysByName, text)
	{
	}
	public CertificateChain2(string text, TextParserBase parser) : this(GetSharedFlag(), KeysByName, text, parser)
	{
	}
	public CertificateChain2(bool reverse, string text) : this(reverse, KeysByName, text)
	{
	}
	public CertificateChain2(bool reverse, string text, TextParserBase parser) : this(reverse, KeysByName, text, parser)
	{
	}
	public CertificateChain2(bool reverse, IDictionary<string, ResourceKey2> lookup, string text) : this(reverse, lookup, text, new DefaultTextParser())
	{
	}
	/// <summary>
	/// Each top-level field is one group: its first '+'-separated token starts the group and the
	/// rest join it. An empty reader field or a token not of name=value form throws through
	/// NextField.
	/// </summary>
	public CertificateChain2(bool reverse, IDictionary<string, ResourceKey2> lookup, string text, TextParserBase parser)
	{
		this.parser = parser;
		CsvReader reader = new CsvReader(text);
		while (reader.HasMore())
		{
			CsvReader partReader = new CsvReader(NextField(reader), '+');
			AddEntry(lookup, NextField(partReader), false);
			while (partReader.HasMore())
			{
				AddEntry(lookup, NextField(partReader), true);
			}
		}
		if (!reverse)
		{
			return;
		}
		// Reverses group order while keeping order inside each group: insertPos drops to 0 at each
		// group start and then grows as members follow. For A, B+C, D: A goes at 0, B at 0, C at
		// 1, D at 0, giving D, B+C, A.
		List<ResourceKey2> list = new List<ResourceKey2>();
		List<string> list2 = new List<string>();
		List<bool> list3 = new List<bool>();
		for (int insertPos = 1, i = 0; i < keys.Count; i++)
		{
			// ANDing with -1 keeps the position for a joined entry; ANDing with 0 resets it to the
			// front for a new group.
			insertPos &= (addedFlags[i] ? (-1) : 0);
			list.Insert(insertPos, keys[i]);
			list2.Insert(insertPos, values[i]);
			list3.Insert(insertPos, addedFlags[i]);
			insertPos++;
		}
		keys = list;
		values = list2;
		addedFlags = list3;
	}
	/// <summary>
	/// Default ordering for the text constructors without a reverse argument and for ToString.
	/// </summary>
	public static bool GetSharedFlag()
	{
		return Convert.ToBoolean(Interlocked.Read(ref sharedFlag));
	}
	public static void SetSharedFlag(bool value)
	{
		Interlocked.Exchange(ref sharedFlag, Convert.ToInt64(value));
	}
	/// <summary>
	/// Returns null for null and the same instance for an existing chain; anything else is
	/// converted to a sequence first.
	/// </summary>
	public static CertificateChain2 FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (obj is CertificateChain2 result)
		{
			return result;
		}
		return new CertificateChain2(ArgumentList.FromObject(obj));
	}
	public static CertificateChain2 FromSource(SourceStream source, bool explicitly)
	{
		return new CertificateChain2(ArgumentList.FromStream(source, explicitly));
	}
	/// <summary>
	/// Unlike FromObject, a null node throws, while a node that FromElement cannot turn into a
	/// sequence gives null.
	/// </summary>
	public static CertificateChain2 FromNode(NodeBase2 node)
	{
		if (node == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077957379));
		}
		if (node is CertificateChain2 result)
		{
			return result;
		}
		ArgumentList sequence = ArgumentList.FromElement(node);
		if (sequence == null)
		{
			return null;
		}
		return new CertificateChain2(sequence);
	}
	public static CertificateChain2 FromSourceRaw(SourceStream source, bool explicitly)
	{
		return new CertificateChain2(ArgumentList.ReadFromStream(source, explicitly));
	}
	/// <summary>
	/// A name starting with the looked-up prefix, ignoring case, becomes a key from the text after
	/// its first four characters; otherwise the name is tried as a key literal and then in lookup,
	/// and an unknown name throws.
	/// </summary>
	private ResourceKey2 ResolveKey(string name, IDictionary<string, ResourceKey2> lookup)
	{
		if (name.StartsWith(StringTable2.Lookup(-2077957398), StringComparison.OrdinalIgnoreCase))
		{
			return new ResourceKey2(name.Substring(4));
		}
		if (ResourceKey2.TryParse(name, out var key) || lookup.TryGetValue(name, out key))
		{
			return key;
		}
		throw new ArgumentException(StringTable2.Lookup(-2077957401) + name + StringTable2.Lookup(-2077957495));
	}
	/// <summary>
	/// Returns a copy, so callers cannot change the entry list through it.
	/// </summary>
	public IList<ResourceKey2> GetKeys()
	{
		return new List<ResourceKey2>(keys);
	}
	public IList<string> GetValues()
	{
		return GetValuesFor(null);
	}
	/// <summary>
	/// A null key selects every entry. Values starting with the looked-up text lose their first
	/// character, so results can differ from the stored text.
	/// </summary>
	public IList<string> GetValuesFor(ResourceKey2 key)
	{
		List<string> list = new List<string>();
		for (int i = 0; i != values.Count; i++)
		{
			if (key == null || key.ValueEquals(keys[i]))
			{
				string text = values[i];
				if (text.StartsWith(StringTable2.Lookup(-2076806803)))
				{
					text = text.Substring(1);
				}
				list.Add(text);
			}
		}
		return list;
	}
	/// <summary>
	/// Builds the node once and caches it. A new inner collection starts at each entry whose flag
	/// is false, except the first; e.g. flags false, true, false give inner collections of two
	/// pairs and one pair. Each value string is turned into a node by parser.
	/// </summary>
	public override AsnObject BuildNode()
	{
		if (encoded == null)
		{
			ItemList5 outer = new ItemList5();
			ItemList5 inner = new ItemList5();
			ResourceKey2 lastKey = null;
			for (int i = 0; i != keys.Count; i++)
			{
				if (lastKey != null && !addedFlags[i])
				{
					outer.Add(ValueWrapper3.Create(inner));
					inner = new ItemList5();
				}
				lastKey = keys[i];
				AsnObject parsed = parser.Parse(lastKey, values[i]);
				inner.Add(new ValueCollection2(lastKey, parsed));
			}
			outer.Add(ValueWrapper3.Create(inner));
			encoded = new ValueCollection2(outer);
		}
		return encoded;
	}
	/// <summary>
	/// With inOrder false, delegates to MatchesAnyOrder; otherwise entries must match pairwise at
	/// equal indexes. Group flags are not compared.
	/// </summary>
	public bool MatchesWithOrder(CertificateChain2 other, bool inOrder)
	{
		if (!inOrder)
		{
			return MatchesAnyOrder(other);
		}
		if (other == null)
		{
			return false;
		}
		if (other == this)
		{
			return true;
		}
		int count = keys.Count;
		if (count != other.keys.Count)
		{
			return false;
		}
		for (int i = 0; i < count; i++)
		{
			ResourceKey2 key = keys[i];
			ResourceKey2 otherKey = other.keys[i];
			if (!key.ValueEquals(otherKey))
			{
				return false;
			}
			string value = values[i];
			string otherValue = other.values[i];
			if (!ValuesEqual(value, otherValue))
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Greedy one-to-one matching: each entry claims the first unclaimed entry of other with equal
	/// key and equivalent value, so duplicates must appear equally often on both sides. Two empty
	/// chains match.
	/// </summary>
	public bool MatchesAnyOrder(CertificateChain2 other)
	{
		if (other == null)
		{
			return false;
		}
		if (other == this)
		{
			return true;
		}
		int count = keys.Count;
		if (count != other.keys.Count)
		{
			return false;
		}
		if (count == 0)
		{
			return true;
		}
		bool[] matched = new bool[count];
		int start;
		int stop;
		int step;
		// If the first keys differ, this side is walked from the end, so a chain stored in the
		// opposite order claims its partners in sequence.
		if (keys[0].ValueEquals(other.keys[0]))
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
		int index = start;
		while (index != stop)
		{
			ResourceKey2 key = keys[index];
			string text = values[index];
			bool found = false;
			for (int i = 0; i < count; i++)
			{
				if (!matched[i] && key.ValueEquals(other.keys[i]) && ValuesEqual(text, other.values[i]))
				{
					matched[i] = true;
					found = true;
					break;
				}
			}
			if (!found)
			{
				return false;
			}
			index += step;
		}
		return true;
	}
	/// <summary>
	/// Builds one text piece per group with members joined by '+', optionally reverses group order,
	/// and joins the pieces with ','. Each key is written through names or, when absent, its id.
	/// </summary>
	public string Format(bool reverse, IDictionary<ResourceKey2, string> names)
	{
		List<StringBuilder> list = new List<StringBuilder>();
		StringBuilder stringBuilder = null;
		for (int i = 0; i < keys.Count; i++)
		{
			if (addedFlags[i])
			{
				stringBuilder.Append('+');
				AppendEntry(stringBuilder, names, keys[i], values[i]);
				continue;
			}
			stringBuilder = new StringBuilder();
			AppendEntry(stringBuilder, names, keys[i], values[i]);
			list.Add(stringBuilder);
		}
		if (reverse)
		{
			list.Reverse();
		}
		StringBuilder stringBuilder2 = new StringBuilder();
		if (list.Count > 0)
		{
			stringBuilder2.Append(list[0].ToString());
			for (int j = 1; j < list.Count; j++)
			{
				stringBuilder2.Append(',');
				stringBuilder2.Append(list[j].ToString());
			}
		}
		return stringBuilder2.ToString();
	}
	public override string ToString()
	{
		return Format(GetSharedFlag(), ShortNames);
	}
	/// <summary>
	/// Splits one token on '=' into exactly a name and a value; the name is trimmed before
	/// resolving and the value is unescaped.
	/// </summary>
	private void AddEntry(IDictionary<string, ResourceKey2> lookup, string token, bool added)
	{
		CsvReader reader = new CsvReader(token, '=');
		string name = NextField(reader, true);
		string rawValue = NextField(reader, false);
		ResourceKey2 key = ResolveKey(name.Trim(), lookup);
		string value = LdapNameHelper.UnescapeValue(rawValue);
		keys.Add(key);
		values.Add(value);
		addedFlags.Add(added);
	}
	private static void AppendEntry(StringBuilder builder, IDictionary<ResourceKey2, string> names, ResourceKey2 key, string value)
	{
		if (names.TryGetValue(key, out var name))
		{
			builder.Append(name);
		}
		else
		{
			builder.Append(key.GetId());
		}
		builder.Append('=');
		// start and end bound the value inside builder; end grows by one for each inserted
		// character.
		int start = builder.Length;
		builder.Append(value);
		int end = builder.Length;
		int pos = start;
		// A value opening with backslash and '#' keeps those two characters as they are.
		if (pos + 1 < end && builder[pos] == '\\' && builder[pos + 1] == '#')
		{
			pos += 2;
		}
		while (pos != end)
		{
			// Each special character gets the looked-up escape text inserted before it, and the
			// scan moves past both.
			switch (builder[pos])
			{
			case '"':
			case '+':
			case ',':
			case ';':
			case '<':
			case '=':
			case '>':
			case '\\':
				builder.Insert(pos, StringTable2.Lookup(-2076896382));
				pos += 2;
				end++;
				break;
			default:
				pos++;
				break;
			}
		}
		// Leading spaces are escaped one by one, e.g. '  x' becomes '\ \ x'; start steps over each
		// escaped pair.
		while (start < end && builder[start] == ' ')
		{
			builder.Insert(start, '\\');
			start += 2;
			end++;
		}
		// Trailing spaces are escaped from the end back towards start; inserting at end pushes the
		// space right, so the next --end lands before the new backslash. 'a b ' becomes 'a b\ '.
		while (--end > start && builder[end] == ' ')
		{
			builder.Insert(end, '\\');
		}
	}
	/// <summary>
	/// Lower-cases and trims; a value starting with the hex marker is decoded and, if the node has
	/// a name, replaced by that name in the same normal form.
	/// </summary>
	private static string Canonicalize(string value)
	{
		string text = value.ToLowerInvariant().Trim();
		if (text.StartsWith(StringTable2.Lookup(-2076957806)))
		{
			if (DecodeHexValue(text) is INamed named)
			{
				text = named.GetName().ToLowerInvariant().Trim();
			}
		}
		return text;
	}
	private static AsnObject DecodeHexValue(string text)
	{
		try
		{
			// Hex decoding skips the first character; read errors become
			// InvalidOperationException.
			return AsnObject.FromByteArray(NumberParser2.FromHex(text, 1, text.Length - 1));
		}
		catch (IOException ex)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077951888) + ex.Message, ex);
		}
	}
	/// <summary>
	/// Three tiers: exact text, then canonical form, then canonical form with space runs collapsed;
	/// e.g. 'A  B' and 'a b' are equal at the last tier.
	/// </summary>
	private static bool ValuesEqual(string first, string second)
	{
		if (first != second)
		{
			string text = Canonicalize(first);
			string text2 = Canonicalize(second);
			if (text != text2)
			{
				text = CollapseSpaces(text);
				text2 = CollapseSpaces(text2);
				if (text != text2)
				{
					return false;
				}
			}
		}
		return true;
	}
	private static string NextField(CsvReader reader)
	{
		string text = reader.ReadField();
		if (text == null)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077956852));
		}
		return text;
	}
	/// <summary>
	/// expectMore states whether another field must follow, so AddEntry rejects a token without '='
	/// or with more than two fields.
	/// </summary>
	private static string NextField(CsvReader reader, bool expectMore)
	{
		string text = reader.ReadField();
		if (text == null || reader.HasMore() != expectMore)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077956852));
		}
		return text;
	}
	/// <summary>
	/// Keeps a space only when the previous character is not a space, so 'a   b' becomes 'a b';
	/// single leading and trailing spaces stay.
	/// </summary>
	private static string CollapseSpaces(string value)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (value.Length > 0)
		{
			char c = value[0];
			stringBuilder.Append(c);
			for (int i = 1; i < value.Length; i++)
			{
				char c2 = value[i];
				if (c != ' ' || c2 != ' ')
				{
					stringBuilder.Append(c2);
				}
				c = c2;
			}
		}
		return stringBuilder.ToString();
	}
}
