/*
 * Turns one CDR page into a PaperSettings vector tree. RasterizePage resolves the page size from
 * the loader's document, renders the page through CdrRenderContext, and picks page size and
 * placement from the positioning mode. It then scales the result and nests the shapes under a
 * background container before DrawVectorElement positions them. The loader given to the
 * constructor serves both the page lookup and the render context.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.ImageOptions;

internal sealed class CdrRasterizer : VectorRasterizerBase2<global::SelneNo.FileFormats.Cdr.CdrImagePage, SelneNo.ImageOptions.CdrRasterizationOptions> {
	private readonly global::SelneNo.FileFormats.Cdr.ICdrImage cdrImage;
	private PaperSettings canvas;
	private CdrImageLoader loader;
	private ArgbColor backgroundColor = ArgbColor.White;

	public CdrRasterizer(global::SelneNo.FileFormats.Cdr.CdrImagePage page, RasterMode mode, CdrImageLoader imageLoader) : base(page, mode) {
		cdrImage = page;
		loader = imageLoader;
	}

	public PaperSettings Canvas() {
		return canvas;
	}

	protected override CdrRasterizationOptions CreateDefaultOptions() {
		var options = new CdrRasterizationOptions();
		options.PageSize = this.GetPageSize();
		return options;
	}

	protected override PaperSettings Rasterize(CdrRasterizationOptions options, global::SelneNo.Rectangle bounds) {
		// The work is handed, together with this instance, the options and the bounds, to an
		// object obtained from Resources, and its result is cast to PaperSettings.
		return (PaperSettings)Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), ",W.D91,CUm", this, options, bounds);
	}

	/// <summary>
	/// Only DefinedByOptions gets the base normalization; with document or relative positioning the
	/// size is left as given.
	/// </summary>
	protected override void NormalizePageSize(VectorRasterizationOptions options) {
		if (options.Positioning == PositioningTypes.DefinedByOptions) {
			base.NormalizePageSize(options);
		}
	}

	private PaperSettings RasterizePage(CdrRasterizationOptions options, Rectangle bounds) {
		float scaleX = options.ScaleX;
		float scaleY = options.ScaleY;
		global::SelneNo.Image image = this.GetSourceImage();
		global::SelneNo.SizeF documentSize = new global::SelneNo.SizeF(0, 0);
		if (image is global::SelneNo.FileFormats.Cdr.CdrImagePage) {
			global::SelneNo.FileFormats.Cdr.CdrImagePage page = image as global::SelneNo.FileFormats.Cdr.CdrImagePage;
			var document = loader.CdrDocument;
			int pageIndex;
			// Loader versions below 400 use PageNumber directly as the document page index, and
			// later versions add one, so page 2 maps to index 2 or index 3.
			if (loader.Version < 400) {
				pageIndex = page.PageNumber;
			} else {
				pageIndex = page.PageNumber + 1;
			}
			var cdrPage = document.ctcg(pageIndex);
			documentSize = new global::SelneNo.SizeF((float)(int)cdrPage.Width, (float)(int)cdrPage.Height);
		}
		// A zero width or height falls back to the whole document's size. This happens for an
		// empty page entry, or for an image that is not a CdrImagePage, where the size stays 0 by
		// 0.
		if (documentSize.Width == 0 || documentSize.Height == 0) {
			documentSize = new global::SelneNo.SizeF((float)(int)((ICdrImage)image).CdrDocument.Width, (float)(int)((ICdrImage)image).CdrDocument.Height);
		}
		var context = new CdrRenderContext((ICdrImage)image, options, loader);
		image.CacheData();
		context.RenderPage();
		ShapeGroup2 shapes = context.GetRasterization().bpmr();
		global::SelneNo.SizeF pageSize;
		global::SelneNo.RectangleF destination;
		switch (options.Positioning) {
			case PositioningTypes.DefinedByOptions:
				pageSize = new global::SelneNo.SizeF(options.PageWidth, options.PageHeight);
				destination = new SelneNo.RectangleF(0f, 0f, (float)image.Width, (float)image.Height);
				if (image is SelneNo.FileFormats.Cdr.CdrImagePage) {
					CdrImage parent = ((SelneNo.FileFormats.Cdr.CdrImagePage)image).ParentImage;
					global::System.Drawing.Size parentSize = new global::System.Drawing.Size(parent.Width, parent.Height);
					// Centers the page inside its parent, so a 600-wide page in an 800-wide parent
					// gets X = 100.
					destination.X = (parentSize.Width - destination.Width) / 2f;
					destination.Y = (parentSize.Height - destination.Height) / 2f;
				}
				break;
			case PositioningTypes.DefinedByDocument:
				// When bounds.cyto is set, the bounds size replaces the document size as the page
				// size, while placement below still uses the document size.
				if (bounds.cyto) {
					pageSize = (global::SelneNo.SizeF)bounds.Size;
				} else {
					pageSize = documentSize;
				}
				destination = new SelneNo.RectangleF(0f, 0f, documentSize.Width, documentSize.Height);
				if (image is SelneNo.FileFormats.Cdr.CdrImagePage) {
					CdrImage parent = ((SelneNo.FileFormats.Cdr.CdrImagePage)image).ParentImage;
					global::System.Drawing.Size parentSize = new global::System.Drawing.Size(parent.Width, parent.Height);
					destination.X = (parentSize.Width - destination.Width) / 2f;
					destination.Y = (parentSize.Height - destination.Height) / 2f;
				}
				break;
			case PositioningTypes.Relative:
				var calculator = new BoundsCalculator();
				// Relative mode sizes the page to the measured extent of the rendered shapes, so
				// the content decides the page rather than the options or the document.
				destination = GeometryConverter2.FromDrawing(calculator.MeasureBounds(shapes));
				pageSize = new global::SelneNo.SizeF((float)MathHelper.aodo((double)destination.Width), (float)MathHelper.aodo((double)destination.Height));
				break;
			default:
				throw new NotSupportedException(String.Format(StringDecoder.DecodeString(312535082), options.Positioning));
		}

		// Scaling applies after the mode choice, whichever mode was taken: a 100 by 50 page with
		// ScaleX 2 and ScaleY 1 becomes 200 by 50.
		pageSize = new global::SelneNo.SizeF(pageSize.Width * scaleX, pageSize.Height * scaleY);
		// Borders are added on both sides before conversion, so a width of 200 with BorderX 5
		// passes 210 to MathHelper.aodt.
		var paper = new PaperSettings((float)MathHelper.aodt((double)(pageSize.Width + options.BorderX * 2f), 96d), (float)MathHelper.aodt((double)(pageSize.Height + options.BorderY * 2f), 96d));
		ShapeGroup2 container = this.BuildContainer(options.BackgroundColor.ToArgb(), paper.GetSize());
		paper.AddChild(container);

		// The shapes sit in a fresh group under the background container, and DrawVectorElement
		// receives that group rather than the container.
		var group = new ShapeGroup2();
		container.AddChild(group);
		group.AddChild(shapes);

		VectorRasterizer.DrawVectorElement(group, pageSize.Width, pageSize.Height, options.BorderX, options.BorderY, 96f, destination, (global::SelneNo.RectangleF)bounds, cdrImage as global::SelneNo.VectorImage);
		return paper;
	}

	private global::SelneNo.Image GetSourceImage() {
		// A whole CdrImage is rasterized through its first page; any other image object is used as
		// it is.
		if (cdrImage is global::SelneNo.FileFormats.Cdr.CdrImage) {
			return ((global::SelneNo.FileFormats.Cdr.CdrImage)cdrImage).Pages[0];
		}
		return ((global::SelneNo.Image)(object)cdrImage);
	}
}
