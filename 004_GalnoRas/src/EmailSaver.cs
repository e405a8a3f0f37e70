/*
 * Builds an in-memory file holding one blank message in a requested email format with
 * Aspose.Email. The format selects a single-message save, an mbox writer or a personal-storage
 * writer. Each path creates a fresh MailMessage and hands it, with the current license status and
 * evaluation notice, to LicenseActivator2.ApplyLicense before writing it. Formats outside the
 * handled set throw InvalidFormatException.
 */
using System;
using System.IO;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Storage.Pst;
using GalnoRas.Editor.Formats;
using GalnoRas.Editor.Formats.Abstraction;

internal static class EmailSaver
{
	/// <summary>
	/// The caller owns the returned MemoryStream and should dispose it.
	/// </summary>
	internal static Stream CreateEmailStream(EmailFormats format)
	{
		MemoryStream memoryStream = new MemoryStream();
		SaveEmptyMessage(memoryStream, format);
		// Writing leaves the position at the end; without rewinding, a reader would see no bytes.
		memoryStream.Seek(0L, SeekOrigin.Begin);
		return memoryStream;
	}

	private static void SaveMessage(Stream stream, SaveOptions options)
	{
		MailMessage mailMessage = new MailMessage();
		// The finally disposes the message even when license application or Save throws.
		try
		{
			bool flag = LicenseState3.DefaultResources.CheckStatus();
			string value = ProductInfo2.Instance().GetEvaluationNotice();
			// Applied before saving, so whatever ApplyLicense sets on the message is part of the
			// written output.
			LicenseActivator2.ApplyLicense(mailMessage, flag, value);
			mailMessage.Save(stream, options);
		}
		finally
		{
			((IDisposable)mailMessage)?.Dispose();
		}
	}

	private static void SaveMbox(Stream stream)
	{
		MboxrdStorageWriter writer = new MboxrdStorageWriter(stream, true);
		// Nested finally blocks dispose the message first and the writer last, even on failure.
		try
		{
			MailMessage mailMessage = new MailMessage();
			try
			{
				bool flag = LicenseState3.DefaultResources.CheckStatus();
				string value = ProductInfo2.Instance().GetEvaluationNotice();
				LicenseActivator2.ApplyLicense(mailMessage, flag, value);
				writer.WriteMessage(mailMessage);
			}
			finally
			{
				((IDisposable)mailMessage)?.Dispose();
			}
		}
		finally
		{
			((IDisposable)writer)?.Dispose();
		}
	}

	/// <summary>
	/// PST and OST both take this path and produce Unicode personal storage with a single
	/// message in its root folder.
	/// </summary>
	private static void SavePersonalStorage(Stream stream)
	{
		using (PersonalStorage storage = PersonalStorage.Create(stream, FileFormatVersion.Unicode, true))
		{
			MailMessage mailMessage = new MailMessage();
			try
			{
				bool flag = LicenseState3.DefaultResources.CheckStatus();
				string value = ProductInfo2.Instance().GetEvaluationNotice();
				LicenseActivator2.ApplyLicense(mailMessage, flag, value);
				// The message is converted to a MapiMessage to be added to the root folder.
				storage.RootFolder.AddMessage(MapiMessage.FromMailMessage(mailMessage));
			}
			finally
			{
				((IDisposable)mailMessage)?.Dispose();
			}
		}
	}

	/// <summary>
	/// Tnef is written with default EML options, and Msg and Mhtml with the library's defaults.
	/// Eml, Emlx and Oft use options built from their save type.
	/// </summary>
	private static void SaveEmptyMessage(Stream stream, EmailFormats format)
	{
		if ((FormatFamilyBase)format == (FormatFamilyBase)EmailFormats.Eml)
		{
			SaveMessage(stream, SaveOptions.CreateSaveOptions(MailMessageSaveType.EmlFormat));
			return;
		}
		if ((FormatFamilyBase)format == (FormatFamilyBase)EmailFormats.Emlx)
		{
			SaveMessage(stream, SaveOptions.CreateSaveOptions(MailMessageSaveType.EmlxFormat));
			return;
		}
		if ((FormatFamilyBase)format == (FormatFamilyBase)EmailFormats.Msg)
		{
			SaveMessage(stream, SaveOptions.DefaultMsg);
			return;
		}
		if ((FormatFamilyBase)format == (FormatFamilyBase)EmailFormats.Mbox)
		{
			SaveMbox(stream);
			return;
		}
		if ((FormatFamilyBase)format == (FormatFamilyBase)EmailFormats.Mhtml)
		{
			SaveMessage(stream, SaveOptions.DefaultMhtml);
			return;
		}
		if ((FormatFamilyBase)format == (FormatFamilyBase)EmailFormats.Pst)
		{
			SavePersonalStorage(stream);
			return;
		}
		if ((FormatFamilyBase)format == (FormatFamilyBase)EmailFormats.Oft)
		{
			SaveMessage(stream, SaveOptions.CreateSaveOptions(MailMessageSaveType.OutlookTemplateFormat));
			return;
		}
		if ((FormatFamilyBase)format == (FormatFamilyBase)EmailFormats.Ost)
		{
			SavePersonalStorage(stream);
			return;
		}
		if ((FormatFamilyBase)format == (FormatFamilyBase)EmailFormats.Tnef)
		{
			SaveMessage(stream, SaveOptions.DefaultEml);
			return;
		}
		// Any format not matched above ends here.
		throw new GalnoRas.Editor.InvalidFormatException(string.Format("Unknown value of 'FileFormatType' - {0})", format.ToString()));
	}
}
