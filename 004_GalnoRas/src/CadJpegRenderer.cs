/*
 * Renders one CAD page to JPEG by saving the viewer's CAD document with reusable JPEG options,
 * rendering the page's tile first when the document is in tiled mode. Failures other than
 * cancellation are rethrown as viewer exceptions.
 */
using System;
using System.IO;
using ZenviNor.ImageOptions;
using GalnoRas.Viewer.Exceptions;

internal sealed class CadJpegRenderer : JpgViewBase
{
private JpegOptions jpegOptions;
private readonly ViewerCadDocument cadDocument;
private ViewerCadDocument GetCadDocument()
{
return cadDocument;
}
protected internal override void WritePage(int pageNumber, Stream output)
{
try
{
JpegOptions options = GetJpegOptions(pageNumber);
if (GetCadDocument().GetRenderMode() == RenderState.Tiled)
{
GetCadDocument().RenderTile(pageNumber);
}
GetCadDocument().GetDocument().Save(output, options);
GetCadDocument().RunConversion();
}
catch (OperationCanceledException)
{
throw;
}
catch (Exception ex)
{
// An inner exception whose message contains this text gets the hint about sizing options.
if (ex.InnerException != null && ex.InnerException.Message.Contains("Parameter is not valid."))
{
throw new GalnoRasViewerException("CAD document rendering failed.Please check that CadOptions sizing options do not have too low or too high values.");
}
throw new GalnoRasViewerException("CAD document rendering failed");
}
}
private JpegOptions GetJpegOptions(int pageNumber)
{
if (jpegOptions == null)
{
jpegOptions = new JpegOptions();
jpegOptions.Quality = (int)RenderSettings3.Quality;
jpegOptions.VectorRasterizationOptions = (VectorRasterizationOptions)GetCadDocument().CreateRasterizationOptions();
}
// The options object is built once, but page-specific settings and the Pc3 file are reapplied on
// every call.
GetCadDocument().ApplyPageOptions((CadRasterizationOptions)jpegOptions.VectorRasterizationOptions, pageNumber);
jpegOptions.Pc3File = RenderSettings3.CadOptions.Pc3File;
return jpegOptions;
}
}
