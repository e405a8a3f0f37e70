/*
 * Turns a workbook into paged output. It first builds a list of page renderers from a layout pass,
 * then writes those pages to streams as images, metafiles, PDF or XPS, to a print job, or to any
 * Graphics surface. Before drawing, each rendering path temporarily changes the workbook: it
 * narrows over-wide columns, forces shapes to absolute anchors, reinstalls the per-sheet engines
 * saved during preparation and adds print flags, recording the previous values in savedFlags,
 * savedColumnWidths and savedAnchors. FinishRendering, usually called from a finally block, undoes
 * these changes. Per-page calls read pageItems, which BuildPageItems or BuildItemsForSheet fill,
 * while PDF and XPS export paginate and write pages in one pass through the shared pageWriter.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Drawing.Drawing2D;

internal sealed partial class DocumentExporter
{
	/// <summary>
	/// Captures the current settings value so FinishRendering can put it back last. All per-sheet
	/// arrays are sized by the worksheet count at construction time, so sheets added later have no
	/// slot. savedFlags has one extra slot at the end, which holds the workbook-level flags.
	/// </summary>
	internal DocumentExporter(Workbook workbook)
	{
		this.workbook = workbook;
		this.initialSettingValue = workbook.GetSettings().bspl();
		this.pageItems = new ArrayList();
		this.imageSources = new Hashtable();
		this.cellTexts = new Hashtable();
		this.annotations = new Hashtable();
		this.noteShapes = new Hashtable();
		this.formulaEngines = new FormulaEngine[workbook.GetWorksheets().Count];
		this.layerStates = new LayerState[this.formulaEngines.Length];
		this.statisticsProviders = new IStatisticsProvider[this.formulaEngines.Length];
		this.calculators = new CalcBase[this.formulaEngines.Length];
		this.savedFlags = new HandleToken[this.formulaEngines.Length + 1];
		this.columnMaps = new Hashtable[this.formulaEngines.Length];
		this.sectionStyles = new Hashtable();
	}

	/// <summary>
	/// Returns the two-element size array that ChartImageRenderer.Render fills, or null when
	/// pageIndex is at or past the end of pageItems. A negative index throws from the ArrayList
	/// indexer, and that exception is logged and rethrown as a FormulaException. FinishRendering
	/// runs on every path, including the null return.
	/// </summary>
	internal int[] RenderPage(int pageIndex, Stream stream, HighlightTracker tracker, RenderOptions5 options)
	{
		int[] result;
		try
		{
			// Defaults to 1 by 1, so a caller still gets a usable size if the renderer leaves the
			// array untouched.
			int[] array = new int[]
			{
				1,
				1
			};
			if (pageIndex >= this.pageItems.Count)
			{
				result = null;
			}
			else
			{
				// Reapplies the print-time workbook state that FinishRendering removed after the
				// previous call. It must run before the page is read and drawn.
				this.RestoreRenderState(options);
				PageRenderer3 page = (PageRenderer3)this.pageItems[pageIndex];
				// The tracker is stored on the page itself, so it stays attached after this call
				// until the next call replaces it.
				page.adyg = tracker;
				ChartImageRenderer.Render(page, stream, this.pageWriter, options, array);
				result = array;
			}
		}
		catch (FormulaException ex)
		{
			ErrorLogger.bxti(ex);
			throw;
		}
		catch (Exception ex2)
		{
			ErrorLogger.bxti(ex2);
			// Any non-formula failure surfaces as a FormulaException of kind FileFormat carrying
			// only the original message. FormulaExceptions pass through unchanged after logging.
			throw new FormulaException(ErrorKind.FileFormat, ex2.Message);
		}
		finally
		{
			this.FinishRendering(false);
		}
		return result;
	}

	/// <summary>
	/// Writes a page as a metafile. options.bncf chooses the native writer over the scaled one. An
	/// index past the end writes nothing, but the finally block still runs FinishRendering.
	/// </summary>
	internal void WritePage(int pageIndex, Stream stream, RenderOptions5 options)
	{
		try
		{
			if (pageIndex >= this.pageItems.Count)
			{
				return;
			}
			this.RestoreRenderState(options);
			PageRenderer3 page = (PageRenderer3)this.pageItems[pageIndex];
			if (options.bncf)
			{
				MetafileWriter.WriteNativeMetafile(page, stream, this.pageWriter, options);
			}
			else
			{
				MetafileWriter.WriteScaledMetafile(page, stream, this.pageWriter, options);
			}
		}
		catch (FormulaException ex)
		{
			ErrorLogger.bxti(ex);
			throw;
		}
		catch (Exception ex2)
		{
			ErrorLogger.bxti(ex2);
			throw new FormulaException(ErrorKind.FileFormat, ex2.Message);
		}
		finally
		{
			this.FinishRendering(false);
		}
	}

	/// <summary>
	/// Dispatches on the requested output kind. XPS is checked first from options.cdmw and draws
	/// the page directly. Otherwise the image format chooses between the metafile path (PDF, SVG,
	/// XAML), the bitmap paths and the two encoder paths. Any other format writes nothing and
	/// returns.
	/// </summary>
	internal void WritePageInFormat(int pageIndex, RenderOptions5 options, Stream stream)
	{
		if (options.cdmw == DocumentFormat.Xps)
		{
			// The font resolver gets the collection's fallback source only when bnfm() is set;
			// otherwise it gets null. The same construction is repeated in ExportAllPages and
			// ExportXps.
			GraphicsStreamWriter writer = new GraphicsStreamWriter(new FontFallbackResolver(options.bnfm() ? this.workbook.GetWorksheets().bcyf().tjc() : null, options.bnfl()), stream);
			writer.SetActive(options.bnfu() == InterpolationMode2.Default);
			// Unlike the other branches, this one does not check the index against
			// pageItems.Count, so an index past the end throws here. It also does not call
			// RestoreRenderState or FinishRendering.
			PageRenderer3 page = (PageRenderer3)this.pageItems[pageIndex];
			writer.VisitBegin((IDrawable)page);
			writer.VisitBegin();
			return;
		}
		ImageFormatCode format = options.bneq();
		if (format == ImageFormatCode.Pdf || format == ImageFormatCode.Svg || format == ImageFormatCode.Xaml)
		{
			this.WritePage(pageIndex, stream, options);
			return;
		}
		if (format == ImageFormatCode.Jpeg)
		{
			// RenderPageBitmap returns null for an index past the end, and then nothing is written
			// to the stream.
			Bitmap bitmap = this.RenderPageBitmap(pageIndex, options);
			if (bitmap == null)
			{
				return;
			}
			// The bitmap is disposed only after a successful save, then released.
			ImageUtilities.SaveAsJpeg(bitmap, stream, options.bnep());
			bitmap.Dispose();
			bitmap = null;
			return;
		}
		else if (format == ImageFormatCode.Bmp || format == ImageFormatCode.Tiff || format == ImageFormatCode.Gif)
		{
			Bitmap bitmap2 = this.RenderPageBitmap(pageIndex, options);
			if (bitmap2 == null)
			{
				return;
			}
			// The System.Drawing image format is looked up from the format code, so Bmp, Tiff and
			// Gif share one save path.
			bitmap2.Save(stream, BiffStreamReader.adlq(format));
			bitmap2.Dispose();
			bitmap2 = null;
			return;
		}
		else
		{
			if (format == ImageFormatCode.Svsx)
			{
				this.WritePageWithEncoder(pageIndex, options, stream);
				return;
			}
			if (format == ImageFormatCode.Svsz)
			{
				this.WritePagePackage(pageIndex, options, stream);
				return;
			}
			return;
		}
	}

	/// <summary>
	/// Works like RenderPage but first fills the note tracker. It copies four values from the
	/// page's adxs.balb and two from adxs, and the first two entries of the ColorProvider stored in
	/// sectionStyles under the page's sheet index. The tracker and the page Range are then attached
	/// before StyleNameMapper renders. sectionStyles must already hold an entry for that sheet;
	/// otherwise the cast yields null, the access fails, and the failure is rethrown as FileFormat.
	/// </summary>
	internal int[] RenderPageMetrics(int pageIndex, Stream stream, NoteTracker notes, RenderOptions5 options)
	{
		int[] result;
		try
		{
			int[] array = new int[]
			{
				1,
				1
			};
			if (pageIndex >= this.pageItems.Count)
			{
				result = null;
			}
			else
			{
				this.RestoreRenderState(options);
				PageRenderer3 page = (PageRenderer3)this.pageItems[pageIndex];
				// Copied before rendering because the tracker is attached to the page as
				// page.Notes and read during StyleNameMapper.RenderToStream.
				notes.askc = page.adxs.balb.cbfb;
				notes.askd = page.adxs.balb.cbfd;
				notes.aske = page.adxs.balb.cbfa;
				notes.askf = page.adxs.balb.cbfc;
				notes.aska = page.adxs.balm;
				notes.askb = page.adxs.baln;
				ColorProvider colors = (ColorProvider)this.sectionStyles[page.Sheet.orp()];
				notes.asjz[0] = colors.aceo[0];
				notes.asjz[1] = colors.aceo[1];
				page.Notes = notes;
				page.Notes.asjv = page.Range;
				StyleNameMapper.RenderToStream(page, stream, this.pageWriter, options, array);
				result = array;
			}
		}
		catch (FormulaException ex)
		{
			ErrorLogger.bxti(ex);
			throw;
		}
		catch (Exception ex2)
		{
			ErrorLogger.bxti(ex2);
			throw new FormulaException(ErrorKind.FileFormat, ex2.Message);
		}
		finally
		{
			this.FinishRendering(false);
		}
		return result;
	}

	/// <summary>
	/// Writes a single page through a fresh encoder. The orientation argument is 2 when bnen() is
	/// Landscape and 1 otherwise. The third argument is false here, whereas ExportAllPages passes
	/// true for its multi-page encoder.
	/// </summary>
	[ToggleAttribute(true)]
	private void WritePageWithEncoder(int pageIndex, RenderOptions5 options, Stream stream)
	{
		BaseEncoder encoder = BaseEncoder.Create(options, (options.bnen() == guj.Landscape) ? 2 : 1, false, stream);
		encoder.WriteBitmap(this.RenderPageBitmap(pageIndex, options));
		encoder.Dispose();
	}

	/// <summary>
	/// FileMode.Create truncates or creates the file. The stream is disposed in finally even if
	/// writing throws, so an unsupported format leaves an empty file.
	/// </summary>
	internal void SavePageToFile(int pageIndex, string fileName, RenderOptions5 options)
	{
		FileStream fileStream = new FileStream(fileName, FileMode.Create);
		try
		{
			this.WritePageInFormat(pageIndex, options, fileStream);
		}
		finally
		{
			fileStream.Dispose();
		}
	}

	/// <summary>
	/// Print handler for one page. The return value is true while later pages remain, for use as
	/// HasMorePages: with 3 pages, indices 0 and 1 return true and index 2 returns false. It relies
	/// on pageWriter having been set and does not check the index against the page count.
	/// </summary>
	internal bool PrintPage(int pageIndex, RenderOptions5 options, PrintPageEventArgs e)
	{
		Graphics graphics = e.Graphics;
		Matrix transform = graphics.Transform;
		graphics.PageUnit = GraphicsUnit.Pixel;
		// Switches to pixel units while keeping the printer's existing offset, which is in
		// hundredths of an inch. With OffsetX 25 and DpiX 600, it adds 25/100*600 - 25 = 125, so
		// the total becomes 150 pixels, the same quarter inch.
		graphics.TranslateTransform(transform.OffsetX / 100f * graphics.DpiX - transform.OffsetX, transform.OffsetY / 100f * graphics.DpiY - transform.OffsetY);
		graphics.Clear(Color.White);
		bool result;
		try
		{
			this.RestoreRenderState(options);
			PageRenderer3 page = (PageRenderer3)this.pageItems[pageIndex];
			// Resets the writer when this page's sheet differs from the previous page's sheet,
			// matching the per-sheet resets done by the batch exporters.
			if (pageIndex > 0 && ((PageRenderer3)this.pageItems[pageIndex - 1]).Sheet.orp() != page.Sheet.orp())
			{
				this.pageWriter.Reset();
			}
			this.pageWriter.WriteTo(page, graphics);
			this.pageWriter.Commit();
			// Computed inside try, but FinishRendering still runs before the method returns.
			result = (pageIndex < this.pageItems.Count - 1);
		}
		finally
		{
			this.FinishRendering(false);
		}
		return result;
	}

	/// <summary>
	/// Draws one page at the resolution given by bnej() and bnek(). The transform scales by that
	/// resolution over msv(); if bnej() were twice msv(), the page would be drawn at twice its
	/// natural size. The graphics state is saved and restored around the drawing, so the caller's
	/// transform and units survive. Returns false when the index is past the end.
	/// </summary>
	internal bool PaintPageToGraphics(int pageIndex, RenderOptions5 options, Graphics graphics)
	{
		bool result;
		PageRenderer3 page = null;
		try
		{
			if (pageIndex >= this.pageItems.Count)
			{
				result = false;
			}
			else
			{
				this.RestoreRenderState(options);
				page = (PageRenderer3)this.pageItems[pageIndex];
				GraphicsState state = graphics.Save();
				graphics.PageUnit = GraphicsUnit.Pixel;
				graphics.Clear(Color.White);
				graphics.ScaleTransform((float)options.bnej() / (float)UnitConverter3.msv(), (float)options.bnek() / (float)UnitConverter3.msv());
				this.pageWriter.WriteTo(page, graphics);
				this.pageWriter.Commit();
				graphics.Restore(state);
				result = true;
			}
		}
		catch (FormulaException ex)
		{
			ErrorLogger.bxti(ex);
			throw;
		}
		catch (Exception ex2)
		{
			ErrorLogger.bxti(ex2);
			throw new FormulaException(ErrorKind.FileFormat, ex2.Message);
		}
		finally
		{
			this.FinishRendering(false);
		}
		return result;
	}

	/// <summary>
	/// Fits a page into the box (x, y, width, height) while keeping its aspect ratio. For example,
	/// a page 8.5 by 11 at 96 dpi is 816 by 1056 pixels. Into a 408 by 792 box that gives scaleX
	/// 0.5 and scaleY 0.75, so the scale is 0.5 and the clip is 408 by 528. If width or height is
	/// zero or negative, the scale stays 1.
	/// </summary>
	internal bool PaintPageScaled(int pageIndex, RenderOptions5 options, Graphics graphics, float x, float y, float width, float height)
	{
		bool result;
		PageRenderer3 page = null;
		try
		{
			if (pageIndex >= this.pageItems.Count)
			{
				result = false;
			}
			else
			{
				this.RestoreRenderState(options);
				page = (PageRenderer3)this.pageItems[pageIndex];
				GraphicsState state = graphics.Save();
				graphics.PageUnit = GraphicsUnit.Pixel;
				// Translates first, so the clip rectangle below starts at (x, y) rather than at
				// the surface origin.
				graphics.TranslateTransform(x, y);
				float scale = 1f;
				if (width > 0f && height > 0f)
				{
					float scaleX = (float)((double)width / (page.adxy * (double)graphics.DpiX));
					float scaleY = (float)((double)height / (page.PaperHeight * (double)graphics.DpiY));
					scale = Math.Min(scaleX, scaleY);
				}
				float clipWidth = (float)page.adxy * graphics.DpiX * scale;
				float clipHeight = (float)page.PaperHeight * graphics.DpiY * scale;
				graphics.SetClip(new RectangleF(0f, 0f, clipWidth, clipHeight));
				graphics.Clear(Color.White);
				graphics.ScaleTransform(scale, scale);
				this.pageWriter.WriteTo(page, graphics);
				this.pageWriter.Commit();
				graphics.Restore(state);
				result = true;
			}
		}
		catch (FormulaException ex)
		{
			ErrorLogger.bxti(ex);
			throw;
		}
		catch (Exception ex2)
		{
			ErrorLogger.bxti(ex2);
			throw new FormulaException(ErrorKind.FileFormat, ex2.Message);
		}
		finally
		{
			this.FinishRendering(false);
		}
		return result;
	}

	/// <summary>
	/// Renders one page into a new bitmap and returns it, so ownership passes to the caller.
	/// Returns null when the index is past the end. A page whose width times height is under 0.001
	/// is rejected. The optional post-processing runs after FinishRendering and replaces the bitmap
	/// with a processed copy, disposing the original.
	/// </summary>
	internal Bitmap RenderPageBitmap(int pageIndex, RenderOptions5 options)
	{
		int[] array = new int[]
		{
			1,
			1
		};
		Bitmap bitmap = null;
		PageRenderer3 page = null;
		try
		{
			if (pageIndex >= this.pageItems.Count)
			{
				return null;
			}
			this.RestoreRenderState(options);
			page = (PageRenderer3)this.pageItems[pageIndex];
			if (page.adxy * page.PaperHeight < 0.001)
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188083299));
			}
			float scaleX;
			float scaleY;
			// Explicit pixel size mode, used only when both dimensions are positive. Without bndq
			// the page is stretched to fill the size exactly. With bndq both scales take the
			// smaller value, and the bitmap shrinks to fit. For example, a 400 by 400 request for
			// a page 850 by 1100 in msv() units uses scale 400/1100, which gives a bitmap about
			// 310 by 400.
			if (options.bndo > 0 && options.bndp > 0)
			{
				int bitmapWidth = options.bndo;
				int bitmapHeight = options.bndp;
				scaleX = (float)((double)options.bndo / (page.adxy * (double)UnitConverter3.msv()));
				scaleY = (float)((double)options.bndp / (page.PaperHeight * (double)UnitConverter3.msv()));
				if (options.bndq)
				{
					scaleX = (scaleY = Math.Min(scaleX, scaleY));
					bitmapWidth = (int)Math.Ceiling(page.adxy * (double)UnitConverter3.msv() * (double)scaleX);
					bitmapHeight = (int)Math.Ceiling(page.PaperHeight * (double)UnitConverter3.msv() * (double)scaleY);
				}
				bitmap = ImageUtilities.CreateBitmapWithFormat(bitmapWidth, bitmapHeight, options.bnfd());
			}
			else
			{
				// Resolution mode: the pixel size is the page size times the horizontal and
				// vertical resolution, rounded up. Which divisor the scale uses depends on the
				// bitmap test that follows.
				bitmap = ImageUtilities.CreateBitmapWithFormat((int)Math.Ceiling(page.adxy * (double)options.bnej()), (int)Math.Ceiling(page.PaperHeight * (double)options.bnek()), options.bnfd());
				if (!DateConverter3.bbyy(bitmap))
				{
					scaleX = (float)((double)options.bnej() / (double)bitmap.HorizontalResolution);
					scaleY = (float)((double)options.bnek() / (double)bitmap.VerticalResolution);
				}
				else
				{
					scaleX = (float)options.bnej() / (float)UnitConverter3.msv();
					scaleY = (float)options.bnek() / (float)UnitConverter3.msv();
				}
			}
			// Records the final bitmap size in the local array; this method does not return that
			// array.
			array[0] = bitmap.Size.Width;
			array[1] = bitmap.Size.Height;
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.PageUnit = GraphicsUnit.Pixel;
			graphics.SmoothingMode = options.bnfb();
			graphics.TextRenderingHint = options.bnfa();
			if (options.bnfc())
			{
				// Color.Empty has all ARGB components zero, so the background stays fully
				// transparent when bnfc() is set.
				graphics.Clear(Color.Empty);
			}
			else
			{
				graphics.Clear(Color.White);
			}
			graphics.ScaleTransform(scaleX, scaleY);
			this.pageWriter.WriteTo(page, graphics);
			this.pageWriter.Commit();
			graphics.Dispose();
			// Stamps the requested resolution onto the bitmap so its metadata matches the
			// bnej()/bnek() values used for scaling.
			bitmap.SetResolution((float)options.bnej(), (float)options.bnek());
		}
		finally
		{
			this.FinishRendering(false);
		}
		// If bnce is set, DitherToBitmap is applied. Otherwise the alternate conversion applies
		// only to non-empty pages whose page setup reports bmnx(). page is non-null here because
		// every early exit returns before this point.
		if (!options.bnce && !page.IsEmptyPage && page.Sheet.oqm().bmnx())
		{
			Bitmap result2 = ImageDithering.alur(bitmap);
			bitmap.Dispose();
			return result2;
		}
		if (options.bnce)
		{
			Bitmap result3 = ImageDithering.DitherToBitmap(bitmap);
			bitmap.Dispose();
			return result3;
		}
		return bitmap;
	}

	/// <summary>
	/// Writes every page into one stream. Only the Svsx format and XPS output are handled; anything
	/// else still restores state and returns false. The page window starts at bnfi() and holds at
	/// most bnfj() pages. For example, with bnfi 2 and bnfj 3, pages 2 to 4 are written and the
	/// loop stops at page 5.
	/// </summary>
	internal bool ExportAllPages(Stream stream, RenderOptions5 options)
	{
		ImageFormatCode format = options.bneq();
		try
		{
			if (format == ImageFormatCode.Svsx)
			{
				BaseEncoder encoder = BaseEncoder.Create(options, (options.bnen() == guj.Landscape) ? 2 : 1, true, stream);
				int lastSheet = -1;
				int count = this.pageItems.Count;
				for (int i = 0; i < count; i++)
				{
					if (i - options.bnfi() >= options.bnfj())
					{
						break;
					}
					PageRenderer3 page = (PageRenderer3)this.pageItems[i];
					if (page.Sheet.orp() != lastSheet && lastSheet != -1)
					{
						this.pageWriter.Reset();
					}
					// Pages before the window start are still rendered and then disposed, not
					// written. pageWriter is still reset at sheet changes on those pages.
					if (i < options.bnfi())
					{
						Bitmap skipped = this.RenderPageBitmap(i, options);
						if (skipped != null)
						{
							skipped.Dispose();
						}
					}
					else
					{
						bool written = false;
						// When a page callback is set, the progress args are raised before the
						// page. If amkj() comes back false, the page is rendered but discarded, so
						// it is missing from the output.
						if (options.bnff() != null)
						{
							PageProgressArgs progress = new PageProgressArgs(i, count);
							options.bnff().atuq(progress);
							if (!progress.amkj())
							{
								Bitmap hidden = this.RenderPageBitmap(i, options);
								if (hidden != null)
								{
									hidden.Dispose();
								}
								written = true;
							}
						}
						if (!written)
						{
							encoder.WriteBitmap(this.RenderPageBitmap(i, options));
						}
						if (options.bnff() != null)
						{
							PageCancelArgs cancel = new PageCancelArgs(i, count);
							options.bnff().atuq(cancel);
							// A false bfbg() from the cancel args ends the export after the
							// current page. The encoder is still finished below.
							if (!cancel.bfbg())
							{
								break;
							}
						}
					}
					lastSheet = page.Sheet.orp();
				}
				// If the encoder did not report IsDone, a blank bitmap of a fixed size is written,
				// so the output is never left without an image.
				if (encoder.IsDone())
				{
					encoder.Flush();
				}
				else
				{
					Bitmap blank = ImageUtilities.CreateBitmapWithFormat((int)(8.267716535433072 * (float)UnitConverter3.msv()), (int)(11.692913385826772 * (float)UnitConverter3.msv()), options.bnfd());
					encoder.WriteBitmap(blank);
				}
				encoder.Dispose();
				return true;
			}
			// The XPS branch needs the print state applied once up front, because it writes pages
			// directly rather than through RenderPageBitmap, which applies it per page.
			this.RestoreRenderState(options);
			if (options.cdmw == DocumentFormat.Xps)
			{
				GraphicsStreamWriter writer = new GraphicsStreamWriter(new FontFallbackResolver(options.bnfm() ? this.workbook.GetWorksheets().bcyf().tjc() : null, options.bnfl()), stream);
				writer.SetActive(options.bnfu() == InterpolationMode2.Default);
				RecordWriter4 recordWriter = new RecordWriter4(writer);
				recordWriter.SetThreshold(options.bnfi());
				int lastSheet = -1;
				for (int i = 0; i < this.pageItems.Count; i++)
				{
					if (i - options.bnfi() >= options.bnfj())
					{
						break;
					}
					PageRenderer3 page = (PageRenderer3)this.pageItems[i];
					if (page.Sheet.orp() != lastSheet && lastSheet != -1)
					{
						recordWriter.Reset();
					}
					// Every 200 pages, a full collection is forced only if managed memory grew by
					// more than 100,000,000 bytes since the last forced one. For example, at
					// 250,000,000 bytes against the starting baseline of 100,000,000, the
					// collection runs and the baseline becomes 250,000,000.
					if (i % 200 == 0 && i != 0)
					{
						long memory = GC.GetTotalMemory(false);
						if (memory - this.lastMemoryUsage > 100000000L)
						{
							this.lastMemoryUsage = memory;
							GC.Collect();
							GC.WaitForPendingFinalizers();
						}
					}
					try
					{
						recordWriter.WriteTo(page);
					}
					catch (Exception ex)
					{
						ErrorLogger.bxti(ex);
					}
					lastSheet = page.Sheet.orp();
					if (this.workbook.CancellationChecker.zne())
					{
						// Cancellation returns false without committing the writer. The finally
						// block still restores workbook state.
						return false;
					}
				}
				recordWriter.Commit();
				return true;
			}
		}
		finally
		{
			this.FinishRendering(false);
		}
		return false;
	}

	/// <summary>
	/// Prepares every sheet for a whole-workbook pass. Sheets for which oqv() is true get the full
	/// PrepareSheet treatment. All other sheets only save their flags and build a partial cell
	/// index, whose engine is kept for RestoreRenderState. No calculator is stored for those
	/// sheets, so later reinstall steps skip their calculator, statistics and layer state. The
	/// final slot of savedFlags receives the workbook-level flags before PrintAll is applied.
	/// </summary>
	private void PrepareAllSheets(RenderOptions5 options)
	{
		this.workbook.GetSettings().bsoa(false);
		for (int i = 0; i < this.formulaEngines.Length; i++)
		{
			Worksheet3 sheet = this.workbook.GetWorksheets()[i];
			if (sheet.oqv())
			{
				this.PrepareSheet(sheet, options, false);
			}
			else
			{
				this.savedFlags[i] = sheet.saveOptions.GetFlags();
				Worksheet2 worksheet = sheet.opj();
				worksheet.aify().InitCellIndex(ChangeFlags.Partial);
				this.formulaEngines[i] = worksheet.aify().bigc;
			}
		}
		this.savedFlags[this.formulaEngines.Length] = this.workbook.apmm.ptb();
		this.workbook.apmm.pta(FlagHelper.Combine(LayoutFlags.PrintAll, ModeKind4.None), ParseMode2.Deferred);
	}

	/// <summary>
	/// Fully prepares one sheet: it narrows columns and fixes anchors, rebuilds a full cell index,
	/// recalculates, and stores the resulting engine, calculator, statistics provider and layer
	/// state under the sheet's index. A non-null entry in calculators is the mark of a fully
	/// prepared sheet, and RestoreRenderState and FinishRendering test for it. With prepareOthers
	/// set, every other sheet gets the same light treatment as in PrepareAllSheets, except that
	/// sheets flagged Hidden skip the partial index.
	/// </summary>
	private void PrepareSheet(Worksheet3 sheet, RenderOptions5 options, bool prepareOthers)
	{
		this.workbook.GetSettings().bsoa(false);
		this.ClampColumnWidths(sheet, options);
		this.ResetShapeAnchors(sheet);
		int index = sheet.orp();
		Worksheet2 worksheet = sheet.opj();
		worksheet.aify().InitCellIndex(ChangeFlags.Full);
		this.formulaEngines[index] = worksheet.aify().bigc;
		worksheet.aify().RecalculateCells(ColorValue.Automatic, true);
		this.calculators[index] = worksheet.aify().bigd;
		this.statisticsProviders[index] = new zt(worksheet, 16383);
		// The new provider and marker are also installed on the worksheet now, so the
		// recalculation state is in place before layout runs.
		worksheet.aies = this.statisticsProviders[index];
		this.layerStates[index] = new LayoutMarker(worksheet, -1, -1);
		worksheet.aiet = this.layerStates[index];
		this.savedFlags[this.formulaEngines.Length] = this.workbook.apmm.ptb();
		FlagHolder flags = sheet.saveOptions;
		this.savedFlags[index] = flags.GetFlags();
		flags.AddFlags(FlagHelper.Combine(LayoutFlags.Print, ModeKind4.None));
		ShapeCollection shapes = sheet.oqd();
		if (shapes != null && shapes.Count > 0)
		{
			// A fresh column map is created only for sheets that have shapes. Sheets without
			// shapes keep whatever entry they already had.
			this.columnMaps[index] = new Hashtable();
			shapes.CommitItemsReverse();
		}
		if (prepareOthers)
		{
			for (int i = 0; i < this.formulaEngines.Length; i++)
			{
				if (i != index)
				{
					Worksheet3 other = this.workbook.GetWorksheets()[i];
					this.savedFlags[i] = other.saveOptions.GetFlags();
					if (!other.saveOptions.HasFlag(ModeKind4.Hidden))
					{
						Worksheet2 otherWorksheet = this.workbook.GetWorksheets()[i].opj();
						otherWorksheet.aify().InitCellIndex(ChangeFlags.Partial);
						this.formulaEngines[i] = otherWorksheet.aify().bigc;
					}
				}
			}
			this.savedFlags[this.formulaEngines.Length] = this.workbook.apmm.ptb();
			this.workbook.apmm.pta(FlagHelper.Combine(LayoutFlags.PrintAll, ModeKind4.None), ParseMode2.Deferred);
		}
	}

	/// <summary>
	/// Reapplies the print-time state before each render, because FinishRendering removed it after
	/// the previous call. Column clamping and anchor reset run once per run of consecutive pages
	/// from the same sheet. For example, pages from sheets 0, 0, 1, 0 trigger them for 0, 1 and 0
	/// again. After that, every sheet gets its stored engine back, plus its calculator, statistics
	/// and layer state if it was fully prepared. Current flags are saved again before the Print
	/// flag is added.
	/// </summary>
	private void RestoreRenderState(RenderOptions5 options)
	{
		this.workbook.GetSettings().bsoa(false);
		if (this.pageItems != null && this.pageItems.Count > 0)
		{
			int lastSheet = -1;
			foreach (object obj in this.pageItems)
			{
				PageRenderer3 page = (PageRenderer3)obj;
				if (page.Sheet != null)
				{
					if (page.Sheet.orp() != lastSheet)
					{
						int sheetIndex = page.Sheet.orp();
						this.ClampColumnWidths(page.Sheet, options);
						this.ResetShapeAnchors(page.Sheet);
						lastSheet = sheetIndex;
					}
				}
			}
		}
		for (int i = 0; i < this.formulaEngines.Length; i++)
		{
			Worksheet3 sheet = this.workbook.GetWorksheets()[i];
			Worksheet2 worksheet = sheet.opj();
			worksheet.aify().bigc = this.formulaEngines[i];
			if (this.calculators[i] != null)
			{
				worksheet.aify().bigd = this.calculators[i];
				worksheet.aies = this.statisticsProviders[i];
				worksheet.aiet = this.layerStates[i];
			}
			FlagHolder flags = sheet.saveOptions;
			this.savedFlags[i] = flags.GetFlags();
			flags.AddFlags(FlagHelper.Combine(LayoutFlags.Print, ModeKind4.None));
			ShapeCollection shapes = sheet.oqd();
			if (shapes != null && shapes.Count > 0)
			{
				// Shape state is reset on every call, so repeated renders of the same page start
				// from the same shape state.
				shapes.ResetState();
			}
		}
		this.savedFlags[this.formulaEngines.Length] = this.workbook.apmm.ptb();
		this.workbook.apmm.pta(FlagHelper.Combine(LayoutFlags.PrintAll, ModeKind4.None), ParseMode2.Deferred);
	}

	/// <summary>
	/// Undoes the print-time state. Each sheet's cell index and, for fully prepared sheets, its
	/// calculator are reinitialised. Removing the complement of the saved flags drops any flag that
	/// was not present when they were saved. The workbook flags are restored the same way, and
	/// notify is passed through. Column widths and anchors go back for every sheet, and the initial
	/// setting value is restored last.
	/// </summary>
	internal void FinishRendering(bool notify)
	{
		for (int i = 0; i < this.formulaEngines.Length; i++)
		{
			Worksheet3 sheet = this.workbook.GetWorksheets()[i];
			Worksheet2 worksheet = sheet.opj();
			worksheet.aify().InitPrimaryIndex();
			if (this.calculators[i] != null)
			{
				worksheet.aify().InitCalculator();
				worksheet.aigf();
				worksheet.aige();
			}
			// Works because savedFlags[i] was filled by the most recent PrepareSheet,
			// PrepareAllSheets or RestoreRenderState call for this sheet. Calling this before any
			// of them would use an unset token.
			sheet.saveOptions.RemoveFlags(~this.savedFlags[i]);
		}
		this.workbook.apmm.pta(~this.savedFlags[this.formulaEngines.Length], notify);
		foreach (Worksheet3 sheet2 in this.workbook.GetWorksheets())
		{
			this.RestoreColumnWidths(sheet2);
			this.RestoreShapeAnchors(sheet2);
		}
		this.workbook.GetSettings().bsoa(this.initialSettingValue);
	}

	/// <summary>
	/// Saves each shape's raw anchor in collection order and forces it to Absolute, so shapes keep
	/// fixed positions while columns are narrowed. A later call overwrites the saved array with
	/// whatever anchors are current at that moment.
	/// </summary>
	private void ResetShapeAnchors(Worksheet3 sheet)
	{
		ShapeCollection2 shapes = sheet.orl();
		if (shapes != null)
		{
			Anchor[] array = new Anchor[shapes.Count];
			this.savedAnchors[sheet.orp()] = array;
			for (int i = 0; i < shapes.Count; i++)
			{
				CellData shape = shapes[i];
				array[i] = shape.GetRawAnchor();
				shape.ApplyAnchor(Anchor.Absolute);
			}
		}
	}

	/// <summary>
	/// Restores anchors by position, so the shape order must not change between saving and
	/// restoring. The slot is cleared afterwards, making a second call without a new save a no-op.
	/// </summary>
	private void RestoreShapeAnchors(Worksheet3 sheet)
	{
		Anchor[] array = (Anchor[])this.savedAnchors[sheet.orp()];
		if (array != null)
		{
			for (int i = 0; i < array.Length; i++)
			{
				sheet.ork()[i].ApplyAnchor(array[i]);
			}
		}
		this.savedAnchors[sheet.orp()] = null;
	}

	/// <summary>
	/// Columns are fitted only when the page setup's bmok() is true and either no options are
	/// given, bnet() is set, or neither bneu() nor bnez() is set.
	/// </summary>
	private static bool ShouldFitColumns(PageSetup setup, RenderOptions5 options)
	{
	    return setup.bmok()
	        ? options == null || options.bnet() || (!options.bneu() && !options.bnez())
	        : false;
	}

	/// <summary>
	/// Returns the width available to columns. The usable paper width is divided by the sheet's
	/// base scale times the bmpf() percentage, and the width of the row-number label for the last
	/// row is subtracted when bmoq() is set. For example, a usable width of 540 with a scale of 1.0
	/// at 80 percent gives 540/0.8 = 675, minus a label width of 20, for 655. Negative usable width
	/// or height throws, with a message built from the page setup values.
	/// </summary>
	private static double GetPrintableWidth(Worksheet3 sheet, CellRange6 range)
	{
		PageSetup setup = sheet.oqm();
		double scale = FontMeasure.zrw(sheet)[0];
		scale = scale * (double)((float)setup.bmpf()) / 100.0;
		double headerWidth = 0.0;
		if (setup.bmoq())
		{
			// Measures the label for the row number one past bhlx, because the label widths depend
			// on how many digits the largest row number has.
			SizeF size = SpreadsheetHelpers.MeasureCellLabel(range.bhlx + 1, sheet.workbook.bcyf());
			headerWidth = (double)size.Width;
		}
		double paperWidth;
		double paperHeight;
		FontMeasure.zrw(setup, out paperWidth, out paperHeight);
		double availableWidth;
		double availableHeight;
		FontMeasure.zrw(sheet, out availableWidth, out availableHeight, paperWidth, paperHeight);
		if (availableWidth < 0.0)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188080475) + setup.bmoh() + StringPool.Lookup(-188080481) + setup.bmoj());
		}
		if (availableHeight < 0.0)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188083844) + setup.bmon() + StringPool.Lookup(-188083913) + setup.bmor());
		}
		return availableWidth / scale - headerWidth;
	}

	/// <summary>
	/// The first call for a sheet measures the used area and narrows every column wider than the
	/// printable width divided by 72, recording the original widths. For example, 655/72 is about
	/// 9.1, so a column of width 12 is saved as 12 and set to 9.1, while a column of width 8 is
	/// untouched. Later calls reuse the stored table and width instead of measuring again.
	/// </summary>
	private void ClampColumnWidths(Worksheet3 sheet, RenderOptions5 options)
	{
		Worksheet2 worksheet = sheet.opj();
		Hashtable hashtable = (Hashtable)this.savedColumnWidths[sheet.orp()];
		if (hashtable != null)
		{
			foreach (object obj in hashtable.Keys)
			{
				int column = (int)obj;
				double width = (double)this.maxColumnWidths[sheet.orp()];
				worksheet.aigy(column, width);
			}
			// When fitting is off or the sheet has no used range, an empty table is stored and no
			// maximum width is set. Later calls therefore iterate nothing and never read the
			// missing maximum.
			return;
		}
		hashtable = new Hashtable();
		this.savedColumnWidths[sheet.orp()] = hashtable;
		if (!DocumentExporter.ShouldFitColumns(sheet.oqm(), options))
		{
			return;
		}
		CellRange4 usedRange = worksheet.aiht();
		if (usedRange == null)
		{
			return;
		}
		CellRange6 area = usedRange.Area();
		double maxWidth = DocumentExporter.GetPrintableWidth(sheet, area) / 72.0;
		this.maxColumnWidths[sheet.orp()] = maxWidth;
		for (int i = area.bhly; i <= area.bhlz; i++)
		{
			double width = worksheet.aifm(i);
			if (width > maxWidth)
			{
				hashtable[i] = width;
				worksheet.aigy(i, maxWidth);
			}
		}
	}

	/// <summary>
	/// Writes the original widths back, but the table is kept. The next RestoreRenderState can then
	/// narrow the same columns again without remeasuring.
	/// </summary>
	private void RestoreColumnWidths(Worksheet3 sheet)
	{
		Worksheet2 worksheet = sheet.opj();
		Hashtable hashtable = (Hashtable)this.savedColumnWidths[sheet.orp()];
		if (hashtable != null && hashtable.Count > 0)
		{
			foreach (object obj in hashtable.Keys)
			{
				int column = (int)obj;
				worksheet.aigy(column, (double)hashtable[obj]);
			}
		}
	}

	/// <summary>
	/// Paginates the whole workbook and replaces pageItems with one renderer per layout entry. Each
	/// page receives the full entry list and a shared render context. The layout takes its drawing
	/// context from pageWriter, so pageWriter must be set before this call. Workbook state is
	/// restored at the end, so each later render reapplies it through RestoreRenderState.
	/// </summary>
	internal void BuildPageItems(RenderOptions5 options)
	{
		this.PrepareAllSheets(options);
		PageLayout layout = new PageLayout(this.workbook, this, options);
		layout.drawingContext = this.pageWriter.GetWriter();
		layout.PaginateSheets();
		RenderContext3 context = new RenderContext3();
		context.aymu(this.workbook.GetSettings().bsns());
		ResultSink sink = new ResultSink(this.workbook, true, true, true);
		context.aymu((ITextAppender)sink);
		this.pageItems = new ArrayList();
		int lastSheet = -1;
		int pageNumber = 1;
		for (int i = 0; i < layout.apin.Count; i++)
		{
			PageEntry entry = (PageEntry)layout.apin[i];
			Worksheet3 sheet = this.workbook.GetWorksheets()[entry.bakz];
			// Page numbering restarts at the sheet's bmot() on the first page of a sheet whose
			// bmph() is false; otherwise numbering continues. For example, three pages of sheet 0
			// are numbered 1 to 3, and with bmot() of 10 sheet 1 then starts at 10.
			if (sheet.orp() != lastSheet)
			{
				PageSetup setup = sheet.oqm();
				if (!setup.bmph())
				{
					pageNumber = setup.bmot();
				}
			}
			PageRenderer3 page = new PageRenderer3(sheet, entry, pageNumber, layout.apin.Count, layout.apin, options, this, i, context);
			pageNumber++;
			lastSheet = sheet.orp();
			this.pageItems.Add(page);
		}
		// An empty layout yields no pages, unless bnfn() asks for one blank page sized from the
		// first sheet.
		if (layout.apin.Count == 0 && options.bnfn())
		{
			PageRenderer3 item = this.CreateEmptyPage(options);
			this.pageItems.Add(item);
		}
		this.FinishRendering(true);
	}

	/// <summary>
	/// Builds pages for one sheet. That sheet is fully prepared, and the others get only partial
	/// indexes. The layout is driven by UpdateOverflowFlags with an index list that contains the
	/// sheet only when oqv() is true for it, and is empty otherwise. Page numbering and the
	/// empty-page rule are the same as in BuildPageItems.
	/// </summary>
	internal void BuildItemsForSheet(Worksheet3 sheet, RenderOptions5 options)
	{
		CodecHelper selected = new CodecHelper(new int[]
		{
			sheet.orp()
		});
		CodecHelper none = new CodecHelper(new int[0]);
		CodecHelper indices = sheet.oqv() ? selected : none;
		this.PrepareSheet(sheet, options, true);
		PageLayout layout = new PageLayout(this.workbook, this, options);
		layout.drawingContext = this.pageWriter.GetWriter();
		layout.UpdateOverflowFlags(indices);
		RenderContext3 context = new RenderContext3();
		context.aymu(this.workbook.GetSettings().bsns());
		ResultSink sink = new ResultSink(this.workbook, true, true, true);
		context.aymu((ITextAppender)sink);
		this.pageItems = new ArrayList();
		int lastSheet = -1;
		int pageNumber = 1;
		for (int i = 0; i < layout.apin.Count; i++)
		{
			PageEntry entry = (PageEntry)layout.apin[i];
			Worksheet3 pageSheet = this.workbook.GetWorksheets()[entry.bakz];
			if (pageSheet.orp() != lastSheet)
			{
				PageSetup setup = pageSheet.oqm();
				if (!setup.bmph())
				{
					pageNumber = setup.bmot();
				}
			}
			PageRenderer3 page = new PageRenderer3(pageSheet, entry, pageNumber, layout.apin.Count, layout.apin, options, this, i, context);
			pageNumber++;
			lastSheet = pageSheet.orp();
			this.pageItems.Add(page);
		}
		if (layout.apin.Count == 0 && options.bnfn())
		{
			PageRenderer3 item = this.CreateEmptyPage(options);
			this.pageItems.Add(item);
		}
		this.FinishRendering(true);
	}

	/// <summary>
	/// Runs a whole-workbook pagination pass without building pages, restores workbook state, and
	/// returns the layout's aytw() result.
	/// </summary>
	internal ecv RunLayout(RenderOptions5 options)
	{
		this.PrepareAllSheets(options);
		ffo layout = new ffo(this.workbook, this, options);
		layout.drawingContext = this.pageWriter.GetWriter();
		layout.PaginateSheets();
		this.FinishRendering(true);
		return layout.aytw();
	}

	/// <summary>
	/// Single-sheet version of RunLayout. It drives the layout through UpdateOverflowFlags with the
	/// same index rule as BuildItemsForSheet, and makes no PaginateSheets call.
	/// </summary>
	internal ecv RunSheetLayout(Worksheet3 sheet, RenderOptions5 options)
	{
	    CodecHelper indices = sheet.oqv() ? new CodecHelper(new int[]
	    {
	        sheet.orp()
	    }) : new CodecHelper(new int[0]);
		this.PrepareSheet(sheet, options, true);
	    var item = new ffo(this.workbook, this, options) {drawingContext = this.pageWriter.GetWriter()};
	    item.UpdateOverflowFlags(indices);
	    this.FinishRendering(true);
		ecv result = item.aytw();
		return result;
	}

	/// <summary>
	/// Normalises the save options to a PdfHandler: null gets default settings, an existing
	/// PdfHandler is used as is, and any other type is copied into a new handler with mgi. After a
	/// successful export, pageItems is replaced with an empty list, so pages built earlier are
	/// dropped.
	/// </summary>
	internal void ExportWithSettings(Stream stream, SaveOptions saveOptions)
	{
		PdfHandler handler;
		if (saveOptions == null)
		{
			handler = new PdfHandler();
		}
		else if (saveOptions is PdfHandler)
		{
			handler = (PdfHandler)saveOptions;
		}
		else
		{
			handler = new PdfHandler();
			handler.mgi(saveOptions);
		}
		try
		{
			this.ExportPdf(stream, handler);
			this.pageItems = new ArrayList();
		}
		catch (FormulaException ex)
		{
			ErrorLogger.bxti(ex);
			throw;
		}
		catch (Exception ex2)
		{
			ErrorLogger.bxti(ex2);
			throw new FormulaException(ErrorKind.FileFormat, ex2.Message);
		}
		finally
		{
			this.FinishRendering(true);
		}
	}

	/// <summary>
	/// XPS counterpart of ExportWithSettings. Any options that are not an XpsHandler are converted
	/// with asui rather than created from defaults.
	/// </summary>
	internal void ExportWithContext(Stream stream, SaveOptions saveOptions)
	{
		XpsHandler handler;
		if (saveOptions is XpsHandler)
		{
			handler = (XpsHandler)saveOptions;
		}
		else
		{
			handler = XpsHandler.asui(saveOptions);
		}
		try
		{
			this.ExportXps(stream, handler);
			this.pageItems = new ArrayList();
		}
		catch (FormulaException ex)
		{
			ErrorLogger.bxti(ex);
			throw;
		}
		catch (Exception ex2)
		{
			ErrorLogger.bxti(ex2);
			throw new FormulaException(ErrorKind.FileFormat, ex2.Message);
		}
		finally
		{
			this.FinishRendering(true);
		}
	}

	/// <summary>
	/// Maps hyperlinks to their target cells in linkTargets, which is rebuilt from scratch on each
	/// call. Only sheets whose state is Worksheet and whose index is in the selection are scanned.
	/// For those sheets, three sources are read: the sheet's own links, the links in elementLists
	/// for that sheet (whose linked cells also get hyperlink styling), and the first-paragraph link
	/// of each shape.
	/// </summary>
	private void ResolveLinkTargets(CodecHelper sheetIndices)
	{
		Hashtable names = new Hashtable();
		foreach (object obj in this.workbook.GetWorksheets().bcvx())
		{
			NameEntry name = (NameEntry)obj;
			// When two names have the same key, the later one replaces the earlier one.
			names[name.bjed()] = name;
		}
		IntList selected = sheetIndices.kdi(this.workbook.GetWorksheets());
		this.linkTargets = new Hashtable();
		for (int i = 0; i < this.workbook.GetWorksheets().Count; i++)
		{
			Worksheet3 sheet = this.workbook.GetWorksheets()[i];
			if (sheet.opn() == SheetState.Worksheet && selected.Contains(i))
			{
				for (int j = 0; j < sheet.oqj().Count; j++)
				{
					CellLink link = sheet.oqj()[j];
					this.ResolveLinkTarget(names, link, sheet, false);
				}
				if (this.elementLists != null)
				{
					RegionCollection regions = this.elementLists[i];
					if (regions != null)
					{
						for (int k = 0; k < regions.Count; k++)
						{
							CellLink link2 = regions[k];
							this.ResolveLinkTarget(names, link2, sheet, true);
						}
					}
				}
				if (sheet.orl() != null)
				{
					foreach (object obj2 in sheet.ork())
					{
						CellData shape = (CellData)obj2;
						CellLink link3 = shape.GetFirstParagraph();
						if (link3 != null)
						{
							this.ResolveLinkTarget(names, link3, null, false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Resolves one link, at most once, since an existing entry returns early. The lowercased path
	/// is tried first as a sheet-qualified single-cell address. For example, "'my sheet'!b3" gives
	/// the sheet "my sheet" and the cell b3. Ranges containing ':', unknown sheets, invalid
	/// addresses and paths without a sheet part fall through to a defined-name lookup on the text
	/// after the first '!'.
	/// </summary>
	private void ResolveLinkTarget(Hashtable names, CellLink link, Worksheet3 sheet, bool applyStyle)
	{
		if (this.linkTargets[link] != null)
		{
			return;
		}
		if (link.GetPath() == null)
		{
			return;
		}
		string text = link.GetPath().ToLower();
		int sheetIndex = -1;
		string target = text;
		int position = text.IndexOf('!');
		// The check is greater than zero, so a path that starts with '!' is treated as a plain
		// name.
		if (position > 0)
		{
			string[] array = text.Split(new char[]
			{
				'!'
			});
			string sheetName = array[0];
			target = target.Substring(position + 1);
			if (sheetName[0] == '\'')
			{
				// Quoted sheet names lose their first and last characters, so the quotes
				// themselves are removed.
				sheetName = sheetName.Substring(1, sheetName.Length - 2);
			}
			Worksheet3 targetSheet = this.workbook.GetWorksheets().bcwi(sheetName);
			if (targetSheet != null)
			{
				sheetIndex = targetSheet.orp();
			}
			if (!string.IsNullOrEmpty(array[1]) && array[1].IndexOf(':') == -1 && targetSheet != null && FormatUtilities.IsValidAddress(array[1]) && targetSheet != null)
			{
				try
				{
					array[1] = array[1].Replace(StringPool.Lookup(-187745926), string.Empty);
					int row;
					int column;
					DateConverter3.bbyy(array[1], out row, out column);
					CellEditor cell = targetSheet.opj().aifr(row, column, false);
					// The link now maps to the target cell. The loop below then walks every cell
					// covered by the link's own address on the source sheet, styling them when
					// applyStyle is set.
					this.linkTargets.Add(link, cell);
					if (sheet != null)
					{
						RowCollection2 rows = sheet.opj().aify();
						CellRange6 address = link.GetAddress();
						int lastRow = address.bhlx;
						int firstColumn = address.bhly;
						int lastColumn = address.bhlz;
						row = address.bhlw;
						while (row <= lastRow)
						{
							Row currentRow = rows.GetCellWithOptions(row, false, true, false);
							column = firstColumn;
							while (column <= lastColumn)
							{
								CellEditor linkedCell = currentRow.PeekCell(column);
								if (applyStyle)
								{
									link.ApplyHyperlinkStyle(linkedCell);
								}
								column++;
							}
							row++;
						}
					}
					return;
				}
				catch
				{
				}
			}
		}

		// A name match resolves to the first cell of its first range, on whichever sheet that
		// range belongs to, which may differ from the sheet named in the path.
		position = this.workbook.GetWorksheets().bcvx().btys(target, sheetIndex, true);
		if (position != -1)
		{
			CellRange4[] ranges = this.workbook.GetWorksheets().bcvx()[position].bjeu();
			if (ranges != null && ranges.Length != 0)
			{
				CellRange4 range = ranges[0];
				position = range.army().orp();
				CellEditor namedCell = this.workbook.GetWorksheets()[position].opj().aifr(range.FirstRow(), range.FirstColumn(), false);
				if (this.linkTargets[link] == null)
				{
					this.linkTargets.Add(link, namedCell);
				}
			}
		}
	}

	/// <summary>
	/// Writes the PDF in one pass, in this order: optional region calculation, document properties,
	/// the writer chain, link resolution, preparation of all sheets, pagination, page writing, note
	/// labels, the outline, then commit. pageWriter is created here and set to null at the end, so
	/// methods that use it work only during the export. Cancellation returns early without
	/// committing or closing the output.
	/// </summary>
	private void ExportPdf(Stream stream, PdfHandler handler)
	{
		if (handler.mgo())
		{
			this.elementLists = new RegionCollection[this.formulaEngines.Length];
			// The bslc setting is turned off only for the region calculation and then set back to
			// its previous value.
			bool flag = this.workbook.Settings.bslc.caib();
			this.workbook.Settings.bslc.cahz(false);
			CalculationOptions calculation = new CalculationOptions();
			calculation.caqg = true;
			// The holder receives the elementLists array itself, not a copy.
			calculation.caqi = new DocumentExporter.ElementArrayHolder(this.elementLists);
			this.workbook.CalculateWithOptions(calculation);
			this.workbook.Settings.bslc.cahz(flag);
		}
		hbi pdfSettings = handler.mgh;
		DocumentProperties2 properties = this.workbook.GetStyles();
		pdfSettings.bixc(properties.TextTwo());
		pdfSettings.bixb(properties.TextSeventeen());
		pdfSettings.bixa(properties.TextFifteen());
		pdfSettings.bixp(properties.TextTen());
		pdfSettings.bixe(properties.TextThirteen());
		bool useDefaultProducer = new TypeCodeParser().ResolveFlags(this.workbook)[0];
		// The handler's own value is used only when it is non-null and ResolveFlags does not
		// report that the default must be used.
		if (handler.mgr() == null || useDefaultProducer)
		{
			pdfSettings.bixg(AppInfo.amjl());
		}
		else
		{
			pdfSettings.bixg(handler.mgr());
		}
		// When biyh() is nonzero and the collection has note items, a fresh table is filled, keyed
		// by each item's name with its display string as the value.
		if ((int)pdfSettings.biyh() != 0 && this.workbook.GetWorksheets().bcye() != null)
		{
			pdfSettings.bixa(new Hashtable());
			foreach (NoteItem item in this.workbook.GetWorksheets().bcye())
			{
				pdfSettings.biyj()[item.GetName()] = item.ToDisplayString();
			}
		}
		hcd output = new hcd(stream);
		RenderOptions5 options = handler.aeuz;
		options.bnef(handler.basr());
		ColumnGroup2 pdfWriter = new ColumnGroup2(new FontFallbackResolver(options.bnfm() ? this.workbook.GetWorksheets().bcyf().tjc() : null, options.bnfl()), output, pdfSettings);
		pdfWriter.SetActive(options.bnfu() == InterpolationMode2.Default);
		this.pageWriter = new RecordWriter4(pdfWriter);
		this.pageWriter.SetThreshold(options.bnfi());
		// Links are resolved before PrepareAllSheets and pagination, so each page receives the
		// finished linkTargets table.
		this.ResolveLinkTargets(options.bnft());
		IntList selected = options.bnft().kdi(this.workbook.GetWorksheets());
		for (int j = 0; j < this.formulaEngines.Length; j++)
		{
			Worksheet3 sheet = this.workbook.GetWorksheets()[j];
			if (selected.Contains(sheet.orp()) && sheet.opl() != null && sheet.opl().Count > 0)
			{
				for (int k = 0; k < sheet.opl().Count; k++)
				{
					if (!sheet.opl()[k].amno)
					{
						sheet.opl()[k].amod();
					}
				}
			}
		}
		this.PrepareAllSheets(options);
		// Every bookmark in the tree is registered in annotations before pages are written. This
		// table is handed to each page below.
		this.MarkBookmark(pdfSettings.bixj());
		if (pdfSettings.bixv() != null)
		{
			pdfSettings.bixa(new eic(pdfWriter.bzna(), pdfSettings.bixv()));
			pdfSettings.bixu().asnz();
		}
		PageLayout layout = new PageLayout(this.workbook, this, options);
		layout.drawingContext = this.pageWriter.GetWriter();
		layout.PaginateSheets();
		RenderContext3 context = new RenderContext3();
		context.aymu(this.workbook.GetSettings().bsns());
		ResultSink sink = new ResultSink(this.workbook, true, true, true);
		context.aymu((ITextAppender)sink);
		int lastSheet = -1;
		int lastRowPage = -1;
		int pageNumber = 1;
		int count = layout.apin.Count;
		PageEntry firstEntry = null;
		// firstEntry is set only when the window starts after page 0. Pages whose sheet index is
		// below the first page's sheet are then skipped, unless the layout reports
		// hasSubsequentRowPages.
		if (options.bnfi() > 0 && options.bnfi() < count)
		{
			firstEntry = (PageEntry)layout.apin[options.bnfi()];
		}
		for (int l = 0; l < count; l++)
		{
			if (l - options.bnfi() >= options.bnfj())
			{
				break;
			}
			PageEntry entry = (PageEntry)layout.apin[l];
			if (firstEntry == null || entry.bakz >= firstEntry.bakz || layout.hasSubsequentRowPages)
			{
				if (options.bnff() != null && l >= options.bnfi())
				{
					PageProgressArgs progress = new PageProgressArgs(l, count);
					options.bnff().atuq(progress);
					// When amkj() is false, the threshold is moved to this page's index plus one
					// for the duration of the page. After the page it is lowered back to bnfi().
					if (!progress.amkj())
					{
						this.pageWriter.SetThreshold(l + 1);
					}
				}
				if (entry.bakz != lastSheet && lastSheet != -1)
				{
					this.pageWriter.Reset();
				}
				// The writer is also reset within a sheet when the bala value changes, provided
				// both the old and the new value are not -1.
				if (entry.bakz == lastSheet && lastRowPage != -1 && entry.bala != -1 && entry.bala != lastRowPage)
				{
					this.pageWriter.Reset();
				}
				if (l % 200 == 0 && l != 0)
				{
					long memory = GC.GetTotalMemory(false);
					if (memory - this.lastMemoryUsage > 100000000L)
					{
						this.lastMemoryUsage = memory;
						GC.Collect();
						GC.WaitForPendingFinalizers();
					}
				}
				Worksheet3 pageSheet = this.workbook.GetWorksheets()[entry.bakz];
				if (entry.bakz != lastSheet && !pageSheet.oqm().bmph())
				{
					pageNumber = pageSheet.oqm().bmot();
				}
				PageRenderer3 page = new PageRenderer3(pageSheet, entry, pageNumber, layout.apin.Count, layout.apin, options, this, l, context);
				pageNumber++;
				// Each page shares the same link, annotation, image, text and note tables, so
				// entries added by one page are visible to ApplyNoteLabels after the loop.
				page.adys = this.linkTargets;
				page.Annotations = this.annotations;
				page.ImageSources = this.imageSources;
				page.CellTexts = this.cellTexts;
				page.adyt = this.noteShapes;
				this.pageWriter.WriteTo(page);
				lastSheet = entry.bakz;
				lastRowPage = entry.bala;
				// Output is flushed after every page, so written pages do not pile up in the
				// output buffer.
				output.Flush();
				page = null;
				if (this.workbook.CancellationChecker.zne())
				{
					return;
				}
				if (options.bnff() != null && l >= options.bnfi())
				{
					if (this.pageWriter.GetThreshold() > options.bnfi())
					{
						this.pageWriter.SetThreshold(options.bnfi());
					}
					PageCancelArgs cancel = new PageCancelArgs(l, count);
					options.bnff().atuq(cancel);
					if (!cancel.bfbg())
					{
						break;
					}
				}
			}
		}
		if (layout.apin.Count == 0)
		{
			if (!options.bnfn())
			{
				// With no pages, the export fails unless bnfn() allows a blank page.
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188083638));
			}
			PageRenderer3 emptyPage = this.CreateEmptyPage(options);
			this.pageWriter.WriteTo(emptyPage);
		}
		this.ApplyNoteLabels();
		this.AddOutline(pdfSettings);
		this.pageWriter.Commit();
		output.Flush();
		output.Close();
		output = null;
		layout = null;
		this.pageWriter = null;
	}

	/// <summary>
	/// Same page loop as ExportPdf, without link tables, per-page flushing, note labels or an
	/// outline. Like ExportPdf, it returns without committing when cancelled and clears pageWriter
	/// at the end.
	/// </summary>
	private void ExportXps(Stream stream, XpsHandler handler)
	{
		RenderOptions5 options = handler.aeuz;
		options.bnef(handler.basr());
		GraphicsStreamWriter writer = new GraphicsStreamWriter(new FontFallbackResolver(options.bnfm() ? this.workbook.GetWorksheets().bcyf().tjc() : null, options.bnfl()), stream);
		writer.SetActive(options.bnfu() == InterpolationMode2.Default);
		this.pageWriter = new RecordWriter4(writer);
		this.pageWriter.SetThreshold(options.bnfi());
		IntList selected = options.bnft().kdi(this.workbook.GetWorksheets());
		for (int i = 0; i < this.formulaEngines.Length; i++)
		{
			Worksheet3 sheet = this.workbook.GetWorksheets()[i];
			if (selected.Contains(sheet.orp()) && sheet.opl() != null && sheet.opl().Count > 0)
			{
				for (int j = 0; j < sheet.opl().Count; j++)
				{
					if (!sheet.opl()[j].amno)
					{
						sheet.opl()[j].amod();
					}
				}
			}
		}
		this.PrepareAllSheets(options);
		PageLayout layout = new PageLayout(this.workbook, this, options);
		layout.drawingContext = this.pageWriter.GetWriter();
		layout.PaginateSheets();
		RenderContext3 context = new RenderContext3();
		context.aymu(this.workbook.GetSettings().bsns());
		ResultSink sink = new ResultSink(this.workbook, true, true, true);
		context.aymu((ITextAppender)sink);
		int lastSheet = -1;
		int lastRowPage = -1;
		int pageNumber = 1;
		int count = layout.apin.Count;
		PageEntry firstEntry = null;
		if (options.bnfi() > 0 && options.bnfi() < count)
		{
			firstEntry = (PageEntry)layout.apin[options.bnfi()];
		}
		for (int k = 0; k < count; k++)
		{
			if (k - options.bnfi() >= options.bnfj())
			{
				break;
			}
			PageEntry entry = (PageEntry)layout.apin[k];
			if (firstEntry == null || entry.bakz >= firstEntry.bakz || layout.hasSubsequentRowPages)
			{
				if (options.bnff() != null && k >= options.bnfi())
				{
					PageProgressArgs progress = new PageProgressArgs(k, count);
					options.bnff().atuq(progress);
					if (!progress.amkj())
					{
						this.pageWriter.SetThreshold(k + 1);
					}
				}
				if (entry.bakz != lastSheet && lastSheet != -1)
				{
					this.pageWriter.Reset();
				}
				if (entry.bakz == lastSheet && lastRowPage != -1 && entry.bala != -1 && entry.bala != lastRowPage)
				{
					this.pageWriter.Reset();
				}
				if (k % 200 == 0 && k != 0)
				{
					long memory = GC.GetTotalMemory(false);
					if (memory - this.lastMemoryUsage > 100000000L)
					{
						this.lastMemoryUsage = memory;
						GC.Collect();
						GC.WaitForPendingFinalizers();
					}
				}
				Worksheet3 pageSheet = this.workbook.GetWorksheets()[entry.bakz];
				if (entry.bakz != lastSheet && !pageSheet.oqm().bmph())
				{
					pageNumber = pageSheet.oqm().bmot();
				}
				PageRenderer3 page = new PageRenderer3(pageSheet, entry, pageNumber, layout.apin.Count, layout.apin, options, this, k, context);
				pageNumber++;
				this.pageWriter.WriteTo(page);
				lastSheet = entry.bakz;
				lastRowPage = entry.bala;
				page = null;
				if (this.workbook.CancellationChecker.zne())
				{
					return;
				}
				if (options.bnff() != null && k >= options.bnfi())
				{
					if (this.pageWriter.GetThreshold() > options.bnfi())
					{
						this.pageWriter.SetThreshold(options.bnfi());
					}
					PageCancelArgs cancel = new PageCancelArgs(k, count);
					options.bnff().atuq(cancel);
					if (!cancel.bfbg())
					{
						break;
					}
				}
			}
		}
		if (layout.apin.Count == 0)
		{
			if (!options.bnfn())
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188083638));
			}
			PageRenderer3 emptyPage = this.CreateEmptyPage(options);
			this.pageWriter.WriteTo(emptyPage);
		}
		this.pageWriter.Commit();
		layout = null;
		this.pageWriter = null;
	}

	/// <summary>
	/// Uses fixed default dimensions unless the workbook has at least one sheet. In that case the
	/// first sheet's page setup supplies the width and height.
	/// </summary>
	private PageRenderer3 CreateEmptyPage(RenderOptions5 options)
	{
		double w = 8.267716535433072;
		double h = 11.692913385826772;
		if (this.workbook != null && this.workbook.GetWorksheets().Count > 0)
		{
			FontMeasure.zrw(this.workbook.GetWorksheets()[0].oqm(), out w, out h);
		}
		return PageRenderer3.CreatePage(w, h, options, this);
	}

	/// <summary>
	/// Only for PDF output with image sources. For each key, the cell's text must have the form
	/// page_x_y. For example, "3_72.5_140" gives page 3 at (72.5, 140). Entries matching the note's
	/// ajrh() receive the text, and a placed label is added once per name unless one already
	/// exists. Text with fewer than three parts, or with non-numeric parts, throws from the indexer
	/// or from Parse.
	/// </summary>
	private void ApplyNoteLabels()
	{
		if (this.pageWriter.GetWriter() is ColumnGroup2 && this.imageSources != null && this.imageSources.Count > 0)
		{
			aho document = ((ColumnGroup2)this.pageWriter.GetWriter()).bzna();
			foreach (object key in this.imageSources.Keys)
			{
				CellEditor cell = (CellEditor)this.imageSources[key];
				string text = (string)this.cellTexts[cell];
				if (text != null && text.Length > 0)
				{
					string[] array = text.Split(new char[]
					{
						'_'
					});
					int pageNumber = int.Parse(array[0]);
					float x = float.Parse(array[1]);
					float y = float.Parse(array[2]);
					NoteShape shape = (NoteShape)this.noteShapes[key];
					foreach (eqe entry in document.svm().aajk)
					{
						if (entry.aunx() == shape.ajrh())
						{
							entry.aunw((string)this.cellTexts[cell]);
						}
					}
					shape.ajrf((string)this.cellTexts[cell]);
					if (document.svm().aajl[shape.ajrh()] == null)
					{
						document.svm().aajl[shape.ajrh()] = new PlacedLabel(pageNumber, new PointF(x, y), document.svt());
					}
				}
			}
		}
	}

	/// <summary>
	/// Emits the bookmark tree into the document outline, starting at level 0. Nothing is emitted
	/// when there is no root bookmark.
	/// </summary>
	private void AddOutline(hbi pdfSettings)
	{
		if (pdfSettings.bixj() == null)
		{
			return;
		}
		this.AddBookmarkEntry(pdfSettings.bixj(), 0);
	}

	/// <summary>
	/// Recursively adds every bookmark in the tree as a key of annotations with a null value.
	/// Hashtable accepts null values, so the key is still recorded.
	/// </summary>
	private void MarkBookmark(bqn bookmark)
	{
		if (bookmark == null)
		{
			return;
		}
		this.annotations[bookmark] = null;
		if (bookmark != null && bookmark.abwp() != null && bookmark.abwp().Count > 0)
		{
			foreach (object obj in bookmark.abwp())
			{
				bqn child = (bqn)obj;
				this.MarkBookmark(child);
			}
		}
	}

	/// <summary>
	/// Bookmarks with empty text are not emitted, and their children stay at the same level. For
	/// example, an empty root at level 0 puts its children at level 0. A non-empty bookmark for
	/// which abwq() is false drops its whole subtree. When abwo() is set, the outline entry points
	/// at that name, and the name is registered with the label. The writer must be a ColumnGroup2
	/// or the cast throws.
	/// </summary>
	private void AddBookmarkEntry(bqn bookmark, int level)
	{
		if (bookmark != null)
		{
			if (string.IsNullOrEmpty(bookmark.abwm()))
			{
				level--;
			}
			else
			{
				if (!bookmark.abwq())
				{
					return;
				}
				aho document = ((ColumnGroup2)this.pageWriter.GetWriter()).bzna();
				PlacedLabel label = new PlacedLabel(bookmark.abwj, bookmark.abwk, document.svt());
				if (string.IsNullOrEmpty(bookmark.abwo()))
				{
					document.svn().btuo(bookmark.abwm(), level, label, bookmark.abwr());
				}
				else
				{
					eat item = new eat(document.svt(), bookmark.abwo());
					document.svn().btuo(bookmark.abwm(), level, item, bookmark.abwr());
					document.svo().bahk().afwp(bookmark.abwo(), label);
				}
			}
			if (bookmark.abwp() != null && bookmark.abwp().Count > 0)
			{
				level++;
				foreach (object obj in bookmark.abwp())
				{
					bqn child = (bqn)obj;
					this.AddBookmarkEntry(child, level);
				}
			}
		}
	}

	/// <summary>
	/// Restores only the workbook-level flags from the last savedFlags slot, with notification,
	/// leaving per-sheet state untouched.
	/// </summary>
	public void ReleaseDocumentFlags()
	{
	    this.workbook.apmm.pta(~this.savedFlags[this.formulaEngines.Length], true);
	}

	[TrackedAttribute]
	private Workbook workbook;

	private bool initialSettingValue;

	internal Hashtable resourceCache = new Hashtable();

	/// <summary>
	/// Maps each CellLink to the CellEditor it points to. Rebuilt by ResolveLinkTargets and shared
	/// with every PDF page.
	/// </summary>
	private Hashtable linkTargets;

	private Hashtable noteShapes;

	private Hashtable cellTexts;

	private Hashtable imageSources;

	private Hashtable annotations;

	/// <summary>
	/// Shared writer used by layout, per-page drawing and export. It is null outside ExportPdf and
	/// ExportXps unless it is set elsewhere.
	/// </summary>
	internal RecordWriter4 pageWriter;

	/// <summary>
	/// Holds PageRenderer3 instances in output order. Filled by the build methods and emptied after
	/// PDF or XPS export.
	/// </summary>
	internal ArrayList pageItems;

	internal readonly Hashtable sharedCache = new Hashtable();

	private FormulaEngine[] formulaEngines;

	private LayerState[] layerStates;

	private IStatisticsProvider[] statisticsProviders;

	private CalcBase[] calculators;

	/// <summary>
	/// One slot per sheet plus a final slot for the workbook-level flags. These are the flags
	/// FinishRendering reverts to.
	/// </summary>
	private HandleToken[] savedFlags;

	internal Hashtable[] columnMaps;

	/// <summary>
	/// Baseline for the forced-collection check. It starts at 100,000,000 bytes and rises each time
	/// a collection is forced.
	/// </summary>
	private long lastMemoryUsage = 100000000L;

	internal bool renderingFlag;

	/// <summary>
	/// Maps a sheet index to the ColorProvider that RenderPageMetrics reads.
	/// </summary>
	internal Hashtable sectionStyles;

	/// <summary>
	/// Set only when ExportPdf runs the region calculation; otherwise null, and ResolveLinkTargets
	/// skips it.
	/// </summary>
	internal RegionCollection[] elementLists;

	/// <summary>
	/// Maps a sheet index to the Anchor array saved by ResetShapeAnchors, or null once the anchors
	/// are restored.
	/// </summary>
	private Hashtable savedAnchors = new Hashtable();

	/// <summary>
	/// Maps a sheet index to a Hashtable of column index to original width, for the columns that
	/// were narrowed. An empty table means the sheet was checked and nothing was narrowed.
	/// </summary>
	private Hashtable savedColumnWidths = new Hashtable();

	/// <summary>
	/// Maps a sheet index to the width that narrowed columns are set to. It is present only after a
	/// measurement ran.
	/// </summary>
	private Hashtable maxColumnWidths = new Hashtable();

	/// <summary>
	/// Wraps the region array passed to the workbook calculation through CalculationOptions.caqi.
	/// </summary>
	private sealed class ElementArrayHolder : tg
	{
		internal ElementArrayHolder(RegionCollection[] regions)
		{
			this.regions = regions;
		}

		private readonly RegionCollection[] regions;
	}
}
