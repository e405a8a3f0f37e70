/*
 * Replays the drawing elements of a cached raster image onto a canvas, either drawing them or only
 * measuring the area they cover. PrepareView sets the canvas window origin, window and viewport
 * extents and map mode from the inner image header, then walks the elements. ComputeBounds walks
 * them in measure mode and returns the box that IncludePoint grew from points passed to SetOrigin
 * and SetClipBounds. Both walks read from the settings list when the image is cached or has no
 * data stream, and from that stream otherwise. Raster data met along the way is buffered, decoded
 * and appended to the canvas, and the mode decides whether the walk then stops.
 */
using System;

internal sealed partial class ViewportRenderer2 : IRenderState
{
	public ViewportRenderer2(CachedRasterImage image, DrawingCanvas brush, RenderFlags mode)
	{
		this.image = image;
		this.SetBrush(brush);
		this.SetMode(mode);
	}

	/// <summary>
	/// Each float of the box is rounded up separately. E.g. x 1.2 and width 3.5 give x 2 and width
	/// 4, so the right edge becomes 6 instead of 4.7.
	/// </summary>
	public ZenviNor.Rectangle GetBounds()
	{
		int x = (int)Math.Ceiling((double)this.bounds.GetX());
		int y = (int)Math.Ceiling((double)this.bounds.GetY());
		return new ZenviNor.Rectangle(x, y, (int)Math.Ceiling((double)this.bounds.GetWidth()), (int)Math.Ceiling((double)this.bounds.GetHeight()));
	}

	public RenderFlags GetMode()
	{
		return this.mode;
	}

	public void SetMode(RenderFlags mode)
	{
		this.mode = mode;
	}

	public bool GetClipEnabled()
	{
		return this.clipEnabled;
	}

	public void SetClipEnabled(bool enabled)
	{
		this.clipEnabled = enabled;
	}

	public bool GetAntialias()
	{
		return this.antialias;
	}

	public void SetAntialias(bool enabled)
	{
		this.antialias = enabled;
	}

