/*
 * Supplies ARGB32 pixels from a DNG image region by region and rejects raw data requests. While
 * LoadPartialArgb32Pixels holds the data stream's SyncRoot, RectangleTiler feeds regions to a
 * PartialPixelLoader. Its first region builds the context, image data and options and caches them
 * on the image, marked by dqup, for later regions to reuse. dquo marks that first region; its
 * filters value is saved in this loader and written back into the parameters of later regions.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Dng;
using SelneNo.FileFormats.Dng.Decoder;
using SelneNo.ImageLoadOptions;

internal sealed class DngPixelLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
	internal sealed class PartialPixelLoader : IPixelSource
	{
		private readonly IPartialArgb32PixelLoader callback;

		private readonly Rectangle interest;

		private readonly DngPixelLoader owner;

		private readonly DngImage image;

		public PartialPixelLoader(DngPixelLoader owner, Rectangle interest, IPartialArgb32PixelLoader callback)
		{
			this.owner = owner;
			image = owner.GetImage();
			this.interest = interest;
			this.callback = callback;
			// Each partial load therefore rebuilds its data on the first region and records that
			// region's filters.
			image.dquo = true;
			image.dqup = false;
		}

		public void ProcessRegion(Rectangle rect)
		{
			try
			{
				LoadRegion(rect);
			}
			catch (OutOfMemoryException)
			{
				// Only regions taller than 512 rows are retried, as 512-row strips: 1300 rows
				// become 512, 512 and 276, and a strip that fails again throws.
				if (rect.Height <= 512)
				{
					throw;
				}
				int i = rect.Top;
				int bottom = rect.Bottom;
				while (i < bottom)
				{
					int val = ((i + 512 < bottom) ? 512 : (bottom - i));
					Rectangle rect2 = new Rectangle(rect.X, i, rect.Width, val);
					LoadRegion(rect2);
					i += val;
				}
			}
		}

		private void LoadRegion(Rectangle rect)
		{
			Rectangle interest2 = Rectangle.Intersect(interest, rect);
			// Widens the region by 6 pixels per side, clamping left and top at 0 and width and
			// height at the image size: (10, 0, 100, 50) becomes (4, 0, 112, 62).
			int num = 6;
			int num2 = interest2.Left - num;
			int num3 = interest2.Width + num * 2;
			int num4 = interest2.Top - num;
			int num5 = interest2.Height + num * 2;
			num2 = ((num2 < 0) ? 0 : num2);
			num3 = ((num3 > image.Width) ? image.Width : num3);
			num4 = ((num4 < 0) ? 0 : num4);
			num5 = ((num5 > image.Height) ? image.Height : num5);
			Rectangle rectangle = new Rectangle(num2, num4, num3, num5);
			if (rectangle.IsEmpty)
			{
				return;
			}
			LoaderContext context;
			RawData imgData;
			DngDecoderOptions options;
			if (!image.dqup)
			{
				context = new LoaderContext();
				imgData = new RawData();
				options = new DngDecoderOptions();
				DngImage.dliu(image.DataStreamContainer, null, ref context, ref imgData, ref options);
				image.dlim(context);
				image.ImgData = imgData;
				image.dlio(options);
				DngImage.dliv(ref context, ref imgData, ref options);
				image.dqup = true;
			}
			else
			{
				context = image.dlil();
				imgData = image.ImgData;
				options = image.dlin();
			}
			if (image.dquo)
			{
				owner.filters = imgData.ImageDataParameters.Filters;
			}
			else
			{
				imgData.ImageDataParameters.dlgm(owner.filters);
			}
			// flag is true when Filters is positive or ColorsCount is 1.
			bool flag = imgData.ImageDataParameters.Filters > 0 || imgData.ImageDataParameters.ColorsCount == 1;
			dnk.aspw(ref context, ref imgData, ref options, flag, rectangle, image.dquo);
			int num6 = 0;
			// Filters of 1000 or more are replaced by 16 two-bit values from ReaderHelper.dgre
			// taken over 8 by 2 positions, with value i stored at bits 2i.
			if (imgData.ImageDataParameters.Filters >= 1000)
			{
				for (int i = 0; i < 16; i++)
				{
					num6 |= ReaderHelper.dgre((i >> 1) + imgData.dlhw().arfo(), (i & 1) + imgData.dlhw().arfq(), imgData) << i * 2;
				}
				imgData.ImageDataParameters.dlgm((uint)num6);
			}
			image.dliy(ref context, ref imgData, ref options, rectangle);
			image.dlix(ref context, ref imgData, ref options, rectangle, out var imgBuf);
			int num7 = interest2.Left - rectangle.Left;
			int num8 = interest2.Top - rectangle.Top;
			// When the region was widened, the wanted area is copied out row by row with stride
			// rectangle.Width; left 10 within left 4 skips 6 pixels per row.
			if (num7 > 0 || num8 > 0 || interest2.Width != rectangle.Width || interest2.Height != rectangle.Height)
			{
				int[] array = new int[interest2.Width * interest2.Height];
				int num9 = 0;
				for (int j = num8; j < interest2.Height + num8; j++)
				{
					int num10 = j * rectangle.Width;
					Array.Copy(imgBuf, num10 + num7, array, num9, interest2.Width);
					num9 += interest2.Width;
				}
				imgBuf = array;
			}
			callback.Process(interest2, imgBuf, interest2.Location, new Point(interest2.Right, interest2.Bottom));
			imgData.dlhw().arfn((ushort)imgData.dqul);
			imgData.dlhw().arfl((ushort)imgData.dqum);
			image.dquo = false;
		}
	}

	private ImageHolder<DngImage> imageHolder;

	private uint filters;

	private DngLoadOptions loadOptions;

	private DngPixelLoader()
	{
	}

	public DngPixelLoader(DngImage image)
	{
		Initialize(image);
		image.dquo = true;
	}

	private DngImage Image
	{
		get
		{
			// Returns null when no holder is set, whereas GetImage throws in that case.
			return imageHolder?.apby();
		}
		set
		{
			imageHolder = new ImageHolder<DngImage>(value);
		}
	}

	public DngImage GetImage()
	{
		return imageHolder.apby();
	}

	public void SetImage(DngImage loaderData)
	{
		imageHolder = new ImageHolder<DngImage>(loaderData);
	}

	internal DngLoadOptions LoadOptions
	{
		get
		{
			return loadOptions;
		}
		set
		{
			loadOptions = value;
		}
	}

	/// <inheritdoc />
	public bool IsRawDataAvailable
	{
		get
		{
			return false;
		}
	}

	/// <inheritdoc />
	public RawDataSettings RawDataSettings
	{
		get
		{
			throw new NotSupportedException();
		}
	}

	/// <inheritdoc />
	public void LoadPartialArgb32Pixels(Rectangle interest, IPartialArgb32PixelLoader callback)
	{
		// The lock spans the whole tiled load, so other users of the same data stream wait until
		// every region is delivered.
		lock (GetImage().DataStreamContainer.SyncRoot)
		{
			IPixelSource source = new PartialPixelLoader(this, interest, callback);
			RectangleTiler.ProcessRegion(interest, source, GetImage());
		}
	}

	/// <inheritdoc />
	public void LoadRawData(Rectangle interest, RawDataSettings rawDataSettings, IPartialRawDataLoader dataLoader)
	{
		throw new NotSupportedException();
	}

	private void Initialize(DngImage image)
	{
		// Setup runs through the shared script engine, which receives this loader and the image.
		ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "hSI(H`5T_#", new object[2] { this, image });
	}
}
