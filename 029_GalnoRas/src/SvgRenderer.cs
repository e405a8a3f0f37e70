/*
 * Saves one CAD page as SVG through CadViewerHandler for the HTML page pipeline, and reports the
 * page orientation from the same handler.
 */
using System;
using System.IO;

using ZenviNor.ImageOptions;

using GalnoRas.Viewer;
using GalnoRas.Viewer.Exceptions;

/// <summary>
/// CAD files converter
/// </summary>
internal sealed class SvgRenderer : HtmlViewPageBase
{
	private readonly CadViewerHandler handler;

	private CadViewerHandler GetHandler()
	{
		return handler;
	}

	protected override FileType TargetFileType => FileType.SVG;

	protected override void SavePage(int pageNumber, Stream outputStream)
	{
		try
		{
			// Tiles are applied only in vector render mode, before the options for that page are
			// built.
			if (GetHandler().GetRenderMode() == RenderMode.Vector)
			{
				GetHandler().ApplyTile(pageNumber);
			}

			ImageOptionsBase saveOptions = BuildSaveOptions(pageNumber);
			GetHandler().StopWork();
			GetHandler().Payload().Save(outputStream, saveOptions);
		}
		catch (OperationCanceledException)
		{
			// Cancellation passes through unchanged; every other exception becomes a
			// GalnoRasViewerException without the original as inner exception.
			throw;
		}
		catch (Exception ex)
		{
			// An inner message containing this text yields the corrupted-file message; anything
			// else gets the generic one.
			if (ex.InnerException?.Message.Contains("Name cannot begin with the '&' character") == true)
			{
				throw new GalnoRasViewerException("This file appears to be corrupted and cannot be processed");
			}

			throw new GalnoRasViewerException("Error converting file to HTML format");
		}
	}

	protected override PageOrientation GetPageSize(int pageNumber)
	{
		return GetHandler().GetPageOrientation(pageNumber);
	}

	private ImageOptionsBase BuildSaveOptions(int pageNumber)
	{
		ImageOptionsBase svgOptions = new SvgOptions();
		// Both casts assume the handler returns CAD rasterization options; another type throws
		// InvalidCastException, which SavePage wraps.
		svgOptions.VectorRasterizationOptions = (VectorRasterizationOptions)GetHandler().CreateRasterizationOptions();
		GetHandler().ConfigurePage((CadRasterizationOptions)svgOptions.VectorRasterizationOptions, pageNumber);
		svgOptions.Pc3File = htmlOptions.CadOptions.Pc3File;
		return svgOptions;
	}
}
