/*
 * Keeps three parts of a chart item's sheet state, each created on first request with the owner
 * and this context. Layout, Formats and Filters create their part on demand. CurrentLayout and
 * CurrentFormats return the field as it is, so they may return null. CopyFrom copies only the
 * parts the source has already created.
 */
using System.Runtime.CompilerServices;
internal sealed class SheetContext
{
	private CellFormat8 layout;
	private PixelEntry formats;
	[TrackedAttribute]
	private ChartItem owner;
	private eyb filters;

	internal SheetContext(ChartItem owner)
	{
		this.owner = owner;
	}

	public PixelEntry Formats()
	{
		if (this.formats == null)
		{
			this.formats = new PixelEntry(this.owner, this);
		}
		return this.formats;
	}

	internal PixelEntry CurrentFormats()
	{
		return this.formats;
	}

	internal CellFormat8 CurrentLayout()
	{
		return this.layout;
	}

	public CellFormat8 Layout()
	{
		if (this.layout == null)
		{
			this.layout = new CellFormat8(this.owner, this);
		}
		return this.layout;
	}

	internal void CopyFrom(SheetContext source, CopyContext context)
	{
		if (source.layout != null)
		{
			this.Layout().bntk(source.layout, context);
		}
		if (source.formats != null)
		{
			this.Formats().auzb(source.formats, context);
		}
		if (source.filters != null)
		{
			this.Filters().awst(source.filters, context);
		}
	}

	internal eyb Filters()
	{
		if (this.filters == null)
		{
			this.filters = new eyb(this.owner, this, cdd.Filter);
		}
		return this.filters;
	}
}
