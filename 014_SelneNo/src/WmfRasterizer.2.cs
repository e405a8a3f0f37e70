/*
 * Renders WMF images into vector canvases. The static Render records the image into an EmfCanvas
 * through a WmfBoundsRenderer with default options, and RenderInto attaches that recording to a
 * parent node. Page rendering hands this rasterizer, its options and the bounds to a shared script
 * engine and casts the result to a page. RenderPageContent builds a page canvas holding a content
 * canvas, records the image into the content canvas and fits it to the page with a transform.
 */
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Tiff.Filters;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.ImageOptions;
using Aspose.Rendering;

internal sealed class WmfRasterizer : VectorPageRenderer<WmfImage, WmfRasterizationOptions> {
	GarmenixPage page;
	ArgbColor defaultColor = ArgbColor.ckbi;

	public WmfRasterizer(WmfImage image, ExportMode mode) : base(image, mode) {
	}

	protected override WmfRasterizationOptions CreateOptions() {
		return new WmfRasterizationOptions() {
			PageSize = GetPageSize()
		};
	}

	public GarmenixPage GetPage() {
		return page;
	}

	public WmfImage GetImage() {
		return aspc;
	}

	public static void RenderInto(GarmenixCompositeNode parent, WmfImage image, StreamContainer stream, WmfRenderMode renderMode) {
		var canvas = Render(image, stream, renderMode);
		parent.AddChild(canvas.GetRecordedCanvas());
	}

	public static VectorCanvasBase Render(WmfImage image, StreamContainer stream, WmfRenderMode renderMode) {

		var canvas = new EmfCanvas(image.dqvd, new VectorRasterizationOptions());
		var renderer = new WmfBoundsRenderer(image, canvas, renderMode);
		renderer.Render();
		return canvas;
	}

	protected override GarmenixPage RenderPage(WmfRasterizationOptions options, SelneNo.Rectangle bounds) {
		return (GarmenixPage)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "", new object[] { this, options, bounds });
	}

	void RenderPageContent(MetafileRasterizationOptions options, SelneNo.Rectangle bounds) {
		SizeF pageSize = options.PageSize;

		var pageCanvas = CreateCanvasForOptions(options.BackgroundColor.ToArgb(), page.dpte());
		page.AddChild(pageCanvas);

		var contentCanvas = new GarmenixCanvas();
		pageCanvas.AddChild(contentCanvas);

		// The image bounds go through dqvd.dgpb().azkh, the same call later applied to the
		// requested bounds, so source and clip rectangles are derived the same way.
		var sourceBounds = (RectangleF)(GetImage().dqvd.dgpb().azkh((RectangleF)GetImage().Bounds));

		if (!GetImage().dqvd.dgpd()) {
			SelneNo.Rectangle frame = GetImage().dqvd.dgpb().azjr();

			float left = frame.X;
			frame = GetImage().dqvd.dgpb().azjr();
			float top = frame.Y;
			frame = GetImage().dqvd.dgpb().azjr();
			// Width and height keep the source size but take the sign of the frame's; a frame
			// width of -500 with a source width of 400 gives -400.
			float width = frame.Width < 0 ? -sourceBounds.Width : sourceBounds.Width;
			frame = GetImage().dqvd.dgpb().azjr();
			sourceBounds = new RectangleF(left, top, width, frame.Height < 0 ? -sourceBounds.Height : sourceBounds.Height);
		}

		var clipBounds = (RectangleF)(aspc.dqvd.dgpb().azkh((RectangleF)bounds));

		var recorder = new EmfCanvas(GetImage().dqvd, options);

		// Options of any other type render with mode 0.
		var renderMode = options is WmfRasterizationOptions wmfOptions ? wmfOptions.RenderMode : 0;
		var renderer = new WmfBoundsRenderer(GetImage(), recorder, renderMode);
		renderer.Render();

		var recorded = recorder.GetRecordedCanvas();
		contentCanvas.AddChild(recorded);

		// The page transform uses a fixed 96 dpi together with the page size, borders, and source
		// and clip rectangles.
		VectorRasterizationHelper.ApplyPageTransform(contentCanvas, pageSize.Width, pageSize.Height, options.BorderX, options.BorderY, 96, sourceBounds, clipBounds, GetImage());

		if (!GetImage().dqvd.dgpd()) {
			// When the recorder state has a nonzero offset, the content canvas transform keeps its
			// scale and shear but has its translation reset to zero.
			if (recorder.GetState().upa().OffsetX != 0 || recorder.GetState().upa().OffsetY != 0) {
				var transform = contentCanvas.akwu();
				contentCanvas.akwv(new Transform2D(transform.ScaleX, transform.ShearY, transform.ShearX, transform.ScaleY, 0, 0));
			}
		}
	}
}
