/*
 * Reads a storage package through StorageReaderBase, picks the catalog entry whose name equals a
 * label ignoring case, and adjusts records read by the base class using optional tables stored in
 * the package. Each optional table is opened from its named stream on first use and cached in a
 * field; when storage lacks the stream the field stays null and the matching adjustment is
 * skipped. Evaluations use the context of the current entry, which only a successful TryOpenEntry
 * sets, so that call must come before records are read. ReadPart serves several four-character
 * part names from parsed parts and passes every other name to the base reader.
 */
using System;
using System.IO;

internal sealed class PackageReader : StorageReaderBase
{
	public PackageReader(Stream stream, TextLabel label) : base(stream)
	{
		this.label = label;
	}
	/// <summary>
	/// Succeeds only when the base entry opens, a catalog exists, and some item under the root path
	/// and filter has a name equal to the label ignoring case; the first such item becomes the
	/// current entry.
	/// </summary>
	public override bool TryOpenEntry()
	{
		if (!base.TryOpenEntry())
		{
			return false;
		}
		if (this.GetCatalog() == null)
		{
			return false;
		}
		foreach (FontInfo2 entry in this.GetCatalog().Query(this.GetRootPath(), this.GetFilter()).Items())
		{
			if (entry.GetName().Equals(this.label.GetLabel(), System.StringComparison.OrdinalIgnoreCase))
			{
				this.SetCurrentEntry(entry);
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Gives the field set by TryOpenEntry, which is null until a match is found.
	/// </summary>
	public override FontInfo2 GetCurrentEntry()
	{
		return this.GetCurrentEntry2();
	}
	protected override MetricRecord ReadMetricRecord()
	{
		MetricRecord record = base.ReadMetricRecord();
		// Each of the seventeen measures is shifted by the settings value evaluated for its own
		// key in the entry's context.
		if (record != null && this.DocumentSettings() != null)
		{
			record.Measure11 = this.AdjustMeasure(record.Measure11, StringTable.Get(1247147623));
			record.Measure12 = this.AdjustMeasure(record.Measure12, StringTable.Get(1247147612));
			record.Measure13 = this.AdjustMeasure(record.Measure13, StringTable.Get(1247147593));
			record.Measure14 = this.AdjustMeasure(record.Measure14, StringTable.Get(1247147590));
			record.Measure15 = this.AdjustMeasure(record.Measure15, StringTable.Get(1247147571));
			record.Measure16 = this.AdjustMeasure(record.Measure16, StringTable.Get(1247147560));
			record.Measure17 = this.AdjustMeasure(record.Measure17, StringTable.Get(1247147557));
			record.Measure01 = this.AdjustMeasure(record.Measure01, StringTable.Get(1247147538));
			record.Measure02 = this.AdjustMeasure(record.Measure02, StringTable.Get(1247147535));
			record.Measure03 = this.AdjustMeasure(record.Measure03, StringTable.Get(1247147524));
			record.Measure04 = this.AdjustMeasure(record.Measure04, StringTable.Get(1247147505));
			record.Measure05 = this.AdjustMeasure(record.Measure05, StringTable.Get(1247147502));
			record.Measure06 = this.AdjustMeasure(record.Measure06, StringTable.Get(1247147483));
			record.Measure07 = this.AdjustMeasure(record.Measure07, StringTable.Get(1247147472));
			record.Measure08 = this.AdjustMeasure(record.Measure08, StringTable.Get(1247147469));
			record.Measure09 = this.AdjustMeasure(record.Measure09, StringTable.Get(1247147450));
			record.Measure10 = this.AdjustMeasure(record.Measure10, StringTable.Get(1247147447));
		}
		// This step runs whether or not settings exist: a non-negative selected index replaces
		// CodeValue with that item's code cast to ushort, while a negative index keeps the value
		// the base read.
		if (record != null)
		{
			int index = this.GetCurrentEntry2().GetSelectionInfo().GetSelectedIndex();
			if (index >= 0)
			{
				record.CodeValue = (ushort)this.GetCurrentEntry2().GetItems()[index].GetCode();
			}
		}
		return record;
	}
	protected override LayoutRecord ReadLayoutRecord()
	{
		// Six layout fields get the same settings-based shift as the metric record.
		LayoutRecord record = base.ReadLayoutRecord();
		if (record != null && this.DocumentSettings() != null)
		{
			record.BorderLeft = this.AdjustMeasure(record.BorderLeft, StringTable.Get(1247147436));
			record.BorderTop = this.AdjustMeasure(record.BorderTop, StringTable.Get(1247147417));
			record.BorderRight = this.AdjustMeasure(record.BorderRight, StringTable.Get(1247147414));
			record.PaddingRight = this.AdjustMeasure(record.PaddingRight, StringTable.Get(1247147395));
			record.PaddingBottom = this.AdjustMeasure(record.PaddingBottom, StringTable.Get(1247147384));
			record.MarginLeft = this.AdjustMeasure(record.MarginLeft, StringTable.Get(1247147381));
		}
		return record;
	}
	protected override MetricTriple ReadMetricTriple()
	{
		// The three measures of the triple are shifted in the same way.
		MetricTriple triple = base.ReadMetricTriple();
		if (triple != null && this.DocumentSettings() != null)
		{
			triple.Measure1 = this.AdjustMeasure(triple.Measure1, StringTable.Get(1247147362));
			triple.Measure2 = this.AdjustMeasure(triple.Measure2, StringTable.Get(1247147359));
			triple.Measure3 = this.AdjustMeasure(triple.Measure3, StringTable.Get(1247147348));
		}
		return triple;
	}
	protected override MetricPair ReadMetricPair()
	{
		// Both measures of the pair are shifted, the second one first.
		MetricPair pair = base.ReadMetricPair();
		if (pair != null && this.DocumentSettings() != null)
		{
			pair.Measure2 = this.AdjustMeasure(pair.Measure2, StringTable.Get(1247147329));
			pair.Measure1 = this.AdjustMeasure(pair.Measure1, StringTable.Get(1247147326));
		}
		return pair;
	}
	protected override ShortBuffer ReadShortBuffer()
	{
		ShortBuffer buffer = base.ReadShortBuffer();
		// Print options are applied to the buffer the base read, and that same buffer object is
		// returned.
		if (buffer != null && this.PrintOptions() != null)
		{
			this.PrintOptions().ApplyCorrection(buffer, this.GetEvalContext());
		}
		return buffer;
	}
	/// <summary>
	/// Combines the stored short with the evaluated double through AddRoundedShort, so rounding and
	/// range handling belong to that helper.
	/// </summary>
	private short AdjustMeasure(short value, string key)
	{
		return FormatHelpers.AddRoundedShort(value, this.GetMeasure(key));
	}
	/// <summary>
	/// DocumentSettings must be non-null here; every caller checks it first.
	/// </summary>
	private double GetMeasure(string key)
	{
		return this.DocumentSettings().Evaluate(key, this.GetEvalContext());
	}
	protected override WriteOptions ReadWriteOptions()
	{
		// Layout options are applied to the options the base read, using the header part and the
		// entry context.
		WriteOptions options = base.ReadWriteOptions();
		if (this.LayoutOptions() != null)
		{
			this.LayoutOptions().Apply(options, this.GetHeaderPart(), this.GetEvalContext());
		}
		return options;
	}
	protected override ItemTable ReadItemTable()
	{
		ItemTable table = base.ReadItemTable();
		if (this.StyleTable() != null)
		{
			this.StyleTable().ApplyTo(table, this.GetEvalContext());
		}
		return table;
	}
	/// <summary>
	/// The writer gets two storage streams by name, the header version, the second header part,
	/// layout options, font metrics and the entry context; the two stream names are the ones
	/// ReadPart sends to the base reader.
	/// </summary>
	internal override BlockWriterBase CreateWriter()
	{
		return new PackageBlockWriter(this.GetReader(), this.GetStorage().GetStreams()[StringTable.Get(1247148081)], this.GetStorage().GetStreams()[StringTable.Get(1247148078)], this.GetHeader().GetVersion(), this.GetHeaderPart2(), this.LayoutOptions(), this.FontMetrics(), this.GetEvalContext());
	}
	public override byte[] ReadPart(string name)
	{
		// A name with no entry gives null before any part lookup.
		if (!this.HasEntry(name))
		{
			return null;
		}
		if (name != null)
		{
			// Four-character names are routed by their first letter and then compared with table
			// strings; a name matching none falls through to the base reader.
			int length = name.Length;
			if (length == 4)
			{
				switch (name[0])
				{
				case 'O':
					if (!(name == StringTable.Get(1247147307)))
					{
						break;
					}
					return this.GetObjectPart().ToBytes();
				case 'v':
					if (name == StringTable.Get(1247147296))
					{
						return this.GetViewPart().ToBytes();
					}
					if (name == StringTable.Get(1247147293))
					{
						return this.GetViewPart2().ToBytes();
					}
					break;
				case 'h':
					if (name == StringTable.Get(1247148136))
					{
						return this.GetHeaderPart().ToBytes();
					}
					if (name == StringTable.Get(1247148133))
					{
						return this.GetHeaderPart2().ToBytes();
					}
					break;
				case 'p':
					if (name == StringTable.Get(1247147274))
					{
						return this.GetPropertiesPart().ToBytes();
					}
					break;
				case 'c':
					if (name == StringTable.Get(1247148100))
					{
						return this.GetContentPart().ToBytes();
					}
					break;
				case 'g':
				// These two names go to the base reader directly, which gives the same result as
				// the fallthrough.
				case 'l':
					if (name == StringTable.Get(1247148078) || name == StringTable.Get(1247148081))
					{
						return base.ReadPart(name);
					}
					break;
				default:
					break;
				}
			}
		}
		return base.ReadPart(name);
	}
	protected override string GetPartName()
	{
		return StringTable.Get(1247147271);
	}
	private EvalContext GetEvalContext()
	{
		return this.GetCurrentEntry2().GetContext();
	}
	private int GetContextLength()
	{
		return this.GetEvalContext().GetValues().Length;
	}
	/// <summary>
	/// On the first call, and only when storage has the entry, the named stream is opened and then
	/// parsed from the shared reader, in that order; later calls return the cached table.
	/// </summary>
	public SettingsTable DocumentSettings()
	{
		if (this.documentSettings == null && this.HasEntry(StringTable.Get(1247147223)))
		{
			this.GetStorage().Open(StringTable.Get(1247147223));
			this.documentSettings = SettingsTable.Read(this.GetReader());
		}
		return this.documentSettings;
	}
	public OptionsBlock LayoutOptions()
	{
		if (this.layoutOptions == null && this.HasEntry(StringTable.Get(1247147212)))
		{
			this.GetStorage().Open(StringTable.Get(1247147212));
			this.layoutOptions = OptionsBlock.Read(this.GetReader());
		}
		return this.layoutOptions;
	}
	public DeltaTable StyleTable()
	{
		if (this.styleTable == null && this.HasEntry(StringTable.Get(1247147193)))
		{
			this.GetStorage().Open(StringTable.Get(1247147193));
			this.styleTable = DeltaTable.ReadFrom(this.GetReader());
		}
		return this.styleTable;
	}
	public FontMetricsData FontMetrics()
	{
		if (this.fontMetrics == null && this.HasEntry(StringTable.Get(1247147190)))
		{
			this.GetStorage().Open(StringTable.Get(1247147190));
			this.fontMetrics = FontMetricsData.Read(this.GetReader());
		}
		return this.fontMetrics;
	}
	/// <summary>
	/// Print options are parsed with the number of values in the entry context, so loading them
	/// needs a current entry as well.
	/// </summary>
	public WeightAdjuster PrintOptions()
	{
		if (this.printOptions == null && this.HasEntry(StringTable.Get(1247147171)))
		{
			this.GetStorage().Open(StringTable.Get(1247147171));
			this.printOptions = WeightAdjuster.ReadFrom(this.GetReader(), this.GetContextLength());
		}
		return this.printOptions;
	}
	public FontInfo2 GetCurrentEntry2()
	{
		return this.currentEntry;
	}
	private void SetCurrentEntry(FontInfo2 entry)
	{
		this.currentEntry = entry;
	}
	/// <summary>
	/// Set only by TryOpenEntry; the evaluation context and the item codes come from it.
	/// </summary>
	private FontInfo2 currentEntry;
	/// <summary>
	/// Compared with catalog entry names, ignoring case.
	/// </summary>
	private readonly TextLabel label;
	/// <summary>
	/// These five tables stay null until their first load, and stay null when storage lacks the
	/// entry.
	/// </summary>
	private SettingsTable documentSettings;
	private OptionsBlock layoutOptions;
	private DeltaTable styleTable;
	private FontMetricsData fontMetrics;
	private WeightAdjuster printOptions;
}
