/*
 * Mutable holder for the state of one render pass: layout, page settings, style maps, output
 * stream, page metrics, theme, options and a current column index, each set and read through plain
 * accessors. The current name is taken from the request at construction, and the service provider
 * is fixed there too. Markers are kept in sets grouped by an integer key. SetPageRange fixes the
 * inclusive page span that GetPageNumbers enumerates, and it relies on the metrics being set
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class RenderContext7
{
	public RenderContext7(RenderRequest d, IServiceProvider e)
	{
		this.serviceProvider = e;
		this.markers = new Dictionary<int, HashSet<MarkerInfo>>();
		this.SetCurrentName(d.GetName());
	}

	public PageLayout GetLayout()
	{
		return this.layout;
	}

	public void SetLayout(PageLayout d)
	{
		this.layout = d;
	}

	public PageSetup GetPageSettings()
	{
		return this.pageSettings;
	}

	public void SetPageSettings(PageSetup d)
	{
		this.pageSettings = d;
	}

	public Dictionary<int, StyleEntry> GetStyleMap()
	{
		return this.styleMap;
	}

	public void SetStyleMap(Dictionary<int, StyleEntry> d)
	{
		this.styleMap = d;
	}

	public Stream GetOutput()
	{
		return this.output;
	}

	public void SetOutput(Stream d)
	{
		this.output = d;
	}

	public StreamTarget GetMetrics()
	{
		return this.metrics;
	}

	public void SetMetrics(StreamTarget d)
	{
		this.metrics = d;
	}

	public StreamIndexReader GetTheme()
	{
		return this.theme;
	}

	public void SetTheme(StreamIndexReader d)
	{
		this.theme = d;
	}

	public RenderOptions GetOptions()
	{
		return this.options;
	}

	public void SetOptions(RenderOptions d)
	{
		this.options = d;
	}

	public Dictionary<string, EnumOption> GetNamedStyles()
	{
		return this.namedStyles;
	}

	public void SetNamedStyles(Dictionary<string, EnumOption> d)
	{
		this.namedStyles = d;
	}

	public int GetStartPage()
	{
		return this.startPage;
	}

	private void SetStartPage(int d)
	{
		this.startPage = d;
	}

	public int GetPageEnd()
	{
		return this.pageEnd;
	}

	private void SetPageEnd(int d)
	{
		this.pageEnd = d;
	}

	public int GetColumnIndex()
	{
		return this.columnIndex;
	}

	public void SetColumnIndex(int d)
	{
		this.columnIndex = d;
	}

	public string GetCurrentName()
	{
		return this.currentName;
	}

	private void SetCurrentName(string d)
	{
		this.currentName = d;
	}

	public IServiceProvider GetServiceProvider()
	{
		return this.serviceProvider;
	}

	public double GetZoomFactor()
	{
		// Turns the theme reader's zoom percent into a fraction, so 150 gives 1.5. The theme must
		// be set beforehand.
		return (double)this.GetTheme().GetReader().GetZoomPercent() / 100.0;
	}

	public HashSet<MarkerInfo> GetMarkers(int d)
	{
		HashSet<MarkerInfo> result;
		this.markers.TryGetValue(d, out result);
		// A missing key yields a new empty set that is not stored, so adding to it registers
		// nothing; AddMarker must be used instead.
		return result ?? new HashSet<MarkerInfo>();
	}

	public void AddMarker(int d, MarkerInfo e)
	{
		// The set is created on first use, and adding an equal marker twice keeps only one entry.
		if (!this.markers.ContainsKey(d))
		{
			this.markers[d] = new HashSet<MarkerInfo>();
		}
		this.markers[d].Add(e);
	}

	public void SetPageRange(int? d, int? e)
	{
		// A null start means page 0 and a null end means the last page. For example, with 10 pages
		// SetPageRange(null, null) gives 0 to 9, and GetPageNumbers then yields ten numbers.
		int startValue = d.GetValueOrDefault();
		this.SetStartPage(startValue);
		int endValue = e.GetValueOrDefault();
		if (!e.HasValue)
		{
			StreamTarget target = this.GetMetrics();
			endValue = target.GetPageCount() - 1;
		}
		this.SetPageEnd(endValue);
		this.ValidatePageRange();
	}

	public IEnumerable<int> GetPageNumbers()
	{
		// Both bounds are inclusive, hence the plus one. For example, start 2 and end 4 give 2, 3
		// and 4.
		return Enumerable.Range(this.GetStartPage(), this.GetPageEnd() - this.GetStartPage() + 1);
	}

	private void ValidatePageRange()
	{
		this.GetStartPage();
		this.GetPageEnd();
		// The checks run in order, so a negative start is reported before an inverted range, and
		// SetPageRange(3, 2) fails the second check. The page-count checks read the metrics, so a
		// null metrics object raises a NullReferenceException.
		if (this.GetStartPage() < 0)
		{
			throw new ArgumentException(StringTable.Get(1246904065));
		}
		if (this.GetStartPage() > this.GetPageEnd())
		{
			throw new ArgumentException(StringTable.Get(1246904025));
		}
		if (this.GetStartPage() > this.GetMetrics().GetPageCount() - 1)
		{
			throw new ArgumentException(StringTable.Get(1246903977));
		}
		if (this.GetPageEnd() < 0)
		{
			throw new ArgumentException(StringTable.Get(1246903920));
		}
		if (this.GetPageEnd() > this.GetMetrics().GetPageCount() - 1)
		{
			throw new ArgumentException(StringTable.Get(1246903882));
		}
	}

	private readonly Dictionary<int, HashSet<MarkerInfo>> markers;

	private PageLayout layout;

	private PageSetup pageSettings;

	private Dictionary<int, StyleEntry> styleMap;

	private Stream output;

	private StreamTarget metrics;

	private StreamIndexReader theme;

	private RenderOptions options;

	private Dictionary<string, EnumOption> namedStyles;

	private int startPage;

	private int pageEnd;

	private int columnIndex;

	private string currentName;

	private readonly IServiceProvider serviceProvider;
}