	private void ProcessElements(ItemCollection7 elements, bool measureOnly)
	{
		// Resetting firstPoint makes the next IncludePoint start a fresh box.
		this.firstPoint = true;
		foreach (Element5 element in elements)
		{
			// When measuring with clipping and antialias both on, only SettingValue and
			// StateElement entries are processed.
			if (measureOnly && this.GetClipEnabled() && this.GetAntialias() && !(element is SettingValue) && !(element is StateElement))
			{
				continue;
			}
			if (!this.TryHandleRaster(element, measureOnly))
			{
				TypeMapper.CreateMapped(element).Render(element, measureOnly, this);
				if (this.stopRequested)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Unlike the list walk, this one skips mapped rendering in RasterOnly mode and checks the stop
	/// flag after raster elements too. Null reads are skipped, and RestorePosition runs once the
	/// loop ends or breaks.
	/// </summary>
	private void ProcessElements(ZenviNor.StreamContainer container, bool measureOnly)
	{
		this.firstPoint = true;
		CadBlockStreamReader reader = new CadBlockStreamReader(container.Stream);
		reader.Initialize();
		while (!reader.GetEndReached())
		{
			Element5 element = reader.ReadNextObject();
			if (element != null)
			{
				if (!measureOnly || !this.GetClipEnabled() || !this.GetAntialias() || element is SettingValue || element is StateElement)
				{
					if (!this.TryHandleRaster(element, measureOnly) && this.GetMode() != RenderFlags.RasterOnly)
					{
						TypeMapper.CreateMapped(element).Render(element, measureOnly, this);
					}
					if (this.stopRequested)
					{
						break;
					}
				}
			}
		}
		reader.RestorePosition();
	}

	public DrawingCanvas GetBrush()
	{
		return this.brush;
	}

	public void SetBrush(DrawingCanvas brush)
	{
		this.brush = brush;
	}

	public void PrepareView()
	{
		CadRasterizeOptions originOptions = this.GetBrush().GetRenderContext();
		ZenviNor.Rectangle frame = this.image.GetInnerImage().GetHeader().GetFrame();
		// Window and viewport extents both come from the frame size, so the two have the same
		// extent; the origin comes from the frame location.
		originOptions.SetWindowOrigin(GeometryConverter3.ToInternal(frame.Location));
		CadRasterizeOptions windowOptions = this.GetBrush().GetRenderContext();
		ZenviNor.Size windowSize = this.image.GetInnerImage().GetHeader().GetFrameSize();
		windowOptions.SetWindowExtent(new PixelPoint(windowSize.Width, windowSize.Height));
		CadRasterizeOptions viewportOptions = this.GetBrush().GetRenderContext();
		ZenviNor.Size viewportSize = this.image.GetInnerImage().GetHeader().GetFrameSize();
		int width = viewportSize.Width;
		viewportSize = this.image.GetInnerImage().GetHeader().GetFrameSize();
		viewportOptions.SetViewportExtent(new PixelPoint(width, viewportSize.Height));
		// Uses the anisotropic mode when the inner image reports it, and Text mode otherwise.
		this.GetBrush().GetRenderContext().SetMapMode(this.image.GetInnerImage().IsAnisotropic() ? MapMode2.Anisotropic : MapMode2.Text);
		// The stop flag is cleared before drawing, so a stop from an earlier pass does not cut
		// this one short.
		this.stopRequested = false;
		if (this.image.IsCached || this.image.DataStreamContainer == null)
		{
			this.ProcessElements(this.image.GetSettings(), false);
			return;
		}
		this.ProcessElements(this.image.DataStreamContainer, false);
	}

	public ZenviNor.Rectangle ComputeBounds()
	{
		if (this.image.IsCached || this.image.DataStreamContainer == null)
		{
			this.ProcessElements(this.image.GetSettings(), true);
		}
		else
		{
			this.ProcessElements(this.image.DataStreamContainer, true);
		}
		return this.GetBounds();
	}

	public void SetOrigin(ZenviNor.Point point)
	{
		// The point goes through the canvas's resolved host transform before it widens the box.
		this.IncludePoint(this.GetBrush().GetHostSettings().GetResolved().TransformPoint(new Vector3D2((double)point.X, (double)point.Y)).ToPointF());
	}

	public void SetClipBounds(ZenviNor.Rectangle rectangle)
	{
		DrawingCanvas canvas = this.GetBrush();
		Vector3D2[] corners = new Vector3D2[4];
		corners[0] = new Vector3D2((double)rectangle.Left, (double)rectangle.Top);
		corners[1] = new Vector3D2((double)rectangle.Right, (double)rectangle.Top);
		corners[2] = new Vector3D2((double)rectangle.Right, (double)rectangle.Bottom);
		corners[3] = new Vector3D2((double)rectangle.Left, (double)rectangle.Bottom);
		// All four corners are transformed, so a rotated or skewed transform still gives a box
		// that holds the whole rectangle.
		canvas.GetHostSettings().GetResolved().TransformPoints(corners);
		foreach (Vector3D2 corner in corners)
		{
			this.IncludePoint(corner.ToPointF());
		}
	}

	private void IncludePoint(Offset2D point)
	{
		// The first point after a walk start sets a zero-size box at that point; later points only
		// grow it. E.g. box (0,0,10,10) and point (-2,15): x becomes -2 and width 12, then height
		// becomes 15.
		if (this.firstPoint)
		{
			this.bounds.SetX(point.GetX());
			this.bounds.SetY(point.GetY());
			this.bounds.SetWidth(0f);
			this.bounds.SetHeight(0f);
			this.firstPoint = false;
			return;
		}
		if (point.GetX() < this.bounds.GetLeft())
		{
			this.bounds.SetWidth(this.bounds.GetWidth() + (this.bounds.GetLeft() - point.GetX()));
			this.bounds.SetX(point.GetX());
		}
		if (point.GetY() < this.bounds.GetTop())
		{
			this.bounds.SetHeight(this.bounds.GetHeight() + (this.bounds.GetTop() - point.GetY()));
			this.bounds.SetY(point.GetY());
		}
		if (point.GetX() > this.bounds.GetRight())
		{
			this.bounds.SetWidth(point.GetX() - this.bounds.GetX());
		}
		if (point.GetY() > this.bounds.GetBottom())
		{
			this.bounds.SetHeight(point.GetY() - this.bounds.GetY());
		}
	}

	/// <summary>
	/// Returns true when the element is raster data. A non-raster element that flushes a
	/// pending image is still rendered itself, unless that image stops drawing.
	/// </summary>
	private bool TryHandleRaster(Element5 element, bool measureOnly)
	{
		DecodeContext2 context = element as DecodeContext2;
		bool result = true;
		// Only a DecodeContext2 whose colour map is an ImageHeader counts as raster data.
		ImageHeader header = (context != null) ? (context.GetColorMap() as ImageHeader) : null;
		if (header != null)
		{
			// Pixel data is buffered only when drawing and the mode is not None. A measure pass
			// still reports the element as handled but adds nothing.
			if (!measureOnly && header.HasPixelData() && this.GetMode() != RenderFlags.None)
			{
				if (this.pendingImage == null)
				{
					// The first chunk creates the buffer from the header's offset. Whenever Fill
					// returns true, the buffer is drawn and cleared at once.
					this.pendingImage = new ByteBuffer4(header.GetOffset());
					if (this.pendingImage.Fill(header.GetPixelData()))
					{
						this.FlushPendingImage();
					}
				}
				else if (this.pendingImage.Fill(header.GetPixelData()))
				{
					this.FlushPendingImage();
				}
			}
		}
		else if (this.pendingImage != null)
		{
			// A non-raster element that arrives while data is pending flushes that data first. The
			// element is reported as handled only if that image set the stop flag, so it is still
			// rendered otherwise.
			this.FlushPendingImage();
			result = this.stopRequested;
		}
		else
		{
			result = false;
		}
		return result;
	}

	private void ClearPendingImage()
	{
		this.pendingImage = null;
	}

	private void FlushPendingImage()
	{
		this.RenderPendingImage();
		this.ClearPendingImage();
	}

	/// <summary>
	/// Copies the buffer into a cached stream and rewinds it so the loader reads from the start. It
	/// then decodes the stream as a CAD raster image with a white data source at the image's own
	/// size and appends the non-empty items to the canvas. Any exception is swallowed and leaves
	/// the stop flag unchanged.
	/// </summary>
	private void RenderPendingImage()
	{
		try
		{
			using (ZenviNor.StreamContainer streamContainer = StreamCache.CreateStream((long)this.pendingImage.GetBuffer().Length))
			{
				streamContainer.Write(this.pendingImage.GetBuffer(), 0, this.pendingImage.GetBuffer().Length);
				streamContainer.Position = 0L;
				using (DrawableElement rasterImage = (DrawableElement)CadRasterImage2.Load(streamContainer.Stream))
				{
					WhiteColoredEntity dataSource = (WhiteColoredEntity)rasterImage.CreateDataSource(new object[]
					{
						ZenviNor.Color.White,
						rasterImage.GetSize().Width,
						rasterImage.GetSize().Height
					});
					this.GetBrush().AppendContainer(rasterImage.BuildElement(dataSource).TakeNonEmptyItems());
					// FirstRaster and RasterOnly end the walk after one image is drawn; other
					// modes keep going.
					this.stopRequested = (this.GetMode() == RenderFlags.FirstRaster || this.GetMode() == RenderFlags.RasterOnly);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	private FloatRect bounds;

	private bool firstPoint;

	/// <summary>
	/// Gathers raster bytes across consecutive elements until Fill returns true, and is null when
	/// nothing is pending.
	/// </summary>
	private ByteBuffer4 pendingImage;

	private bool stopRequested;

	private RenderFlags mode;

	private bool clipEnabled;

	private bool antialias;

	private DrawingCanvas brush;
}
