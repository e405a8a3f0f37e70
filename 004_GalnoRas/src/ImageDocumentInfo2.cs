/*
 * Loads an image-like document for comparison and forwards comparison work to an inner session
 * chosen by the loaded image's type. Each constructor first tries ZenviNor.Image.Load and, on any
 * failure, retries with SelneNo.Image.Load; the constructor taking a kind and options adds a third
 * try that converts the document to a raster image. Initialize builds the inner session, records
 * page dimensions and passes the image and license state to SignatureHelper.CompareFields. Every
 * other member delegates to inner, so inner has to be set before they are called.
 */
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Dicom;
using SelneNo.FileFormats.Djvu;
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Interfaces;
using GalnoRas.Comparison.Localization;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

internal sealed class ImageDocumentInfo2 : ICompareSession, IChangeTypeHolder2, IDisposable, IDocumentInfo
{
	/// <summary>
	/// Created in every constructor; only the conversion fallback hands it on, to the converter and
	/// to ImageDocument4.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CallbackBase callback;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ICompareSession inner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FileType fileType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int pageCount;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private long size;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<PageInfo> pagesInfo;

	internal ImageDocumentInfo2(string file)
	{
		this.callback = new CallbackHolder();
		try
		{
			// The file is opened only to read its length, which goes to the inner session, and is
			// closed before loading from the path.
			FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read);
			double length = fileStream.Length;
			fileStream.Close();
			fileStream.Dispose();
			try
			{
				// ZenviNor is tried first, and any failure from it falls back to SelneNo.
				this.Initialize(ZenviNor.Image.Load(file), length);
			}
			catch
			{
				this.Initialize(SelneNo.Image.Load(file), length);
			}
		}
		catch (ImageLoadException ex)
		{
			// Image load failures are logged and surfaced as ImageLoadFailedException; the next
			// handler logs and rethrows anything else unchanged.
			LoggerHub.LogError(ex.Message, ex);
			throw new ImageLoadFailedException();
		}
		catch (Exception ex)
		{
			LoggerHub.LogError(ex.Message, ex);
			throw;
		}
	}

	internal ImageDocumentInfo2(GalnoRas.Comparison.Document document)
	{
		this.callback = new CallbackHolder();
		try
		{
			try
			{
				// Reset to 0 so loading starts at the stream's beginning; the fallback resets
				// again because the first loader may already have consumed bytes.
				document.Stream.Position = 0L;
				this.Initialize(ZenviNor.Image.Load(document.Stream), document.Stream.Length);
				this.Size = document.Stream.Length;
				// PageCount is the number of renderers the inner session returns from Changes.
				this.PageCount = this.inner.Changes().Count;
				this.FileType = this.FileType2();
			}
			catch
			{
				document.Stream.Position = 0L;
				this.Initialize(SelneNo.Image.Load(document.Stream), document.Stream.Length);
				this.Size = document.Stream.Length;
				this.PageCount = this.inner.Changes().Count;
				this.FileType = this.FileType2();
			}
		}
		catch (ImageLoadException ex)
		{
			LoggerHub.LogError(ex.Message, ex);
			throw new ImageLoadFailedException();
		}
		catch (Exception ex)
		{
			LoggerHub.LogError(ex.Message, ex);
			throw;
		}
	}

	internal ImageDocumentInfo2(Stream stream)
	{
		this.callback = new CallbackHolder();
		try
		{
			// The saved start position, rather than 0, is restored for the fallback, so a stream
			// handed over mid-way is reread from the same point.
			long start = stream.Position;
			try
			{
				this.Initialize(ZenviNor.Image.Load(stream), stream.Length);
			}
			catch
			{
				stream.Position = start;
				this.Initialize(SelneNo.Image.Load(stream), stream.Length);
			}
		}
		catch (ImageLoadException ex)
		{
			LoggerHub.LogError(ex.Message, ex);
			throw new ImageLoadFailedException();
		}
		catch (Exception ex)
		{
			LoggerHub.LogError(ex.Message, ex);
			throw;
		}
	}

	internal ImageDocumentInfo2(GalnoRas.Comparison.Document document, DocumentKind kind, CompareOptions options)
	{
		this.callback = new CallbackHolder();
		try
		{
			this.Initialize(ZenviNor.Image.Load(document.Stream), document.Stream.Length);
			this.Size = document.Stream.Length;
			this.PageCount = this.inner.Changes().Count;
			this.FileType = this.FileType2();
		}
		catch (Exception)
		{
			try
			{
				document.Stream.Position = 0L;
				this.Initialize(SelneNo.Image.Load(document.Stream), document.Stream.Length);
				this.Size = document.Stream.Length;
				this.PageCount = this.inner.Changes().Count;
				this.FileType = this.FileType2();
			}
			catch (Exception)
			{
				// Third attempt: the document is converted to a raster image according to kind and
				// options and wrapped in ImageDocument4 with the callback.
				try
				{
					document.Stream.Position = 0L;
					SelneNo.RasterImage rasterImage = new DocumentToImageConverter().Convert(document.Stream, kind, this.callback, options);
					this.inner = new ImageDocument4(rasterImage, (double)document.Stream.Length, this.callback);
					this.Size = document.Stream.Length;
					this.PageCount = this.inner.Changes().Count;
					this.FileType = this.FileType2();
				}
				catch (Exception)
				{
					// A failure of all three attempts surfaces only as
					// UnsupportedFileFormatException; the earlier exceptions are not logged here.
					throw new UnsupportedFileFormatException();
				}
			}
		}
	}

	public FileType FileType
	{
		get
		{
			return this.fileType;
		}
		set
		{
			this.fileType = value;
		}
	}

	public int PageCount
	{
		get
		{
			return this.pageCount;
		}
		set
		{
			this.pageCount = value;
		}
	}

	public long Size
	{
		get
		{
			return this.size;
		}
		set
		{
			this.size = value;
		}
	}

	public List<PageInfo> PagesInfo
	{
		get
		{
			return this.pagesInfo;
		}
		set
		{
			this.pagesInfo = value;
		}
	}

	public List<IDocumentRenderer> Changes()
	{
		return this.inner.Changes();
	}

	public string Name()
	{
		return "Image";
	}

	public ChangeType GetChangeType()
	{
		return this.inner.GetChangeType();
	}

	/// <summary>
	/// The cast requires inner to implement IChangeTypeHolder2, otherwise InvalidCastException is
	/// thrown.
	/// </summary>
	public void SetChangeType(ChangeType changeType)
	{
		((IChangeTypeHolder2)this.inner).SetChangeType(changeType);
	}

	private void Initialize(object image, double length)
	{
		// These starting sizes remain only for the ZenviNor branch; every other branch overwrites
		// them from the image.
		int width = 241;
		int height = 46;
		ZenviNor.Image eldeTix = image as ZenviNor.Image;
		if (eldeTix != null)
		{
			this.inner = new EldeTixSource(eldeTix, length);
		}
		else
		{
			DjvuImage djvuImage = image as DjvuImage;
			if (djvuImage != null)
			{
				width = djvuImage.Width;
				height = djvuImage.Height;
				SelneNo.Image[] pages = djvuImage.Pages;
				// Keeps the largest width and height among the document and its pages, e.g. a
				// 600x800 document with a 700x500 page gives 700x800.
				for (int i = 0; i < pages.Length; i++)
				{
					DjvuPage djvuPage = (DjvuPage)pages[i];
					if (djvuPage.Width > width)
					{
						width = djvuPage.Width;
					}
					if (djvuPage.Height > height)
					{
						height = djvuPage.Height;
					}
				}
				this.inner = new DjvuSource(djvuImage, length);
			}
			else
			{
				DicomImage dicomImage = image as DicomImage;
				if (dicomImage != null)
				{
					width = dicomImage.Width;
					height = dicomImage.Height;
					DicomPage[] dicomPages = dicomImage.DicomPages;
					for (int j = 0; j < dicomPages.Length; j++)
					{
						DicomPage dicomPage = dicomPages[j];
						if (dicomPage.Width > width)
						{
							width = dicomPage.Width;
						}
						if (dicomPage.Height > height)
						{
							height = dicomPage.Height;
						}
					}
					this.inner = new DicomDocument(dicomImage, length);
				}
				else
				{
					SelneNo.RasterImage rasterImage = image as SelneNo.RasterImage;
					if (rasterImage == null)
					{
						// An unsupported current culture is replaced by en-US so the localized
						// message can still be found.
						CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
						if (!SupportedLocales.IsLocaleSupported(currentCulture))
						{
							LoggerHub.LogWarning("current culture is not supported, set default culture");
							currentCulture = new CultureInfo("en-US");
						}
						Localizer localizer = new Localizer();
						(image as IDisposable)?.Dispose();
						throw new ArgumentException(localizer.GetString("INCORRECT.DATA", currentCulture));
					}
					width = rasterImage.Width;
					height = rasterImage.Height;
					this.inner = new ImageDocument4(rasterImage, length);
				}
			}
		}
		this.PagesInfo = new List<PageInfo>
		{
			new PageInfo(this.PageCount, width, height)
		};
		// Widths of 400 or less become 510, widths above 800 shrink to three quarters (1000 gives
		// 750), and widths in between are kept; the height passed on is a quarter, e.g. 200 gives
		// 50.
		if (width <= 400)
		{
			width = 510;
		}
		else if (width > 800)
		{
			width = (int)(0.75f * (float)width);
		}
		// The license flag is true when the license is a trial or has expired.
		SignatureHelper.CompareFields(image, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired, width, (int)(0.25f * (float)height));
	}

	/// <summary>Releases unmanaged and - optionally - managed resources.</summary>
	public void Dispose()
	{
		this.inner.Dispose();
	}

	public double Progress()
	{
		return this.inner.Progress();
	}

	public object GetSource()
	{
		return this.inner.GetSource();
	}

	public FileType FileType2()
	{
		return this.inner.FileType2();
	}

	public IComparisonResult Compare(ICompareSession document, SaveOptions options, CompareOptions compareOptions)
	{
		if (GalnoRas.Comparison.License.IsLicenseExpired)
		{
			// The two Progress values are summed and divided by 1048576, e.g. 3145728 gives 3.0,
			// and recorded as both quantity and units before RuntimeBridge refreshes.
			double megabytes = (this.Progress() + document.Progress()) / 1048576.0;
			GalnoRas.Comparison.Metered.RecordConsumptionQuantity(megabytes);
			GalnoRas.Comparison.Metered.RecordConsumptionUnits(megabytes);
			RuntimeBridge.GetInstance().Refresh();
		}
		ImageDocumentInfo2 other = document as ImageDocumentInfo2;
		// Both sides compare through their inner sessions, so the other session is expected to be
		// an ImageDocumentInfo2.
		return this.inner.Compare(other.inner, options, compareOptions);
	}
}
