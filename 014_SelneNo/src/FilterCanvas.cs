/*
 * Renders a FilterGraph's items into an offscreen ARGB bitmap and then draws that bitmap onto a
 * target Graphics. BeginRender computes the bounds the filters need, creates the bitmap, and
 * copies the state's transform and clip into its Graphics; Render then gives the bitmap to the
 * shared MetafileRasterizer under a lock and renders each graph item through RenderObject;
 * DrawInto paints the bitmap offset by the bounds. BeginRender must run before Render and
 * DrawInto, since it sets the graph, bitmap and bounds they use.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using Aspose.Rendering.Garmenix.Filters;

internal sealed class FilterCanvas : IDisposable
{
	private GraphicsStateStack state;

	private MetafileRasterizer baseRenderer;

	/// <summary>
	/// Never set to false in this class, so Dispose always releases the graphics and bitmap,
	/// including ones handed to a constructor.
	/// </summary>
	private bool ownsResources = true;

	private Graphics canvasGraphics;

	private Bitmap canvasBitmap;

	/// <summary>
	/// When on, the bitmap and StyleSettings bounds are scaled by 1.3 and drawing uses points as
	/// the page unit.
	/// </summary>
	private bool useVectorAntialiasing = true;

	private FilterGraph graph;

	private RectangleF bounds;

	public FilterCanvas(MetafileRasterizer originalRenderer, GraphicsStateStack filter)
	{
		state = filter;
		baseRenderer = originalRenderer;
	}

	public FilterCanvas(MetafileRasterizer originalRenderer, GraphicsStateStack filter, bool useVectorAntialiasing) : this(originalRenderer, filter)
	{
		this.useVectorAntialiasing = useVectorAntialiasing;
	}

	/// <summary>
	/// Adopts a caller's Graphics and Bitmap; Dispose releases them like its own.
	/// </summary>
	public FilterCanvas(MetafileRasterizer originalRenderer, GraphicsStateStack filter, Graphics graphics, Bitmap bitmap) : this(originalRenderer, filter)
	{
		SetGraphics(graphics);
		SetBitmap(bitmap);
	}

	public FilterCanvas(MetafileRasterizer originalRenderer, GraphicsStateStack filter, Graphics graphics, Bitmap bitmap, bool useVectorAntialiasing) : this(originalRenderer, filter)
	{
		SetGraphics(graphics);
		SetBitmap(bitmap);
		this.useVectorAntialiasing = useVectorAntialiasing;
	}

	public Graphics GetGraphics()
	{
		return canvasGraphics;
	}

	private void SetGraphics(Graphics value)
	{
		canvasGraphics = value;
	}

	public Bitmap GetBitmap()
	{
		return canvasBitmap;
	}

	private void SetBitmap(Bitmap value)
	{
		canvasBitmap = value;
	}

	public RectangleF GetBounds()
	{
		return bounds;
	}

	public void SetBounds(RectangleF value)
	{
		bounds = value;
	}

	public void BeginRender(FilterGraph g, RectangleF srcRect, RectangleF destRect, bool noDistort)
	{
		graph = g;
		// Bounds are computed even when noDistort discards them, because ComputeBounds also hands
		// each item its own rectangle through bwwk.
		RectangleF rectangleF = ComputeBounds(srcRect, destRect);
		rectangleF = (noDistort ? srcRect : rectangleF);
		SetBounds(rectangleF);
		float num = (this.useVectorAntialiasing ? 1.3f : 1f);
		// Example: bounds of 200×100 with antialiasing give a 260×130 bitmap; the int casts
		// truncate fractional sizes.
		SetBitmap(new Bitmap((int)(rectangleF.Width * num), (int)(rectangleF.Height * num), PixelFormat.Format32bppArgb));
		SetGraphics(Graphics.FromImage(GetBitmap()));
		GetGraphics().Clear(Color.Transparent);
		bool flag = this.state != null;
		if (flag)
		{
			// The state's transform and clip come first, and the bounds offset is appended so it
			// applies after the state's transform.
			GetGraphics().Transform = this.state.GetTransform();
			GetGraphics().Clip = this.state.GetClip();
		}
		GetGraphics().TranslateTransform(rectangleF.X, rectangleF.Y, MatrixOrder.Append);
		bool flag2 = this.useVectorAntialiasing;
		if (flag2)
		{
			GetGraphics().PageUnit = GraphicsUnit.Point;
		}
	}

	/// <summary>
	/// Maps only the top-left and bottom-right corners through the state's transform and builds the
	/// rectangle between the mapped points; without a state the rectangle is returned unchanged.
	/// </summary>
	private RectangleF TransformRect(RectangleF srcRect)
	{
		PointF[] array = new PointF[]
		{
			new PointF(srcRect.X, srcRect.Y),
			new PointF(srcRect.Right, srcRect.Bottom)
		};
		bool flag = this.state != null;
		if (flag)
		{
			this.state.GetTransform().TransformPoints(array);
		}
		return new RectangleF(array[0].X, array[0].Y, array[1].X - array[0].X, array[1].Y - array[0].Y);
	}

	/// <summary>
	/// Starts from srcRect grown by 10% of its size on each side, e.g. 100×50 at (0,0) becomes
	/// 120×60 at (-10,-5). Each blur-type item replaces that result with the rectangle it reports
	/// after bwwk, so the last such item in the graph decides the returned bounds; StyleSettings
	/// get their placeholder bounds mapped through the state, LayerMaskHolder items get the current
	/// bounds, and other items are skipped.
	/// </summary>
	private RectangleF ComputeBounds(RectangleF srcRect, RectangleF destRect)
	{
		float num = 0.1f * srcRect.Width;
		float num2 = 0.1f * srcRect.Height;
		RectangleF rectangleF = new RectangleF(srcRect.X - num, srcRect.Y - num2, srcRect.Width + num * 2f, srcRect.Height + num2 * 2f);
		foreach (ITextStyle item in graph.cuyj())
		{
			BlurFilterOptions blur = item as BlurFilterOptions;
			bool flag = blur != null;
			if (flag)
			{
				// Scaling a clone leaves the graph's own blur options at their unscaled values.
				BlurFilterOptions blurClone = (BlurFilterOptions)blur.Clone();
				bool flag2 = state != null;
				if (flag2)
				{
					blurClone.ScaleByMatrix(state.GetTransform());
				}
				int num3 = blurClone.GetKernelSize();
				float num4 = (float)num3 / 2f;
				// Half the kernel is added to the negated origin and the full kernel to the size,
				// leaving room for blur spread on every side; e.g. kernel 10 with srcRect
				// (20,30,100,50) passes (-15,-25,110,60).
				item.bwwk(new RectangleF(0f - srcRect.X + num4, 0f - srcRect.Y + num4, srcRect.Width + (float)num3, srcRect.Height + (float)num3));
				rectangleF = item.bwwj();
			}
			else
			{
				bool flag3 = item is StyleSettings;
				if (!flag3)
				{
					bool flag4 = item is LayerMaskHolder;
					bool flag5 = flag4;
					if (!flag5)
					{
						BlurSettings blurSettings = item as BlurSettings;
						bool flag6 = blurSettings != null;
						if (flag6)
						{
							BlurSettings settingsClone = (BlurSettings)blurSettings.Clone();
							bool flag7 = state != null;
							if (flag7)
							{
								settingsClone.ApplyTransform(this.state.GetTransform());
							}
							int num5 = settingsClone.GetKernelSize();
							float num6 = (float)num5 / 2f;
							item.bwwk(new RectangleF(0f - srcRect.X - settingsClone.GetShiftX() + num6, 0f - srcRect.Y - settingsClone.GetShiftY() + num6, srcRect.Width + (float)num5, srcRect.Height + (float)num5));
							rectangleF = item.bwwj();
							// The source origin and the absolute shift are added back so a shifted
							// blur still fits; e.g. shift -8 with srcRect.X 20 widens the bounds
							// by 28.
							rectangleF.Width += srcRect.X + Math.Abs(settingsClone.GetShiftX());
							rectangleF.Height += srcRect.Y + Math.Abs(settingsClone.GetShiftY());
						}
					}
					else
					{
						item.bwwk(rectangleF);
					}
				}
				else
				{
					// StyleSettings items are cast to FilterElementBase here, so they must derive
					// from it.
					item.bwwk(TransformRect(ResolvePlaceholderBounds((FilterElementBase)item, destRect)));
				}
			}
		}
		return rectangleF;
	}

	public void Render()
	{
		object obj = baseRenderer;
		// The base renderer is shared, so all rendering into it is serialized on that instance.
		lock (obj)
		{
			// arqu receives the bitmap before any item renders and arqx after all of them; items
			// for which cuym returns true are skipped.
			baseRenderer.arqu(GetBitmap());
			foreach (ITextStyle item in graph.cuyj())
			{
				bool flag = !graph.cuym(item);
				if (flag)
				{
					RenderObject(item, baseRenderer);
				}
			}
			baseRenderer.arqx(GetBitmap());
			baseRenderer.ups();
		}
	}

	private void RenderObject(ITextStyle renderedObject, MetafileRasterizer renderer)
	{
		BlurFilterOptions blur = renderedObject as BlurFilterOptions;
		if (blur != null)
		{
			BlurFilterOptions blurClone = (BlurFilterOptions)blur.Clone();
			bool flag = state != null;
			if (flag)
			{
				blurClone.ScaleByMatrix(state.GetTransform());
			}
			float num = blurClone.GetRadiusX();
			int num2 = blurClone.GetKernelSize();
			// The clip covers the renderer's zto and ztq extents plus the kernel size.
			RectangleF clipRect = new RectangleF(0f, 0f, (float)(renderer.zto() + num2), (float)(renderer.ztq() + num2));
			renderer.arqy(num2, num, clipRect);
		}
		else
		{
			StyleSettings settings = renderedObject as StyleSettings;
			bool flag2 = settings != null;
			if (flag2)
			{
				// Bounds are scaled by the same factor as the canvas bitmap.
				float scale = (this.useVectorAntialiasing ? 1.3f : 1f);
				// Bounds are scaled by the same factor as the canvas bitmap.
				renderer.arqz(settings.Bounds.X * scale, settings.Bounds.Y * scale, settings.Bounds.Width * scale, settings.Bounds.Height * scale, settings.GetLevel(), settings.GetWeight());
			}
			else
			{
				bool flag3 = renderedObject is LayerMaskHolder;
				bool flag4 = flag3;
				if (flag4)
				{
					// The mask gets its own renderer, which is passed to arra with the holder's
					// mask data at the origin and factor 1, then released with ups.
					MetafileRasterizer bitmapRenderer = RenderMask((FilterableEntry)renderedObject);
					bool flag5 = bitmapRenderer != null;
					bool flag6 = flag5;
					if (flag6)
					{
						renderer.arra(bitmapRenderer, ((LayerMaskHolder)renderedObject).GetMaskData(), new Point(0, 0), 1f);
						bitmapRenderer.ups();
					}
				}
				else
				{
					BlurSettings blurSettings = renderedObject as BlurSettings;
					bool flag7 = blurSettings != null;
					if (flag7)
					{
						BlurSettings settingsClone = (BlurSettings)blurSettings.Clone();
						bool flag8 = state != null;
						if (flag8)
						{
							settingsClone.ApplyTransform(this.state.GetTransform());
						}
						renderer.arrb(settingsClone);
					}
				}
			}
		}
	}

	/// <summary>
	/// Percent units are resolved against destRect, offsets from its origin and sizes from its
	/// size; e.g. an X offset of 50% on a destRect at X 10 and width 200 gives X 110. A width or
	/// height that ends up zero falls back to destRect's full size.
	/// </summary>
	private static RectangleF ResolvePlaceholderBounds(FilterElementBase imagePlaceholder, RectangleF destRect)
	{
		RectangleF result = new RectangleF(imagePlaceholder.GetOffsetX(), imagePlaceholder.GetOffsetY(), imagePlaceholder.GetWidth(), imagePlaceholder.GetHeight());
		bool flag = imagePlaceholder.GetXUnit() == GarmenixUnitType.Percent;
		if (flag)
		{
			result.X = destRect.X + imagePlaceholder.GetOffsetX() / 100f * destRect.Width;
		}
		bool flag2 = imagePlaceholder.GetYUnit() == GarmenixUnitType.Percent;
		if (flag2)
		{
			result.Y = destRect.Y + imagePlaceholder.GetOffsetY() / 100f * destRect.Height;
		}
		bool flag3 = imagePlaceholder.GetWidthUnit() == GarmenixUnitType.Percent;
		if (flag3)
		{
			result.Width = imagePlaceholder.GetWidth() / 100f * destRect.Width;
		}
		bool flag4 = imagePlaceholder.GetHeightUnit() == GarmenixUnitType.Percent;
		if (flag4)
		{
			result.Height = imagePlaceholder.GetHeight() / 100f * destRect.Height;
		}
		bool flag5 = result.Width == 0f;
		if (flag5)
		{
			result.Width = destRect.Width;
		}
		bool flag6 = result.Height == 0f;
		if (flag6)
		{
			result.Height = destRect.Height;
		}
		return result;
	}

	/// <summary>
	/// Returns null when the entry has no filter or is its own filter, so an entry is never
	/// rendered as its own mask. Otherwise it creates a renderer from the base, gives it a bitmap
	/// sized to the filter's far corner times 1.3, and renders the filter into it; the caller
	/// releases the returned renderer.
	/// </summary>
	private MetafileRasterizer RenderMask(FilterableEntry maskedObject)
	{
		ITextStyle style = maskedObject.GetFilter();
		MetafileRasterizer result;
		if (style != null && (object)style != (object)maskedObject)
		{
			MetafileRasterizer maskRenderer = CreateRenderer();
			RectangleF rectangleF = style.bwwj();
			Bitmap image = new Bitmap((int)((rectangleF.X + rectangleF.Width) * 1.3f), (int)((rectangleF.Y + rectangleF.Height) * 1.3f), PixelFormat.Format32bppArgb);
			try
			{
				maskRenderer.arqu(image);
			}
			finally
			{
				image.Dispose();
			}
			RenderObject(style, maskRenderer);
			result = maskRenderer;
		}
		else
		{
			result = null;
		}
		return result;
	}

	private MetafileRasterizer CreateRenderer()
	{
		return baseRenderer.pvz();
	}

	/// <summary>
	/// The target's transform and clip are saved and reset so the bitmap is drawn at minus the
	/// bounds origin in device space, then restored in finally even if drawing throws; the saved
	/// copies are disposed afterwards.
	/// </summary>
	public void DrawInto(Graphics graphics)
	{
		Matrix matrix = graphics.Transform;
		Region region = graphics.Clip;
		try
		{
			graphics.ResetTransform();
			graphics.ResetClip();
			graphics.DrawImage(GetBitmap(), -GetBounds().X, -GetBounds().Y);
		}
		finally
		{
			graphics.Transform = matrix;
			graphics.SetClip(region, CombineMode.Replace);
			matrix.Dispose();
			region.Dispose();
		}
	}

	/// <summary>
	/// The null-conditional calls cover a canvas whose rendering never began.
	/// </summary>
	public void Dispose()
	{
		bool flag = !this.ownsResources;
		if (!flag)
		{
			GetGraphics()?.Dispose();
			GetBitmap()?.Dispose();
		}
	}
}
