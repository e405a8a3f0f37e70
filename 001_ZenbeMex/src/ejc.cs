using System;

internal sealed class PayloadParts
{
	internal byte[][] chunks;
	internal byte[] header;

	internal PayloadParts(byte[] headerBytes, byte[][] chunkBytes)
	{
		chunks = chunkBytes;
		header = headerBytes;
	}

	/// <summary>
	/// Copies the header and then each chunk in array order, and advances position by each length
	/// so it ends just past the written bytes. For example, position 10 with a 4-byte header and
	/// chunks of 3 and 5 bytes ends at 22. The target needs room for every byte from position
	/// onward, or Array.Copy throws.
	/// </summary>
	internal void WriteTo(byte[] bytes, ref int position)
	{
		Array.Copy(header, 0, bytes, position, header.Length);
		position += header.Length; 
		for (int i = 0; i < chunks.Length; i++)
		{
			Array.Copy(chunks[i], 0, bytes, position, chunks[i].Length);
			position += chunks[i].Length; 
		}
	}

	internal byte[] GetHeader()
	{
		return header;
	}

	internal byte[][] GetChunks()
	{
		return chunks;
	}
}

internal sealed class FootnoteSeparatorInfo
{
	private readonly ListContext source;
	private readonly ZenbeMex.Notes.FootnoteSeparatorType separatorType;

	internal FootnoteSeparatorInfo(ListContext source, ZenbeMex.Notes.FootnoteSeparatorType separatorType)
	{
		this.source = source;
		this.separatorType = separatorType;
	}

	internal ListContext GetSource()
	{
		return source;
	}

	internal ZenbeMex.Notes.FootnoteSeparatorType GetSeparatorType()
	{
		return separatorType;
	}
}

/// <summary>
/// Every setter returns this, so calls can be chained before a single Build.
/// </summary>
internal sealed class RenderJobBuilder
{
	public RenderJobBuilder(BigNumber document)
	{
		this.document = document;
	}

	public RenderJobBuilder SetDataRanges(DataRange[] ranges)
	{
		dataRanges = ranges;
		return this;
	}

	/// <summary>
	/// Turns the cipher into a pair record with GuidBuilder.CreatePair and sends it through
	/// AddContent2, so a null pair is ignored.
	/// </summary>
	public RenderJobBuilder SetTextSource(CipherBase4 cipher)
	{
		return AddContent2(GuidBuilder.CreatePair(cipher));
	}

	public RenderJobBuilder AddContent(PairRecord record)
	{
		return AddContent2(record);
	}

	/// <summary>
	/// Null records are skipped. Records go to the collector's secondary list, whereas AddElement
	/// uses the collector's Add.
	/// </summary>
	public RenderJobBuilder AddContent2(PairRecord record)
	{
		if (record != null)
		{
			collector.AddSecondary(record);
		}
		return this;
	}

	public RenderJobBuilder AddElement(CertificateChain2 chain)
	{
		if (chain != null)
		{
			collector.Add(chain);
		}
		return this;
	}

	public RenderJobBuilder AddElement2(CertificateChain2 chain)
	{
		if (chain != null)
		{
			collector.AddSecondary(chain);
		}
		return this;
	}

	public RenderJobBuilder SetDocument(BigNumber value)
	{
		if (value != null)
		{
			collector.Add(new HeaderBlock(value));
		}
		return this;
	}

	public RenderJobBuilder SetDocument(HeaderBlock headerBlock)
	{
		if (headerBlock != null)
		{
			collector.Add(headerBlock);
		}
		return this;
	}

	public RenderJobBuilder AddContentBlock(ItemPairWrapper block)
	{
		collector.Add(block);
		return this;
	}

	public RenderJobBuilder SetDateRange(Nullable<DateTime> start, Nullable<DateTime> end)
	{
		collector.Add(start, end);
		return this;
	}

	/// <summary>
	/// Parts stay in the entry store and reach the collector only as one snapshot, taken in Build
	/// when the store is not empty.
	/// </summary>
	public RenderJobBuilder AddProtectedPart(ResourceKey2 key, bool isProtected, NodeBase2 node)
	{
		entries.AddOrUpdate(key, isProtected, node);
		return this;
	}

