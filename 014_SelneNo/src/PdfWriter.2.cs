/*
 * Visitor that walks a Garmenix render tree and writes it through an ArchiveWriter, forwarding
 * pages, canvases, path parts, images, bookmarks, outline items and form fields to the writer's
 * current page or its form-field collection. Glyphs with a non-solid brush or pen become paths,
 * and wrapped glyphs are split into lines. BeginPath sets a drawingEnabled flag that gates
 * figures, segments and Bezier items until EndPath restores it. When a MetafileRasterizer is set,
 * textured paths are rasterized in EndPath and drawn as images inside a canvas.
 */
using System;
using System.Drawing;
using System.IO;
using Aspose.Rendering;

internal sealed class PdfWriter : RenderVisitor, IDisposable
{
	public PdfWriter(Stream source) : this(source, new ImageExportSettings())
	{
	}

	public PdfWriter(Stream source, ImageExportSettings options) : this(new ArchiveWriter(source, options))
	{
	}

	public PdfWriter(ArchiveWriter output)
	{
		this.output = output;
	}

	/// <summary>
	/// A StringFlagException raised anywhere in the walk ends the traversal without reaching the
	/// caller.
	/// </summary>
	public void Render(GarmenixNode tree)
	{
		try
		{
			tree.Accept(this);
		}
		catch (StringFlagException)
		{
		}
	}

	/// <summary>
	/// The concrete type of layer serves as a template in DrawShape: each raster image is loaded
	/// into a fresh instance of it.
	/// </summary>
	public void Render(GarmenixNode tree, IImageData layer)
	{
		this.imageData = layer;
		this.Render(tree);
	}

	public MetafileRasterizer GetResources()
	{
		return this.resources;
	}

	public void SetResources(MetafileRasterizer value)
	{
		this.resources = value;
	}

	public void FinishOutput()
	{
		this.output.Finish();
	}

	public override void BeginPage(GarmenixPage garmenixPage)
	{
		this.output.BeginPage(garmenixPage.GetSize());
	}

	public override void EndPage(GarmenixPage garmenixPage)
	{
		this.output.EndPage();
	}

	public override void BeginCanvas(GarmenixCanvas garmenixCanvas)
	{
		this.output.GetCurrentPage().BeginCanvas(garmenixCanvas);
	}

	public override void EndCanvas(GarmenixCanvas garmenixCanvas)
	{
		this.output.GetCurrentPage().EndCanvas(garmenixCanvas);
	}

	public override void DrawGlyphs(GarmenixGlyphs garmenixGlyphs)
	{
		// A null brush or pen counts as solid, so text with no pen stays on the glyph route.
		bool solidBrush = garmenixGlyphs.GetBrush() == null || garmenixGlyphs.GetBrush().GetBrushType() == BrushType.Solid;
		bool solidPen = garmenixGlyphs.GetPen() == null || garmenixGlyphs.GetPen().GetBrush() == null || garmenixGlyphs.GetPen().GetBrush().GetBrushType() == BrushType.Solid;
		if (solidBrush && solidPen)
		{
			if (garmenixGlyphs.IsWrapped())
			{
				this.DrawWrappedGlyphs(garmenixGlyphs);
				return;
			}
			this.output.GetCurrentPage().DrawGlyphs(garmenixGlyphs);
			return;
		}
		// Non-solid fill or stroke: the text becomes a path placed by the glyph transform plus a
		// translation to the glyph origin, then is visited like any other path.
		GarmenixPath garmenixPath = GarmenixPath.FromText(garmenixGlyphs.GetText(), garmenixGlyphs.GetFont(), garmenixGlyphs.GetBrush(), garmenixGlyphs.GetPen());
		garmenixPath.SetClip(garmenixGlyphs.GetClip());
		garmenixPath.SetTransform(garmenixGlyphs.GetTransform());
		// Without a transform a new Transform2D is created so the origin translation has something
		// to append to.
		if (garmenixPath.GetTransform() == null)
		{
			garmenixPath.SetTransform(new Transform2D());
		}
		garmenixPath.GetTransform().Translate(garmenixGlyphs.GetOrigin().X, garmenixGlyphs.GetOrigin().Y, System.Drawing.Drawing2D.MatrixOrder.Append);
		garmenixPath.SetTag(garmenixGlyphs.GetTag());
		garmenixPath.SetHint(garmenixGlyphs.GetHint());
		garmenixPath.Visit(this);
	}

