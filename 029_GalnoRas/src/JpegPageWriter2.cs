/*
 * Writes one page as JPEG by letting the handler configure rasterization for that page and saving
 * its payload; failures other than cancellation become viewer exceptions.
 */
using System;
using System.IO;
using ZenviNor.ImageOptions;
using GalnoRas.Viewer.Exceptions;

internal sealed class JpegPageWriter2 : JpgViewHandlerBase
{
	private JpegOptions jpegOptions;

	private readonly CadViewerHandler handler;

	private CadViewerHandler GetHandler()
	{
		return handler;
	}

	protected internal override void WritePageStream(int pageNumber, Stream output)
	{
		try
		{
			JpegOptions options = GetJpegOptions(pageNumber);
			// In tiled mode the tile for this page is applied before saving.
			if (GetHandler().GetRenderMode() == RenderMode.Tiled)
			{
				GetHandler().ApplyTile(pageNumber);
			}
			GetHandler().Payload().Save(output, options);
			// Runs only after a successful save; a failure skips it.
			GetHandler().StopWork();
		}
		catch (OperationCanceledException)
		{
			// Cancellation is rethrown unchanged so callers can still tell it apart from other
			// failures.
			throw;
		}
		catch (Exception ex)
		{
			// The message depends on whether the inner exception's message contains a looked-up
			// text; the original exception is not attached.
			if (ex.InnerException != null && ex.InnerException.Message.Contains(StringTable.Lookup(678683975)))
			{
				throw new GalnoRasViewerException(StringTable.Lookup(678684155));
			}
			throw new GalnoRasViewerException(StringTable.Lookup(678684003));
		}
	}

	private JpegOptions GetJpegOptions(int pageNumber)
	{
		// Created once with the configured quality and the handler's rasterization options; page
		// settings and Pc3File are reapplied on every call.
		if (jpegOptions == null)
		{
			jpegOptions = new JpegOptions();
			jpegOptions.Quality = (int)options.Quality;
			jpegOptions.VectorRasterizationOptions = (VectorRasterizationOptions)GetHandler().CreateRasterizationOptions();
		}
		GetHandler().ConfigurePage((CadRasterizationOptions)jpegOptions.VectorRasterizationOptions, pageNumber);
		jpegOptions.Pc3File = options.CadOptions.Pc3File;
		return jpegOptions;
	}
}
