/*
 * Turns a layered image into a vector page the size of the image. When any layer is a text layer,
 * even one inside a group, the page gets a full-size raster backdrop followed by each visible
 * top-level layer. Text layers become positioned glyph elements and pixel layers become PNG-backed
 * image nodes. Otherwise the whole image becomes one image node. The canvas passed in is added
 * last, after the content. All pixel loading goes through PixelBufferLoader, which forwards each
 * loaded chunk to a PngBitmapWriter.
 */
using System;
using SelneNo;
using SelneNo.ImageOptions;
using Aspose.Rendering;

[Label]
internal sealed class PageRenderer : ImageRasterizer3
{
	private readonly PsdImage2 image;

	public PageRenderer(PsdImage2 image)
	{
		this.image = image;
	}

	protected override SizeF GetPageSize()
	{
		return (SizeF)this.image.Size;
	}

	public override GarmenixPage CreatePage(VectorRasterizationOptions options, Rectangle bounds, GarmenixCanvas canvas)
	{
		float Width = (float)this.image.Width;
		int Height = this.image.Height;
		GarmenixPage garmenixPage = new GarmenixPage(Width, (float)Height);
		if (PageRenderer.HasTextLayers(this.image.GetLayers()))
		{
			// The backdrop raster is disposed as soon as its pixels have been passed through the
			// writer into the node.
			RasterImage rasterImage = new CachedRasterImage(null, this.image.Width, this.image.Height);
			try
			{
				garmenixPage.AddChild(PageRenderer.CreateImageNode(rasterImage, System.Drawing.PointF.Empty));
			}
			finally
			{
				((IDisposable)rasterImage).Dispose();
			}
			PageRenderer.AddLayers(this.image.GetLayers(), garmenixPage);
		}
		else
		{
			garmenixPage.AddChild(PageRenderer.CreateImageNode(this.image, System.Drawing.PointF.Empty));
		}
		garmenixPage.AddChild(canvas);
		return garmenixPage;
	}

	private static RasterImageNode RenderImageLayer(PsdImageBase layer)
	{
		// The pixels come from the layer's container raster, and the node is placed at that
		// raster's bounds; the region is loaded through the tiler in pieces.
		RasterImage rasterImage = (RasterImage)layer.Container;
		Rectangle Bounds = rasterImage.Bounds;
		float left = Bounds.X;
		Bounds = rasterImage.Bounds;
		System.Drawing.PointF location = new System.Drawing.PointF(left, (float)Bounds.Y);
		Bounds = rasterImage.Bounds;
		float Width = (float)Bounds.Width;
		Bounds = rasterImage.Bounds;
		RasterImageNode imageNode = new RasterImageNode(location, new System.Drawing.SizeF(Width, (float)Bounds.Height));
		Bounds = rasterImage.Bounds;
		int Width2 = Bounds.Width;
		Bounds = rasterImage.Bounds;
		PngBitmapWriter writer = new PngBitmapWriter(new System.Drawing.Size(Width2, Bounds.Height), imageNode);
		try
		{
			IPartialArgb32PixelLoader loader = new PageRenderer.PixelBufferLoader(writer);
			PartialLoaderAdapter adapter = new PartialLoaderAdapter(rasterImage, loader);
			RectangleTiler.ProcessRegion(rasterImage.Bounds, adapter, null);
		}
		finally
		{
			((IDisposable)writer).Dispose();
		}
		return imageNode;
	}

	private static RasterImageNode CreateImageNode(RasterImage image, System.Drawing.PointF location)
	{
		RasterImageNode imageNode = new RasterImageNode(location, new System.Drawing.SizeF((float)image.Width, (float)image.Height));
		PngBitmapWriter writer = new PngBitmapWriter(new System.Drawing.Size(image.Width, image.Height), imageNode);
		try
		{
			image.LoadPartialArgb32Pixels(image.Bounds, new PageRenderer.PixelBufferLoader(writer));
		}
		finally
		{
			((IDisposable)writer).Dispose();
		}
		return imageNode;
	}

	/// <summary>
	/// Searches group children recursively; a null array counts as having no text layers.
	/// </summary>
	private static bool HasTextLayers(PsdLayer[] layers)
	{
		if (layers == null)
		{
			return false;
		}
		foreach (PsdLayer layer in layers)
		{
			if (layer is TextLayer)
			{
				return true;
			}
			if (layer is PsdLayerGroup && PageRenderer.HasTextLayers(((PsdLayerGroup)layer).GetChildren()))
			{
				return true;
			}
		}
		return false;
	}

	private static void AddLayers(PsdLayer[] layers, GarmenixCompositeNode parent)
	{
		if (layers == null)
		{
			return;
		}
		foreach (PsdLayer layer in layers)
		{
			// Invisible layers and group layers are skipped, and only the given array is walked
			// here. A layer that is neither text nor image is drawn only when it has a width or a
			// height, and it is placed at its left and top.
			if (layer.IsVisible() && !(layer is PsdLayerGroup))
			{
				if (layer is TextLayer)
				{
					PageRenderer.AddTextLayer((TextLayer)layer, parent);
				}
				else if (layer is PsdImageBase)
				{
					parent.AddChild(PageRenderer.RenderImageLayer((PsdImageBase)layer));
				}
				else if (layer.Width > 0 || layer.Height > 0)
				{
					parent.AddChild(PageRenderer.CreateImageNode(layer, new System.Drawing.PointF((float)layer.GetLeft(), (float)layer.GetTop())));
				}
			}
		}
	}

