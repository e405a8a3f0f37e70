/*
 * Writes an editable document to a stream as MHTML: it builds HTML load options, converts the
 * document into a ZenbeMex document, then saves it with three export flags copied from the
 * caller's MhtmlSaveOptions.
 */
using System.IO;

using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.Saving;
using GalnoRas.Editor;
using GalnoRas.Editor.Options;
using Document = ZenbeMex.Document;
using HtmlLoadOptions = ZenbeMex.Loading.HtmlLoadOptions;
using HtmlSaveOptions = ZenbeMex.Saving.HtmlSaveOptions;
using SaveFormat = ZenbeMex.SaveFormat;


internal static class MhtmlExporter
{
	internal static void SaveMhtml(EditableDocument document, Stream stream, MhtmlSaveOptions saveOptions)
	{
		HtmlLoadOptions htmlLoadOptions = HtmlLoadOptionsBuilder.CreateHtmlLoadOptions(document, LicenseState3.DefaultResources.CheckStatus());
		// Text-kind formats take the text conversion path; all other formats use the general
		// conversion.
		Document document2 = (FormatDetector2.IsOfKind(document.GetModel().GetFormat(), DocumentKind2.Text) ? HtmlDocumentConverter.ConvertTextToDocument(document, htmlLoadOptions) : HtmlDocumentConverter.ConvertToDocument(document, htmlLoadOptions));
		HtmlSaveOptions saveOptions2 = new HtmlSaveOptions(SaveFormat.Mhtml)
		{
			ExportCidUrlsForMhtmlResources = saveOptions.ExportCidUrls,
			ExportDocumentProperties = saveOptions.ExportDocumentProperties,
			ExportLanguageInformation = saveOptions.ExportLanguageInformation
		};
		document2.Save(stream, saveOptions2);
	}
}
