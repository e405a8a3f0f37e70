/// <summary>
/// Groups several independent internal types. KeyPair2 joins two parts whose payloads are
/// concatenated in order. TextCriterion resolves a color from its label or a hex value.
/// ParsedDocument builds a normalized document and derives a language string once, at construction.
/// MinMaxSelector folds a bound collection to its smallest or largest selected value.
/// GlyphClusterCache fills a per-node cluster dictionary lazily before each measurement, and
/// SplitEntry, MergeEntries and Remove keep that dictionary in step as nodes are split, joined or
/// dropped. ErrorMessages3 fills its message lists in its static constructor before any lookup.
/// </summary>
internal sealed class KeyPair2 : IPayloadProvider
{
	private readonly EncryptedBlock first;

	private readonly KeyExchangeInfo second;

	public KeyPair2(EncryptedBlock first, KeyExchangeInfo second)
	{
		this.first = first;
		this.second = second;
	}

	public KeyExchangeInfo GetSecond()
	{
		return this.second;
	}

	public EncryptedBlock GetFirst()
	{
		return this.first;
	}

	public KeyExchangeInfo GetSecondValue()
	{
		return this.second;
	}

	public EncryptedBlock GetFirstValue()
	{
		return this.first;
	}

	/// <summary>
	/// Equality first checks for the same reference, then compares both parts with object.Equals,
	/// so null parts compare equal to each other.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (this == obj)
		{
			return true;
		}
		KeyPair2 other = obj as KeyPair2;
		return other != null && object.Equals(this.first, other.first) && object.Equals(this.second, other.second);
	}

	/// <summary>
	/// Combines the two part hashes as 31 * h(first) + h(second), so swapping the parts usually
	/// changes the hash; a null part contributes zero.
	/// </summary>
	public override int GetHashCode()
	{
		int hash = ThreadSafeInit.GetHashOrZero(this.first);
		hash = 31 * hash + ThreadSafeInit.GetHashOrZero(this.second);
		return hash;
	}

	/// <summary>
	/// The first part's bytes come before the second's, so a reader must take them back in that
	/// order; a null part throws here.
	/// </summary>
	public byte[] GetPayload()
	{
		return ByteBuilder.Create().Append(this.first.GetPayload()).Append(this.second.GetPayload()).ToArray();
	}
}
internal sealed class TextCriterion : ColorSource
{
	private string value;

	private string label = string.Empty;

	/// <summary>
	/// The label is tried as a color name first, and the hex value is used only when that lookup
	/// yields Empty. For example, an unknown label with an empty value yields Empty, because an
	/// empty value is never parsed.
	/// </summary>
	protected override ColorValue ResolveValue(ColorContext context)
	{
		ColorValue color = ColorValue.FromName(this.Label());
		if (color == ColorValue.Empty)
		{
			color = ((this.Value().Length <= 0) ? ColorValue.Empty : HexColorBrush.ParseColor(this.Value()));
		}
		return color;
	}

	/// <summary>
	/// CopyBaseTo runs after label and value are set, so the copy carries both this class's fields
	/// and the base class's state.
	/// </summary>
	public override ColorSource Clone()
	{
		TextCriterion copy = new TextCriterion();
		copy.Label(this.Label());
		copy.Value(this.Value());
		this.CopyBaseTo(copy);
		return copy;
	}

	/// <summary>
	/// Beyond base equality only the label is compared, so two criteria that differ only in value
	/// are equal. The cast relies on base.Equals having rejected objects of other types.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (!base.Equals(obj))
		{
			return false;
		}
		return object.Equals(((TextCriterion)obj).Label(), this.Label());
	}

	public override int GetHashCode()
	{
		return base.GetHashCode() ^ this.Label().GetHashCode();
	}

	public override ColorKind Kind
	{
		get
		{
			return ColorKind.Named;
		}
	}

	internal string Label()
	{
		return this.label;
	}

	internal void Label(string label)
	{
		this.label = label;
	}

	/// <summary>
	/// A null value is replaced by an empty string on first read, so callers such as ResolveValue
	/// can test Length without a null check.
	/// </summary>
	internal string Value()
	{
		if (this.value == null)
		{
			this.value = string.Empty;
		}
		return this.value;
	}

	internal void Value(string value)
	{
		this.value = value;
	}

	internal override bool HasLabel
	{
		get
		{
			return !StringHelper.IsNullOrEmpty(this.label);
		}
	}
}
internal sealed class ParsedDocument
{
	private readonly SourceDocument root;

