/*
 * Records drawing into an enhanced metafile written to a given stream. Prepare opens a recording
 * scope and sizes the page from width and height, scaled when bnck is set by bnej() and bnek(),
 * which are used as horizontal and vertical dots per inch. It then sets up Surface and its
 * transform and calls observer.Execute to draw while recording. Disposing the scope also disposes
 * Surface, after which FixDpiHeader patches the stream's header so readers see that resolution.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

internal sealed class MetafileRenderer : GraphicsCanvas2
{
	private int width;
	private int height;
	private RenderOptions5 options;
	private EmfType emfType = EmfType.EmfOnly;
	private Stream stream;
	[Tracked]
	private ChangeObserver observer;
	internal bool Scaled;

	internal MetafileRenderer(int width, int height, RenderOptions5 options, Stream stream, ChangeObserver observer, RenderContext4 context)
		: base(null, options, context)
	{
		this.stream = stream;
		this.width = width;
		this.height = height;
		if (options == null)
		{
			this.options = new RenderOptions5();
		}
		else
		{
			this.options = options;
		}
		this.observer = observer;
		// The EmfOnly default is replaced by options.bndy, after a null options has been swapped
		// for a new RenderOptions5.
		this.emfType = this.options.bndy;
	}

	public override RenderOptions5 GetRenderOptions()
	{
		return this.options;
	}

	public override void ApplySmoothing(SmoothingMode mode, bool force)
	{
		// options.bndf locks the smoothing mode against ordinary calls and only force gets
		// through; ApplyTextHint does the same with bndd.
		if (force || !this.options.bndf)
		{
			this.SmoothingMode(mode);
		}
	}
	public override void ApplyTextHint(TextRenderingHint hint, bool force)
	{
		if (force || !this.options.bndd)
		{
			this.TextRenderingHint(hint);
		}
	}

	public override void Prepare()
	{
		// With Scaled set, recording goes through RenderScaled as long as observer.AllowRetry()
		// returns true.
		if (this.Scaled && this.observer.AllowRetry())
		{
			this.RenderScaled();
			return;
		}
		if (this.stream == null)
		{
			return;
		}
		EmfType emfType = this.emfType;
		// While the observer is paused the metafile is recorded as EmfOnly, whatever type the
		// options chose.
		if (this.observer.IsPaused())
		{
			emfType = EmfType.EmfOnly;
		}
		MetafileScope scope = new MetafileScope(this);
		int pageWidth = this.width;
		int pageHeight = this.height;

		int dpi = UnitConverter3.msv();
		if (this.options.bnck)
		{
			// The size is converted from screen dpi to the target resolution and rounded half up:
			// width 800, bnej() 150 and dpi 96 give 800 × 150 / 96 = 1250.
			pageWidth = (int)((float)this.width * (float)this.options.bnej() / dpi + 0.5f);
			pageHeight = (int)((float)this.height * (float)this.options.bnek() / dpi + 0.5f);
		}
		try
		{
			scope.Initialize();
			if (!DateConverter3.bbyy(scope.bitmap))
			{
				// When bbyy returns false for the scope bitmap, the size is also corrected by dpi
				// over the bitmap resolution, for example 1250 × 96 / 120 = 1000.
				pageWidth = (int)((float)pageWidth * (float)dpi / scope.bitmap.HorizontalResolution + 0.5f);
				pageHeight = (int)((float)pageHeight * (float)dpi / scope.bitmap.VerticalResolution + 0.5f);
			}
			scope.StartRecording(new RectangleF(0f, 0f, (float)pageWidth, (float)pageHeight), emfType, this.stream, false);
			this.Surface = scope.metafileGraphics;
			this.Surface.SmoothingMode = this.options.bnfb();
			this.Surface.TextRenderingHint = this.options.bnfa();
			this.State(new GraphicsMeasurer(this.Surface));
			using (SolidBrush backgroundBrush = new SolidBrush(Color.Empty))
			{
				this.Surface.FillRectangle(backgroundBrush, 0, 0, this.width, this.height);
			}

			float ratioX = 1;
			float ratioY = 1;
			if (!DateConverter3.bbyy(scope.bitmap))
			{
				ratioX = dpi / scope.bitmap.HorizontalResolution;
				ratioY = dpi / scope.bitmap.VerticalResolution;
			}

			if (this.options.bnck)
			{
				float fitX = this.options.bnej() / this.Surface.DpiX;
				float fitY = this.options.bnek() / this.Surface.DpiY;
				// fitX maps the surface's own dpi to the target resolution and ratioX carries the
				// bitmap correction, and CacheTransform stores the result before any drawing
				// starts.
				this.Surface.ScaleTransform(fitX * ratioX, fitY * ratioY);
				this.CacheTransform(this.Surface.Transform);
				this.observer.Execute();
			}
			else
			{
				this.Surface.ScaleTransform(ratioX, ratioY);
				this.CacheTransform(this.Surface.Transform);

				this.observer.Execute();
			}
		}
		finally
		{
			// MetafileScope.Dispose also disposes this renderer, so Surface is released and set to
			// null here.
			scope.Dispose();
		}
		// The header is patched only after the scope is disposed, using the page size computed
		// above.
		FixDpiHeader(this.stream, pageWidth, pageHeight, (float)this.options.bnej(), (float)this.options.bnek());
	}

	private void RenderScaled()
	{
		if (this.stream == null)
		{
			return;
		}
		EmfType emfType = this.emfType;
		if (this.observer.IsPaused())
		{
			emfType = EmfType.EmfOnly;
		}
		MemoryStream memoryStream = null;

		MetafileScope streamGdiGraphics = new MetafileScope(this);
		int wid = this.width;
		int hei = this.height;

		if (!this.Scaled)
		{

			if (this.options.bnck)
			{
				float num = UnitConverter3.msv();
				wid = (int)(this.width * this.options.bnej() / num + 0.5f);
				hei = (int)(this.height * this.options.bnek() / num + 0.5f);
			}
		}
		try
		{
			streamGdiGraphics.Initialize();
			streamGdiGraphics.StartRecording(new RectangleF(0f, 0f, (float)wid, (float)hei), emfType, this.stream, false);
			this.Surface = streamGdiGraphics.metafileGraphics;
			this.Surface.SmoothingMode = this.options.bnfb();
			this.Surface.TextRenderingHint = this.options.bnfa();
			this.State(new GraphicsMeasurer(this.Surface));
			using (SolidBrush backgroundBrush = new SolidBrush(Color.Empty))
			{
				this.Surface.FillRectangle(backgroundBrush, 0, 0, this.width, this.height);
			}

			// This branch draws through an off-screen bitmap renderer, scales the recorded
			// DrawingGroup from width × height to wid × hei and replays it onto the metafile
			// surface.
			if (!this.Scaled && this.options.bnck)
			{
				memoryStream = new MemoryStream();

				ImageFileGraphics imageRenderer1 = (ImageFileGraphics)ImageFactory.CreateImage(ImageFactory.ModeFit, this.width, this.height, ImageFormat.Bmp, this.options, memoryStream, this.observer, new FontFallbackResolver());
				this.Surface.PageUnit = GraphicsUnit.Pixel;

				DrawingGroup sceneObjectImage1 = imageRenderer1.FinishRecording();

				sceneObjectImage1.put().Scale((float)wid / (float)this.width, (float)hei / (float)this.height);

				djw objGraph = new djw(this.Context);
				objGraph.bgho(sceneObjectImage1, this.Surface);
				objGraph.sgo();
			}
			else
			{
				this.CacheTransform(this.Surface.Transform);

				this.observer.Execute();
			}
		}
		finally
		{
			streamGdiGraphics.Dispose();
		}
		if (!this.Scaled && this.options.bnck)
		{
			FixDpiHeader(this.stream, wid, hei, (float)this.options.bnej(), (float)this.options.bnek());
			memoryStream.Seek(0L, System.IO.SeekOrigin.Begin);
			return;
		}
		FixDpiHeader(this.stream, this.width, this.height, (float)this.options.bnej(), (float)this.options.bnek());
	}

	/// <summary>
	/// Rewrites an EMF header in place: offset 24 holds rclFrame in hundredths of a millimetre,
	/// offset 72 szlDevice in pixels and offset 80 szlMillimeters. Frame and device size are
	/// recomputed so that device pixels over millimetres give scaleX and scaleY dots per inch, and
	/// the stream ends at position 0.
	/// </summary>
	internal static void FixDpiHeader(Stream output, int pageWidth, int pageHeight, float scaleX, float scaleY)
	{
		output.Seek(72L, System.IO.SeekOrigin.Begin);

		Byte[] readBytes = new Byte[8];
		Byte[] rightBytes = new Byte[8];

		output.Read(readBytes, 0, 8);
		int p1 = System.BitConverter.ToInt32(readBytes, 0);
		int p2 = System.BitConverter.ToInt32(readBytes, 4);

		output.Read(rightBytes, 0, 8);
		int p3 = System.BitConverter.ToInt32(rightBytes, 0);
		int p4 = System.BitConverter.ToInt32(rightBytes, 4);


		// With device width 1920 over 508 mm, d1 = 96; for scaleX 150, d3 = 0.64, and the new
		// device width is 1920 / 0.64 = 3000, which is 20 inches at 150 dpi.
		float d1 = p1 / (p3 / 25.4f);
		float d2 = p2 / (p4 / 25.4f);

		float d3 = d1 / scaleX;
		float d4 = d2 / scaleY;

		// The frame is inclusive, hence pageWidth - 1: pageWidth 1251 at 150 dpi gives 1250 / 150
		// × 2540, truncated to 21166.
		int i1 = (int)((pageWidth - 1) / scaleX * 25.4f * 100);
		int i2 = (int)((pageHeight - 1) / scaleY * 25.4f * 100);

		output.Seek(24L, System.IO.SeekOrigin.Begin);
		output.Write(System.BitConverter.GetBytes((int)0), 0, 4);
		output.Write(System.BitConverter.GetBytes((int)0), 0, 4);
		output.Write(System.BitConverter.GetBytes((int)i1), 0, 4);
		output.Write(System.BitConverter.GetBytes((int)i2), 0, 4);

		output.Seek(72L, System.IO.SeekOrigin.Begin);
		output.Write(System.BitConverter.GetBytes((int)(p1 / d3)), 0, 4);
		output.Write(System.BitConverter.GetBytes((int)(p2 / d4)), 0, 4);

		output.Seek(0, System.IO.SeekOrigin.Begin);
	}


	public override Bitmap ToBitmap()
	{
		throw new InvalidOperationException("PageSaver cannot get image");
	}

	public override void Finish()
	{
		if (this.Surface != null)
		{
			this.Surface.Dispose();
			this.Surface = null;
		}
	}

	public override void Dispose()
	{
		this.Finish();
	}

	private sealed class MetafileScope : MetafileRecorder
	{
		private MetafileRenderer owner;

		internal MetafileScope(MetafileRenderer owner)
		{
			this.owner = owner;
		}
		public override void Dispose()
		{
			base.Dispose();
			this.owner.Dispose();
		}
	}
}
