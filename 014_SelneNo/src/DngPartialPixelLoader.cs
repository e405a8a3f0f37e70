/*
 * Supplies ARGB32 pixels for rectangles of a DNG image and refuses raw-data loading.
 * LoadPartialArgb32Pixels takes the lock on the image's stream container and hands a new
 * RegionLoader to TileProcessor. The region callback unpacks the raw data once, caches it on the
 * image, decodes a widened area, crops it back and pushes it to the caller's pixel loader. The
 * image is held through a weak reference. The Filters value taken from the first region is kept on
 * this loader for later regions. JSON serialization is opt-in and covers the filter value, the
 * image and the load options.
 */
using SelneNo;
using SelneNo.FileFormats.Dng;
using SelneNo.FileFormats.Dng.Decoder;
using SelneNo.ImageLoadOptions;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Threading;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class DngPartialPixelLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
	/// <summary>
	/// GetImage and the serialized property both read this reference's Target.
	/// </summary>
	private TypedWeakReference<DngImage> imageReference;

	/// <summary>
	/// RegionLoader writes this from the first decoded region and passes it to ctuv on later
	/// regions.
	/// </summary>
	[JsonProperty]
	private uint filterValue;

	private DngLoadOptions loadOptions;

	[JsonProperty]
	private DngImage SerializableDngImage
	{
		get
		{
			// The null-conditional lets serialization read this before any image is set; GetImage
			// has no such guard.
			return imageReference?.Target;
		}
		set
		{
			imageReference = new TypedWeakReference<DngImage>(value);
		}
	}

	public DngImage GetImage()
	{
		return imageReference.Target;
	}

	public void SetImage(DngImage image)
	{
		imageReference = new TypedWeakReference<DngImage>(image);
	}

	[JsonProperty]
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

	/// <summary>
	/// Returns false, matching RawDataSettings and LoadRawData, which both throw
	/// NotSupportedException.
	/// </summary>
	public bool IsRawDataAvailable => false;

	[JsonIgnore]
	public RawDataSettings RawDataSettings => throw new NotSupportedException();

	public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader pixelLoader)
	{
		// The lockTaken overload of Monitor.Enter lets finally release the lock only if it was
		// actually acquired. All region loads that share this container's SyncRoot therefore run
		// one at a time.
		object syncRoot = GetImage().DataStreamContainer.SyncRoot;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(syncRoot, ref lockTaken);
			// Each call builds a fresh RegionLoader, whose constructor resets IsFirst and IsUnpack
			// on the image, so the first region of every call unpacks the raw data again.
			IRegionInvalidator regionLoader = new RegionLoader(this, rectangle, pixelLoader);
			TileProcessor.Process(rectangle, regionLoader, GetImage());
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(syncRoot);
			}
		}
	}

	public void LoadRawData(Rectangle area, RawDataSettings settings, IPartialRawDataLoader loader)
	{
		throw new NotSupportedException();
	}

	private void Initialize(DngImage image)
	{
		object[] arguments = new object[2] { this, image };
		BridgeInvoker invoker = Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd();
		Stream resource = Resources.OpenResource();
		invoker.cxyk(resource, "68gYX1,CV/", arguments);
	}

	public DngPartialPixelLoader(DngImage image)
	{
		Initialize(image);
		// Initialize runs first. RegionLoader sets IsFirst to true again whenever a load starts.
		image.IsFirst = true;
	}

	internal sealed class RegionLoader : IRegionInvalidator
	{
		/// <summary>
		/// Height of the strips used to retry an area after OutOfMemoryException.
		/// </summary>
		private const int ChunkHeight = 512;

		/// <summary>
		/// Extra pixels decoded on every side of the target and cropped off before the pixels are
		/// delivered.
		/// </summary>
		private const int FilterMargin = 6;

		private readonly IPartialArgb32PixelLoader pixelLoader;

		private readonly Rectangle bounds;

		private readonly DngPartialPixelLoader owner;

		private readonly DngImage image;

		public RegionLoader(DngPartialPixelLoader loader, Rectangle rectangle, IPartialArgb32PixelLoader partialLoader)
		{
			owner = loader;
			image = loader.GetImage();
			bounds = rectangle;
			pixelLoader = partialLoader;
			image.IsFirst = true;
			image.IsUnpack = false;
		}

		/// <summary>
		/// Tries the whole area at once. If that runs out of memory and the area is taller than 512
		/// rows, it retries in 512-row strips: 1300 rows become strips of 512, 512 and 276. An area
		/// of 512 rows or fewer rethrows, and a failure inside a strip propagates.
		/// </summary>
		public void __ncde202f9ef21f9d6f31775b1(Rectangle area)
		{
			try
			{
				LoadRegion(area);
			}
			catch (OutOfMemoryException)
			{
				if (area.Height > ChunkHeight)
				{
					int top = area.Top;
					int bottom = area.Bottom;
					while (top < bottom)
					{
						int height = top + ChunkHeight < bottom ? ChunkHeight : bottom - top;
						LoadRegion(new Rectangle(area.X, top, area.Width, height));
						top += height;
					}
				}
				else
				{
					throw;
				}
			}
		}

		private void LoadRegion(Rectangle area)
		{
			// Clips to the loader's bounds first, so the margin is added only around the part the
			// caller asked for.
			Rectangle target = Rectangle.Intersect(bounds, area);
			int left = target.Left - FilterMargin;
			int width = target.Width + FilterMargin * 2;
			int top = target.Top - FilterMargin;
			int height = target.Height + FilterMargin * 2;
			// Left and top are floored at 0, and width and height are capped at the image size.
			// Target X=50, width 20 gives expanded X=44, width 32. At X=2, left is floored to 0
			// and the width stays 32.
			left = left < 0 ? 0 : left;
			width = width > image.Width ? image.Width : width;
			top = top < 0 ? 0 : top;
			height = height > image.Height ? image.Height : height;
			Rectangle expanded = new Rectangle(left, top, width, height);
			if (expanded.IsEmpty)
			{
				return;
			}

			ProcessingState state;
			RawData rawData;
			DngDocument document;
			// State, raw data and document are built once per RegionLoader and stored on the
			// image. Later regions take the else branch and reuse them.
			if (!image.IsUnpack)
			{
				state = new ProcessingState();
				rawData = new RawData();
				document = new DngDocument();
				DngImage.ctwg(image.DataStreamContainer, null, ref state, ref rawData, ref document);
				image.ctwc(state);
				image.ImgData = rawData;
				image.ctwe(document);
				DngImage.ctwh(ref state, ref rawData, ref document);
				image.IsUnpack = true;
			}
			else
			{
				state = image.ctwb();
				rawData = image.ImgData;
				document = image.ctwd();
			}

			// The first region records Filters on the owner, and every later region hands that
			// recorded value to ctuv before decoding.
			if (image.IsFirst)
			{
				owner.filterValue = rawData.ImageDataParameters.Filters;
			}
			else
			{
				rawData.ImageDataParameters.ctuv(owner.filterValue);
			}

			// Filtered decoding is requested when Filters is nonzero or the data has a single
			// colour.
			bool useFilters = rawData.ImageDataParameters.Filters > 0u || rawData.ImageDataParameters.ColorsCount == 1;
			xr.uam(ref state, ref rawData, ref document, useFilters, expanded, image.IsFirst);

			int pattern = 0;
			// For Filters of 1000 or more, packs sixteen 2-bit CFA indices into one int. Index i
			// uses offsets i>>1 (0..7) and i&1 (0..1) and is shifted by 2*i. For example, i=5 uses
			// offsets 2 and 1 and lands in bits 10-11.
			if (rawData.ImageDataParameters.Filters >= 1000u)
			{
				for (int i = 0; i < 16; i++)
				{
					pattern |= DngDecodeHelpers.GetCfaIndex((i >> 1) + rawData.ctvt().cogn(), (i & 1) + rawData.ctvt().cogp(), rawData) << i * 2;
				}
				rawData.ImageDataParameters.ctuv((uint)pattern);
			}

			image.ctwk(ref state, ref rawData, ref document, expanded);
			int[] pixels;
			image.ctwj(ref state, ref rawData, ref document, expanded, out pixels);

			// The expanded buffer has a stride of expanded.Width. Rows are copied out only when
			// the target does not already fill the whole buffer.
			int offsetX = target.Left - expanded.Left;
			int offsetY = target.Top - expanded.Top;
			if (offsetX > 0 || offsetY > 0 || target.Width != expanded.Width || target.Height != expanded.Height)
			{
				int[] cropped = new int[target.Width * target.Height];
				int destinationIndex = 0;
				for (int row = offsetY; row < target.Height + offsetY; row++)
				{
					int rowStart = row * expanded.Width;
					Array.Copy(pixels, rowStart + offsetX, cropped, destinationIndex, target.Width);
					destinationIndex += target.Width;
				}
				pixels = cropped;
			}

			// After delivery, ActualImageWidth and ActualImageHeight go to cogm and cogk as
			// ushort, which truncates values above 65535. IsFirst is cleared so later regions
			// reuse the recorded filter value.
			pixelLoader.Process(target, pixels, target.Location, new Point(target.Right, target.Bottom));
			rawData.ctvt().cogm((ushort)rawData.ActualImageWidth);
			rawData.ctvt().cogk((ushort)rawData.ActualImageHeight);
			image.IsFirst = false;
		}
	}
}
