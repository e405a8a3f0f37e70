/*
 * Builds texture-brush processors from an image. A source that is not a bitmap is first copied
 * into an ARGB bitmap, CreateProcessor sets up a PixelFetcher with the stored wrap settings and
 * the brush matrix, and ScanlineReader fills spans through the fetcher's direct handler or its
 * fetch and store handlers.
 */
using System;

internal sealed class ConvertedImageSource : TextureBrushFactory
{
	public ConvertedImageSource(BitmapSource2 d, WrapKind v, WrapKind c, Matrix2D t) : base(t)
	{
		this.SetImage(d);
		this.SetMask(v);
		this.SetTransform(c);
	}

	protected BitmapSource2 GetImage()
	{
		return this.image;
	}

	protected void SetImage(BitmapSource2 d)
	{
		this.image = d;
	}

	protected WrapKind GetMask()
	{
		return this.mask;
	}

	protected void SetMask(WrapKind d)
	{
		this.mask = d;
	}

	protected WrapKind GetTransform()
	{
		return this.transform;
	}

	protected void SetTransform(WrapKind d)
	{
		this.transform = d;
	}

	public static TextureBrushFactory Create(ImageSource2 d, WrapKind v, WrapKind c, Matrix2D t)
	{
		BitmapSource2 h = d as BitmapSource2;
		if (h == null)
		{
			h = ConvertedImageSource.ToBitmapSource(d);
		}
		return new ConvertedImageSource(h, v, c, t);
	}

	/// <summary>
	/// Reads all pixels into one array, converts them in place with the width as row stride, and
	/// wraps them as Argb32.
	/// </summary>
	private static BitmapSource2 ToBitmapSource(ImageSource2 d)
	{
		int[] h = new int[d.GetWidth() * d.GetHeight()];
		d.GetPixels(h);
		IntArrayOps.ConvertPixels(h, d.GetWidth(), d.GetHeight(), d.GetWidth());
		return new BitmapSource2(d.GetWidth(), d.GetHeight(), h, BitmapFormat.Argb32);
	}

	/// <summary>
	/// Returns null when no matrix is found or the fetcher cannot prepare for it at the requested
	/// quality.
	/// </summary>
	protected override TextureBrushFactory.Processor CreateProcessor(TextureBrushFactory.RenderContext d)
	{
		Matrix2D h = new Matrix2D();
		if (!this.TryGetMatrix(d, h))
		{
			return null;
		}
		PixelFetcher br = new PixelFetcher();
		br.SetMask(this.GetMask());
		br.SetTransform(this.GetTransform());
		br.SetImage(this.GetImage());
		if (!br.Prepare(h, d.Quality))
		{
			return null;
		}
		return new ConvertedImageSource.ScanlineReader(this, d, br);
	}

	private BitmapSource2 image;

	private WrapKind mask;

	private WrapKind transform;

	public sealed class ScanlineReader : TextureBrushFactory.Processor
	{
		public ScanlineReader(ConvertedImageSource d, TextureBrushFactory.RenderContext v, PixelFetcher c) : base(d, v)
		{
			this.fetcher = c;
			BitmapSource2 h = this.fetcher.GetImage();
			bool dr = h.IsOpaque();
			ProcessorFlags br = 0;
			// The reader is flagged opaque only when the image is opaque and the base alpha is
			// 255.
			if (dr && 255 == GetAlpha())
			{
				br |= ProcessorFlags.Opaque;
			}
			((ImageSource2)h).GetHeight();
			this.flags = br;
		}

		public override ProcessorFlags Flags
		{
			get
			{
				return this.flags;
			}
		}

		public override void Process(int d, int v, int[] c, int t, int n)
		{
			PixelFetcher h = this.fetcher;
			if (h.GetDirectHandler() != null)
			{
				h.GetDirectHandler()(h, d, v, c, t, n);
				return;
			}
			int br;
			uint[] dr = new uint[512];
			int er;
			PixelFetcher.FetchHandler gr = h.GetFetchHandler();
			PixelFetcher.StoreHandler ir = h.GetStoreHandler();
			er = h.GetChunkSize(512);
			// The span is done in chunks of at most er pixels: for n = 1000 and a chunk size of
			// 512, 512 pixels are fetched and stored, then d and t advance by 512 for the
			// remaining 488.
			while (true)
			{
				br = n;
				if (br > er)
				{
					br = er;
				}
				gr(h, dr, br, d, v);
				ir(h, dr, br, c, t);
				if ((n = n - br) == 0)
				{
					break;
				}
				d += br;
				t += br;
			}
		}

		/// <summary>
		/// Returns null, with d null, when there is no direct handler.
		/// </summary>
		public override TextureBrushFactory.Processor.ProcessCallback GetWorker(out object d)
		{
			d = null;
			if (this.fetcher.GetDirectHandler() != null)
			{
				d = this.fetcher;
				return this.fetcher.GetDirectHandler();
			}
			return null;
		}

		private PixelFetcher fetcher;

		private ProcessorFlags flags;
	}
}
