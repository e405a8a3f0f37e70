/*
 * A raster change step that keeps a unit scale and a colour mode from construction and passes
 * them, together with the size of the ffcx rectangle, to eevn when entries are adjusted. When the
 * palette is adjusted, a missing palette is replaced by a standard 16-colour one. The optional
 * callback then runs.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor;

internal sealed partial class RenderCommand : RasterChangeTracker
{
	private readonly double unitScale;

	private readonly int colorModeValue;

	private ProcessCallback callback;

	public RenderCommand(RasterCanvas canvas, Rectangle bounds, double unitScale, int colorModeValue)
		: base(canvas, bounds)
	{
		this.unitScale = unitScale;
		this.colorModeValue = colorModeValue;
	}

	public ProcessCallback Callback()
	{
		return callback;
	}

	public void SetCallback(ProcessCallback value)
	{
		callback = value;
	}

	[SpecialName]
	protected override bool __n78fadef6c1d6ab518360cb4d()
	{
		return true;
	}

	protected override void AdjustEntries(ResultFactory2<IEnumerable<PolygonOutline>> entries)
	{
		CacheNode attributes = ffcw().GetMemoryStrategy();
		ResultFactory2<IEnumerable<PolygonOutline>> blockEntities = entries;
		Rectangle rectangle = ffcx();
		Size size = rectangle.Size;
		double units = unitScale;
		int colorMode = colorModeValue;
		eevn(attributes, blockEntities, size, units, colorMode);
	}

	protected override void AdjustPalette()
	{
		IColorPalette palette = ffcw().GetPalette2();
		if (palette == null)
		{
			palette = PaletteFactory3.CreateStandard16Palette();
			// The new palette is written back through WriteRow from 0 up to the canvas Depth(), so
			// later reads of GetPalette2 find it.
			ffcw().WriteRow(0, ffcw().Depth(), palette);
		}
		// The callback runs whether or not a palette was created, and a null callback is skipped.
		ProcessCallback handler = Callback();
		if (handler != null)
		{
			handler();
		}
	}
}