	private void DrawWrappedGlyphs(GarmenixGlyphs garmenixGlyphs)
	{
		// Removes every occurrence of a table string, splits into lines on '\n', and word-wraps
		// each line to the glyph box width minus the font size.
		string[] lines = garmenixGlyphs.GetText().Replace(StringTable.GetString(1522931345), string.Empty).Split(new char[] { '\n' });
		float maxWidth = garmenixGlyphs.GetSize().Width - garmenixGlyphs.GetFont().GetSize();
		PointF position = garmenixGlyphs.GetPosition();
		float y = position.Y;
		foreach (string line in lines)
		{
			string text = string.Empty;
			string[] words = line.Split(new char[] { ' ' });
			int lastIndex = words.Length - 1;
			SizeF size = default(SizeF);
			for (int i = 0; i < words.Length; i++)
			{
				string candidate = text + StringTable.GetString(1522931482) + words[i];
				size = garmenixGlyphs.GetFont().MeasureSize(candidate);
				// Trace with room for two words and words A B C: A and "A B" fit, "A B C"
				// overflows on the last word, so "A B" is drawn and C is carried over.
				if (size.Width > maxWidth || i == lastIndex)
				{
					bool overflow = size.Width > maxWidth;
					if (!overflow)
					{
						text = candidate;
					}
					position = garmenixGlyphs.GetPosition();
					GarmenixGlyphs lineGlyphs = new GarmenixGlyphs(garmenixGlyphs.GetFont(), garmenixGlyphs.GetBrush(), garmenixGlyphs.GetPen(), new PointF(position.X, y), text, new SizeF(0f, 0f), garmenixGlyphs.GetOptions());
					this.DrawGlyphs(lineGlyphs);
					// The line advance uses the height of the last measured candidate, including
					// an overflowing one.
					y += size.Height;
					text = overflow ? words[i] : string.Empty;
				}
				else
				{
					text = candidate;
				}
			}
			// Draws the word carried over by a final overflow.
			if (text != string.Empty)
			{
				position = garmenixGlyphs.GetPosition();
				GarmenixGlyphs restGlyphs = new GarmenixGlyphs(garmenixGlyphs.GetFont(), garmenixGlyphs.GetBrush(), garmenixGlyphs.GetPen(), new PointF(position.X, y), text, new SizeF(0f, 0f), garmenixGlyphs.GetOptions());
				this.DrawGlyphs(restGlyphs);
				y += size.Height;
			}
		}
	}

	public override void BeginPath(GarmenixPath garmenixPath)
	{
		// After a path is rejected, nested BeginPath calls stay disabled until EndPath sets the
		// flag back to true.
		if (!this.drawingEnabled)
		{
			return;
		}
		this.drawingEnabled = this.IsDrawable(garmenixPath);
		// Textured paths with a rasterizer present are skipped here and drawn as images in
		// EndPath.
		if (garmenixPath.GetTexture() != null && this.GetResources() != null)
		{
			this.drawingEnabled = false;
			return;
		}
		if (this.drawingEnabled)
		{
			if (this.output.GetContext().IsFlatteningEnabled())
			{
				PenStyle2 pen = garmenixPath.GetPen();
				if (pen != null)
				{
					// With flattening on, a zero-width or fully transparent solid pen is removed
					// before TexturePathFlattener processes the path.
					if (pen.GetWidth() == 0f)
					{
						garmenixPath.SetPen(null);
					}
					if (pen.GetBrush().GetBrushType() == BrushType.Solid && ((SolidBrushHolder)(object)pen.GetBrush()).GetBrush().GetAlpha() == 0)
					{
						garmenixPath.SetPen(null);
					}
				}
				new TexturePathFlattener().ProcessPath(garmenixPath);
			}
			this.output.GetCurrentPage().BeginPath(garmenixPath);
		}
	}

