/*
 * Groups several unrelated internal types that share no state. A style index caches a paragraph
 * per owner and expands it through a fixed chain of cell collections before measuring. A row
 * buffer gathers decoded rows into groups and pads the last group by repeating the final row. The
 * rest are a splitter that swaps space runs for table strings, a cloneable child list, a key
 * wrapper, a loader factory, a modulo function, a header-checked document loader and a 16-bit-word
 * block cipher. In the style index, only owners passed to AddStyles since the last ClearStyles are
 * expanded; any other owner is measured afresh on each lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
internal sealed class DependencyResolver : IStyleIndex
{
	private readonly ILayoutCalculator layoutCalculator;

	private readonly IGroupCollection groups;

	private readonly IRelationResolver relationResolver;

	/// <summary>
	/// Stages run in list order in Expand, each taking the previous stage's output, so their order
	/// shapes the result.
	/// </summary>
	private readonly List<ICellCollection> cellCollections;

	private readonly Dictionary<CellOwner, Paragraph4> paragraphsByOwner;

	private readonly Dictionary<Paragraph4, int> paragraphLevels;

	private readonly IPartCollection parts;

	public DependencyResolver(ILayoutCalculator calculator, IGroupCollection groupCollection, IRelationResolver resolver, IPartCollection partCollection, ILayoutMeasurer measurer, ITextLayout2 textLayout)
	{
		parts = partCollection;
		layoutCalculator = calculator;
		groups = groupCollection;
		relationResolver = resolver;
		paragraphsByOwner = new Dictionary<CellOwner, Paragraph4>();
		paragraphLevels = new Dictionary<Paragraph4, int>();
		cellCollections = new List<ICellCollection>
		{
			new ConsecutiveGrouper(parts),
			new xbq(),
			new hfp(),
			new ryf(),
			new mfu(),
			new ColumnSplitter(),
			new fis(),
			new dtn(),
			new kqv(measurer),
			new mfi(measurer),
			new ptr(textLayout)
		};
	}

	public void ClearStyles()
	{
		paragraphsByOwner.Clear();
		paragraphLevels.Clear();
		parts.Reset();
	}

	/// <summary>
	/// A repeated owner gets a new paragraph that replaces its cache entry, while the older
	/// paragraph keeps its level entry and still shows in GetEntriesAt.
	/// </summary>
	public void AddStyles(IEnumerable<CellOwner> owners, int level)
	{
		foreach (CellOwner owner in owners)
		{
			Paragraph4 paragraph = CreateParagraph(owner);
			paragraphsByOwner[owner] = paragraph;
			paragraphLevels.Add(paragraph, level);
		}
	}

	/// <summary>
	/// Deferred: each owner is looked up only when the result is enumerated, against the cache as
	/// it stands then.
	/// </summary>
	public IEnumerable<Inline2> FindStylesFor(IEnumerable<CellOwner> owners)
	{
		return owners.SelectMany(FindStyles);
	}

	/// <summary>
	/// Cached owners are expanded and may yield several inlines; an unknown owner gets one fresh
	/// paragraph, measured but not cached, so each call rebuilds it.
	/// </summary>
	public IEnumerable<Inline2> FindStyles(CellOwner owner)
	{
		if (paragraphsByOwner.ContainsKey(owner))
		{
			return Expand(paragraphsByOwner[owner]);
		}
		Paragraph4 paragraph = CreateParagraph(owner);
		return new Inline2[1] { layoutCalculator.Measure(paragraph) };
	}

	public IEnumerable<Paragraph4> GetEntriesAt(int level)
	{
		return from entry in paragraphLevels
			where entry.Value == level
			select entry.Key;
	}

	/// <summary>
	/// Null gives an empty sequence. Intersect keeps input order, drops repeats and skips uncached
	/// owners, so [a, b, a] with only a cached gives one paragraph.
	/// </summary>
	public IEnumerable<Paragraph4> CollectStyles(IEnumerable<CellOwner> owners)
	{
		if (owners == null)
		{
			return Enumerable.Empty<Paragraph4>();
		}
		return from owner in owners.Intersect(paragraphsByOwner.Keys)
			select paragraphsByOwner[owner];
	}

	/// <summary>
	/// The list is materialized after each stage so the next stage sees a fixed set. Every result
	/// takes the source paragraph's Name, and measuring waits until the returned sequence is
	/// enumerated.
	/// </summary>
	private IEnumerable<Inline2> Expand(Paragraph4 paragraph)
	{
		List<Paragraph4> list = new List<Paragraph4> { paragraph };
		foreach (ICellCollection collection in cellCollections)
		{
			list = relationResolver.dbra(list, collection).ToList();
		}
		list.ForEach(delegate(Paragraph4 item)
		{
			item.Name = paragraph.Name;
		});
		return list.Select(layoutCalculator.Measure);
	}

	private Paragraph4 CreateParagraph(CellOwner owner)
	{
		// Cleared first so nothing added for an earlier owner remains when bqlm builds this one.
		groups.Clear();
		return groups.bqlm(owner);
	}

	private Paragraph4 GetParagraph(CellOwner owner)
	{
		return paragraphsByOwner[owner];
	}
}
/// <summary>
/// Fills a group of decoder.autg rows per component and hands it to decoder.auud.dsfi. When
/// decoder.auud.dsfi() is true it keeps a ring of three groups, so each emitted group has the rows
/// above and below it in place.
/// </summary>
internal sealed class SynthesisBuffer
{
	private dtq decoder;

	private int rowOffset;

	/// <summary>
	/// rowsRemaining counts image rows still to read, from decoder.aurs down; bufferedRows counts
	/// rows written for the group being filled, from rowOffset.
	/// </summary>
	private int rowsRemaining;

	private int bufferedRows;

	/// <summary>
	/// Context mode only: ring offset of the next group to emit, and the bufferedRows value at
	/// which it is emitted.
	/// </summary>
	private int groupStart;

	private int groupEnd;

	/// <summary>
	/// One slot per component; more than ten components would index past it.
	/// </summary>
	private byte[][][] componentBuffers = new byte[10][][];

	public SynthesisBuffer(dtq owner)
	{
		decoder = owner;
		if (owner.auud.dsfi())
		{
			AllocateContextBuffers();
			return;
		}
		for (int component = 0; component < owner.ausa; component++)
		{
			rowOffset = 0;
			// Each simple-mode component holds one group; with ckmv() 1, auth 8, autf 10 and
			// ckmq() 2 a row is 1*8*10/2 = 40 bytes, the division coming after the products.
			componentBuffers[component] = BufferFactory.bnns(owner.auvo()[component].ckmv() * owner.auth * owner.autf / owner.auvo()[component].ckmq(), owner.autg);
		}
	}

	/// <summary>
	/// A nonzero mode is reported as error code 1 before the reset. groupEnd starts at two groups,
	/// so in context mode group 0 is emitted only once the group below it is buffered.
	/// </summary>
	public void Reset(pi mode)
	{
		if (mode != 0)
		{
			decoder.bnnn((ErrorCode)1);
		}
		rowsRemaining = decoder.aurs;
		bufferedRows = 0;
		groupStart = 0;
		groupEnd = 2 * decoder.autg;
	}

	public void Process(byte[][] input, ref int inputRow, int inputRows, byte[][][] output, ref int outputGroup, int outputGroups)
	{
		if (decoder.auud.dsfi())
		{
			ProcessContext(input, ref inputRow, inputRows, output, ref outputGroup, outputGroups);
		}
		else
		{
			ProcessSimple(input, ref inputRow, inputRows, output, ref outputGroup, outputGroups);
		}
	}

	/// <summary>
	/// Lays 5g slots over a 3g-row block (g = autg): slots g..4g-1 are the block, slots 0..g-1
	/// alias its last group and slots 4g..5g-1 its first. With rowOffset g, one row before block
	/// row 0 is row 3g-1 and one past row 3g-1 is row 0, so the block works as a ring.
	/// </summary>
	private void AllocateContextBuffers()
	{
		int groupSize = decoder.autg;
		for (int i = 0; i < decoder.ausa; i++)
		{
			int width = decoder.auvo()[i].ckmv() * decoder.auth * decoder.autf / decoder.auvo()[i].ckmq();
			byte[][] rows = new byte[5 * groupSize][];
			for (int j = 1; j < 4 * groupSize; j++)
			{
				rows[j] = new byte[width];
			}
			byte[][] block = BufferFactory.bnns(width, 3 * groupSize);
			for (int k = 0; k < 3 * groupSize; k++)
			{
				rows[groupSize + k] = block[k];
			}
			for (int l = 0; l < groupSize; l++)
			{
				rows[l] = block[2 * groupSize + l];
				rows[4 * groupSize + l] = block[l];
			}
			componentBuffers[i] = rows;
			rowOffset = groupSize;
		}
	}

	/// <summary>
	/// With autg 2 and 3 image rows: the first pass copies 2 rows and emits; the next copies 1,
	/// finds no rows left, repeats row 0 into row 1 and emits.
	/// </summary>
	private void ProcessSimple(byte[][] input, ref int inputRow, int inputRows, byte[][][] output, ref int outputGroup, int outputGroups)
	{
		while (inputRow < inputRows && outputGroup < outputGroups)
		{
			int available = inputRows - inputRow;
			int count = decoder.autg - bufferedRows;
			count = Math.Min(count, available);
			decoder.auuc.bqpw(input, inputRow, componentBuffers, rowOffset + bufferedRows, count);
			inputRow += count;
			bufferedRows += count;
			rowsRemaining -= count;
			if (rowsRemaining == 0 && bufferedRows < decoder.autg)
			{
				for (int i = 0; i < decoder.ausa; i++)
				{
					ReplicateRows(componentBuffers[i], rowOffset, decoder.aurr, bufferedRows, decoder.autg);
				}
				bufferedRows = decoder.autg;
			}
			if (bufferedRows == decoder.autg)
			{
				decoder.auud.dsfi(componentBuffers, rowOffset, output, outputGroup);
				bufferedRows = 0;
				outputGroup++;
			}
			// No image rows left: each component's output row outputGroup*rowsPerGroup-1 is copied
			// into every row up to outputGroups*rowsPerGroup, and all output groups are marked
			// done.
			if (rowsRemaining == 0 && outputGroup < outputGroups)
			{
				for (int j = 0; j < decoder.ausa; j++)
				{
					kqw info = decoder.auvo()[j];
					int rowsPerGroup = info.ckmr() * info.ckmd / decoder.auti;
					ReplicateRows(output[j], 0, info.ckmv() * info.ckmc, outputGroup * rowsPerGroup, outputGroups * rowsPerGroup);
				}
				outputGroup = outputGroups;
				break;
			}
		}
	}

	/// <summary>
	/// Once all image rows are read it keeps looping without input so the last groups can be padded
	/// and emitted; it stops early only when input runs out with image rows still expected.
	/// </summary>
	private void ProcessContext(byte[][] input, ref int inputRow, int inputRows, byte[][][] output, ref int outputGroup, int outputGroups)
	{
		while (outputGroup < outputGroups)
		{
			if (inputRow < inputRows)
			{
				int available = inputRows - inputRow;
				int count = groupEnd - bufferedRows;
				count = Math.Min(count, available);
				decoder.auuc.bqpw(input, inputRow, componentBuffers, rowOffset + bufferedRows, count);
				// Only on the first copy: the first image row is copied into the g slots above
				// rowOffset, which alias the ring's last group, giving group 0 a row above it.
				if (rowsRemaining == decoder.aurs)
				{
					for (int i = 0; i < decoder.ausa; i++)
					{
						for (int j = 1; j <= decoder.autg; j++)
						{
							ArrayFactory.azaj(componentBuffers[i], rowOffset, componentBuffers[i], rowOffset - j, 1, decoder.aurr);
						}
					}
				}
				inputRow += count;
				bufferedRows += count;
				rowsRemaining -= count;
			}
			else
			{
				if (rowsRemaining != 0)
				{
					break;
				}
				// After a wrap bufferedRows can be 0; the source slot rowOffset-1 then aliases
				// ring row 3g-1, the latest row written.
				if (bufferedRows < groupEnd)
				{
					for (int k = 0; k < decoder.ausa; k++)
					{
						ReplicateRows(componentBuffers[k], rowOffset, decoder.aurr, bufferedRows, groupEnd);
					}
					bufferedRows = groupEnd;
				}
			}
			// Trace with autg 1: rows 0 and 1 are buffered, group 0 is emitted and groupEnd
			// becomes 3. Row 2 is buffered, group 1 is emitted, and bufferedRows wraps to 0 with
			// groupEnd 1. The next row lands in ring row 0, and group 2 is emitted with ring row 0
			// below it through slot 4g.
			if (bufferedRows == groupEnd)
			{
				decoder.auud.dsfi(componentBuffers, rowOffset + groupStart, output, outputGroup);
				outputGroup++;
				groupStart += decoder.autg;
				int wrap = decoder.autg * 3;
				if (groupStart >= wrap)
				{
					groupStart = 0;
				}
				if (bufferedRows >= wrap)
				{
					bufferedRows = 0;
				}
				groupEnd = bufferedRows + decoder.autg;
			}
		}
	}

	/// <summary>
	/// Copies the row at offset+from-1, the last filled row, into rows offset+from..offset+to-1.
	/// </summary>
	private static void ReplicateRows(byte[][] rows, int offset, int width, int from, int to)
	{
		for (int i = from; i < to; i++)
		{
			ArrayFactory.azaj(rows, offset + from - 1, rows, offset + i, 1, width);
		}
	}
}
/// <summary>
/// Walks text as alternating runs of spaces and non-spaces, GetRunReplacement giving each run's
/// output; MoveToNextRun must be called before a run is read.
/// </summary>
internal sealed class SpaceRunEnumerator
{
	private readonly string text;

	private int runStart;

	private int runLength;

	internal SpaceRunEnumerator(string value)
	{
		// Text failing StringHelper.dwlf becomes empty, so no run is ever found.
		text = (StringHelper.dwlf(value) ? value : string.Empty);
	}

	internal bool MoveToNextRun()
	{
		runStart += runLength;
		runLength = 0;
		if (runStart >= text.Length)
		{
			return false;
		}
		bool startsWithSpace = IsSpace(runStart);
		runLength = 1;
		for (int i = runStart + 1; i < text.Length; i++)
		{
			bool isSpace = IsSpace(i);
			// A space stays in a non-space run when it is not the last character and the next is
			// not a space: "ab c  d" gives "ab c", "  " and "d".
			if (isSpace && !startsWithSpace && i < text.Length - 1 && !IsSpace(i + 1))
			{
				isSpace = false;
			}
			if (isSpace != startsWithSpace)
			{
				break;
			}
			runLength++;
		}
		return true;
	}

	/// <summary>
	/// Null before the first run and after the end, since runLength is then 0; non-space runs come
	/// back unchanged.
	/// </summary>
	internal string GetRunReplacement()
	{
		if (runLength == 0)
		{
			return null;
		}
		if (!IsAtSpaceRun())
		{
			return text.Substring(runStart, runLength);
		}
		// Inner: the run neither starts the text nor reaches its end.
		bool isInner = runStart > 0 && runStart + runLength < text.Length;
		if (runLength == 1)
		{
			if (!isInner)
			{
				return StringTable.cgza(1247731177);
			}
			return StringTable.cgza(1247032340);
		}
		if (runLength == 2)
		{
			if (!isInner)
			{
				return StringTable.cgza(1247789576);
			}
			return StringTable.cgza(1247789565);
		}
		// Three or more spaces: runLength-1 copies of one string, then one chosen by isInner.
		System.Text.StringBuilder builder = new System.Text.StringBuilder(runLength * 6);
		for (int i = 0; i < runLength - 1; i++)
		{
			builder.Append(StringTable.cgza(1247731177));
		}
		builder.Append(isInner ? StringTable.cgza(1247032340) : StringTable.cgza(1247731177));
		return builder.ToString();
	}

	internal bool IsAtSpaceRun()
	{
		if (runStart < text.Length && text.Length > 0)
		{
			return IsSpace(runStart);
		}
		return false;
	}

	private bool IsSpace(int index)
	{
		return text[index] == ' ';
	}
}
internal abstract class ChildNodeList<T> : agc where T : agc
{
	private System.Collections.Generic.List<T> items = new System.Collections.Generic.List<T>();

	public override void VisitChildren(MathVisitor visitor)
	{
		for (int i = 0; i < GetCount(); i++)
		{
			this[i].VisitChildren(visitor);
		}
	}

	/// <summary>
	/// MemberwiseClone leaves the copy sharing this list, so it gets a new list of cloned children;
	/// otherwise edits to either node would show in both.
	/// </summary>
	public override agc Clone()
	{
		ChildNodeList<T> copy = (ChildNodeList<T>)MemberwiseClone();
		System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
		for (int i = 0; i < items.Count; i++)
		{
			T item = items[i];
			list.Insert(i, (T)item.Clone());
		}
		copy.items = list;
		return copy;
	}

	public virtual int AddChild(T child)
	{
		// Null is refused with -1 and not stored; otherwise the new child's index is returned.
		if (child == null)
		{
			return -1;
		}
		items.Add(child);
		return items.Count - 1;
	}

	public void RemoveAt(int index)
	{
		items.RemoveAt(index);
	}

	public void Reverse()
	{
		items.Reverse();
	}

	/// <summary>
	/// Replaces the list, dropping children already added.
	/// </summary>
	protected void SetCapacity(int capacity)
	{
		items = new System.Collections.Generic.List<T>(capacity);
	}

	public T this[int index] => items[index];

	public int GetCount()
	{
		return items.Count;
	}

	public void Sort(System.Collections.Generic.IComparer<T> comparer)
	{
		items.Sort(comparer);
	}

	/// <summary>
	/// The live list: changes through it alter this node's children.
	/// </summary>
	public System.Collections.Generic.IList<T> AsList()
	{
		return items;
	}
}
/// <summary>
/// The signature constructors pass signature.zlz() as parameters; that cast throws
/// InvalidCastException for a non-null value that is not ICipherParameters2.
/// </summary>
internal sealed class EncryptionKeyWrapper : BaseTransform
{
	private string algorithm;

	private BaseTransform inner;

	public EncryptionKeyWrapper(string algorithmName, DigitalSignature2 signature)
		: this(algorithmName, (ICipherParameters2)signature.zlz())
	{
	}

	public EncryptionKeyWrapper(string algorithmName, ICipherParameters2 parameters)
	{
		algorithm = algorithmName;
		inner = ouo.dfzf(algorithmName, parameters);
	}

	public EncryptionKeyWrapper(ItemKey2 key, DigitalSignature2 signature)
		: this(key, null, (ICipherParameters2)signature.zlz())
	{
	}

	public EncryptionKeyWrapper(ItemKey2 key, ICipherParameters2 parameters)
		: this(key, null, parameters)
	{
	}

	public EncryptionKeyWrapper(Binding binding, DigitalSignature2 signature)
		: this(binding.eelh(), binding.eeli(), (ICipherParameters2)signature.zlz())
	{
	}

	public EncryptionKeyWrapper(ItemKey2 key, DocumentHandleBase handle, DigitalSignature2 signature)
		: this(key, handle, (ICipherParameters2)signature.zlz())
	{
	}

	public EncryptionKeyWrapper(Binding binding, ICipherParameters2 parameters)
		: this(binding.eelh(), binding.eeli(), parameters)
	{
	}

	/// <summary>
	/// StyleKey008 keys get a factory built from combiner.expi().eelh() and combiner.expj().eelh(),
	/// or, when that second key matches StyleKey009, the eelh() of a Binding parsed from
	/// combiner.expj().eeli(). StyleKey002 keys get a StreamTransformer; any other key throws
	/// ArgumentException with its dotted value.
	/// </summary>
	public EncryptionKeyWrapper(ItemKey2 key, DocumentHandleBase handle, ICipherParameters2 parameters)
	{
		algorithm = key.DottedValue();
		if (key.bqoy(StyleKeys.StyleKey008))
		{
			Combiner combiner = Combiner.expi(handle);
			IObjectFactory factory;
			if (combiner.expj().eelh().bqoy(StyleKeys.StyleKey009))
			{
				Binding binding = Binding.eelf(combiner.expj().eeli());
				factory = new eld(combiner.expi().eelh(), binding.eelh());
			}
			else
			{
				factory = new eld(combiner.expi().eelh(), combiner.expj().eelh());
			}
			inner = (BaseTransform)factory.Create(true, parameters);
		}
		else
		{
			if (!key.bqoy(StyleKeys.StyleKey002))
			{
				throw new ArgumentException(StringTable.cgza(1246153420) + key.DottedValue());
			}
			inner = new StreamTransformer(true, parameters);
		}
	}

	public object KeyInfo()
	{
		return inner.KeyInfo();
	}

	public IChecksum Wrap(byte[] data)
	{
		return inner.Wrap(data);
	}
}
internal sealed class ChildExpander : LayoutBase2
{
	public ChildExpander(FontMetrics2 metrics, bool enabled)
		: base(metrics, enabled)
	{
	}

	/// <summary>
	/// Items from awfh for CodeKind 2 keep their order, and each whose afwe() is StyleKind 2 is
	/// followed directly by awfh's CodeKind 3 result for it.
	/// </summary>
	public override System.Collections.Generic.List<ChildItem> ExpandWithChildren(ChildItem parent)
	{
		System.Collections.Generic.List<ChildItem> items = awfh((CodeKind)2, parent);
		System.Collections.Generic.List<ChildItem> result = new System.Collections.Generic.List<ChildItem>();
		foreach (ChildItem item in items)
		{
			result.Add(item);
			if (item.afwe() == (StyleKind)2)
			{
				result.AddRange(awfh((CodeKind)3, item));
			}
		}
		return result;
	}
}
internal static class LoaderFactory
{
	internal static IStreamHandle CreateLoader(System.IO.Stream stream, ZenbeMex.Loading.LoadOptions options, ZenbeMex.LoadFormat format, ZenbeMex.FileFormatInfo info, ZenbeMex.Document document)
	{
		switch (format)
		{
		case ZenbeMex.LoadFormat.Doc:
		case ZenbeMex.LoadFormat.Dot:
		case ZenbeMex.LoadFormat.DocPreWord60:
			return new DocumentLoader2(stream, options, info, document);
		case ZenbeMex.LoadFormat.Html:
			return new ckr(stream, options, info, document);
		case ZenbeMex.LoadFormat.Mhtml:
			return new ism(stream, options, document);
		case ZenbeMex.LoadFormat.Mobi:
			return new kqx(stream, document);
		case ZenbeMex.LoadFormat.Azw3:
			return new hfs(stream, document);
		case ZenbeMex.LoadFormat.Chm:
			return new ChmLoader(stream, options, document);
		case ZenbeMex.LoadFormat.Epub:
			return new mfc(stream, document);
		case ZenbeMex.LoadFormat.Rtf:
			return new ezn(stream, options, document);
		case ZenbeMex.LoadFormat.WordML:
			return ServiceLocator2.GetContext(stream, options, document);
		case ZenbeMex.LoadFormat.Docx:
		case ZenbeMex.LoadFormat.Docm:
		case ZenbeMex.LoadFormat.Dotx:
		case ZenbeMex.LoadFormat.Dotm:
		case ZenbeMex.LoadFormat.FlatOpc:
		case ZenbeMex.LoadFormat.FlatOpcMacroEnabled:
		case ZenbeMex.LoadFormat.FlatOpcTemplate:
		case ZenbeMex.LoadFormat.FlatOpcTemplateMacroEnabled:
			return new DocumentLoader4(stream, options, info, document);
		case ZenbeMex.LoadFormat.Odt:
		case ZenbeMex.LoadFormat.Ott:
			return new DocumentContext3(stream, options, document);
		case ZenbeMex.LoadFormat.Text:
			return new TextDocumentLoader(stream, options, info, document);
		case ZenbeMex.LoadFormat.Markdown:
			return new swm(stream, options, info, document);
		case ZenbeMex.LoadFormat.Hwp:
			return new DocumentLoader6(stream, options, info, document);
		case ZenbeMex.LoadFormat.WordPerfect:
			return new ifo(stream, options, document);
		case ZenbeMex.LoadFormat.Pdf:
			return new kuy(stream, options, document);
		case ZenbeMex.LoadFormat.Xml:
			return new XmlToWordConverter(stream, document);
		case ZenbeMex.LoadFormat.MsWorks:
			return new tvo(stream, document);
		default:
			// Formats without a case throw UnsupportedFileFormatException with the format name
			// appended.
			throw new ZenbeMex.UnsupportedFileFormatException(StringTable.cgza(1247621093) + format.ToString());
		}
	}

	internal static IStreamHandle CreateHtmlInserter(string html, ZenbeMex.HtmlInsertOptions options, ZenbeMex.DocumentBuilder builder, UniqueSet<string> names)
	{
		return new HtmlInsertJob(html, options, builder, names);
	}

	internal static IMathLoader CreateDocumentWriter()
	{
		return new DocumentDeserializer();
	}

	internal static IChartFactory CreateLayoutEngine()
	{
		return new iyv();
	}

	internal static IThemeSource CreateRenderer()
	{
		return new ThemeProvider();
	}

	internal static IDocumentTransform CreateNumberingResolver()
	{
		return new tnd();
	}
}
internal sealed class ModuloFunction : FunctionBase
{
	/// <summary>
	/// The C# remainder keeps the dividend's sign: 7.5 and 2 give 1.5, -7 and 3 give -1. A zero
	/// divisor yields an error result rather than NaN.
	/// </summary>
	protected override FieldValueBase Evaluate(NodeList3 args)
	{
		double dividend = args[0].GetNumber();
		double divisor = args[1].GetNumber();
		if (divisor == 0.0)
		{
			return new ErrorResult(StringTable.cgza(1247241607));
		}
		NumericFormat first = args[0] as NumericFormat;
		NumericFormat second = args[1] as NumericFormat;
		// Non-NumericFormat operands count as precision 0; precisions 2 and 0 give 2.
		int precision = Math.Max(first?.Precision() ?? 0, second?.Precision() ?? 0);
		return NumericFormat.Create(args[0], args[1], dividend % divisor, precision);
	}

	protected override int GetMinArgs()
	{
		return 2;
	}

	protected override int GetMaxArgs()
	{
		return 2;
	}

	protected override bool AcceptsType(ArgKind kind)
	{
		return kind == (ArgKind)2;
	}
}
internal sealed class KeyMaterial4
{
	protected byte[] Payload;

	protected vzk KeyInfo;

	protected BigNumber2 Policy;

	protected byte[] Signature;

	/// <summary>
	/// Both arrays pass through ByteUtil.bxfv before storing; the getters hand back the stored
	/// arrays themselves.
	/// </summary>
	public KeyMaterial4(byte[] payload, vzk keyInfo, BigNumber2 policy, byte[] signature)
	{
		Payload = ByteUtil.bxfv(payload);
		KeyInfo = keyInfo;
		Policy = policy;
		Signature = ByteUtil.bxfv(signature);
	}

	public vzk GetKeyInfo()
	{
		return KeyInfo;
	}

	public byte[] GetPayload()
	{
		return Payload;
	}

	public byte[] GetSignature()
	{
		return Signature;
	}

	public BigNumber2 GetPolicy()
	{
		return Policy;
	}
}
internal sealed class DecoderState
{
	private bool ready;

	internal readonly short[] Table = new short[64];

	public bool IsReady()
	{
		return ready;
	}

	public void SetReady(bool value)
	{
		ready = value;
	}
}
/// <summary>
/// Open runs PrepareDocument, checks the header structure, loads content, then copies header text
/// into the document properties and may add a full-page cover image.
/// </summary>
internal abstract class DocumentLoaderBase : IStreamHandle, ZenbeMex.Loading.IResourceLoadingCallback
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ZenbeMex.Document document;

	public abstract ZenbeMex.Loading.ResourceLoadingAction ResourceLoading(ZenbeMex.Loading.ResourceLoadingArgs args);

	protected abstract void PrepareDocument();

	protected abstract void LoadContent();

	protected abstract byte[] GetImageBytes(int index);

	protected abstract DocumentHeaderReader GetLoadInfo();

	protected DocumentLoaderBase(ZenbeMex.Document targetDocument)
	{
		document = targetDocument;
	}

	/// <summary>
	/// PrepareDocument runs even for files that are then rejected. Structure 0 loads, 1 and 2 throw
	/// UnsupportedFileFormatException, and any other value throws InvalidOperationException.
	/// </summary>
	public void Open()
	{
		PrepareDocument();
		switch (GetLoadInfo().GetStructure())
		{
		case (gnv)1:
			throw new ZenbeMex.UnsupportedFileFormatException(StringTable.cgza(1247788911));
		case (gnv)2:
			throw new ZenbeMex.UnsupportedFileFormatException(StringTable.cgza(1247788849));
		default:
			throw new InvalidOperationException(StringTable.cgza(1247788807));
		case (gnv)0:
		{
			// The document's fdcf value and resource callback are swapped for the duration of
			// LoadContent and restored in finally, even if loading throws; metadata and the cover
			// image are added after that.
			string savedValue = GetDocument().fdcf();
			ZenbeMex.Loading.IResourceLoadingCallback resourceLoadingCallback = GetDocument().ResourceLoadingCallback;
			try
			{
				GetDocument().fdbr(string.Empty);
				GetDocument().ResourceLoadingCallback = this;
				LoadContent();
			}
			finally
			{
				GetDocument().fdbr(savedValue);
				GetDocument().ResourceLoadingCallback = resourceLoadingCallback;
			}
			ImportAuthor();
			ImportSubject();
			InsertCoverImage();
			break;
		}
		}
	}

	public bool IsOpen()
	{
		return false;
	}

	public System.IO.Stream GetStream()
	{
		return null;
	}

	/// <summary>
	/// Summary text becomes the Author only when it passes StringHelper.dwlf; ImportSubject does
	/// the same with the comments text and Subject.
	/// </summary>
	private void ImportAuthor()
	{
		string summary = GetLoadInfo().GetSummaryText(GetLoadInfo().GetEncoding());
		if (StringHelper.dwlf(summary))
		{
			GetDocument().BuiltInDocumentProperties.Author = summary;
		}
	}

	private void ImportSubject()
	{
		string comments = GetLoadInfo().GetCommentsText(GetLoadInfo().GetEncoding());
		if (StringHelper.dwlf(comments))
		{
			GetDocument().BuiltInDocumentProperties.Subject = comments;
		}
	}

	private void InsertCoverImage()
	{
		int imageIndex = GetLoadInfo().GetSecondaryIndex();
		// -1 means no cover image.
		if (imageIndex != -1)
		{
			ZenbeMex.DocumentBuilder documentBuilder = new ZenbeMex.DocumentBuilder(GetDocument());
			byte[] imageData = GetImageBytes(imageIndex);
			ZenbeMex.Drawing.Shape shape = documentBuilder.InsertImage(imageData);
			shape.WrapType = ZenbeMex.Drawing.WrapType.TopBottom;
			shape.HorizontalAlignment = ZenbeMex.Drawing.HorizontalAlignment.Center;
			shape.VerticalAlignment = ZenbeMex.Drawing.VerticalAlignment.Center;
			shape.RelativeHorizontalPosition = ZenbeMex.Drawing.RelativeHorizontalPosition.Page;
			shape.RelativeVerticalPosition = ZenbeMex.Drawing.RelativeVerticalPosition.Page;
			// Unlocked so width and height both take the page size, then locked again; a page
			// break follows the image.
			shape.AspectRatioLocked = false;
			shape.Width = documentBuilder.PageSetup.PageWidth;
			shape.Height = documentBuilder.PageSetup.PageHeight;
			shape.AspectRatioLocked = true;
			documentBuilder.InsertBreak(ZenbeMex.BreakType.PageBreak);
		}
	}

	protected ZenbeMex.Document GetDocument()
	{
		return document;
	}
}
internal sealed class BigEndianConverter : agn
{
	/// <summary>
	/// First byte is most significant: 01 02 03 04 reads as 0x01020304, and a first byte of 0x80 or
	/// more gives a negative int.
	/// </summary>
	public override int ReadInt32BigEndian(byte[] buffer, int offset)
	{
		return (buffer[offset] & 0xFF) << 24 | (buffer[offset + 1] & 0xFF) << 16 | (buffer[offset + 2] & 0xFF) << 8 | buffer[offset + 3] & 0xFF;
	}

	public override string GetAlgorithmName()
	{
		return StringTable.cgza(1247039169);
	}
}
/// <summary>
/// Transforms 8-byte blocks as four big-endian 16-bit words over eight rounds of XOR, addition
/// modulo 65536 and multiplication modulo 65537, using 52 subkeys from a 16-byte key; decryption
/// runs the same routine with an inverted schedule.
/// </summary>
internal sealed class IdeaCipher : IStreamDecoder
{
	private int[] workingKey;

	private static readonly int Mask = 65535;

	private static readonly int Modulus = 65537;

	public void Initialize(bool forEncryption, ICipherParameters2 parameters)
	{
		// Only KeyMaterial6 is accepted; Initialize must run before ProcessBlock or that call
		// throws.
		if (!(parameters is KeyMaterial6))
		{
			throw new ArgumentException(StringTable.cgza(1246165141) + StringUtil.GetTypeName(parameters));
		}
		workingKey = GenerateWorkingKey(forEncryption, ((KeyMaterial6)parameters).eiav());
	}

	public string AlgorithmName()
	{
		return StringTable.cgza(1246071978);
	}

	public int Size()
	{
		return 8;
	}

	public int ProcessBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
	{
		if (workingKey == null)
		{
			throw new InvalidOperationException(StringTable.cgza(1246165094));
		}
		ArgumentChecker.efme(input, inputOffset, 8, StringTable.cgza(1247082355));
		ArgumentChecker.efmf(output, outputOffset, 8, StringTable.cgza(1247080644));
		TransformBlock(workingKey, input, inputOffset, output, outputOffset);
		return 8;
	}

	private int ReadUInt16(byte[] data, int offset)
	{
		return ((data[offset] << 8) & 0xFF00) + (data[offset + 1] & 0xFF);
	}

	private void WriteUInt16(int value, byte[] data, int offset)
	{
		data[offset] = (byte)(value >> 8);
		data[offset + 1] = (byte)value;
	}

	/// <summary>
	/// Multiplication modulo 65537 with 0 standing for 65536: a zero operand y gives 65537-y, and 0
	/// with 0 gives 1. Otherwise the product's low 16 bits minus its high 16 bits, plus 1 if that
	/// goes negative, is the remainder. The product may overflow int, but the mask and the unsigned
	/// shift read the same 32 bits. Example: 65535*65535 has low 1 and high 65534, so 1-65534+1 =
	/// -65532, masked to 4, matching (-2)*(-2).
	/// </summary>
	private int Multiply(int x, int y)
	{
		if (x == 0)
		{
			x = Modulus - y;
		}
		else if (y == 0)
		{
			x = Modulus - x;
		}
		else
		{
			int product = x * y;
			y = product & Mask;
			x = (int)((uint)product >> 16);
			x = y - x + ((y < x) ? 1 : 0);
		}
		return x & Mask;
	}

	/// <summary>
	/// Each round takes six subkeys and the output step four, 8*6+4 = 52. savedX2 and savedX3 make
	/// each round end with the two middle words swapped, so the output writes x3 before x2 to undo
	/// the last swap.
	/// </summary>
	private void TransformBlock(int[] key, byte[] input, int inputOffset, byte[] output, int outputOffset)
	{
		int x1 = ReadUInt16(input, inputOffset);
		int x2 = ReadUInt16(input, inputOffset + 2);
		int x3 = ReadUInt16(input, inputOffset + 4);
		int x4 = ReadUInt16(input, inputOffset + 6);
		int keyIndex = 0;
		for (int round = 0; round < 8; round++)
		{
			x1 = Multiply(x1, key[keyIndex++]);
			x2 += key[keyIndex++];
			x2 &= Mask;
			x3 += key[keyIndex++];
			x3 &= Mask;
			x4 = Multiply(x4, key[keyIndex++]);
			int savedX2 = x2;
			int savedX3 = x3;
			x3 ^= x1;
			x2 ^= x4;
			x3 = Multiply(x3, key[keyIndex++]);
			x2 += x3;
			x2 &= Mask;
			x2 = Multiply(x2, key[keyIndex++]);
			x3 += x2;
			x3 &= Mask;
			x1 ^= x2;
			x4 ^= x3;
			x2 ^= savedX3;
			x3 ^= savedX2;
		}
		WriteUInt16(Multiply(x1, key[keyIndex++]), output, outputOffset);
		// Not masked here: WriteUInt16 keeps only the low 16 bits through its byte casts.
		WriteUInt16(x3 + key[keyIndex++], output, outputOffset + 2);
		WriteUInt16(x2 + key[keyIndex++], output, outputOffset + 4);
		WriteUInt16(Multiply(x4, key[keyIndex]), output, outputOffset + 6);
	}

	/// <summary>
	/// Keys under 16 bytes are right-aligned in zeros, so a 10-byte key fills bytes 6 to 15; only
	/// the first 16 bytes are read. Each later group of eight subkeys is the previous 128 bits
	/// rotated left by 25. Word k joins the low 7 bits of old word k+1, shifted up 9, with the high
	/// 9 bits of old word k+2. The j-14 and j-15 lookbacks wrap words 6 and 7 to the old group's
	/// start.
	/// </summary>
	private int[] ExpandKey(byte[] userKey)
	{
		int[] key = new int[52];
		if (userKey.Length < 16)
		{
			byte[] padded = new byte[16];
			Array.Copy(userKey, 0, padded, padded.Length - userKey.Length, userKey.Length);
			userKey = padded;
		}
		for (int i = 0; i < 8; i++)
		{
			key[i] = ReadUInt16(userKey, i * 2);
		}
		for (int j = 8; j < 52; j++)
		{
			if ((j & 7) < 6)
			{
				key[j] = ((((key[j - 7] & 0x7F) << 9) | (key[j - 6] >> 7)) & Mask);
			}
			else if ((j & 7) == 6)
			{
				key[j] = ((((key[j - 7] & 0x7F) << 9) | (key[j - 14] >> 7)) & Mask);
			}
			else
			{
				key[j] = ((((key[j - 15] & 0x7F) << 9) | (key[j - 14] >> 7)) & Mask);
			}
		}
		return key;
	}

	/// <summary>
	/// Extended Euclid modulo 65537 with coefficients kept to 16 bits; 0 and 1 are their own
	/// inverses, 0 standing for 65536, which is -1. Example: for 2, t1 is 32768 and y is already 1,
	/// so the result is (1-32768) &amp; 0xFFFF = 32769, and 2*32769 = 65538 leaves 1.
	/// </summary>
	private int MultiplicativeInverse(int x)
	{
		if (x < 2)
		{
			return x;
		}
		int t0 = 1;
		int t1 = Modulus / x;
		int y = Modulus % x;
		while (y != 1)
		{
			int quotient = x / y;
			x %= y;
			t0 = ((t0 + t1 * quotient) & Mask);
			if (x == 1)
			{
				return t0;
			}
			quotient = y / x;
			y %= x;
			t1 = ((t1 + t0 * quotient) & Mask);
		}
		return (1 - t1) & Mask;
	}

	/// <summary>
	/// 1 gives 65535, 0 gives 0.
	/// </summary>
	private int AdditiveInverse(int x)
	{
		return (0 - x) & Mask;
	}

	/// <summary>
	/// Reads encryption subkeys front to back and writes the decryption schedule from index 51
	/// down. Each group of four becomes its multiplicative and additive inverses, and the two
	/// subkeys after each group but the last are copied unchanged. In the seven middle rounds the
	/// two additive inverses trade places to match the middle-word swap, while the first and last
	/// groups keep their order.
	/// </summary>
	private int[] InvertKey(int[] inputKey)
	{
		int position = 52;
		int[] key = new int[52];
		int index = 0;
		int t1 = MultiplicativeInverse(inputKey[index++]);
		int t2 = AdditiveInverse(inputKey[index++]);
		int t3 = AdditiveInverse(inputKey[index++]);
		int t4 = MultiplicativeInverse(inputKey[index++]);
		key[--position] = t4;
		key[--position] = t3;
		key[--position] = t2;
		key[--position] = t1;
		for (int round = 1; round < 8; round++)
		{
			t1 = inputKey[index++];
			t2 = inputKey[index++];
			key[--position] = t2;
			key[--position] = t1;
			t1 = MultiplicativeInverse(inputKey[index++]);
			t2 = AdditiveInverse(inputKey[index++]);
			t3 = AdditiveInverse(inputKey[index++]);
			t4 = MultiplicativeInverse(inputKey[index++]);
			key[--position] = t4;
			key[--position] = t2;
			key[--position] = t3;
			key[--position] = t1;
		}
		t1 = inputKey[index++];
		t2 = inputKey[index++];
		key[--position] = t2;
		key[--position] = t1;
		t1 = MultiplicativeInverse(inputKey[index++]);
		t2 = AdditiveInverse(inputKey[index++]);
		t3 = AdditiveInverse(inputKey[index++]);
		t4 = MultiplicativeInverse(inputKey[index]);
		key[--position] = t4;
		key[--position] = t3;
		key[--position] = t2;
		key[--position] = t1;
		return key;
	}

	private int[] GenerateWorkingKey(bool forEncryption, byte[] userKey)
	{
		if (forEncryption)
		{
			return ExpandKey(userKey);
		}
		return InvertKey(ExpandKey(userKey));
	}
}
