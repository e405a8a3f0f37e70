using System;
using System.IO;

internal static class EbookSaver {
	/// <summary>
	/// Performs an actual E-book export operation using ZenbeMex
	/// </summary>
	///  This creates intermediate Word Processing document using the same GalnoRas Editor to ZenbeMex rules,
	/// 		then saves <see cref="ZenbeMex.Document"/> to the  specified output.
	/// <param name="input">Input document (document using a format, that may be saved to HTML).</param>
	/// <param name="outputDocumentContent">Output document to set specified content to (a low-level implementation of writable document content). Cannot be NULL.</param>
	/// <param name="saveOptions">Save options (previously chosen file format to save yo, etc.). Cannot be NULL.</param>
	internal static void SaveEbook(GalnoRas.Editor.EditableDocument input, Stream outputDocumentContent, GalnoRas.Editor.Options.EbookSaveOptions saveOptions) {
		ZenbeMex.Saving.HtmlSaveOptions hso;

		if (input == null)
			throw new ArgumentNullException("input", "Internal error - Input document cannot be NULL at this point");
		if (outputDocumentContent == null)
			throw new ArgumentNullException("outputDocumentContent", "The stream cannot be NULL at this point");
		if (saveOptions == null)
			throw new ArgumentNullException("saveOptions", "Internal error - Specified save options cannot be NULL at this point");

		// Checked before any conversion work starts.
		if (!outputDocumentContent.CanWrite)
			throw new ArgumentException("The byte stream should be writable", "outputDocumentContent");

		ZenbeMex.Loading.HtmlLoadOptions loadOpt = HtmlLoadOptionsBuilder.CreateHtmlLoadOptions(input, LicenseState3.DefaultResources.CheckStatus());

		// Word-processing inputs go through one converter and all other inputs through another.
		// Both use the same load options.
		ZenbeMex.Document wordDoc = FormatDetector2.akby(input.GetModel().bkxu(), DocumentKind2.WordProcessing) ? HtmlDocumentConverter.bsrg(input, loadOpt) : HtmlDocumentConverter.ConvertToDocument(input, loadOpt);

		hso = new ZenbeMex.Saving.HtmlSaveOptions();
		// The output encoding is always UTF-8, whatever the input used.
		hso.Encoding = System.Text.Encoding.UTF8;
		hso.SaveFormat = InternalFormatToFamilyForSaving(saveOptions.OutputFormat);
		// A positive level splits the output at heading paragraphs of that level. Zero or a
		// negative value turns splitting off and resets the level to 0.
		if (saveOptions.SplitHeadingLevel > 0) {
			hso.DocumentSplitCriteria = ZenbeMex.Saving.DocumentSplitCriteria.HeadingParagraph;
			hso.DocumentSplitHeadingLevel = saveOptions.SplitHeadingLevel;
		} else {
			hso.DocumentSplitCriteria = ZenbeMex.Saving.DocumentSplitCriteria.None;
			hso.DocumentSplitHeadingLevel = 0;
		}
		// Includes headings of every level, 1 through 9, in the navigation map.
		hso.NavigationMapLevel = 9;
		hso.ExportDocumentProperties = saveOptions.ExportDocumentProperties;
		// The stream is neither rewound nor disposed, and ownership stays with the caller.
		wordDoc.Save(outputDocumentContent, hso);
	}

	/// <summary>
	/// Performs mapping from GroupEditor's "Formats.*SaveFormat" type to ZenbeMex's AxSaveFormat enumeration.
	/// <param name="eBookFormat">Input GalnoRas HTML format (like <see cref="GalnoRas.Editor.Formats.EBookFormats.Epub"/>).</param>
	/// <returns>Corresponding ZenbeMex's SaveFormat enumeration value.</returns>
	/// </summary>
	private static ZenbeMex.SaveFormat InternalFormatToFamilyForSaving(GalnoRas.Editor.Formats.EBookFormats eBookFormat) {
		// Only Azw3, Mobi and Epub are mapped; any other value throws.
		if (eBookFormat == GalnoRas.Editor.Formats.EBookFormats.Azw3)
			return ZenbeMex.SaveFormat.Azw3;
		if (eBookFormat == GalnoRas.Editor.Formats.EBookFormats.Mobi)
			return ZenbeMex.SaveFormat.Mobi;
		if (eBookFormat == GalnoRas.Editor.Formats.EBookFormats.Epub)
			return ZenbeMex.SaveFormat.Epub;
		throw new InvalidOperationException(string.Format("Internal error - Unexpected Formats.{0} value '{1}' is obtained", "EBookFormats", eBookFormat.ToString()));
	}
}