	public override void EndPath(GarmenixPath garmenixPath)
	{
		if (garmenixPath.GetTexture() != null && this.GetResources() != null)
		{
			// The path is rendered with a new Transform2D and drawn inside a canvas carrying the
			// path's own transform; if no image results, drawingEnabled stays as it was.
			RasterImageNode image = PathImageRenderer.RenderPath(garmenixPath, new Transform2D(), this.GetResources());
			if (image != null)
			{
				GarmenixCanvas garmenixCanvas = new GarmenixCanvas();
				garmenixCanvas.SetTransform(garmenixPath.GetTransform());
				this.BeginCanvas(garmenixCanvas);
				this.DrawShape(image);
				this.EndCanvas(garmenixCanvas);
				this.drawingEnabled = true;
			}
			return;
		}
		if (this.drawingEnabled)
		{
			this.output.GetCurrentPage().EndPath(garmenixPath);
		}
		this.drawingEnabled = true;
	}

	public override void BeginFigure(GarmenixPathFigure pathFigure)
	{
		if (this.drawingEnabled)
		{
			this.output.GetCurrentPage().BeginFigure(pathFigure);
		}
	}

	public override void EndFigure(GarmenixPathFigure pathFigure)
	{
		if (this.drawingEnabled)
		{
			this.output.GetCurrentPage().EndFigure(pathFigure);
		}
	}

	public override void DrawSegment(GarmenixPolyLineSegment garmenixPolyLineSegment)
	{
		if (this.drawingEnabled)
		{
			this.output.GetCurrentPage().DrawSegment(garmenixPolyLineSegment);
		}
	}

	public override void DrawItem(BezierNode item)
	{
		if (this.drawingEnabled)
		{
			this.output.GetCurrentPage().DrawItem(item);
		}
	}

	public override void DrawShape(RasterImageNode element)
	{
		// With flattening on, images holding transparent pixels are flattened first; then the
		// image is rasterized with the shared canvas factory and the tiling setting.
		if (this.output.GetContext().IsFlatteningEnabled() && PdfWriter.HasTransparency(element))
		{
			element = new TexturePathFlattener().RenderElement(element);
		}
		element = element.Rasterize(this, this.canvasFactory, true, this.GetOutput().GetContext().GetSettings().IsTiled());
		if (element != null)
		{
			// With image data set, the source is rewound, marked shared and loaded into a new
			// instance of that type, and drawn only if both dimensions are positive; otherwise it
			// must decode as a non-empty Bitmap.
			if (this.imageData != null)
			{
				element.GetSource().Position = 0L;
				element.SetSharedSource(true);
				IImageData image = (IImageData)Activator.CreateInstance(this.imageData.GetType());
				image.Load(element.GetSource());
				if (image.GetHeight() > 0 && image.GetWidth() > 0)
				{
					this.output.GetCurrentPage().DrawImage(element, image);
				}
			}
			else if (PdfWriter.IsValidImage(element))
			{
				this.output.GetCurrentPage().DrawImage(element);
			}
		}
	}

	private static bool HasTransparency(RasterImageNode element)
	{
		ImageWrapper wrapper = new ImageWrapper(element.GetSource());
		try
		{
			// Formats without alpha return false without scanning pixels.
			if (!System.Drawing.Image.IsAlphaPixelFormat(wrapper.GetBitmap().PixelFormat))
			{
				return false;
			}
			return wrapper.HasAlphaPixels();
		}
		finally
		{
			((IDisposable)wrapper).Dispose();
		}
	}

