/*
 * Renders one page of a drawing to SVG in a new MemoryStream through the CadViewerHandler. The
 * options start from the handler's rasterization settings, configured for the page. Any layer
 * names and the Pc3 file from HtmlOptions.CadOptions are added to them.
 */
using System.IO;
using ZenviNor.ImageOptions;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Results;

internal sealed class SvgRenderer2 : SvgPageRenderer3
{
	private readonly CadViewerHandler handler;

	protected override bool ShouldCleanPattern()
	{
		return false;
	}

	private CadViewerHandler GetHandler()
	{
		return this.handler;
	}

	protected override Stream OpenPageStream(int pageIndex)
	{
		MemoryStream memoryStream = new MemoryStream();
		this.RenderPage(memoryStream, pageIndex);
		return memoryStream;
	}

	private void RenderPage(Stream stream, int pageIndex)
	{
		// In tiled mode the tile for the page must be applied before the options are built.
		if (this.GetHandler().GetRenderMode() == RenderMode.Tiled)
		{
			this.GetHandler().ApplyTile(pageIndex);
		}
		ImageOptionsBase imageOptions = this.CreateImageOptions(pageIndex);
		this.GetHandler().StopWork();
		try
		{
			this.GetHandler().Payload().Save(stream, imageOptions);
		}
		catch (global::System.OperationCanceledException)
		{
			throw;
		}
		catch (global::System.Exception ex)
		{
			// Other failures become a GalnoRasViewerException with one of two messages. The
			// message depends on whether the inner exception's message contains a given table
			// string, and the original exception is not attached.
			if (ex.InnerException != null && ex.InnerException.Message.Contains(StringTable.Lookup(678684059)))
			{
				throw new GalnoRasViewerException(StringTable.Lookup(678684155));
			}
			throw new GalnoRasViewerException(StringTable.Lookup(678684003));
		}
	}

	private ImageOptionsBase CreateImageOptions(int page)
	{
		ZenviNor.ImageOptions.SvgOptions svgOptions = new ZenviNor.ImageOptions.SvgOptions();
		svgOptions.VectorRasterizationOptions = this.GetHandler().CreateRasterizationOptions();
		this.GetHandler().ConfigurePage((CadRasterizationOptions)svgOptions.VectorRasterizationOptions, page);
		// Layer names are copied only when at least one layer is listed. The Pc3 file is copied
		// whenever CadOptions exists, even when its value is null.
		if (this.HtmlOptions.CadOptions != null && this.HtmlOptions.CadOptions.Layers != null && this.HtmlOptions.CadOptions.Layers.Count > 0)
		{
			global::System.Collections.Generic.List<string> list = new global::System.Collections.Generic.List<string>();
			foreach (Layer layer in this.HtmlOptions.CadOptions.Layers)
			{
				list.Add(layer.Name);
			}
			svgOptions.Layers = list.ToArray();
		}
		if (this.HtmlOptions.CadOptions != null)
		{
			svgOptions.Pc3File = this.HtmlOptions.CadOptions.Pc3File;
		}
		return svgOptions;
	}
}
