/*
 * Loads a document's offset table from a stream and turns Border2 references into stored objects.
 * LoadDocument resets all state, then LoadStructure reads a chain of sections from the position
 * ejso reports. This fills valueMap with key-pair-to-offset entries, registers data with a lazily
 * created NodeResolver and collects tkm entries. If that parse throws, Rescan walks the stream
 * from scanStart and rebuilds the map from the objects it can parse. GetObject and LoadObject then
 * resolve references, first through the resolver and then by seeking to the mapped offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed partial class DocumentLoader
{
	/// <summary>
	/// Entries in the order they were read; FirstNode, FirstOffset and FirstObject each return data
	/// from the first entry whose cclw() matches a given encd value.
	/// </summary>
	private readonly List<tkm> entries;
	private readonly ValueMap valueMap;
	private readonly IStringSet labels;
	private readonly EncryptionTransformer transformer;
	private readonly IServiceProvider serviceProvider;
	private NodeResolver resolver;
	private ExecutionContext reader;
	/// <summary>
	/// Offsets already visited while following one section chain, so a chain that links back to
	/// itself stops instead of recursing forever.
	/// </summary>
	private readonly HashSet<long> chainOffsets = new HashSet<long>();

	public DocumentLoader(IStringSet labels, EncryptionTransformer transformer, ExecutionContext reader, IServiceProvider serviceProvider)
	{
		this.serviceProvider = serviceProvider;
		this.transformer = transformer;
		this.labels = labels;
		SetReader(reader);
		entries = new List<tkm>();
		valueMap = new ValueMap();
	}

	/// <summary>
	/// Unlike the other constructor, this one attaches the stream to the reader at once and leaves
	/// serviceProvider unset.
	/// </summary>
	public DocumentLoader(Stream stream, IStringSet labels, EncryptionTransformer transformer, ExecutionContext reader)
	{
		this.transformer = transformer;
		SetReader(reader);
		Reader().ejsl(new ByteReader3(stream, null));
		this.labels = labels;
		entries = new List<tkm>();
		valueMap = new ValueMap();
	}

	internal CollectionProvider FirstNode()
	{
		tkm entry = entries.FirstOrDefault(item => item.cclw() == encd.efhb);
		return entry?.efdi();
	}

	internal long FirstOffset()
	{
		tkm entry = entries.FirstOrDefault(item => item.cclw() == encd.efhc);
		// -1 is returned both when no entry matches and when the entry carries -1.
		return entry?.efdj() ?? -1L;
	}

	internal BitmapSourceBase FirstObject()
	{
		tkm entry = entries.FirstOrDefault(item => item.cclw() == encd.efha);
		return entry?.efdh();
	}

	internal ExecutionContext Reader()
	{
		return reader;
	}

	private void SetReader(ExecutionContext value)
	{
		reader = value;
	}

	internal void LoadDocument(Stream stream, int scanStart)
	{
		Reader().ejsl(new ByteReader3(stream, null));
		valueMap.Clear();
		resolver = null;
		entries.Clear();
		chainOffsets.Clear();

		// Only these three exception types trigger the rescan fallback; any other exception leaves
		// LoadDocument with partial state.
		try
		{
			LoadStructure();
		}
		catch (Exception ex) when (ex is InvalidOperationException || ex is NullReferenceException || ex is ArgumentException)
		{
			valueMap.Clear();
			resolver = null;
			entries.Clear();
			Rescan(scanStart);
		}

		// Runs after either path, so the transformer is configured from whichever structure was
		// built; afterwards the reader is moved back to position 0.
		transformer.Configure(bnbf(), labels.Label());
		Reader().ejsl(0L);
	}

	/// <summary>
	/// Direct objects pass through unchanged, and Border2 references go to the resolver first and
	/// then to LoadObject. A null result or PdfNull gives default(T), and a result of any other
	/// type throws InvalidCastException.
	/// </summary>
	internal T GetObject<T>(BitmapSourceBase source) where T : BitmapSourceBase
	{
		BitmapSourceBase result = null;

		Border2 reference = source as Border2;

		if (reference != null)
		{
			if (resolver != null)
			{
				result = resolver.Resolve(reference);
			}

			if (result == null)
			{
				result = LoadObject(reference);
			}
		}
		else
		{
			result = source;
		}

		if (result == null || result is PdfNull)
		{
			return default(T);
		}
		T typed = result as T;
		if (typed != null)
		{
			return typed;
		}

		throw new InvalidCastException(string.Format(StringTable2.Lookup(-2077005934), result.GetType(), typeof(T)));
	}

	internal long GetOffset(Border2 reference)
	{
		return RegisterRange(reference.ajkz(), reference.ajla());
	}

	internal long RegisterRange(long first, long second)
	{
		return valueMap.GetValue(first, second);
	}

	internal bool IsRangeLoaded(Border2 reference)
	{
		if (!valueMap.HasKeyPair(reference.ajkz(), reference.ajla()))
		{
			return resolver?.IsResolved(reference) ?? false;
		}

		return true;
	}

	internal BitmapSourceBase LoadObject(Border2 reference)
	{
		long offset = GetOffset(reference);
		// -2 from the map marks a reference with no usable offset.
		if (offset == -2L)
		{
			return null;
		}
		Reader().ejsl(offset);
		DocumentNode node = Reader().ejso(true) as DocumentNode;
		// The node's content is replaced by the transformer's output for this reference's key pair
		// before it is returned; a node that does not match the reference gives null.
		if (node != null && reference.ajkz(node))
		{
			node.djvs(transformer.Transform(node.djvs(), reference.ajkz(), reference.ajla()));
			return node.djvs();
		}
		return null;
	}

	/// <summary>
	/// When ejsl(start, valueMap) succeeds, the entry chain is read first, then each entry's offset
	/// is read as a section chain from last to first. Otherwise start itself is read as a single
	/// chain.
	/// </summary>
	private void LoadStructure()
	{
		long start = Reader().ejso();
		if (Reader().ejsl(start, valueMap))
		{
			ReadEntryChain();
			for (int i = entries.Count - 1; i >= 0; i--)
			{
				long offset = entries[i].efdj();
				if (offset != -1L)
				{
					// Cleared for each entry so that separate chains may share offsets while each
					// chain is still guarded against loops.
					chainOffsets.Clear();
					ReadSection(offset, true);
				}
			}
			return;
		}
		ReadSection(start, true);
	}

	private void ReadSection(long offset, bool followChain)
	{
		if (followChain && !chainOffsets.Add(offset))
		{
			return;
		}
		StoredRecord2 record = Reader().ejso(offset);
		valueMap.AddAll(record.cbkx());
		valueMap.AddAll(record.cbkw());
		// The resolver is built on the first section read, and every later section registers into
		// the same instance.
		if (resolver == null)
		{
			resolver = new NodeResolver(Reader(), valueMap, transformer, new Func<ExecutionContext>(bnbm));
		}
		resolver.Register(record.cbkv());
		// Each section adds an entry with offset -1; entries appended during LoadStructure's
		// backward loop sit above the current index and are never revisited.
		tkm entry = new tkm(record.cbkt(), -1L);
		entries.Add(entry);
		if (followChain && record.cbku() != -1L)
		{
			ReadSection(record.cbku(), true);
		}
	}

	private void ReadEntryChain()
	{
		tkm first = Reader().ejsp();
		if (first != null)
		{
			entries.Add(first);
		}
		tkm current = first;
		HashSet<long> seen = new HashSet<long>();
		// Follows efde() links. A repeated offset, a failed ejsl call or a missing next entry
		// throws InvalidOperationException, which LoadDocument answers with Rescan.
		while (current != null && current.efde() != -1L)
		{
			if (!seen.Add(current.efde()) || !Reader().ejsl(current.efde(), valueMap))
			{
				throw new InvalidOperationException(StringTable2.Lookup(-2077025965));
			}
			current = Reader().ejsp();
			if (current != null)
			{
				entries.Add(current);
				continue;
			}
			throw new InvalidOperationException(StringTable2.Lookup(-2077025945));
		}
	}

	private void Rescan(int start)
	{
		Reader().ejsl((long)start);
		valueMap.Clear();
		NamedItemCollection trailer = null;
		List<long> offsets = new List<long>();
		// Tries to parse at each position until ejsm reports the end; a FormatException only skips
		// that position.
		while (!Reader().ejsm())
		{
			long position = Reader().ejsl();
			try
			{
				ChoiceSetFive kind = Reader().ejsq();
				if (kind == ChoiceSetFive.IndirectObject || kind == ChoiceSetFive.Dictionary)
				{
					BitmapSourceBase item = Reader().ejsr();
					NamedItemCollection collection = null;
					DocumentNode node = item as DocumentNode;
					if (node != null)
					{
						// Each parsed node replaces any earlier map entry for its key pair, so the
						// last copy of an object in the stream wins.
						valueMap.AddOrReplace(new wwu(node.ajkz(), node.ajla(), position, ea.InUse), true);
						collection = (node.djvs() as TrimmingStream)?.etwy();
						if (collection != null && StoredRecord2.cbkt(collection))
						{
							// Positions of nodes whose stream content passes StoredRecord2.cbkt
							// are kept for reading as sections afterwards.
							offsets.Add(position);
						}
					}
					if (collection == null)
					{
						collection = item as NamedItemCollection;
					}
					// When several collections contain this key, the last one found is kept in
					// trailer.
					if (collection?.Items().ContainsKey(StringTable2.Lookup(-2077007789)) == true)
					{
						trailer = collection;
					}
				}
			}
			catch (FormatException)
			{
			}

			// If parsing did not move the reader, it steps ahead by one so the loop always
			// advances.
			if (Reader().ejsl() == position)
			{
				Reader().ejsl(Reader().ejsl() + 1L);
			}
		}
		if (trailer != null)
		{
			entries.Add(new tkm(trailer, -1L));
		}
		// Sections are read last to first without following chains, and a failure in one does not
		// stop the others.
		for (int i = offsets.Count - 1; i >= 0; i--)
		{
			try
			{
				ReadSection(offsets[i], false);
			}
			catch (Exception ex) when (ex is InvalidOperationException || ex is NullReferenceException || ex is ArgumentException)
			{
			}
		}
	}
}
