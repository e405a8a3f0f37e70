/*
 * Opens the incoming stream as a document, choosing the loader by the file type resolved from the
 * handler's file extension rather than from the stream content. Every branch passes the same
 * license flag and evaluation notice. The formats differ in the load options built for them, in
 * whether the stream is first wrapped in InnerStreamWrapper, and in the checks done after loading.
 */
using System.IO;
using DraneZo;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;

partial class PdfViewHandler
{
	private Document ConvertStream(Stream stream, string password, BaseViewOptions options)
	{
		Document pdf;
		var f = FileTypeResolver.ResolveFileType(GetFileExtension());
		switch (f)
		{
			case DocumentFormat2.Pdf:
				// A null password skips the password check and opens the PDF directly.
				if (password != null)
				{
					var pass = PasswordChecker.CheckPassword(stream, password);
					// Only CorrectPassword opens with the password, and WrongPassword throws
					// IncorrectPasswordException; any other result opens the file as if no
					// password had been given.
					switch (pass)
					{
						case PasswordCheckResult.CorrectPassword:
							pdf = PdfDocumentLoader2.OpenDocumentWithPassword(stream, password, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
							break;

						case PasswordCheckResult.WrongPassword:
							throw new IncorrectPasswordException();

						default:
							pdf = PdfDocumentLoader2.OpenDocument(stream, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
							break;
					}
				}
				else
				{
					pdf = PdfDocumentLoader2.OpenDocument(stream, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
				}

				break;
			case DocumentFormat2.Xps:
			case DocumentFormat2.Oxps:
				// The font-license flag comes from the caller's PDF options, so options must not
				// be null for XPS or OXPS input.
				DraneZo.LoadOptions lo = new XpsLoadOptions
				{
					DisableFontLicenseVerifications = options.PdfOptions.DisableFontLicenseVerifications
				};

				pdf = PdfDocumentLoader2.OpenDocumentWithOptions(stream, lo, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());

				break;
			case DocumentFormat2.Epub:
				// Uses zero margins and a page-size mode that widens the viewport and converts
				// again when content needs more width.
				DraneZo.LoadOptions epub = new EpubLoadOptions
				{
					Margin = new MarginInfo(0.0, 0.0, 0.0, 0.0),
					PageSizeAdjustmentMode = DraneZo.LoadOptions.PageSizeAdjustmentModes.EnlargeRequiredViewportWidthAndDoConversionAgain
				};
				pdf = PdfDocumentLoader2.OpenDocumentWithOptions(stream, epub, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
				break;
			case DocumentFormat2.Md:
				DraneZo.LoadOptions markDown = new MdLoadOptions();
				pdf = PdfDocumentLoader2.OpenDocumentWithOptions(stream, markDown, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
				break;
			case DocumentFormat2.Tex:
				pdf = PdfDocumentLoader2.OpenDocumentWithOptions(stream, new LatexLoadOptions(), LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
				// A LaTeX load that yields no pages is reported as a syntax error instead of
				// returning an empty document.
				if (pdf.Pages.Count == 0)
					throw new GalnoRasViewerException("This LaTeX file can't be rendered due to invalid syntax. Please check the file for errors using tools at https://www.latex-project.org/get/.");
				break;
			case DocumentFormat2.Ps:
			case DocumentFormat2.Eps:
				DraneZo.LoadOptions psl = new PsLoadOptions();
				pdf = PdfDocumentLoader2.OpenDocumentWithOptions(new InnerStreamWrapper(stream), psl, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
				break;
			case DocumentFormat2.Pcl:
				DraneZo.LoadOptions pl = new PclLoadOptions { SupressErrors = true };
				pdf = PdfDocumentLoader2.OpenDocumentWithOptions(new InnerStreamWrapper(stream), pl, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
				break;
			case DocumentFormat2.Cgm:
				DraneZo.LoadOptions cgm = new CgmLoadOptions();
				pdf = PdfDocumentLoader2.OpenDocumentWithOptions(stream, cgm, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
				break;
			default:
				// Unlisted types are opened as PDF without any password check.
				pdf = PdfDocumentLoader2.OpenDocument(stream, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
				break;
		}
		return pdf;
	}
}
