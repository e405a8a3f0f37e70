/*
 * Renders one CAD page into an in-memory SVG stream for the page renderer base. OpenPageStream
 * calls Render, which prepares the tile for the page when tiled mode is on and then builds SVG
 * options. Those options take their rasterization settings from the CAD document and add the
 * page-specific settings, plus the layers and Pc3 file from apba.CadOptions. Render then runs the
 * conversion and saves into the stream. Cancellation passes through unchanged, and every other
 * failure becomes a GalnoRasViewerException.
 */
using System;
using System.IO;
using ZenviNor.ImageOptions;
using GalnoRas.Viewer.Exceptions;

internal sealed class CadSvgRenderer : SvgPageRenderer
{
	protected override bool UsePageSuffixedIds()
	{
		return false;
	}

	private ViewerCadDocument GetCadDocument()
	{
		return this.cadDocument;
	}

	protected override Stream OpenPageStream(int pageNumber)
	{
		MemoryStream memoryStream = new MemoryStream();
		this.Render(memoryStream, pageNumber);
		return memoryStream;
	}

	private void Render(Stream output, int pageNumber)
	{
		if (this.GetCadDocument().GetRenderMode() == RenderState.Tiled)
		{
			this.GetCadDocument().RenderTile(pageNumber);
		}
		ImageOptionsBase imageOptionsBase = this.CreateSvgOptions(pageNumber);
		this.GetCadDocument().RunConversion();
		try
		{
			this.GetCadDocument().GetDocument().Save(output, imageOptionsBase);
		}
		catch (OperationCanceledException)
		{
			throw;
		}
		catch (Exception ex)
		{
			// An inner exception that mentions the SVG exporter gets a message pointing at the
			// CadOptions sizing values, and any other failure gets the generic message; the
			// original exception is not attached.
			if (ex.InnerException != null && ex.InnerException.Message.Contains("Exception in SVG Exporter"))
			{
				throw new GalnoRasViewerException("CAD document rendering failed.Please check that CadOptions sizing options do not have too low or too high values.");
			}
			throw new GalnoRasViewerException("CAD document rendering failed");
		}
	}

	private ImageOptionsBase CreateSvgOptions(int pageNumber)
	{
		SvgOptions svgOptions = new SvgOptions();
		// The cast on the next line assumes that CreateRasterizationOptions returned
		// CadRasterizationOptions; any other type throws InvalidCastException.
		svgOptions.VectorRasterizationOptions = (VectorRasterizationOptions)this.GetCadDocument().CreateRasterizationOptions();
		this.GetCadDocument().ApplyPageOptions((CadRasterizationOptions)svgOptions.VectorRasterizationOptions, pageNumber);
		// Layers are set only when a non-empty list is given, so an empty list leaves the
		// SvgOptions layer setting untouched instead of selecting no layers.
		if (this.apba.CadOptions != null)
		{
			if (this.apba.CadOptions.Layers != null)
			{
				if (this.apba.CadOptions.Layers.Count > 0)
				{
					System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
					foreach (GalnoRas.Viewer.Results.Layer layer in this.apba.CadOptions.Layers)
					{
						list.Add(layer.Name);
					}
					svgOptions.Layers = list.ToArray();
				}
			}
		}
		if (this.apba.CadOptions != null)
		{
			// Pc3File is copied whenever CadOptions exists, even when it is null.
			svgOptions.Pc3File = this.apba.CadOptions.Pc3File;
		}
		return svgOptions;
	}

	private readonly ViewerCadDocument cadDocument;
}