	public RenderJobBuilder AddProtectedPart(ResourceKey2 key, bool isProtected, byte[] data)
	{
		entries.AddOrUpdate(key, isProtected, data);
		return this;
	}

	public RenderJobBuilder AddDataSource(IChartSource chartSource)
	{
		chartSources.Add(chartSource);
		return this;
	}

	/// <summary>
	/// The option families are exclusive: this throws if format, buffer or template options are
	/// already set. A second layout call just replaces the earlier value.
	/// </summary>
	public RenderJobBuilder SetLayoutOptions(IValueSource options)
	{
		if ((formatOptions != null) || (bufferFactory != null) || (templateOptions != null))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077994480));
		}
		layoutOptions = options;
		return this;
	}

	/// <summary>
	/// Checks formatOptions too, so a second format call throws. The flags reset to 2, the same as
	/// their default.
	/// </summary>
	public RenderJobBuilder SetFormatOptions(FormatSettings settings)
	{
		if ((layoutOptions != null) || (formatOptions != null) || (bufferFactory != null) || (templateOptions != null))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077994480));
		}
		formatFlags = 2;
		formatOptions = new FormatOptions(settings);
		return this;
	}

	public RenderJobBuilder SetFormatOptions(int flags, FormatSettings settings)
	{
		if ((layoutOptions != null) || (formatOptions != null) || (bufferFactory != null) || (templateOptions != null))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077994480));
		}
		// Only 2 and 3 are accepted. The exclusivity check runs first, so its error wins when both
		// conditions fail.
		if ((flags != 2) && (flags != 3))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077994463));
		}
		formatFlags = flags;
		formatOptions = new FormatOptions(settings);
		return this;
	}

	public RenderJobBuilder SetTemplateOptions(TemplateOptions options)
	{
		if ((layoutOptions != null) || (formatOptions != null) || (bufferFactory != null))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077994362));
		}
		templateOptions = options;
		return this;
	}

	/// <summary>
	/// Checks only layout and format options before installing the shared empty buffer factory.
	/// </summary>
	public RenderJobBuilder UseDefaultOptions()
	{
		if ((layoutOptions != null) || (formatOptions != null))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077994362));
		}
		bufferFactory = EmptyBufferFactory.Instance;
		return this;
	}

	public RenderJobBuilder SetKey(KeyProvider keyProvider, char[] keyChars)
	{
		return SetKey2(keyProvider, keyChars);
	}

	public RenderJobBuilder SetKey2(KeyProvider keyProvider, char[] keyChars)
	{
		this.keyProvider = keyProvider;
		this.keyChars = keyChars;
		return this;
	}

	public RenderJobBuilder SetCustomFilter(CertificateChain2 chain)
	{
		return SetCustomFilter(new GeneralName(chain));
	}

	public RenderJobBuilder SetCustomFilter(GeneralName customFilter)
	{
		this.customFilter = customFilter;
		return this;
	}

	public RenderJob Build()
	{
		RenderSettings settings;

		// The capacity of 3 covers the document header, the collector result and the optional
		// chart group, added in that order.
		ItemList5 items = new ItemList5(3);
		items.Add(new HeaderBlock(document));

		// The snapshot must go into the collector before GetResult so that protected parts appear
		// in the result.
		if (!entries.IsEmpty())
		{
			collector.Add(entries.GetSnapshot());
		}
		items.Add(collector.GetResult());

		if (chartSources.Count > 0)
		{
			// Each chart source becomes a DataRange made of its series and categories, and all of
			// them are grouped into one nested collection.
			ItemList5 seriesItems = new ItemList5(chartSources.Count);
			foreach (IChartSource chartSource in chartSources)
			{
				seriesItems.Add(new DataRange(chartSource.GetSeries(), chartSource.GetCategories()));
			}
			items.Add(new ValueCollection2(seriesItems));
		}
		ChildKey childKey = ChildKey.Create(new ValueCollection2(items));

		ContainerEditor editor;
		// Precedence runs layout, then format, then template, then the buffer factory or the
		// defaults.
		if (layoutOptions != null)
		{
			ContainerInfo container = childKey.GetContainer();
			// If the container lacks a primary or a secondary part, the editor wraps the secondary
			// part and gets the custom filter, or the key provider and characters when no filter
			// is set. Otherwise it wraps the whole child key and gets neither.
			if ((container.GetPrimary() == null) || (container.GetSecondary() == null))
			{
				editor = new ContainerEditor(childKey.GetContainer().GetSecondary());
				if (customFilter != null)
				{
					editor.Apply(customFilter);
				}
				else
				{
					editor.Apply(keyProvider, keyChars);
				}
			}
			else
			{
				editor = new ContainerEditor(childKey);
			}

			settings = new RenderSettings(editor.Apply(layoutOptions));
		}
		else if (formatOptions != null)
		{
			settings = new RenderSettings(formatFlags, formatOptions);
		}
		else if (templateOptions != null)
		{
			// Template options are always wrapped with flags 3.
			settings = new RenderSettings(3, new FormatOptions(templateOptions));
		}
		else if (bufferFactory != null)
		{
			settings = new RenderSettings();
		}
		else
		{
			settings = new RenderSettings();
		}

		return new RenderJob(new KeyedSequence(childKey, settings, dataRanges));
	}

	private readonly System.Collections.Generic.List<IChartSource> chartSources = new System.Collections.Generic.List<IChartSource>();
	private readonly BigNumber document;
	private readonly OrderedEntryStore entries = new OrderedEntryStore();
	private readonly ContentCollector collector = new ContentCollector();
	private IValueSource layoutOptions;
	private KeyProvider keyProvider;
	private char[] keyChars;
	private GeneralName customFilter;
	private int formatFlags = 2;
	private FormatOptions formatOptions;
	private BufferFactoryBase bufferFactory;
	private TemplateOptions templateOptions;
	private DataRange[] dataRanges;
}

