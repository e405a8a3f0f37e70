/*
 * Adds or removes password protection on a converted document, chosen by its file category.
 * Process maps the file extension to a category number and forces Svg and Xps to key 2, the PDF
 * action. It then runs the action registered for that key, and documents of any other category
 * pass through unchanged. Each action does nothing unless the options object has its matching
 * type. Spreadsheets are encrypted only when a password is set. PDFs and presentations also have
 * existing encryption removed when the password is empty.
 */
using System.Collections.Generic;
using System.Threading;
using Aspose.Cells;
using DraneZo;
using Aspose.Slides;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class EncryptionConverter : IConvertProcessor
{
	/// <summary>
	/// Keys are category numbers from FileTypeCategoryMap. Each action changes the document in
	/// place.
	/// </summary>
	private readonly IDictionary<int, ConvertAction> actions = new Dictionary<int, ConvertAction>();

	public EncryptionConverter()
	{
		actions.Add(4, new ConvertAction(EncryptSpreadsheet));
		actions.Add(2, new ConvertAction(EncryptPdf));
		actions.Add(3, new ConvertAction(EncryptPresentation));
	}

	private void EncryptSpreadsheet(IConvertibleDocument document, QuavaLioptions options)
	{
		SpreadsheetQuavaLioptions spreadsheetOptions = options as SpreadsheetQuavaLioptions;
		if (spreadsheetOptions == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(spreadsheetOptions.Password))
		{
			return;
		}
		SpreadsheetDocument spreadsheet = (SpreadsheetDocument)document;
		spreadsheet.GetDocument().SetEncryptionOptions(EncryptionType.XOR, 40);
		spreadsheet.GetDocument().SetEncryptionOptions(EncryptionType.StrongCryptographicProvider, 128);
		spreadsheet.GetDocument().Settings.Password = spreadsheetOptions.Password;
	}

	private void EncryptPdf(IConvertibleDocument document, QuavaLioptions options)
	{
		PdfQuavaLioptions pdfOptions = options as PdfQuavaLioptions;
		if (pdfOptions == null)
		{
			return;
		}
		Document pdf = ((PdfPageStamper)document).GetDocument();
		if (string.IsNullOrEmpty(pdfOptions.Password))
		{
			if (pdf.IsEncrypted)
			{
				pdf.Decrypt();
			}
			return;
		}
		// Encrypts with AESx256 using the password, a null second password and default
		// permissions.
		pdf.Encrypt(pdfOptions.Password, null, default(Permissions), CryptoAlgorithm.AESx256, false);
	}

	private void EncryptPresentation(IConvertibleDocument document, QuavaLioptions options)
	{
		PresentationQuavaLioptions presentationOptions = options as PresentationQuavaLioptions;
		if (presentationOptions == null)
		{
			return;
		}
		Presentation presentation = ((PresentationConverter6)document).GetDocument();
		if (string.IsNullOrEmpty(presentationOptions.Password))
		{
			if (presentation.ProtectionManager.IsEncrypted)
			{
				presentation.ProtectionManager.RemoveEncryption();
			}
			return;
		}
		presentation.ProtectionManager.Encrypt(presentationOptions.Password);
	}

	public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default(CancellationToken))
	{
		FileTypeCategoryMap categoryMap = new FileTypeCategoryMap();
		int category = categoryMap.GetCategoryByExtension(document.FileType().Extension);
		// Svg and Xps go to key 2 whatever the extension map returns, because EncryptPdf handles
		// them through PdfPageStamper.
		if (document.FileType() == PageDescriptionLanguageFileType.Svg || document.FileType() == PageDescriptionLanguageFileType.Xps)
		{
			category = 2;
		}
		if (actions.ContainsKey(category))
		{
			actions[category].Invoke(document, options);
		}
		// The same instance is returned, since all changes are made in place.
		return document;
	}

	private delegate void ConvertAction(IConvertibleDocument document, QuavaLioptions options);
}
