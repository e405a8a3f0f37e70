/*
 * Turns a loaded email message into a word-processing document and exposes its pages and
 * attachments to the viewer. ViewDocument stores the caller's email options. It then rebuilds the
 * document through CreateDocument and UpdatePageSize on the first call, and later only when the
 * default font name or the field text map differs from the stored copy. Page size is either fixed
 * from the options or, when Unknown, widened to fit the widest shape. GetNumPages, CreatPages and
 * GetAttachments read the document and message built by that path, so they depend on loading and
 * viewing having run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using Attachment = GalnoRas.Viewer.Results.Attachment;
using LoadOptions = GalnoRas.Viewer.Options.LoadOptions;

internal sealed class EmailDocumentConverter : DocumentLoader7<ZenbeMex.Document>
{
	private Aspose.Email.MailMessage message;

	private LoadOptions loadOptions;

	private EmailOptions emailOptions;

	private CancellationToken cancellationToken;

	private string defaultFontName;

	/// <summary>
	/// Private copy of the options' field text map, taken in CopyEmailOptions, so a later change to
	/// the caller's map is seen as a difference.
	/// </summary>
	private Dictionary<Field, string> fieldTextMap;

	private bool disposed;

	/// <summary>
	/// Starts true so that the first ViewDocument call always builds the document, whatever the
	/// options hold.
	/// </summary>
	private bool emailOptionsChangedFlag = true;

	public EmailDocumentConverter(ILogger logger)
		: base(logger)
	{
	}

	private EmailOptions EmailOptions
	{
		get { return emailOptions; }
		set { emailOptions = value; }
	}

	private CancellationToken CancellationToken
	{
		get { return cancellationToken; }
		set { cancellationToken = value; }
	}

	/// <summary>
	/// When the page size is Unknown the whole email is reported as one page, matching the
	/// auto-sizing that only widens pages; otherwise the rendered page count is used.
	/// </summary>
	protected override int GetNumPages()
	{
		if (IsLoaded() && EmailOptions.PageSize == GalnoRas.Viewer.Options.PageSize.Unknown)
		{
			return 1;
		}
		return GetDocument().PageCount;
	}

	public ZenbeMex.Saving.IDocumentSavingCallback CreateSavingCallback()
	{
		return new CancellableSavingCallback(CancellationToken, GetLogger());
	}

	protected override void LoadDocument(LoadOptions options, BaseViewOptions viewOptions, CancellationToken token)
	{
		// The loader instance, both option sets and the token are packed in this order and handed,
		// with a stream from ResourceLoader5, to the invoker, which performs the load.
		object[] args = new object[4];
		args[0] = this;
		args[1] = options;
		args[2] = viewOptions;
		args[3] = token;
		Invoker invoker = ResourceLoader5.GetInvoker();
		Stream stream = ResourceLoader5.GetStream();
		invoker.Invoke(stream, "@\\'-_R@'Jm", args);
	}

	private ZenbeMex.Document CreateDocument(BaseViewOptions options)
	{
		// The resource callback is built from the stored load options, so external resources
		// referenced by the email follow the same load settings as the message.
		ZenbeMex.Loading.IResourceLoadingCallback loadingCallback = ResourceLoaderFactory2.Create(loadOptions, GetLogger());
		return MailMessageRenderer.Render(message, options.DefaultFontName, EmailOptions, loadingCallback);
	}

	private void PatchMailMessage(Aspose.Email.MailMessage message)
	{
		FixEmailDate(message);
	}

	public override void ViewDocument(BaseViewOptions viewOptions)
	{
		// The options are stored before the branch because CopyEmailOptions,
		// HasEmailOptionsChanged and the page-size code read EmailOptions rather than the
		// argument.
		ApplyViewOptions(viewOptions);
		if (emailOptionsChangedFlag)
		{
			CopyEmailOptions(viewOptions);
			SaveEmailOptions(viewOptions);
			emailOptionsChangedFlag = false;
		}
		else if (HasEmailOptionsChanged(viewOptions))
		{
			CopyEmailOptions(viewOptions);
			SaveEmailOptions(viewOptions);
		}
	}

	private void CopyEmailOptions(BaseViewOptions viewOptions)
	{
		defaultFontName = viewOptions.DefaultFontName;
		if (EmailOptions.FieldTextMap != null)
		{
			// A fresh dictionary is filled rather than keeping the caller's reference, so the
			// comparison in HasEmailOptionsChanged compares against a true snapshot. When the
			// options carry no map, the previous snapshot is left unchanged.
			fieldTextMap = new Dictionary<Field, string>();
			foreach (KeyValuePair<Field, string> pair in EmailOptions.FieldTextMap)
			{
				fieldTextMap.Add(pair.Key, pair.Value);
			}
		}
	}

	private bool HasEmailOptionsChanged(BaseViewOptions viewOptions)
	{
		// A change of default font name alone is enough to force a rebuild; the field map is
		// compared only when the font names match.
		if (!(defaultFontName != viewOptions.DefaultFontName))
		{
			// Pairs are compared in enumeration order, so two maps with the same entries in a
			// different order count as changed.
			if (!SequenceExtensions.SequenceEqual<KeyValuePair<Field, string>>(fieldTextMap, EmailOptions.FieldTextMap))
			{
				return true;
			}
			return false;
		}
		return true;
	}

	private void SaveEmailOptions(BaseViewOptions viewOptions)
	{
		// The document must be set before UpdatePageSize runs, because that method reads and
		// modifies GetDocument().
		SetDocument(CreateDocument(viewOptions));
		UpdatePageSize();
	}

	private void ApplyViewOptions(BaseViewOptions options)
	{
		EmailOptions = options.EmailOptions;
	}

	private void UpdatePageSize()
	{
		if (EmailOptions.PageSize == GalnoRas.Viewer.Options.PageSize.Unknown)
		{
			ComputeAutoPageSize();
		}
		else
		{
			EnforceAPageSize();
		}
	}

	private void EnforceAPageSize()
	{
		// Every non-null section gets the same fixed paper size from the options.
		foreach (ZenbeMex.Section section in GetDocument().Sections)
		{
			if (section != null)
			{
				ZenbeMex.PageSetup pageSetup = section.PageSetup;
				GalnoRas.Viewer.Options.PageSize pageSize = EmailOptions.PageSize;
				ConvertPageSize(pageSetup, pageSize);
			}
		}
	}

	private void ComputeAutoPageSize()
	{
		List<ZenbeMex.Drawing.Shape> list = FindShapes();
		List<ZenbeMex.Section> list2 = FindSections();
		// Without at least one shape and one section there is nothing to fit, and the two width
		// helpers need non-empty lists.
		if (list.Count <= 0 || list2.Count <= 0)
		{
			return;
		}
		double num = GetWidestShapeWidth(list);
		double num2 = GetWidestPageWidth(list2);
		// Only widening happens: if the widest shape is 700 and the widest page 612 with margins
		// of 72 each, every section becomes a custom paper of width 700 + 72 + 72 = 844; if the
		// shape fits, pages are untouched.
		if (num > num2)
		{
			foreach (ZenbeMex.Section item in list2)
			{
				item.PageSetup.PaperSize = ZenbeMex.PaperSize.Custom;
				item.PageSetup.PageWidth = num + item.PageSetup.LeftMargin + item.PageSetup.RightMargin;
			}
		}
	}

	private void ConvertPageSize(ZenbeMex.PageSetup result, GalnoRas.Viewer.Options.PageSize pageSize)
	{
		// Unknown has no paper equivalent; callers route Unknown to ComputeAutoPageSize, so
		// reaching this throw means a caller skipped that check.
		if (pageSize == GalnoRas.Viewer.Options.PageSize.Unknown)
		{
			throw new GalnoRasViewerException("Unable to convert Unknown page size intoAspose.Words.PageSetup, please set any other value for the page size.");
		}
		switch (pageSize)
		{
		case GalnoRas.Viewer.Options.PageSize.Letter:
			result.PaperSize = ZenbeMex.PaperSize.Letter;
			break;
		case GalnoRas.Viewer.Options.PageSize.Ledger:
			result.PaperSize = ZenbeMex.PaperSize.Ledger;
			break;
		case GalnoRas.Viewer.Options.PageSize.A4:
			result.PaperSize = ZenbeMex.PaperSize.A4;
			break;
		case GalnoRas.Viewer.Options.PageSize.A3:
			result.PaperSize = ZenbeMex.PaperSize.A3;
			break;
		case GalnoRas.Viewer.Options.PageSize.A2:
			// The paper-size enumeration used here has no member for the larger sizes, so these
			// cases set a custom paper with explicit width and height.
			result.PaperSize = ZenbeMex.PaperSize.Custom;
			result.PageWidth = 1191.0;
			result.PageHeight = 1684.0;
			break;
		case GalnoRas.Viewer.Options.PageSize.A1:
			result.PaperSize = ZenbeMex.PaperSize.Custom;
			result.PageWidth = 1684.0;
			result.PageHeight = 2384.0;
			break;
		case GalnoRas.Viewer.Options.PageSize.A0:
			result.PaperSize = ZenbeMex.PaperSize.Custom;
			result.PageWidth = 2384.0;
			result.PageHeight = 3370.0;
			break;
		}
	}

	private double GetWidestPageWidth(List<ZenbeMex.Section> sections)
	{
		// Precondition: the list is non-empty, as ComputeAutoPageSize checks before calling.
		double pageWidth = sections[0].PageSetup.PageWidth;
		for (int i = 1; i < sections.Count; i++)
		{
			if (sections[i].PageSetup.PageWidth > pageWidth)
			{
				pageWidth = sections[i].PageSetup.PageWidth;
			}
		}
		return pageWidth;
	}

	private double GetWidestShapeWidth(List<ZenbeMex.Drawing.Shape> shapes)
	{
		// Precondition: the list is non-empty, as ComputeAutoPageSize checks before calling.
		double width = shapes[0].Width;
		for (int i = 1; i < shapes.Count; i++)
		{
			if (shapes[i].Width > width)
			{
				width = shapes[i].Width;
			}
		}
		return width;
	}

	private List<ZenbeMex.Drawing.Shape> FindShapes()
	{
		ZenbeMex.Drawing.Shape shape = null;
		List<ZenbeMex.Drawing.Shape> list = new List<ZenbeMex.Drawing.Shape>();
		// The deep search (second argument true) gathers shapes nested anywhere in the document,
		// not just top-level ones.
		foreach (ZenbeMex.Node childNode in GetDocument().GetChildNodes(ZenbeMex.NodeType.Shape, true))
		{
			shape = childNode as ZenbeMex.Drawing.Shape;
			if (shape == null)
			{
				continue;
			}
			list.Add(shape);
		}
		return list;
	}

	private List<ZenbeMex.Section> FindSections()
	{
		ZenbeMex.Section section = null;
		List<ZenbeMex.Section> list = new List<ZenbeMex.Section>();
		foreach (ZenbeMex.Node childNode in GetDocument().GetChildNodes(ZenbeMex.NodeType.Section, true))
		{
			section = childNode as ZenbeMex.Section;
			if (section == null)
			{
				continue;
			}
			list.Add(section);
		}
		return list;
	}

	/// <summary>
	/// Rewrites the Date header as local time in the current culture's short date and time form
	/// followed by the UTC offset. Only the first header whose key matches "date" ignoring case is
	/// replaced, and nothing changes when no such header exists.
	/// </summary>
	private static void FixEmailDate(Aspose.Email.MailMessage message)
	{
		DateTime date = message.Date;
		DateTime dateTime = date.ToLocalTime();
		string[] allKeys = message.Headers.AllKeys;
		foreach (string text in allKeys)
		{
			if (text.Equals("date", StringComparison.InvariantCultureIgnoreCase))
			{
				string text2 = dateTime.ToString("g", CultureInfo.CurrentCulture);
				string text3 = dateTime.ToString("zzz", CultureInfo.CurrentCulture);
				message.Headers[text] = text2 + " " + text3;
				break;
			}
		}
	}

	private Aspose.Email.LoadOptions CreateLoadOptions(Encoding encoding)
	{
		Aspose.Email.LoadOptions loadOptions;
		// The load options type follows the file extension; any other type yields null.
		switch (FileTypeResolver.ResolveFileType(GetFileExtension()))
		{
		case DocumentFormat2.Eml:
			loadOptions = new Aspose.Email.EmlLoadOptions();
			break;
		case DocumentFormat2.Emlx:
			loadOptions = new Aspose.Email.EmlxLoadOptions();
			break;
		case DocumentFormat2.Msg:
			loadOptions = new Aspose.Email.MsgLoadOptions();
			break;
		case DocumentFormat2.Html:
			loadOptions = new Aspose.Email.HtmlLoadOptions();
			break;
		case DocumentFormat2.Mht:
			loadOptions = new Aspose.Email.MhtmlLoadOptions();
			break;
		default:
			loadOptions = null;
			break;
		}
		// The preferred encoding is set only for a recognised type and a non-null encoding that
		// differs from Encoding.Default.
		if (loadOptions != null && encoding != null && !encoding.Equals(Encoding.Default))
		{
			loadOptions.PreferredTextEncoding = encoding;
		}
		return loadOptions;
	}

	protected override ViewInfo CreateViewInfo(CancellationToken token)
	{
		List<Page> list = CreatPages();
		return new ViewInfo(FileType(), list);
	}

	private List<Page> CreatPages()
	{
		// Every page is given the size of the first page, truncated to whole points, and pages are
		// numbered from 1.
		SizeF sizeInPoints = GetDocument().GetPageInfo(0).SizeInPoints;
		List<Page> list = new List<Page>();
		for (int i = 1; i <= PageCount(); i++)
		{
			list.Add(new Page(i, true, (int)sizeInPoints.Width, (int)sizeInPoints.Height));
		}
		return list;
	}

	public override List<Attachment> GetAttachments(CancellationToken token)
	{
		List<Attachment> result = new List<Attachment>();
		// Shared across the loop so every generated untitled number is reserved and no two unnamed
		// attachments get the same name.
		List<int> list = new List<int>();
		GetLogger().Trace("Reading attachments.");
		if (message.Attachments == null)
		{
			return result;
		}
		for (int i = 0; i < message.Attachments.Count; i++)
		{
			// Cancellation is checked before each attachment, so a cancelled request stops between
			// attachments rather than mid-read.
			CancellationHelper.ThrowIfCancellationRequested(token, GetLogger());
			GetLogger().Trace($"Reading attachment with index {i}.");
			Aspose.Email.Attachment attachment = message.Attachments[i];
			FileType fileType = GetFattyFileType(attachment);
			string text = attachment.Name;
			if (string.IsNullOrEmpty(text))
			{
				text = CreateUntitledAttachmentName(list);
			}
			// The resolved name is passed as both name arguments, and the size is the length of
			// the attachment's content stream.
			Attachment attachment2 = new Attachment(attachment.ContentId, text, text, fileType, attachment.ContentStream.Length);
			result.Add(attachment2);
		}
		return result;
	}

	/// <summary>
	/// Reserves every number N already used in a name of the form "Untitled attachment N", then
	/// picks a random unused number from 0 to 49, or from 0 to the count of reserved numbers once
	/// 50 or more are reserved. Example: an existing "Untitled attachment 7" keeps 7 from being
	/// chosen.
	/// </summary>
	private string CreateUntitledAttachmentName(List<int> numberUntitledAttachments)
	{
		string text = "Untitled attachment";
		for (int i = 0; i < message.Attachments.Count; i++)
		{
			string text2 = message.Attachments[i].Name;
			if (!string.IsNullOrEmpty(text2))
			{
				// Removing the prefix and trimming leaves just the number; a bare numeric name
				// such as "12" also parses and reserves 12.
				string text3 = text2.Replace(text, string.Empty).Trim();
				if (int.TryParse(text3, out var result) && !numberUntitledAttachments.Contains(result))
				{
					numberUntitledAttachments.Add(result);
				}
			}
		}
		Random random = new Random();
		// Next excludes its upper bound, and maxValue always exceeds the reserved count, so at
		// least one number in range is free and the retry loop ends.
		int maxValue = Math.Max(50, numberUntitledAttachments.Count + 1);
		int num = random.Next(0, maxValue);
		while (numberUntitledAttachments.Contains(num))
		{
			num = random.Next(0, maxValue);
		}
		numberUntitledAttachments.Add(num);
		return $"{text} {num}";
	}

	private FileType GetFattyFileType(Aspose.Email.Attachment attachment)
	{
		// The name's extension takes priority; the MIME media type is used only when the name has
		// no extension, and Unknown when neither is available.
		string extension = Path.GetExtension(attachment.Name);
		if (!string.IsNullOrEmpty(extension))
		{
			return GalnoRas.Viewer.FileType.FromExtension(extension);
		}
		if (attachment.ContentType != null && attachment.ContentType.MediaType != null)
		{
			return GetTypeFromMedia(attachment.ContentType.MediaType);
		}
		return GalnoRas.Viewer.FileType.Unknown;
	}

	private FileType GetTypeFromMedia(string mediaType)
	{
		if (!string.IsNullOrEmpty(mediaType))
		{
			return GalnoRas.Viewer.FileType.FromMediaType(mediaType);
		}
		return GalnoRas.Viewer.FileType.Unknown;
	}

	private void ExecuteStream(Stream source, Stream destination)
	{
		StreamHelpers2.CopyStream(source, destination);
		// The source is rewound after copying so it can be read again; a non-seekable source stays
		// at its end.
		if (source.CanSeek)
		{
			source.Position = 0L;
		}
	}

	protected override void DisposeResources(bool disposing)
	{
		// The flag makes repeated disposal release the message only once, while the base cleanup
		// still runs on every call.
		if (!disposed)
		{
			if (disposing && message != null)
			{
				message.Dispose();
			}
			disposed = true;
		}
		base.DisposeResources(disposing);
	}

	private sealed class AttachmentNameHolder
	{
		public string Name;
	}
}
