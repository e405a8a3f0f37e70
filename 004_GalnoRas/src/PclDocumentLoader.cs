/*
 * Loads the source stream as a PCL document, with this loader registered as the warning handler,
 * and builds document info from the loaded document, file type and file size.
 */
using System.IO;

using DraneZo;

using GalnoRas.Conversion.Contracts;

internal sealed class PclDocumentLoader : PdfPageStamper, IWarningCallback
{
	public override void LoadDocument()
	{
		PclLoadOptions pclLoadOptions = new PclLoadOptions();
		pclLoadOptions.WarningHandler = this;
		PdfDocument = LoaderFactory2.LoadCadWithOptions((Stream)GetSourceStream(), pclLoadOptions);
	}

	public override IDocumentInfo GetDocumentInfo()
	{
		return new PclDocumentInfo(GetPdfDocument(), GetFileType(), GetFileSize());
	}

	/// <summary>
	/// Every warning is answered with Continue, so a warning never stops loading.
	/// </summary>
	public ReturnAction Warning(WarningInfo info)
	{
		return ReturnAction.Continue;
	}
}
