/// <summary>
/// Defines twelve named icon formats, one plain and one Alt variant per size and shape. Each pairs
/// a looked-up name with a counter source built from the same six arguments: MetricsA for the plain
/// variant and LineBorderInfo for the Alt one. The formats are static instances, also indexed by
/// name in a dictionary. Block count and decoder come straight from the counter source, and the
/// width and height byte counts are four and two times that block count.
/// </summary>
internal sealed class IconFormat
{
	private readonly string name;

	private readonly ICounterSource counterSource;

	private IconFormat(string name, ICounterSource counterSource)
	{
		// A null name throws at once, so GetName and ToString never return null and every name can
		// serve as a dictionary key.
		this.name = name ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077781989));
		this.counterSource = counterSource;
	}

	public static readonly IconFormat Square16 = new IconFormat(StringTable2.Lookup(-2077782000), new MetricsA(16, 16u, 7u, 12, 14, 63u));

	public static readonly IconFormat Square16Alt = new IconFormat(StringTable2.Lookup(-2077781960), new LineBorderInfo(16, 16u, 7u, 12, 14, 63u));

	public static readonly IconFormat Rect16 = new IconFormat(StringTable2.Lookup(-2077781977), new MetricsA(16, 16u, 22u, 6, 33, 66u));

	public static readonly IconFormat Rect16Alt = new IconFormat(StringTable2.Lookup(-2077781937), new LineBorderInfo(16, 16u, 22u, 6, 33, 66u));

	public static readonly IconFormat Square24 = new IconFormat(StringTable2.Lookup(-2077781898), new MetricsA(24, 16u, 7u, 14, 17, 63u));

	public static readonly IconFormat Square24Alt = new IconFormat(StringTable2.Lookup(-2077781858), new LineBorderInfo(24, 16u, 7u, 14, 17, 63u));

	public static readonly IconFormat Rect24 = new IconFormat(StringTable2.Lookup(-2077781883), new MetricsA(24, 16u, 22u, 8, 33, 66u));

	public static readonly IconFormat Rect24Alt = new IconFormat(StringTable2.Lookup(-2077781843), new LineBorderInfo(24, 16u, 22u, 8, 33, 66u));

	public static readonly IconFormat Square32 = new IconFormat(StringTable2.Lookup(-2077781804), new MetricsA(32, 16u, 8u, 14, 22, 64u));

	public static readonly IconFormat Square32Alt = new IconFormat(StringTable2.Lookup(-2077781764), new LineBorderInfo(32, 16u, 8u, 14, 22, 64u));

	public static readonly IconFormat Rect32 = new IconFormat(StringTable2.Lookup(-2077781221), new MetricsA(32, 16u, 17u, 9, 35, 68u));

	public static readonly IconFormat Rect32Alt = new IconFormat(StringTable2.Lookup(-2077781245), new LineBorderInfo(32, 16u, 17u, 9, 35, 68u));

	/// <summary>
	/// This field must follow all twelve formats because static fields initialize in textual order;
	/// placed earlier, every value would be null. Collection initializers call Add, so two formats
	/// whose looked-up names matched would make type initialization throw.
	/// </summary>
	private static readonly System.Collections.Generic.Dictionary<string, IconFormat> byName = new System.Collections.Generic.Dictionary<string, IconFormat>
	{
		{ Rect16.GetName(), Rect16 },
		{ Square16.GetName(), Square16 },
		{ Rect24.GetName(), Rect24 },
		{ Square24.GetName(), Square24 },
		{ Rect32.GetName(), Rect32 },
		{ Square32.GetName(), Square32 },
		{ Rect16Alt.GetName(), Rect16Alt },
		{ Square16Alt.GetName(), Square16Alt },
		{ Rect24Alt.GetName(), Rect24Alt },
		{ Square24Alt.GetName(), Square24Alt },
		{ Rect32Alt.GetName(), Rect32Alt },
		{ Square32Alt.GetName(), Square32Alt }
	};

	public string GetName()
	{
		return name;
	}

	internal int GetWidthBytes()
	{
		// With a block count of 3 this returns 12 and GetHeightBytes returns 6, so width bytes
		// stay twice the height bytes.
		return 4 * GetBlockCount();
	}

	internal int GetHeightBytes()
	{
		return 2 * GetBlockCount();
	}

	public override string ToString()
	{
		return this.GetName();
	}

	internal int GetBlockCount()
	{
		return counterSource.Count();
	}

	internal TreeParameters GetDecoder()
	{
		return counterSource.GetCounter();
	}
}