internal static class UnicodeHelper
{
	/// <summary>
	/// The result array needs at least six slots. It writes a backslash, then u, then four nibbles
	/// from most to least significant, each passed through ToHexDigit. U+00E9, for example, yields
	/// the nibbles 0, 0, 14 and 9.
	/// </summary>
	public static void WriteUnicodeEscape(char ch, char[] result)
	{
		result[0] = '\\';
		result[1] = 'u';
		result[2] = NumericHelpers.ToHexDigit((ch >> 12) & 0xF);
		result[3] = NumericHelpers.ToHexDigit((ch >> 8) & 0xF);
		result[4] = NumericHelpers.ToHexDigit((ch >> 4) & 0xF);
		result[5] = NumericHelpers.ToHexDigit(ch & 0xF);
	}

	public static bool IsHighSurrogate(char ch)
	{
		return char.IsHighSurrogate(ch);
	}

	public static bool IsLowSurrogate(char ch)
	{
		return char.IsLowSurrogate(ch);
	}

	public static bool StartsWithChar(string fieldCode, char fieldMark)
	{
		// An empty field code returns false without indexing.
		return fieldCode.Length > 0 && fieldCode[0] == fieldMark;
	}
}

internal sealed class MailMergeDataSource : IAttributeFactory
{
	private readonly ZenbeMex.MailMerging.IMailMergeDataSourceRoot dataSourceRoot;

	private MailMergeDataSource(ZenbeMex.MailMerging.IMailMergeDataSourceRoot dataSource)
	{
		dataSourceRoot = dataSource;
	}

	/// <summary>
	/// A null source gives a null factory rather than a wrapper.
	/// </summary>
	internal static IAttributeFactory Create(ZenbeMex.MailMerging.IMailMergeDataSourceRoot dataSource)
	{
		return dataSource != null ? new MailMergeDataSource(dataSource) : null;
	}

	/// <summary>
	/// Each call looks up the named source again and converts it; results are not cached.
	/// </summary>
	IAttributeSet IAttributeFactory.Create(string name)
	{
		return DataSourceConverter.Convert(dataSourceRoot.GetDataSource(name));
	}
}