	private readonly AlignInput metadata;

	private readonly string language;

	/// <summary>
	/// Language is computed once from the root here; later changes to the tree do not update it.
	/// </summary>
	internal ParsedDocument(SourceDocument root, AlignInput metadata)
	{
		this.root = root;
		this.metadata = metadata;
		this.language = ParsedDocument.DetectLanguage(this.Root());
	}

	/// <summary>
	/// The StreamReader is not disposed, so this call does not close the caller's stream.
	/// </summary>
	internal static ParsedDocument Parse(System.IO.Stream stream, System.Text.Encoding encoding, StyleSet3 styles, bool firstOption, bool secondOption)
	{
		return ParsedDocument.ParseReader(new System.IO.StreamReader(stream, encoding), styles, firstOption, secondOption);
	}

	/// <summary>
	/// Builds a style set with nine entries. The last two take extra arguments (10, 0, true, false
	/// and 1, 0, true, true), and no other Parse overload gets these defaults.
	/// </summary>
	internal static ParsedDocument Parse(System.IO.Stream stream, System.Text.Encoding encoding)
	{
		StyleSet3 styles = new StyleSet3(System.Array.Empty<FieldValue>());
		styles.SetEnabled(true);
		styles.Add(new FieldValue(StringTable.GetString(1247686005)));
		styles.Add(new FieldValue(StringTable.GetString(1247685983)));
		styles.Add(new FieldValue(StringTable.GetString(1247685955)));
		styles.Add(new FieldValue(StringTable.GetString(1247685940)));
		styles.Add(new FieldValue(StringTable.GetString(1247685906)));
		styles.Add(new FieldValue(StringTable.GetString(1247685884)));
		styles.Add(new FieldValue(StringTable.GetString(1247685857)));
		styles.Add(new FieldValue(StringTable.GetString(1247685838), 10, 0, true, false));
		styles.Add(new FieldValue(StringTable.GetString(1247685828), 1, 0, true, true));
		return ParsedDocument.ParseReader(new System.IO.StreamReader(stream, encoding), styles, false, false);
	}

	/// <summary>
	/// Unlike the stream overloads, this one owns its reader and disposes it, closing the file once
	/// parsing ends.
	/// </summary>
	internal static ParsedDocument ParseFile(string path)
	{
		using (System.IO.StreamReader streamReader = new System.IO.StreamReader(path, System.Text.Encoding.UTF8))
		{
			return ParsedDocument.ParseReader(streamReader, null, false, false);
		}
	}

	internal static ParsedDocument ParseText(string text)
	{
		return ParsedDocument.ParseText(text, null, false, false);
	}

	internal static ParsedDocument Parse(System.IO.Stream stream)
	{
		return ParsedDocument.Parse(stream, System.Text.Encoding.UTF8, null, false, false);
	}

	internal static ParsedDocument ParseText(string text, StyleSet3 styles, bool firstOption, bool secondOption)
	{
		using (System.IO.StringReader reader = new System.IO.StringReader(text))
		{
			return ParsedDocument.ParseReader(reader, styles, firstOption, secondOption);
		}
	}

	/// <summary>
	/// Loads through DocumentLoader instead of DocumentBuilder, but still calls Normalize so the
	/// result matches what ParseReader returns.
	/// </summary>
	internal static ParsedDocument LoadFromStream(System.IO.Stream stream)
	{
		ParsedDocument result = DocumentLoader.Load(stream);
		result.Root().Normalize();
		return result;
	}

	internal SourceDocument Root()
	{
		return this.root;
	}

	internal AlignInput Metadata()
	{
		return this.metadata;
	}

	internal string Language()
	{
		return this.language;
	}

