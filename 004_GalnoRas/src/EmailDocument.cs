/*
 * Wraps a mail message loaded from a path, a Document or a raw stream, and records its byte length
 * and detected format name. For a comparison, each message is saved as MHTML, loaded into a
 * ZenbeMex document, saved again as DOC and wrapped in a ComparisonDocument. The comparison result
 * is then wrapped in a MailComparisonSaver together with the original message, its format name and
 * the options. When the license has expired, the combined byte lengths are first recorded as
 * metered megabytes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using GalnoRas.Comparison;
using GalnoRas.Comparison.Interfaces;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal sealed class EmailDocument : IDocumentComparer, IDocumentInfo
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string formatName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Aspose.Email.MailMessage message;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly long length;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FileType fileType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int pageCount;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private long size;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<PageInfo> pagesInfo;

	public FileType FileType
	{
		get
		{
			return fileType;
		}
		set
		{
			fileType = value;
		}
	}

	public int PageCount
	{
		get
		{
			return pageCount;
		}
		set
		{
			pageCount = value;
		}
	}

	public long Size
	{
		get
		{
			return size;
		}
		set
		{
			size = value;
		}
	}

	public List<PageInfo> PagesInfo
	{
		get
		{
			return pagesInfo;
		}
		set
		{
			pagesInfo = value;
		}
	}

	/// <summary>
	/// Length is the size of the message after it is saved again into memory, not the size of the
	/// file on disk. The format comes from the file extension.
	/// </summary>
	internal EmailDocument(string path)
	{
		try
		{
			Aspose.Email.MailMessage mailMessage = Aspose.Email.MailMessage.Load(path);
			MemoryStream memoryStream = new MemoryStream();
			try
			{
				mailMessage.Save(memoryStream);
				length = memoryStream.Length;
			}
			finally
			{
				memoryStream.Dispose();
			}
			message = mailMessage;
			formatName = GetFormatFromPath(path);
		}
		catch (Exception ex)
		{
			LoggerHub.LogError(ex.Message, ex);
			throw;
		}
	}

	internal EmailDocument(Document document)
	{
		try
		{
			// Rewinds the stream first, so format detection and loading begin at the first byte
			// whatever an earlier reader left behind.
			document.Stream.Position = 0L;
			string text = DetectFormat(document.Stream).ToLower();
			// The switch matches the lowercased detected name; any name not listed, including the
			// "MHTML" fallback, loads with EML options.
			Aspose.Email.LoadOptions option = text switch
			{
				"eml" => new Aspose.Email.EmlLoadOptions(), 
				"mht" => new Aspose.Email.EmlLoadOptions(), 
				"emlx" => new Aspose.Email.EmlLoadOptions(), 
				"html" => new Aspose.Email.HtmlLoadOptions(), 
				"msg" => new Aspose.Email.MsgLoadOptions(), 
				"mhtml" => new Aspose.Email.MhtmlLoadOptions(), 
				_ => new Aspose.Email.EmlLoadOptions(), 
			};
			message = LicenseGuard.LoadMessage(document.Stream, option, License.IsTrialLicense || License.IsLicenseExpired);
			InstanceLocator.Verify(option, License.IsTrialLicense || License.IsLicenseExpired);
			length = document.Stream.Length;
			// Stored as detected, without lowercasing, so GetFileType lowercases it before
			// matching.
			formatName = DetectFormat(document.Stream);
			FileType = GetFileType();
			// Runs the whole MHTML-to-DOC conversion once, only to read the page count.
			PageCount = ToComparisonDocument(this).PageCount;
			Size = length;
		}
		catch (Exception ex)
		{
			LoggerHub.LogError(ex.Message, ex);
			throw;
		}
	}

	/// <summary>
	/// Unlike the other constructors, this one does not rewind the stream, log errors, or set
	/// FileType, PageCount or Size.
	/// </summary>
	internal EmailDocument(Stream stream)
	{
		message = Aspose.Email.MailMessage.Load(stream);
		length = stream.Length;
		formatName = DetectFormat(stream);
	}

	/// <summary>
	/// Returns the byte length, which the comparison methods use as the size for metering.
	/// </summary>
	public long Id()
	{
		return length;
	}

	public IComparisonResult CompareWith(IDocumentComparer other, CompareOptions compareOptions, SaveOptions saveOptions)
	{
		ComparisonDocument otherDocument = null;
		if (License.IsLicenseExpired)
		{
			// Converts bytes to megabytes; for example, 3145728 + 1048576 bytes gives 4.0.
			double megabytes = ((double)length + (double)other.Id()) / 1048576.0;
			Metered.RecordConsumptionQuantity(megabytes);
			Metered.RecordConsumptionUnits(megabytes);
			RuntimeBridge.GetInstance().Refresh();
		}
		ComparisonDocument thisDocument = ToComparisonDocument(this);
		// Comes back null when the other comparer is not an EmailDocument.
		otherDocument = ToComparisonDocument(other);
		// The "as" cast gives null when the comparison result is not a WordDocumentComparer.
		return new MailComparisonSaver(thisDocument.Compare(otherDocument, compareOptions, saveOptions) as WordDocumentComparer, message, formatName, compareOptions);
	}

	public IComparisonResult CompareAll(List<IDocumentComparer> others, CompareOptions compareOptions, SaveOptions saveOptions)
	{
		if (License.IsLicenseExpired)
		{
			double num = 0.0;
			for (int i = 0; i < others.Count; i++)
			{
				num += others[i].Id();
			}
			double cp = ((double)length + num) / 1048576.0;
			Metered.RecordConsumptionQuantity(cp);
			Metered.RecordConsumptionUnits(cp);
			RuntimeBridge.GetInstance().Refresh();
		}
		ComparisonDocument thisDocument = ToComparisonDocument(this);
		List<IComparisonCollection> list = new List<IComparisonCollection>();
		// The foreach casts each entry to EmailDocument, so any other comparer type throws
		// InvalidCastException.
		foreach (EmailDocument item in others)
		{
			list.Add(ToComparisonDocument(item));
		}
		return new MailComparisonSaver(thisDocument.CompareMany(list, compareOptions, saveOptions) as WordDocumentComparer, message, formatName, compareOptions);
	}

	/// <summary>
	/// Returns null for anything that is not an EmailDocument.
	/// </summary>
	private static ComparisonDocument ToComparisonDocument(IDocumentComparer comparer)
	{
		if (!(comparer is EmailDocument email))
		{
			return null;
		}
		Aspose.Email.MhtSaveOptions mhtSaveOptions = new Aspose.Email.MhtSaveOptions();
		mhtSaveOptions.MailMessageSaveType = Aspose.Email.MailMessageSaveType.MHtmlFormat;
		mhtSaveOptions.MhtFormatOptions = Aspose.Email.MhtFormatOptions.None;
		MemoryStream memoryStream = new MemoryStream();
		LicenseGuard.Validate(mhtSaveOptions, License.IsTrialLicense || License.IsLicenseExpired);
		email.message.Save(memoryStream, mhtSaveOptions);
		memoryStream.Position = 0L;
		ZenbeMex.Loading.LoadOptions loadOptions = new ZenbeMex.Loading.LoadOptions
		{
			LoadFormat = ZenbeMex.LoadFormat.Mhtml
		};
		InstanceLocator.Verify(loadOptions, License.IsTrialLicense || License.IsLicenseExpired);
		ZenbeMex.Document document = new ZenbeMex.Document(memoryStream, loadOptions);
		ZenbeMex.Saving.DocSaveOptions options = new ZenbeMex.Saving.DocSaveOptions();
		InstanceLocator.Verify(loadOptions, License.IsTrialLicense || License.IsLicenseExpired);
		// The same memory stream is reused, so truncating it drops the MHTML before the DOC output
		// is written.
		memoryStream.SetLength(0L);
		document.Save(memoryStream, options);
		memoryStream.Position = 0L;
		ComparisonDocument result = new ComparisonDocument(new Document(memoryStream));
		memoryStream.Close();
		memoryStream.Dispose();
		return result;
	}

	/// <summary>
	/// Uses the text after the last dot as the extension; a path without a dot is used whole. A
	/// failed lookup falls back to "MHTML".
	/// </summary>
	private static string GetFormatFromPath(string path)
	{
		string[] array = path.Split(new char[1] { '.' });
		string extension = array[array.Length - 1];
		try
		{
			return FileFormatRegistry.GetFormatByExtension(extension).ToString();
		}
		catch
		{
			return "MHTML";
		}
	}

	/// <summary>
	/// Any detection failure falls back to "MHTML".
	/// </summary>
	private static string DetectFormat(Stream stream)
	{
		FileFormatDetector detector = new FileFormatDetector();
		try
		{
			return detector.Detect(new StreamSource(stream)).ToString();
		}
		catch
		{
			return "MHTML";
		}
	}

	/// <summary>
	/// Matches the name without regard to case; any other name, including "mht" and "html", gives
	/// UNKNOWN.
	/// </summary>
	private FileType GetFileType()
	{
		if (formatName.ToLower() == "msg")
		{
			return FileType.MSG;
		}
		if (formatName.ToLower() == "eml")
		{
			return FileType.EML;
		}
		if (formatName.ToLower() == "emlx")
		{
			return FileType.EMLX;
		}
		if (formatName.ToLower() == "mhtml")
		{
			return FileType.MHTML;
		}
		return FileType.UNKNOWN;
	}
}