	private static bool IsValidImage(RasterImageNode element)
	{
		// Any decode failure marks the image invalid instead of throwing.
		try
		{
			element.GetSource().Position = 0L;
			using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(element.GetSource()))
			{
				return bitmap.Width > 0 && bitmap.Height > 0;
			}
		}
		catch
		{
			return false;
		}
	}

	public override void VisitBookmark(GarmenixBookmark bookmark)
	{
		this.output.GetCurrentPage().AddBookmark(bookmark);
	}

	public override void VisitOutlineItem(GarmenixOutlineItem garmenixOutlineItem)
	{
		this.output.GetCurrentPage().AddOutlineItem(garmenixOutlineItem);
	}

	public override void VisitTextField(GarmenixTextField garmenixTextField)
	{
		this.output.GetFormFields().AddField(garmenixTextField, this.output.GetCurrentPage());
	}

	public override void VisitComboBox(GarmenixComboBox garmenixComboBox)
	{
		this.output.GetFormFields().AddField(garmenixComboBox, this.output.GetCurrentPage());
	}

	public override void VisitCheckBox(GarmenixCheckBox garmenixCheckBox)
	{
		this.output.GetFormFields().AddField(garmenixCheckBox, this.output.GetCurrentPage());
	}

	private bool IsDrawable(GarmenixPath path)
	{
		// In outline rendering mode with flattening, a stroke-only path with zero width or a fully
		// transparent solid pen is not drawable.
		bool flag = this.output.GetContext().IsFlatteningEnabled() && this.output.GetContext().GetSettings().GetQuantTables().GetRenderingMode() == RenderingMode.Outline && path.GetPen() != null && path.GetBrush() == null;
		if (flag)
		{
			PenStyle2 pen = path.GetPen();
			if (pen.GetWidth() == 0f)
			{
				return false;
			}
			if (pen.GetBrush().GetBrushType() == BrushType.Solid && ((SolidBrushHolder)(object)pen.GetBrush()).GetBrush().GetAlpha() == 0)
			{
				return false;
			}
		}
		// Otherwise a path is drawable with a pen, a brush, a path mask, or drawable children.
		return path.GetPen() != null || path.GetBrush() != null || path.GetMaskNode() is GarmenixPath || PdfWriter.HasDrawableContent(path);
	}

	private static bool HasDrawableContent(GarmenixCompositeNode garmenixCompositeNode)
	{
		// A child counts if it is a raster image, glyphs, or a path with both pen and brush;
		// composite children are searched recursively.
		for (int i = 0; i < garmenixCompositeNode.ChildCount(); i++)
		{
			if (garmenixCompositeNode[i] is RasterImageNode)
			{
				return true;
			}
			if (garmenixCompositeNode[i] is GarmenixGlyphs)
			{
				return true;
			}
			GarmenixPath garmenixPath = garmenixCompositeNode[i] as GarmenixPath;
			if (garmenixPath != null && garmenixPath.GetPen() != null && garmenixPath.GetBrush() != null)
			{
				return true;
			}
			GarmenixCompositeNode child = garmenixCompositeNode[i] as GarmenixCompositeNode;
			if (child != null)
			{
				return PdfWriter.HasDrawableContent(child);
			}
		}
		return false;
	}

	public ArchiveWriter GetOutput()
	{
		return this.output;
	}

	/// <summary>
	/// Disposes the image data given to Render as well as the output writer.
	/// </summary>
	public void Dispose()
	{
		if (this.imageData != null)
		{
			this.imageData.Dispose();
		}
		if (this.output != null)
		{
			this.output.Dispose();
		}
	}

	private IImageData imageData;

	private MetafileRasterizer resources;

	private readonly ArchiveWriter output;

	private readonly ShapeCanvasFactory canvasFactory = new ShapeCanvasFactory();

	/// <summary>
	/// Starts true; BeginPath may clear it and EndPath sets it back.
	/// </summary>
	private bool drawingEnabled = true;
}
