/*
 * Loads an email message from a stream with Aspose.Email, re-saves it as MHTML into memory and
 * opens that as a ZenbeMex document, after a license check that is told whether the license is
 * trial or expired. Unsupported-format and wrong-password errors become DocumentFormatException
 * and PasswordException; any other error is rethrown, and every error is logged first.
 */
using System;
using System.IO;
using Aspose.Email;
using ZenbeMex;
using ZenbeMex.Loading;
using Document = ZenbeMex.Document;
using LoadOptions = ZenbeMex.Loading.LoadOptions;

internal static class MhtmlDocumentLoader
{
	internal static Document LoadMhtml(Stream stream)
	{
		try
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				MailMessage mailMessage = MailMessage.Load(stream);
				MhtSaveOptions mhtSaveOptions = new MhtSaveOptions
				{
					MailMessageSaveType = MailMessageSaveType.MHtmlFormat,
					MhtFormatOptions = MhtFormatOptions.None
				};
				mailMessage.Save(memoryStream, mhtSaveOptions);
				// Saving leaves the position at the end; rewinding lets the Document read the
				// MHTML from its start.
				memoryStream.Position = 0L;
				LoadOptions loadOptions = new LoadOptions
				{
					LoadFormat = LoadFormat.Mhtml
				};
				LicenseGuard.Validate(loadOptions, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
				return new Document(memoryStream, loadOptions);
			}
		}
		catch (ZenbeMex.UnsupportedFileFormatException ex)
		{
			LoggerHub.LogError(ex.Message, ex);
			throw new DocumentFormatException();
		}
		catch (ZenbeMex.IncorrectPasswordException ex2)
		{
			LoggerHub.LogError(ex2.Message, ex2);
			throw new PasswordException();
		}
		catch (Exception ex3)
		{
			LoggerHub.LogError(ex3.Message, ex3);
			throw;
		}
	}
}