	/// <summary>
	/// The whole input is read into memory before building. Normalize runs before the document is
	/// returned, so every public entry point hands out a normalized root.
	/// </summary>
	private static ParsedDocument ParseReader(System.IO.TextReader reader, StyleSet3 styles, bool firstOption, bool secondOption)
	{
		ParsedDocument document = DocumentBuilder.Build(new ContentWriter2(reader.ReadToEnd(), styles), firstOption, secondOption);
		document.Root().Normalize();
		return document;
	}

	/// <summary>
	/// Walks every node and checks each SourceDocument at its start position. A later match
	/// overwrites an earlier one, so the last matching node in walk order wins, and the result is
	/// empty when nothing matches.
	/// </summary>
	private static string DetectLanguage(SourceDocument document)
	{
		string result = string.Empty;
		NodeWalker walker = new NodeWalker(document);
		while (walker.MoveNext())
		{
			if (!(walker.Current() is SourceDocument node))
			{
				continue;
			}
			if (walker.IsStart() && node != null)
			{
				string text = ParsedDocument.GetLanguage(node);
				if (text != string.Empty)
				{
					result = text;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// A node counts only when its name matches, a second attribute equals a fixed value ignoring
	/// case, and a content attribute is present. Any failed check returns an empty string.
	/// </summary>
	private static string GetLanguage(SourceDocument node)
	{
		if (node.GetName() != StringTable.GetString(1247103993))
		{
			return string.Empty;
		}
		NameKey attribute = node.GetAttributes()[StringTable.GetString(1247103990)];
		if (attribute == null || !StringHelper.EqualsIgnoreCase(attribute.GetSecond(), StringTable.GetString(1247685810)))
		{
			return string.Empty;
		}
		NameKey content = node.GetAttributes()[StringTable.GetString(1247103946)];
		if (content == null)
		{
			return string.Empty;
		}
		string text = content.GetSecond();
		// Content that begins with a fixed prefix is rejected outright.
		if (StringHelper.StartsWith(text, StringTable.GetString(1247030383), false))
		{
			return string.Empty;
		}
		// Takes the first whitespace-delimited token. For "  abc def", start skips to 2 and length
		// counts 3, giving "abc". All-whitespace or empty content gives start equal to text.Length
		// and length 0, so the result is "".
		int start = 0;
		for (; start < text.Length && CharClass.IsWhitespace(text[start]); start++)
		{
		}
		int length;
		for (length = 0; start + length < text.Length && !CharClass.IsWhitespace(text[start + length]); length++)
		{
		}
		return text.Substring(start, length);
	}
}
/// <summary>
/// Size is read once when the wrapper is built, so later changes to the record's size are not
/// reflected.
/// </summary>
internal sealed class SizedRecord : ReaderWrapperBase
{
	internal readonly int Size;

	internal SizedRecord(ISourceRecord record)
		: base(record)
	{
		this.Size = record.GetSize();
	}
}
internal sealed class MinMaxSelector : IBindingDetails, IBindingInfo
{
	private readonly BindingSource3 source;

	private readonly SourceWithItems selector;

	private readonly int direction;

	private MinMaxSelector(BindingSource3 source, SourceWithItems selector, int direction)
	{
		this.source = source;
		this.selector = selector;
		this.direction = direction;
	}

	internal static IBindingDetails Minimum(BindingSource3 source, BindingSource3 expression)
	{
		return MinMaxSelector.Create(source, expression, true);
	}

	internal static IBindingDetails Maximum(BindingSource3 source, BindingSource3 expression)
	{
		return MinMaxSelector.Create(source, expression, false);
	}

	/// <summary>
	/// Returns null instead of a selector when the expression cannot be compiled, so callers must
	/// check the result. Minimum maps to direction -1 and maximum to 1, matching the sign of
	/// CompareTo.
	/// </summary>
	private static IBindingDetails Create(BindingSource3 source, BindingSource3 expression, bool minimum)
	{
		SourceWithItems selector = ExpressionCompiler.Compile(expression);
		if (selector == null)
		{
			return null;
		}
		int direction = (minimum ? (-1) : 1);
		return new MinMaxSelector(source, selector, direction);
	}

	/// <summary>
	/// Each item is bound to the selector's first parameter and the selected value is evaluated. A
	/// candidate replaces the best only when its comparison sign equals the direction, so ties keep
	/// the earliest value. For a minimum over 5, 3, 3, the best becomes 3 at the second item and
	/// stays there. Null candidates are skipped, and the source must yield an IEnumerable.
	/// </summary>
	object IBindingDetails.GetValue()
	{
		object best = null;
		foreach (object item in (System.Collections.IEnumerable)this.source.GetValue())
		{
			this.selector.GetItems()[0].Bind(item);
			object candidate = this.selector.GetSource().GetValue();
			if (candidate != null && (best == null || System.Math.Sign(((System.IComparable)candidate).CompareTo(best)) == this.direction))
			{
				best = candidate;
			}
		}
		// The parameter is unbound after the loop so the selector does not keep a reference to the
		// last item.
		this.selector.GetItems()[0].Unbind();
		// With no non-null candidate (an empty source or all nulls), a non-nullable result type
		// throws, and a nullable one returns null.
		if (best == null && !this.selector.GetSource().IsNullable())
		{
			throw new System.InvalidOperationException(string.Format(StringTable.GetString(1247195163), this.selector.GetSource().GetSourceType()));
		}
		return best;
	}

	bool IBindingDetails.HasValue()
	{
		return false;
	}

	System.Type IBindingInfo.GetSourceType()
	{
		return this.selector.GetSource().GetSourceType();
	}

	System.Type IBindingInfo.GetTargetType()
	{
		return this.selector.GetSource().GetTargetType();
	}

	object IBindingInfo.GetSource()
	{
		return this.selector.GetSource().GetSource();
	}

	object IBindingInfo.GetTarget()
	{
		return this.selector.GetSource().GetTarget();
	}

	bool IBindingInfo.IsBound()
	{
		return false;
	}
}
internal sealed class GlyphClusterCache
{
	private readonly ZenbeMex.Shaping.ITextShaperFactory shaperFactory;

	private readonly System.Collections.Generic.Dictionary<LayoutNode11, ZenbeMex.Shaping.Cluster[]> clusters = new System.Collections.Generic.Dictionary<LayoutNode11, ZenbeMex.Shaping.Cluster[]>();

	internal GlyphClusterCache(ZenbeMex.Shaping.ITextShaperFactory shaperFactory)
	{
		this.shaperFactory = shaperFactory;
	}

	internal static float SumWidths(FontRun run, ZenbeMex.Shaping.Cluster[] clusters)
	{
		float total = 0f;
		ZenbeMex.Shaping.Cluster[] array = clusters;
		foreach (ZenbeMex.Shaping.Cluster cluster in array)
		{
			total += GlyphClusterCache.GetClusterWidth(run, cluster);
		}
		return total;
	}

	/// <summary>
	/// The float widths are summed and passed once to UnitConverter4.Round, so the result may
	/// differ from adding MeasureCluster values for each cluster.
	/// </summary>
	internal int MeasureWidth(LayoutNode11 node)
	{
		this.EnsureShaped(node);
		float total = 0f;
		foreach (ZenbeMex.Shaping.Cluster item in this.clusters[node])
		{
			total += GlyphClusterCache.GetClusterWidth(node.GetRunProperties().GetFontRun(), item);
		}
		return UnitConverter4.Round(total);
	}

	/// <summary>
	/// Both ends are inclusive cluster indices: first 2 and last 4 sum three clusters. Out-of-range
	/// indices throw IndexOutOfRangeException.
	/// </summary>
	internal int MeasureRange(LayoutNode11 node, int first, int last)
	{
		this.EnsureShaped(node);
		ZenbeMex.Shaping.Cluster[] array = this.clusters[node];
		float total = 0f;
		for (int i = first; i <= last; i++)
		{
			total += GlyphClusterCache.GetClusterWidth(node.GetRunProperties().GetFontRun(), array[i]);
		}
		return UnitConverter4.Round(total);
	}

	internal int MeasureCluster(LayoutNode11 node, int index)
	{
		this.EnsureShaped(node);
		return UnitConverter4.Round(GlyphClusterCache.GetClusterWidth(node.GetRunProperties().GetFontRun(), this.clusters[node][index]));
	}

	internal int GetClusterCount(LayoutNode11 node)
	{
		this.EnsureShaped(node);
		return this.clusters[node].Length;
	}

	internal ZenbeMex.Shaping.Cluster[] GetClusters(LayoutNode11 node)
	{
		this.EnsureShaped(node);
		return this.clusters[node];
	}

	/// <summary>
	/// Moves the first count clusters of node to a new entry for head and keeps the rest under
	/// node. With 10 clusters and count 3, head gets 0–2 and node keeps 3–9. Nothing happens if
	/// node was never shaped. Add throws if head already has an entry, and count must lie between 0
	/// and the array length.
	/// </summary>
	internal void SplitEntry(LayoutNode11 node, LayoutNode11 head, int count)
	{
		if (!this.clusters.ContainsKey(node))
		{
			return;
		}
		ZenbeMex.Shaping.Cluster[] array = this.clusters[node];
		ZenbeMex.Shaping.Cluster[] array2 = new ZenbeMex.Shaping.Cluster[count];
		int num = array.Length - count;
		ZenbeMex.Shaping.Cluster[] array3 = new ZenbeMex.Shaping.Cluster[array.Length - count];
		System.Array.Copy(array, 0, array2, 0, count);
		System.Array.Copy(array, count, array3, 0, num);
		this.clusters[node] = array3;
		this.clusters.Add(head, array2);
	}

	/// <summary>
	/// Appends next's clusters to node's and drops next's entry. For example, 4 and 3 clusters
	/// become 7 under node. The merge happens only when both nodes are cached; if either one is
	/// missing, the cache is left unchanged.
	/// </summary>
	internal void MergeEntries(LayoutNode11 node, LayoutNode11 next)
	{
		if (!this.clusters.ContainsKey(node) && !this.clusters.ContainsKey(next))
		{
			return;
		}
		if (this.clusters.ContainsKey(node) != this.clusters.ContainsKey(next))
		{
			return;
		}
		ZenbeMex.Shaping.Cluster[] array = this.clusters[node];
		ZenbeMex.Shaping.Cluster[] array2 = this.clusters[next];
		int num = array.Length;
		int num2 = array2.Length;
		System.Array.Resize(ref array, num + num2);
		System.Array.Copy(array2, 0, array, num, num2);
		this.clusters[node] = array;
		this.clusters.Remove(next);
	}

	internal void Remove(LayoutNode11 node)
	{
		this.clusters.Remove(node);
	}

	/// <summary>
	/// Shaping may return entries for several nodes at once. Keys already cached are left alone, so
	/// earlier splits and merges are not overwritten. Callers then index by node, which throws
	/// KeyNotFoundException if the shaping did not include it.
	/// </summary>
	private void EnsureShaped(LayoutNode11 node)
	{
		if (this.clusters.ContainsKey(node))
		{
			return;
		}
		foreach (System.Collections.Generic.KeyValuePair<LayoutNode11, ZenbeMex.Shaping.Cluster[]> item in ClusterShaper.Shape(node, this.shaperFactory))
		{
			LayoutNode11 key = item.Key;
			ZenbeMex.Shaping.Cluster[] value = item.Value;
			if (!this.clusters.ContainsKey(key))
			{
				this.clusters.Add(key, value);
			}
		}
	}

	/// <summary>
	/// Width is the cluster width scaled by units-per-em and size, plus a bold extra of size times
	/// a per-font factor. For example, size 12 with a factor of 0.05 adds 0.6; non-bold runs add
	/// nothing.
	/// </summary>
	private static float GetClusterWidth(FontRun run, ZenbeMex.Shaping.Cluster cluster)
	{
		float size = run.GetSize();
		int unitsPerEm = run.GetFont().GetUnitsPerEm();
		float boldFactor = (run.IsBold() ? FontMetrics.GetBoldExtraWidth(run.GetFontName()) : 0f);
		float boldExtra = size * boldFactor;
		return cluster.GetWidth(unitsPerEm, size) + boldExtra;
	}
}
internal sealed class TypeInfoProvider : TypeResolverBase
{
	public TypeInfoProvider()
	{
	}

	/// <summary>
	/// Checks run in order: any type assignable to JsonObject gets the primitive converter first.
	/// JsonObjectNode and JsonArray are matched only by exact type, and every other type falls
	/// through to the default instance.
	/// </summary>
	public override ValueConverter2 ResolveConverter(System.Type type, SerializationContext context)
	{
		if (typeof(JsonObject).IsAssignableFrom(type))
		{
			return JsonConverterFactory.PrimitiveConverter();
		}
		if (typeof(JsonObjectNode) == type)
		{
			return JsonConverterFactory.ObjectConverter();
		}
		if (typeof(JsonArray) == type)
		{
			return JsonConverterFactory.ArrayConverter();
		}
		return JsonConverterFactory.Instance();
	}

	public override bool IsSupportedType(System.Type type)
	{
		return typeof(JsonNode).IsAssignableFrom(type);
	}
}
internal static class ErrorMessages3
{
	private static readonly NodeList2<string> shortMessages;

	private static readonly NodeList2<string> longMessages;

	/// <summary>
	/// Both lists are filled here before any GetMessage call can read them.
	/// </summary>
	static ErrorMessages3()
	{
		ErrorMessages3.shortMessages = new NodeList2<string>();
		ErrorMessages3.InitShortMessages();
		ErrorMessages3.longMessages = new NodeList2<string>();
		ErrorMessages3.InitLongMessages();
	}

	/// <summary>
	/// Nine states are accepted, and any other state throws ArgumentException. The enum's integer
	/// value is used as the list index, so each accepted state must map to an index set in both
	/// init methods.
	/// </summary>
	internal static string GetMessage(CellState2 state, bool detailed)
	{
		switch (state)
		{
		case CellState2.State2:
		case CellState2.State5:
		case CellState2.State6:
		case CellState2.State7:
		case CellState2.State8:
		case CellState2.State9:
		case CellState2.State10:
		case CellState2.State11:
		case CellState2.State13:
			if (!detailed)
			{
				return ErrorMessages3.shortMessages[(int)state];
			}
			return ErrorMessages3.longMessages[(int)state];
		default:
			throw new System.ArgumentException(StringTable.GetString(1247588270));
		}
	}

	/// <summary>
	/// Returns the message unchanged unless the prefix equals one fixed string, in which case the
	/// prefix and message are combined through a format string.
	/// </summary>
	internal static string FormatMessage(string prefix, string message)
	{
		if (prefix != StringTable.GetString(1247252396))
		{
			return message;
		}
		return string.Format(StringTable.GetString(1247188995), prefix, message);
	}

	private static void InitShortMessages()
	{
		ErrorMessages3.shortMessages[6] = StringTable.GetString(1246922951);
		ErrorMessages3.shortMessages[13] = StringTable.GetString(1246923792);
		ErrorMessages3.shortMessages[7] = StringTable.GetString(1246923014);
		ErrorMessages3.shortMessages[5] = StringTable.GetString(1246922882);
		ErrorMessages3.shortMessages[2] = StringTable.GetString(1246923077);
		ErrorMessages3.shortMessages[10] = StringTable.GetString(1246924556);
		ErrorMessages3.shortMessages[9] = StringTable.GetString(1246924401);
		ErrorMessages3.shortMessages[8] = StringTable.GetString(1246924259);
		ErrorMessages3.shortMessages[11] = StringTable.GetString(1246924329);
	}

	private static void InitLongMessages()
	{
		ErrorMessages3.longMessages[6] = StringTable.GetString(1246922557);
		ErrorMessages3.longMessages[13] = StringTable.GetString(1246923792);
		ErrorMessages3.longMessages[7] = StringTable.GetString(1246922600);
		ErrorMessages3.longMessages[5] = StringTable.GetString(1246922508);
		ErrorMessages3.longMessages[2] = StringTable.GetString(1246922651);
		ErrorMessages3.longMessages[10] = StringTable.GetString(1246924556);
		ErrorMessages3.longMessages[9] = StringTable.GetString(1246924401);
		ErrorMessages3.longMessages[8] = StringTable.GetString(1246924259);
		ErrorMessages3.longMessages[11] = StringTable.GetString(1246924329);
	}
}
