/*
 * Checks the arguments and sends a raster image export down one of three paths. If the subclass
 * accepts the image, it is exported directly. A scene node is exported page by page. Anything else
 * is exported as a single page. Export first works out the export rectangle from the caller's
 * area, the image bounds, the loader size and the multi-page options. It stores the source and its
 * bounds for subclasses, then wraps the chosen path in BeginExport and EndExport inside
 * try/finally, so EndExport runs even when the export throws. PageOptionsScope swaps the loader
 * for each page and puts the original back once all pages are done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.ImageOptions;

/// <summary>
/// Base class for image exporters
/// </summary>
internal abstract class ImageExporter4 : IExporter
{
	/// <summary>
	/// Set at the start of every Export call, before any subclass hook runs; subclasses read it
	/// through GetSource.
	/// </summary>
	private CadRasterImage2 source;

	/// <summary>
	/// Always the full image bounds, even when the resolved export area is different.
	/// </summary>
	private Rectangle sourceBounds;

	protected abstract string GetFormatName();
	/// <summary>
	/// Checked before the scene-node test, so an image the subclass accepts here never reaches the
	/// page-by-page path.
	/// </summary>
	protected abstract bool CanExportDirectly(CadRasterImage2 image, ImageBase options);
	/// <summary>
	/// When true, ExportPages stops after the first selected page, or exports a scene node as one
	/// whole image instead of page by page.
	/// </summary>
	protected abstract bool IsMergedExport();

	protected abstract void ExportDirect(CadRasterImage2 image, Stream stream, ImageBase options, Rectangle exportArea);

	protected abstract void ExportPage(

		PageInfo pageInfo,

		CadRasterImage2 image,

		Stream stream,

		ImageBase options,

		Rectangle exportArea,

		Rectangle userExportArea);

	/// <summary>
	/// An override returning false makes Export throw NotSupportedException for any scene node
	/// whose GetLayout() is non-null.
	/// </summary>
	protected virtual bool SupportsMultiPage()

	{

		return true;

	}

	/// <summary>
	/// Gets the source image.
	/// </summary>
	protected CadRasterImage2 GetSource()
	{
		return source;
	}

	private void SetSource(CadRasterImage2 value)
	{
		source = value;
	}

	/// <summary>
	/// Gets the bounds of the source image.
	/// </summary>
	protected Rectangle GetSourceBounds()
	{
		return sourceBounds;
	}

	private void SetSourceBounds(Rectangle value)
	{
		sourceBounds = value;
	}

	public void Export(CadRasterImage2 image, Stream stream, ImageBase options)
	{
		// Rectangle.Empty tells the four-argument overload to fall back to the image bounds.
		Export(image, stream, options, Rectangle.Empty);
	}

	public void Export(CadRasterImage2 image, Stream stream, ImageBase options, Rectangle exportArea)
	{
		if (image == null)
		{
			throw new ArgumentNullException("image");
		}
		if (stream == null)
		{
			throw new ArgumentNullException("stream");
		}
		if (options == null)
		{
			throw new ArgumentNullException("options");
		}
		// Only these three image kinds are accepted; any other CadRasterImage2 is rejected before
		// any state is changed.
		if (!(image is RasterCanvas) && !(image is CompositeImage) && !(image is SizedElementBase))
		{
			throw new ArgumentException("Wrong image type. DWF image type supposed here.");
		}

		// Later steps override one another. An empty area becomes the image bounds.
		// SizedElementBase always uses the image bounds. A loader size then replaces the width and
		// height. A non-empty multi-page ExportArea replaces everything.
		Rectangle imageBounds = exportArea;

		SetSource(image);
		SetSourceBounds(image.GetBounds());
		if (imageBounds.IsEmpty)
		{
			imageBounds = image.GetBounds();
		}

		if (image is SizedElementBase)
		{
			imageBounds = image.GetBounds();
		}

		if (image is SizedElementBase && options.GetLoader() != null)
		{
			if (!options.GetLoader().GetSize().IsEmpty)
			{
				// The loader offsets are added as a margin on both sides. For example, size 100x50
				// with PosX 10 and PosY 5 gives width 100+20=120 and height 50+10=60, while left
				// and top stay unchanged.
				imageBounds = new Rectangle(imageBounds.Left,
					imageBounds.Top,
					(int)Math.Round(options.GetLoader().GetSize().Width +
									options.GetLoader().GetPosX() * 2f),
					(int)Math.Round(options.GetLoader().GetSize().Height +
									options.GetLoader().GetPosY() * 2f));
			}
		}

		if (options.GetMultiPageOptions() != null)
		{
			if (!options.GetMultiPageOptions().ExportArea.IsEmpty)
			{
				imageBounds = options.GetMultiPageOptions().ExportArea;
			}
		}

		if (CanExportDirectly(image, options))
		{
			// isDirect is true only on this path, and both hooks receive the same flag.
			BeginExport(image, stream, options, PageInfo.CreateDefault(), imageBounds, true);
			try
			{
				ExportDirect(image, stream, options, imageBounds);
			}
			finally
			{
				EndExport(true, PageInfo.CreateDefault());
			}
		}
		else if (image is ISceneNode)
		{
			// it's a multi page
			ISceneNode multiPagePlot = (ISceneNode)image;

			if (multiPagePlot.GetLayout() != null && !this.SupportsMultiPage())
			{
				throw new NotSupportedException(string.Format("Passed image is it's a multi page plot document and multi page rendering is not implemented in {0} exporter.", GetFormatName()));
			}

			PageInfo pageInfo = new PageInfo();
			// Frame holds the total child count, and depth holds the number of pages selected by
			// the multi-page options.
			pageInfo.SetFrame(multiPagePlot.GetChildCount());
			pageInfo.SetDepth(GetPageCount(multiPagePlot, options));

			BeginExport(image, stream, options, pageInfo, imageBounds, false);
			try
			{
				// Two areas are passed on: the resolved bounds, and the caller's original
				// exportArea, which may still be empty.
				ExportPages(pageInfo, multiPagePlot, stream, options, imageBounds, exportArea);
			}
			finally
			{
				EndExport(false, pageInfo);
			}
		}
		else
		{
			// single page
			BeginExport(image, stream, options, PageInfo.CreateDefault(), imageBounds, false);
			try
			{
				ExportPage(PageInfo.CreateDefault(),

					image,

					stream,

					options,

					imageBounds,
					exportArea);
			}
			finally
			{
				EndExport(false, PageInfo.CreateDefault());
			}
		}
	}

	protected virtual void BeginExport(CadRasterImage2 image, Stream stream, ImageBase options, PageInfo pageInfo, Rectangle exportArea, bool isDirect)
	{
	}

	protected virtual void EndExport(bool isDirect, PageInfo pageInfo)
	{
	}

	/// <summary>
	/// Applies the same selection rules as ExportPages. If the mode is TimeInterval but no interval
	/// is set, it falls back to the child count.
	/// </summary>
	private static int GetPageCount(ISceneNode multiPagePlot, ImageBase options)
	{
		if (options.GetMultiPageOptions() != null)
		{
			if (options.GetMultiPageOptions().Mode == MultiPageMode.Pages
				|| options.GetMultiPageOptions().Mode == MultiPageMode.Range)
			{
				return options.GetMultiPageOptions().Pages.Length;
			}

			if (options.GetMultiPageOptions().Mode == MultiPageMode.TimeInterval &&
				options.GetMultiPageOptions().TimeInterval != null)
			{
				return GetPageIndexesByTimeInterval(multiPagePlot.GetChildren(), options.GetMultiPageOptions().TimeInterval).Length;
			}
		}

		return multiPagePlot.GetChildCount();
	}

	/// <summary>
	/// Page i is selected when the summed GetX() of the pages before it lies inside the inclusive
	/// interval. For example, lengths 10, 20, 30 with interval [10, 30] give sums 0, 10, 30 and
	/// select pages 1 and 2. A page that is not an ITextStyleProvider adds nothing to the sum.
	/// </summary>
	private static int[] GetPageIndexesByTimeInterval(CadRasterImage2[] multiPageInfoPages, UIntPair timeInterval)
	{
		int accLength = 0;
		List<int> res = new List<int>();
		for (int i = 0; i < multiPageInfoPages.Length; i++)
		{
			if (timeInterval.GetFirst() <= accLength && accLength <= timeInterval.GetSecond())
			{
				res.Add(i);
			}

			ITextStyleProvider provider = multiPageInfoPages[i] as ITextStyleProvider;
			if (provider != null)
			{
				accLength += provider.GetX();
			}
		}

		return res.ToArray();
	}

	private void ExportPages(PageInfo pageInfo, ISceneNode multiPagePlot, Stream stream, ImageBase options, Rectangle exportArea, Rectangle userExportArea)
	{
		// Created before the try block, so the finally block can restore the original loader even
		// if a page export throws.
		PageOptionsScope pageOptions = new PageOptionsScope(options);

		try
		{
			MultiPageOptions po = options.GetMultiPageOptions();

			if (po != null)
			{
				if (po.Mode == MultiPageMode.Pages
					|| po.Mode == MultiPageMode.Range
					|| (po.Mode == MultiPageMode.TimeInterval && po.TimeInterval != null))
				{
					int[] pages = po.Mode == MultiPageMode.TimeInterval
						? GetPageIndexesByTimeInterval(multiPagePlot.GetChildren(), options.GetMultiPageOptions().TimeInterval)
						: po.Pages;
					// page numbers specified
					for (int destIndex = 0; destIndex < pages.Length; destIndex++)
					{
						int index = pages[destIndex];
						// Each selected index must lie from 0 up to the child count minus one; any
						// other value throws ArgumentException before that page is exported.
						if (index < 0 || index >= multiPagePlot.GetChildCount())
						{
							throw new ArgumentException(string.Format("Page index {0} is out of range (must be between {1} and {2})", index, 0, multiPagePlot.GetChildCount()));
						}
						PageInfo pi = new PageInfo();
						pi.SetFrame(pageInfo.GetFrame());
						pi.SetDepth(pageInfo.GetDepth());
						// Ordinal is the source page index and Slot is the output position. For
						// example, pages {4, 1} export page 4 with slot 0, then page 1 with slot
						// 1.
						pi.SetOrdinal(index);
						pi.SetSlot(destIndex);
						// Returns the same shared options object, with its loader replaced for
						// this page.
						ImageBase pageOption = pageOptions.GetPageOptions(index);
						ExportPage(

							pi,

							multiPagePlot.GetChildren()[index],

							stream,

							pageOption,

							exportArea
							, userExportArea);
						if (IsMergedExport())
						{
							return;
						}
					}
					return;
				}
			}

			// Because && binds tighter than ||, this reads as an IItemsProvider with no options or
			// with MergeLayers set, or any merged export. This point is reached only when no
			// page-selecting mode applied above.
			if (multiPagePlot is IItemsProvider && (po == null || po.MergeLayers) || IsMergedExport())
			{
				// if plot does not use multi page info, export it as a whole
				ExportPage(

					PageInfo.CreateDefault(),

					(CadRasterImage2)multiPagePlot,

					stream,

					options,

					exportArea,
					userExportArea);
				return;
			}

			// export all pages
			CadRasterImage2[] innerPages = multiPagePlot.GetChildren();
			for (int i = 0; i < innerPages.Length; i++)
			{
				PageInfo pi = new PageInfo();
				pi.SetFrame(pageInfo.GetFrame());
				pi.SetDepth(pageInfo.GetDepth());
				pi.SetOrdinal(i);
				pi.SetSlot(i);
				ImageBase pageOption = pageOptions.GetPageOptions(i);
				ExportPage(pi, innerPages[i], stream, pageOption, exportArea, userExportArea);
			}
		}
		finally
		{
			pageOptions.Dispose();
		}
	}

	protected sealed class PageInfo
	{
		private int frame;
		private int depth;
		private int ordinal;
		private int slot;

		public int GetFrame()
		{
			return frame;
		}

		public void SetFrame(int value)
		{
			frame = value;
		}

		public int GetDepth()
		{
			return depth;
		}

		public void SetDepth(int value)
		{
			depth = value;
		}

		public int GetOrdinal()
		{
			return ordinal;
		}

		public void SetOrdinal(int value)
		{
			ordinal = value;
		}

		public int GetSlot()
		{
			return slot;
		}

		public void SetSlot(int value)
		{
			slot = value;
		}

		/// <summary>
		/// Describes a single page: frame 1, depth 1, slot 0, ordinal 0.
		/// </summary>
		public static PageInfo CreateDefault()
		{
			PageInfo pageInfo = new PageInfo();
			pageInfo.SetFrame(1);
			pageInfo.SetDepth(1);
			pageInfo.SetSlot(0);
			pageInfo.SetOrdinal(0);
			return pageInfo;
		}
	}

	/// <summary>
	/// Keeps the loader that was in place before the pages are exported, so the per-page loader
	/// swaps can be undone.
	/// </summary>
	private sealed class PageOptionsScope : IDisposable
	{
		private readonly ImageBase _options;
		private readonly RenderSettings2 _optionsOri;

		public PageOptionsScope(ImageBase options)
		{
			_options = options;
			_optionsOri = options.GetLoader();
		}

		public ImageBase GetPageOptions(int i)
		{
			if (_options.GetMultiPageOptions() != null)
			{
				if (_options.GetMultiPageOptions().PageRasterizationOptions != null)
				{
					// The list is indexed by source page index, so it needs an entry for every
					// page index that is exported.
					_options.SetLoader(_options.GetMultiPageOptions().PageRasterizationOptions[i]);
				}
			}

			return _options;
		}

		public void Dispose()
		{
			// Puts back the loader captured in the constructor, undoing every per-page swap.
			_options.SetLoader(_optionsOri);
		}
	}
}