	private static void AddTextLayer(TextLayer layer, GarmenixCompositeNode parent)
	{
		int lineIndex;
		GarmenixCanvas garmenixCanvas = new GarmenixCanvas();
		// A transform is applied only when the matrix has exactly six entries.
		if (layer.GetTransformMatrix() != null && layer.GetTransformMatrix().Length == 6)
		{
			garmenixCanvas.SetTransform(new Transform2D((float)layer.GetTransformMatrix()[0], (float)layer.GetTransformMatrix()[1], (float)layer.GetTransformMatrix()[2], (float)layer.GetTransformMatrix()[3], (float)layer.GetTransformMatrix()[4], (float)layer.GetTransformMatrix()[5]));
		}
		parent.AddChild(garmenixCanvas);
		// The lines are read after Render has been called; the returned raster is not drawn, only
		// disposed.
		TextImageRenderer textRenderer = new TextImageRenderer(layer, (RawDataSettings)null);
		RasterImage rasterImage = textRenderer.Render(false);
		try
		{
			TextLayoutState line;
			int lineCount = textRenderer.GetLines().GetCount();
			int offsetY = 0;
			for (lineIndex = 0; lineIndex < lineCount; lineIndex++)
			{
				line = textRenderer.GetLines().GetLine(lineIndex);
				// Each line after the first moves down by its GetTabCount value; three lines with
				// values 10, 12 and 14 are placed at 0, 12 and 26.
				if (lineIndex > 0)
				{
					offsetY += line.GetTabCount();
				}
				PageRenderer.AddTextLine(garmenixCanvas, line, offsetY);
			}
		}
		finally
		{
			if (rasterImage != null)
			{
				((IDisposable)rasterImage).Dispose();
			}
		}
	}

	private static void AddTextLine(GarmenixCompositeNode parent, TextLayoutState line, int offsetY)
	{
		double x = 0.0;
		StringAlignment alignment = line.GetAlignment();
		// Centre and far alignment shift the start left by half or all of the measured width; with
		// a width of 80, centred text starts at -40 and far text at -80.
		switch (alignment)
		{
		case StringAlignment.Center:
			x = -PageRenderer.MeasureLineWidth(line) / 2.0;
			break;
		case StringAlignment.Far:
			x = -PageRenderer.MeasureLineWidth(line);
			break;
		}
		foreach (TextRenderParams run in line.GetRuns())
		{
			// A run without metrics only advances x by its spacing.
			if (run.GetRuns() == null)
			{
				x += run.GetSpacing();
			}
			else
			{
				TextFont font = FontFactory2.GetInstance().GetFont(run.GetFont().Name, run.GetFont().Size, (System.Drawing.FontStyle)run.GetFont().Style);
				BrushBase brush = new SolidBrushHolder(new ArgbColor(run.GetColor().ToArgb()));
				PenStyle2 pen = new PenStyle2(ArgbColor.Color00FFFFFF);
				int glyphIndex = 0;
				foreach (TextRunMetrics metrics in run.GetRuns())
				{
					if (metrics.GetExtraWidth() > 0.0)
					{
						x += metrics.GetExtraWidth();
					}
					// GetOffsetY is added between the items of a run, not before the first.
					// MeasureLineWidth repeats this arithmetic and must stay in step with it for
					// alignment to hold.
					if (glyphIndex > 0)
					{
						x += metrics.GetOffsetY();
					}
					GarmenixGlyphs element = new GarmenixGlyphs(font, brush, pen, new System.Drawing.PointF((float)x, (float)offsetY), metrics.GetText(), new System.Drawing.SizeF((float)metrics.GetBounds().Width, (float)metrics.GetBounds().Height), 0f);
					parent.AddChild(element);
					x += metrics.GetBounds().Width + metrics.GetMargin();
					glyphIndex++;
				}
			}
		}
	}

	private static double MeasureLineWidth(TextLayoutState line)
	{
		double width = 0.0;
		foreach (TextRenderParams run in line.GetRuns())
		{
			if (run.GetRuns() == null)
			{
				width += run.GetSpacing();
			}
			else
			{
				int glyphIndex = 0;
				foreach (TextRunMetrics metrics in run.GetRuns())
				{
					if (metrics.GetExtraWidth() > 0.0)
					{
						width += metrics.GetExtraWidth();
					}
					if (glyphIndex > 0)
					{
						width += metrics.GetOffsetY();
					}
					width += metrics.GetBounds().Width + metrics.GetMargin();
					glyphIndex++;
				}
			}
		}
		return width;
	}

	private sealed class PixelBufferLoader : IPartialArgb32PixelLoader
	{
		private readonly PngBitmapWriter writer;

		public PixelBufferLoader(PngBitmapWriter writer)
		{
			this.writer = writer;
		}

		public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
		{
			// Converts the start and end points into a rectangle, so start (0,10) and end (100,20)
			// give a 100 by 10 area at (0,10).
			this.writer.WritePixels(pixels, new System.Drawing.Rectangle(start.X, start.Y, end.X - start.X, end.Y - start.Y));
		}
	}
}
