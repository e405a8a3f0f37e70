/*
 * Lazily yields the barcodes found on a document's preview pages, one page at a time. The
 * enumerator walks a page range. It decodes a page only when the previous page's results are used
 * up, and it buffers that page's hits in a queue that MoveNext drains one per call. Decoding loads
 * the cached page stream into a bitmap and sets up the reader from the options. It converts each
 * result region from pixels back to page units with the cache's resolution scale.
 */
using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Parser;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Bitmap = System.Drawing.Bitmap;
using DrawingRectangle = System.Drawing.Rectangle;

internal sealed class BarcodeEnumerator : IEnumerator<PageBarcodeArea>, IDisposable, IEnumerator
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PreviewPageCache previewCache;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BarcodeOptions options;

	/// <summary>
	/// Page indices still to visit. Dispose sets this to null, and every public member treats null
	/// as the disposed marker.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IntRangeEnumerator pages;

	/// <summary>
	/// Barcodes decoded from the current page and not yet returned. Null means the current page has
	/// not been decoded yet.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Queue<PageBarcodeArea> pending;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PageBarcodeArea currentArea;

	public PageBarcodeArea Current
	{
		get
		{
			if (pages == null)
			{
				throw new ObjectDisposedException("BarcodeEnumerator");
			}
			return currentArea;
		}
	}

	object IEnumerator.Current => Current;

	public BarcodeEnumerator(PreviewPageCache previewCache, int? pageIndex, BarcodeOptions options)
	{
		if (previewCache == null)
		{
			throw new ArgumentNullException("previewCache");
		}
		if (pageIndex.HasValue && (pageIndex.Value < 0 || pageIndex.Value >= previewCache.GetPageCount()))
		{
			throw new ArgumentOutOfRangeException();
		}
		this.previewCache = previewCache;
		this.options = options;
		// An explicit index gives a single-page range from that index to itself; otherwise pages 0
		// through count minus one are visited.
		pages = (pageIndex.HasValue ? new IntRangeEnumerator(pageIndex.Value, pageIndex.Value) : new IntRangeEnumerator(0, previewCache.GetPageCount() - 1));
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	public bool MoveNext()
	{
		if (pages == null)
		{
			throw new ObjectDisposedException("BarcodeEnumerator");
		}
		// A null Current means the range has not started (first call or after Reset), so it is
		// advanced once before decoding. An empty range ends enumeration here.
		int? current = pages.Current;
		if (!current.HasValue && !pages.MoveNext())
		{
			return false;
		}
		if (pending == null)
		{
			current = pages.Current;
			pending = new Queue<PageBarcodeArea>(ReadPageBarcodes(current.Value));
		}
		if (pending.Count > 0)
		{
			currentArea = pending.Dequeue();
			return true;
		}
		// The current page is used up, so move on and recurse; pages without barcodes are skipped
		// this way. Example: page 0 has two hits, page 1 none and page 2 one. The third call finds
		// page 0's queue empty, decodes page 1 (empty), recurses again and returns page 2's hit.
		if (pages.MoveNext())
		{
			pending = null;
			return MoveNext();
		}
		return false;
	}

	public void Reset()
	{
		if (pages == null)
		{
			throw new ObjectDisposedException("BarcodeEnumerator");
		}
		// Clearing the queue makes the next MoveNext decode the first page again instead of
		// returning leftover results.
		pending = null;
		currentArea = null;
		pages.Reset();
	}

	private IList<PageBarcodeArea> ReadPageBarcodes(int pageIndex)
	{
		List<PageBarcodeArea> list = new List<PageBarcodeArea>();
		using Stream stream = previewCache.GetPageStream(pageIndex);
		using (Bitmap bitmap = new Bitmap(PassThroughStreams.ReturnStream(stream)))
		{
			Page page = new Page(pageIndex, new Size(bitmap.Width, bitmap.Height));
			stream.Position = 0L;
			BarCodeReader barCodeReader;
			// The option rectangle is in page units and is multiplied by the resolution scale to
			// get pixels. With scale 2, a rectangle at (10, 20) sized 30×40 becomes pixel
			// rectangle (20, 40, 60, 80).
			if (options != null && options.Rectangle != null)
			{
				DrawingRectangle rectangle = new DrawingRectangle(Convert.ToInt32(options.Rectangle.Position.X * previewCache.GetResolutionScale()), Convert.ToInt32(options.Rectangle.Position.Y * previewCache.GetResolutionScale()), Convert.ToInt32(options.Rectangle.Size.Width * previewCache.GetResolutionScale()), Convert.ToInt32(options.Rectangle.Size.Height * previewCache.GetResolutionScale()));
				barCodeReader = new BarCodeReader(bitmap, rectangle, new BaseDecodeType[0]);
			}
			else
			{
				barCodeReader = new BarCodeReader(bitmap);
			}
			try
			{
				if (options != null)
				{
					// A set dimension switches the reader to the minimal X-dimension mode with the
					// given value.
					if (options.Dimension.HasValue)
					{
						barCodeReader.QualitySettings.XDimension = XDimensionMode.UseMinimalXDimension;
						barCodeReader.QualitySettings.MinimalXDimension = options.Dimension.Value;
					}
					barCodeReader.QualitySettings.BarcodeQuality = GetBarcodeQuality(options.BarcodeQuality);
					barCodeReader.QualitySettings.Deconvolution = GetDeconvolutionMode(options.ImageQuality);
					barCodeReader.QualitySettings.AllowIncorrectBarcodes = options.AllowIncorrectBarcodes;
					// Every requested type name must resolve, or the page read fails with a parser
					// exception; the finally block still disposes the reader.
					SingleDecodeType[] array = new SingleDecodeType[options.CodeTypes.Count];
					for (int i = 0; i < array.Length; i++)
					{
						if (!TryGetDecodeType(options.CodeTypes[i], out var b))
						{
							throw new GalnoRasParserException("Invalid barcode type: " + options.CodeTypes[i]);
						}
						array[i] = b;
					}
					// With no code types listed, the reader keeps the decode types it was
					// constructed with.
					if (array.Length != 0)
					{
						barCodeReader.SetBarCodeReadType(array);
					}
				}
				LazySingleton<StringByteConverter>.GetInstance().ProcessString(barCodeReader, true, string.Empty);
				foreach (BarCodeResult item in barCodeReader.ReadBarCodes())
				{
					DrawingRectangle rectangle = item.Region.Rectangle;
					// Result regions are in bitmap pixels and are divided by the same scale to
					// return to page units, the inverse of the search-rectangle conversion.
					Point position = new Point(rectangle.X / previewCache.GetResolutionScale(), rectangle.Y / previewCache.GetResolutionScale());
					rectangle = item.Region.Rectangle;
					double width = rectangle.Width / previewCache.GetResolutionScale();
					rectangle = item.Region.Rectangle;
					Rectangle rectangle2 = new Rectangle(position, new Size(width, rectangle.Height / previewCache.GetResolutionScale()));
					list.Add(new PageBarcodeArea(item.CodeText, item.CodeTypeName, Convert.ToInt32(item.ReadingQuality), Convert.ToInt32(item.Region.Angle), page, rectangle2));
				}
			}
			finally
			{
				barCodeReader?.Dispose();
			}
		}
		return list;
	}

	private bool TryGetDecodeType(string typeName, out SingleDecodeType type)
	{
		// Matches case-insensitively against all supported types and returns the first match.
		SingleDecodeType[] allSupportedTypesArray = DecodeType.AllSupportedTypesArray;
		foreach (SingleDecodeType singleDecodeType in allSupportedTypesArray)
		{
			if (string.Compare(singleDecodeType.TypeName, typeName, ignoreCase: true) == 0)
			{
				type = singleDecodeType;
				return true;
			}
		}
		type = null;
		return false;
	}

	/// <summary>
	/// Maps image quality inversely to deconvolution effort: High gets Fast, Low gets Slow, and any
	/// other value throws.
	/// </summary>
	private DeconvolutionMode GetDeconvolutionMode(QualityMode value)
	{
		return value switch
		{
			QualityMode.High => DeconvolutionMode.Fast, 
			QualityMode.Normal => DeconvolutionMode.Normal, 
			QualityMode.Low => DeconvolutionMode.Slow, 
			_ => throw new NotSupportedException(), 
		};
	}

	/// <summary>
	/// The same inversion applies to recognition effort: High maps to Normal and Low maps to Max.
	/// </summary>
	private BarcodeQualityMode GetBarcodeQuality(QualityMode value)
	{
		return value switch
		{
			QualityMode.High => BarcodeQualityMode.Normal, 
			QualityMode.Normal => BarcodeQualityMode.High, 
			QualityMode.Low => BarcodeQualityMode.Max, 
			_ => throw new NotSupportedException(), 
		};
	}

	/// <summary>
	/// Disposes the page range once and nulls it, so later calls do nothing. Current, MoveNext and
	/// Reset then throw ObjectDisposedException.
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (disposing && pages != null)
		{
			pages.Dispose();
			pages = null;
		}
	}

	/// <summary>
	/// Repeats the enumerator's argument checks so bad arguments fail when the sequence is created.
	/// Each enumeration gets its own enumerator over the same cache and options.
	/// </summary>
	public sealed class BarcodeEnumerable : IEnumerable<PageBarcodeArea>, IEnumerable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly PreviewPageCache previewCache;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int? pageIndex;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly BarcodeOptions options;

		public BarcodeEnumerable(PreviewPageCache previewCache, int? pageIndex, BarcodeOptions options)
		{
			if (previewCache == null)
			{
				throw new ArgumentNullException("previewCache");
			}
			if (pageIndex.HasValue && (pageIndex.Value < 0 || pageIndex.Value >= previewCache.GetPageCount()))
			{
				throw new ArgumentOutOfRangeException();
			}
			this.previewCache = previewCache;
			this.pageIndex = pageIndex;
			this.options = options;
		}

		public IEnumerator<PageBarcodeArea> GetEnumerator()
		{
			return new BarcodeEnumerator(previewCache, pageIndex, options);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
