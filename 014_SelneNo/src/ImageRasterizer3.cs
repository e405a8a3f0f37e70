/*
 * Base for rasterizers that build a rendering page from vector rasterization options. Subclasses
 * supply the source page size, the canvas and the page. This class fits the requested size to the
 * source aspect and prepares a background canvas. Its static helpers hand their arguments to a
 * shared script engine, together with the resource stream and a named entry, and read results back
 * from the argument array.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal abstract class ImageRasterizer3 : DisposableObject
{
	protected ExportMode renderFlags;

	protected abstract SizeF GetPageSize();

	public abstract Aspose.Rendering.GarmenixPage CreatePage(VectorRasterizationOptions options, Rectangle bounds, Aspose.Rendering.GarmenixCanvas canvas);

	protected abstract Aspose.Rendering.GarmenixCanvas CreateCanvas(VectorRasterizationOptions options, Rectangle bounds);

	protected ImageRasterizer3()
	{
	}

	public static bool TryConvertPage(System.Drawing.SizeF pageSize, Image image, ArgbColor backgroundColor, out string[] lines, out int width, out int height, out TextFont font, out System.Drawing.SizeF size, out System.Drawing.PointF[] points, out ArgbColor foreground, out ArgbColor background)
	{
		// Slots 0–2 carry the inputs, and slots 3–10 come back as the out values in parameter
		// order.
		object[] arguments = new object[11];
		arguments[0] = pageSize;
		arguments[1] = image;
		arguments[2] = backgroundColor;
		arguments[3] = null;
		arguments[4] = 0;
		arguments[5] = 0;
		arguments[6] = null;
		arguments[7] = default(System.Drawing.SizeF);
		arguments[8] = null;
		arguments[9] = null;
		arguments[10] = null;
		ResourceInvoker invoker = ScriptResourceLoader.GetSharedEngine();
		Stream stream = ScriptResourceLoader.GetResourceStream();
		try
		{
			return (bool)invoker.Invoke(stream, "0YtWD`5T`Z", arguments);
		}
		finally
		{
			// The out values are copied back in the finally block, so this runs whether Invoke
			// returns or throws.
			lines = (string[])arguments[3];
			width = (int)arguments[4];
			height = (int)arguments[5];
			font = (TextFont)arguments[6];
			size = (System.Drawing.SizeF)arguments[7];
			points = (System.Drawing.PointF[])arguments[8];
			foreground = (ArgbColor)arguments[9];
			background = (ArgbColor)arguments[10];
		}
	}

	/// <summary>
	/// Takes the vector options out of the general image options and forwards them to the abstract
	/// overload.
	/// </summary>
	public virtual Aspose.Rendering.GarmenixPage CreatePage(ImageOptionsBase options, Rectangle bounds, Aspose.Rendering.GarmenixCanvas canvas)
	{
		return CreatePage(options.VectorRasterizationOptions, bounds, canvas);
	}

	protected static void PaintImage(Aspose.Rendering.GarmenixPage page, Image image, ArgbColor backgroundColor)
	{
		object[] arguments = new object[3];
		arguments[0] = page;
		arguments[1] = image;
		arguments[2] = backgroundColor;
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "^qmn*`5T`u", arguments);
	}

	/// <summary>
	/// A size with both dimensions non-negative is refitted to the aspect of GetPageSize. A
	/// non-positive result is an error only when positioning is DefinedByOptions; otherwise it is
	/// kept. Options are written back only when the size changed.
	/// </summary>
	protected virtual void NormalizePageSize(VectorRasterizationOptions options)
	{
		SizeF pageSize = options.PageSize;
		if (pageSize.Width >= 0f && pageSize.Height >= 0f)
		{
			pageSize = VectorRasterizationOptions.CalculateAspectSize(pageSize, GetPageSize());
		}
		if (pageSize.Width <= 0f || pageSize.Height <= 0f)
		{
			if (options.Positioning == PositioningTypes.DefinedByOptions)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(1522902442), StringTable.GetString(1522902133));
			}
		}
		if (pageSize != options.PageSize)
		{
			options.PageSize = pageSize;
		}
	}

	protected virtual Aspose.Rendering.GarmenixCanvas CreateCanvasForOptions(int backgroundArgb, System.Drawing.SizeF size)
	{
		Aspose.Rendering.GarmenixCanvas canvas = new Aspose.Rendering.GarmenixCanvas();
		ArgbColor color = new ArgbColor(backgroundArgb);
		// && binds tighter than ||. The canvas is filled when FillOpaqueBackground is set and the
		// colour is not Transparent, or when FillNonEmptyBackground is set and the colour is not
		// empty.
		if ((renderFlags & ExportMode.FillOpaqueBackground) != 0 && color != ArgbColor.Transparent || (renderFlags & ExportMode.FillNonEmptyBackground) != 0 && !color.IsEmpty())
		{
			// The fill is a rectangle from the origin covering the whole size, added to the
			// otherwise empty new canvas.
			Aspose.Rendering.GarmenixPath path = Aspose.Rendering.GarmenixPath.FromRectangle(new System.Drawing.RectangleF(0f, 0f, size.Width, size.Height));
			path.SetBrush(new SolidBrushHolder(color));
			canvas.Add(path);
		}
		return canvas;
	}
}
