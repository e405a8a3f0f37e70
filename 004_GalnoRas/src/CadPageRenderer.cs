/*
 * Writes one CAD page as PNG into the caller's stream. One PngOptions object is built on first use
 * and refreshed for each page. The shared CAD document renders the tile when needed, saves, and
 * then runs its conversion step. Any failure other than cancellation is turned into a viewer
 * exception.
 */
using System;
using System.Linq;
using System.IO;
using ZenviNor.CadExceptions;
using ZenviNor.ImageOptions;
using GalnoRas.Viewer.Exceptions;

internal sealed class CadPageRenderer : ImageWriterBase
{
	/// <summary>
	/// Tiled documents render the page tile before saving. Cancellation is rethrown unchanged.
	/// Every other failure becomes a GalnoRasViewerException, with a sizing hint when the cause
	/// points to out-of-range CadOptions sizes.
	/// </summary>
	protected internal override void SavePage(int pageNumber, Stream output)
	{
		// The options are built before the try block, so a failure while preparing them reaches
		// the caller unwrapped.
		var options = GetPngOptions(pageNumber);
		try
		{
			if (GetCadDocument().GetRenderMode() == RenderState.Tiled)
				GetCadDocument().RenderTile(pageNumber);
			GetCadDocument().GetDocument().Save(output, options);
			GetCadDocument().RunConversion();
		}
		catch(OperationCanceledException)
		{
			throw;
		}
		catch(AggregateException ex)
		{
			// The sizing hint is thrown at the first ImageSaveException whose cause is an overflow
			// or argument error. If none matches, the generic message is thrown instead.
			foreach (var item in ex.InnerExceptions)
			{
				if (item is ImageSaveException && item.InnerException != null)
				{
					if (item.InnerException is OverflowException || item.InnerException is ArgumentException)
					{
						throw new GalnoRasViewerException(
								"CAD document rendering failed." +
								"Please check that CadOptions sizing options do not have too low or too high values.");
					}
				}
			}
			throw new GalnoRasViewerException("CAD document rendering failed");
		}
		catch(Exception ex)
		{
			if (ex.InnerException != null)
			{
				// Only the immediate inner exception's message is checked, by substring. Deeper
				// causes or other wording get the generic message.
				if (ex.InnerException.Message.Contains("Parameter is not valid.") ||
					ex.InnerException.Message.Contains("Array dimensions exceeded supported range") ||
					ex.InnerException.Message.Contains("Arithmetic operation resulted in an overflow")	||
					ex.InnerException.Message.Contains("Image export failed. The rectangle has no common processing area. Cannot proceed"))
				{
					throw new GalnoRasViewerException(
							"CAD document rendering failed." +
							"Please check that CadOptions sizing options do not have too low or too high values.");
				}
			}
			throw new GalnoRasViewerException("CAD document rendering failed");
		}
	}

	private readonly ViewerCadDocument cadDocument;
	private PngOptions pngOptions;
	private ViewerCadDocument GetCadDocument() => cadDocument;
	private PngOptions GetPngOptions(int pageNumber)
	{
		// The options object is created once and then reused for every page this renderer writes.
		if (pngOptions == null)
		{
			pngOptions = new PngOptions();
			pngOptions.VectorRasterizationOptions = GetCadDocument().CreateRasterizationOptions();
		}

		// Page settings are reapplied on each call because the same options object serves all
		// pages.
		GetCadDocument().ApplyPageOptions((CadRasterizationOptions)pngOptions.VectorRasterizationOptions, pageNumber);
		pngOptions.Pc3File = CadSettings.CadOptions.Pc3File;
		return pngOptions;
	}
}
