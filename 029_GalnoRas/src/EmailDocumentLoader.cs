/*
 * Turns a loaded mail message into a paged document and reports its pages, header fields and
 * attachments. Load copies the email options from the view options, then builds the document on
 * the first call and rebuilds it later only when the default font name or the field text map
 * differs from the copy taken at the last build. A build converts the message, with a
 * re-serialised HTML body when it has one, and then sizes the pages: the Auto page size widens
 * sections to fit the widest shape, and any other size sets a fixed paper size on each section.
 * The header fields read by ReadHeaders and the built payload feed CreateViewInfo, and
 * ReleaseManaged disposes the message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using ZenbeMex.Saving;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using IO = System.IO;
using MailMessage = Aspose.Email.MailMessage;

internal sealed class EmailDocumentLoader : DocumentViewerBase<ZenbeMex.Document>
{
	/// <summary>
	/// Source message for conversion and attachment listing; its HtmlBody is replaced during
	/// conversion, and it is disposed in ReleaseManaged.
	/// </summary>
	private MailMessage mailMessage;

	/// <summary>
	/// The header values captured by ReadHeaders are passed unchanged into the view info built by
	/// CreateViewInfo.
	/// </summary>
	private DateTime date;

	private string subject;

	private string sender;

	private LoadOptions loadOptions;

	private EmailOptions emailOptions;

	private CancellationToken cancellationToken;

	/// <summary>
	/// Together with fieldTextMap, a copy of the options used for the last build, compared by
	/// OptionsChanged to decide whether to rebuild.
	/// </summary>
	private string defaultFontName;

	private Dictionary<Field, string> fieldTextMap;

	private bool disposed;

	/// <summary>
	/// Makes the first Load build the document unconditionally, since no options copy exists yet to
	/// compare with.
	/// </summary>
	private bool firstLoad = true;

	public EmailDocumentLoader(ILogger logger)
		: base(logger)
	{
	}

	private EmailOptions GetEmailOptions()
	{
		return emailOptions;
	}

	private void SetEmailOptions(EmailOptions options)
	{
		emailOptions = options;
	}

	private CancellationToken GetCancellationToken()
	{
		return cancellationToken;
	}

	private void SetCancellationToken(CancellationToken token)
	{
		cancellationToken = token;
	}

	/// <summary>
	/// HTML rendering with the Auto page size is reported as one page; every other case uses the
	/// built document's own page count.
	/// </summary>
	protected override int CountPages()
	{
		if (!IsHtmlRendering() || GetEmailOptions().PageSize != PageSize.Auto)
		{
			return Payload().PageCount;
		}
		return 1;
	}

	/// <summary>
	/// The callback carries the cancellation token stored on this loader, so it reflects whatever
	/// token was last set through SetCancellationToken.
	/// </summary>
	public IDocumentSavingCallback CreateResourceCallback()
	{
		return new CancellationSavingCallback(GetCancellationToken(), Logger());
	}

	/// <summary>
	/// Passes this loader, both option objects and the token, in that order, to ResourceHost's
	/// Invoke, together with the resource stream and an identifier string.
	/// </summary>
	protected override void LoadDocument(LoadOptions options, BaseViewOptions viewOptions, CancellationToken token)
	{
		object[] args = new object[4] { this, options, viewOptions, token };
		ResourceHost.GetHost().Invoke(ResourceHost.GetResourceStream(), "H;RR=<)luL", args);
	}

	private ZenbeMex.Document ConvertMessage(BaseViewOptions viewOptions)
	{
		ZenbeMex.Loading.IResourceLoadingCallback resourceCallback = ResourceCallbacks.Create(loadOptions, Logger());
		// The HTML body is processed only when it has non-blank content and the message marks its
		// body as HTML; otherwise the message is converted with its body unchanged.
		if (!string.IsNullOrWhiteSpace(mailMessage.HtmlBody) && mailMessage.IsBodyHtml)
		{
			RuleCollection rules = new RuleCollection();
			HtmlExportDocument document = ResourceLoader2.LoadDocument(mailMessage.HtmlBody, (IEnumerable<IFileHandle>)null, rules);
			FormulaProcessor.CountFormulas(document);
			// The parsed body is formatted back to text with default render options and written
			// into the message, so the converter below receives the re-serialised HTML; each rule
			// collected while parsing is then logged as a warning.
			string text = document.Format(RenderOptions.CreateDefault());
			mailMessage.HtmlBody = text;
			foreach (INamed2 rule in rules)
			{
				Logger().Warning(rule.GetDisplayName());
			}
		}
		return EmailDocumentConverter.ConvertToDocument(mailMessage, viewOptions.DefaultFontName, GetEmailOptions(), resourceCallback);
	}

	/// <summary>
	/// Captures date, subject and sender before LocalizeDateHeader rewrites the date header, so the
	/// stored date is the message's own value; sender is null when the message has no From address.
	/// </summary>
	private void ReadHeaders(MailMessage message)
	{
		date = message.Date;
		subject = message.Subject;
		sender = ((message.From == null) ? ((string)null) : message.From.OriginalAddressString);
		LocalizeDateHeader(message);
	}

	/// <summary>
	/// Email options are refreshed on every call, before the change check, so OptionsChanged
	/// compares against the current options' field map.
	/// </summary>
	public override void Load(BaseViewOptions viewOptions)
	{
		ApplyOptions(viewOptions);
		if (firstLoad)
		{
			RememberOptions(viewOptions);
			RebuildDocument(viewOptions);
			firstLoad = false;
		}
		else if (OptionsChanged(viewOptions))
		{
			// The copy must be taken before rebuilding so the next Load compares against the
			// options this build used.
			RememberOptions(viewOptions);
			RebuildDocument(viewOptions);
		}
	}

	/// <summary>
	/// The field map is copied entry by entry into a new dictionary, so later edits to the caller's
	/// map show up as a change instead of altering the stored copy.
	/// </summary>
	private void RememberOptions(BaseViewOptions viewOptions)
	{
		defaultFontName = viewOptions.DefaultFontName;
		if (GetEmailOptions().FieldTextMap != null)
		{
			fieldTextMap = new Dictionary<Field, string>();
			foreach (KeyValuePair<Field, string> item in GetEmailOptions().FieldTextMap)
			{
				fieldTextMap.Add(item.Key, item.Value);
			}
		}
	}

	private bool OptionsChanged(BaseViewOptions viewOptions)
	{
		if (defaultFontName != viewOptions.DefaultFontName)
		{
			return true;
		}
		// A differing field text map also forces a rebuild, even when the font name is unchanged.
		if (!Enumerables.SequenceEquals(fieldTextMap, GetEmailOptions().FieldTextMap))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Page sizing runs after the new payload is stored, because both sizing paths read the
	/// sections and shapes of the payload.
	/// </summary>
	private void RebuildDocument(BaseViewOptions viewOptions)
	{
		Payload(ConvertMessage(viewOptions));
		ApplyPageSize();
	}

	private void ApplyOptions(BaseViewOptions viewOptions)
	{
		SetEmailOptions(viewOptions.EmailOptions);
	}

	/// <summary>
	/// Auto cannot go through SetPaperSize, which rejects it, so it takes the shape-fitting path
	/// instead.
	/// </summary>
	private void ApplyPageSize()
	{
		if (GetEmailOptions().PageSize == PageSize.Auto)
		{
			FitPageWidthToShapes();
			return;
		}
		ApplyPaperSizeToSections();
	}

	private void ApplyPaperSizeToSections()
	{
		foreach (ZenbeMex.Section item in (ZenbeMex.NodeCollection)Payload().Sections)
		{
			ZenbeMex.Section section = item as ZenbeMex.Section;
			if (section != null)
			{
				SetPaperSize(section.PageSetup, GetEmailOptions().PageSize);
			}
		}
	}

	/// <summary>
	/// Does nothing when the document has no shapes or no sections, or when the widest shape is no
	/// wider than the widest section page; otherwise every section gets a custom paper size.
	/// </summary>
	private void FitPageWidthToShapes()
	{
		List<ZenbeMex.Drawing.Shape> shapes = CollectShapes();
		List<ZenbeMex.Section> sections = CollectSections();
		if (shapes.Count <= 0 || sections.Count <= 0)
		{
			return;
		}
		double maxShapeWidth = MaxShapeWidth(shapes);
		double maxSectionWidth = MaxSectionWidth(sections);
		if (maxShapeWidth <= maxSectionWidth)
		{
			return;
		}
		foreach (ZenbeMex.Section item in sections)
		{
			item.PageSetup.PaperSize = ZenbeMex.PaperSize.Custom;
			// Each section keeps its own margins: a widest shape of 700 with left and right
			// margins of 72 each gives a page width of 700 + 72 + 72 = 844.
			item.PageSetup.PageWidth = maxShapeWidth + item.PageSetup.LeftMargin + item.PageSetup.RightMargin;
		}
	}

	/// <summary>
	/// Auto throws here; sizes not named in the switch leave the page setup unchanged.
	/// </summary>
	private void SetPaperSize(ZenbeMex.PageSetup pageSetup, PageSize pageSize)
	{
		if (pageSize == PageSize.Auto)
		{
			throw new GalnoRasViewerException(StringTable.Lookup(678675320));
		}
		switch (pageSize)
		{
		case PageSize.Letter:
			pageSetup.PaperSize = ZenbeMex.PaperSize.Letter;
			break;
		case PageSize.Ledger:
			pageSetup.PaperSize = ZenbeMex.PaperSize.Ledger;
			break;
		case PageSize.A4:
			pageSetup.PaperSize = ZenbeMex.PaperSize.A4;
			break;
		case PageSize.A3:
			pageSetup.PaperSize = ZenbeMex.PaperSize.A3;
			break;
		// A2, A1 and A0 are set as custom sizes, each width equalling the next smaller size's
		// height: 1191 by 1684, 1684 by 2384 and 2384 by 3370.
		case PageSize.A2:
			pageSetup.PaperSize = ZenbeMex.PaperSize.Custom;
			pageSetup.PageWidth = 1191.0;
			pageSetup.PageHeight = 1684.0;
			break;
		case PageSize.A1:
			pageSetup.PaperSize = ZenbeMex.PaperSize.Custom;
			pageSetup.PageWidth = 1684.0;
			pageSetup.PageHeight = 2384.0;
			break;
		case PageSize.A0:
			pageSetup.PaperSize = ZenbeMex.PaperSize.Custom;
			pageSetup.PageWidth = 2384.0;
			pageSetup.PageHeight = 3370.0;
			break;
		}
	}

	/// <summary>
	/// Reads element 0 first, so the list must be non-empty; FitPageWidthToShapes checks this
	/// before calling. MaxShapeWidth has the same precondition.
	/// </summary>
	private double MaxSectionWidth(List<ZenbeMex.Section> sections)
	{
		double num = sections[0].PageSetup.PageWidth;
		for (int i = 1; i < sections.Count; i++)
		{
			if (sections[i].PageSetup.PageWidth > num)
			{
				num = sections[i].PageSetup.PageWidth;
			}
		}
		return num;
	}

	private double MaxShapeWidth(List<ZenbeMex.Drawing.Shape> shapes)
	{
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

	private List<ZenbeMex.Drawing.Shape> CollectShapes()
	{
		List<ZenbeMex.Drawing.Shape> list = new List<ZenbeMex.Drawing.Shape>();
		foreach (ZenbeMex.Node childNode in ((ZenbeMex.CompositeNode)Payload()).GetChildNodes(ZenbeMex.NodeType.Shape, true))
		{
			ZenbeMex.Drawing.Shape shape = childNode as ZenbeMex.Drawing.Shape;
			if (shape != null)
			{
				list.Add(shape);
			}
		}
		return list;
	}

	private List<ZenbeMex.Section> CollectSections()
	{
		List<ZenbeMex.Section> list = new List<ZenbeMex.Section>();
		foreach (ZenbeMex.Node childNode in ((ZenbeMex.CompositeNode)Payload()).GetChildNodes(ZenbeMex.NodeType.Section, true))
		{
			ZenbeMex.Section section = childNode as ZenbeMex.Section;
			if (section != null)
			{
				list.Add(section);
			}
		}
		return list;
	}

	/// <summary>
	/// Rewrites only the first header whose key matches the table entry, ignoring case under the
	/// invariant culture; a message without such a header is left unchanged.
	/// </summary>
	private static void LocalizeDateHeader(MailMessage message)
	{
		DateTime messageDate = message.Date;
		DateTime dateTime = messageDate.ToLocalTime();
		string[] allKeys = message.Headers.AllKeys;
		foreach (string text in allKeys)
		{
			if (text.Equals(StringTable.Lookup(678675180), StringComparison.InvariantCultureIgnoreCase))
			{
				string text2 = dateTime.ToString(StringTable.Lookup(678675193), CultureInfo.CurrentCulture);
				string text3 = dateTime.ToString(StringTable.Lookup(678675185), CultureInfo.CurrentCulture);
				// The new value is the local-time date formatted with two patterns in the current
				// culture, joined by a separator entry from the string table.
				message.Headers[text] = text2 + StringTable.Lookup(678437205) + text3;
				return;
			}
		}
	}

	/// <summary>
	/// The option type follows the format resolved from the file extension; an unrecognised format
	/// gives null.
	/// </summary>
	private Aspose.Email.LoadOptions CreateLoadOptions(System.Text.Encoding encoding)
	{
		Aspose.Email.LoadOptions emailLoadOptions = MimeTypeResolver.FromFileName(FileExtension()) switch
		{
			FileFormat2.Msg => new Aspose.Email.MsgLoadOptions(), 
			FileFormat2.Eml => new Aspose.Email.EmlLoadOptions(), 
			FileFormat2.Emlx => new Aspose.Email.EmlxLoadOptions(), 
			FileFormat2.Mhtml => new Aspose.Email.MhtmlLoadOptions(), 
			FileFormat2.Html => new Aspose.Email.HtmlLoadOptions(), 
			_ => null, 
		};
		// An encoding is applied only when options exist and the encoding is non-null and differs
		// from Encoding.Default.
		if (emailLoadOptions != null && encoding != null && !encoding.Equals(System.Text.Encoding.Default))
		{
			emailLoadOptions.PreferredTextEncoding = encoding;
		}
		return emailLoadOptions;
	}

	protected override ViewInfo CreateViewInfo(CancellationToken token)
	{
		List<GalnoRas.Viewer.Results.Page> pages = CreatePages();
		return new MailMessageViewInfo(PageCount(), pages, date, subject, sender);
	}

	/// <summary>
	/// Every page is given the first page's size, truncated to whole units, and pages are numbered
	/// from 1 to PageCount.
	/// </summary>
	private List<GalnoRas.Viewer.Results.Page> CreatePages()
	{
		ZenbeMex.Rendering.PageInfo pageInfo = Payload().GetPageInfo(0);
		float widthInPoints = pageInfo.WidthInPoints;
		float heightInPoints = pageInfo.HeightInPoints;
		List<GalnoRas.Viewer.Results.Page> list = new List<GalnoRas.Viewer.Results.Page>();
		for (int i = 1; i <= PageCount(); i++)
		{
			list.Add(new GalnoRas.Viewer.Results.Page(i, true, (int)widthInPoints, (int)heightInPoints));
		}
		return list;
	}

	/// <summary>
	/// Returns an empty list when the message has no attachment collection; cancellation is checked
	/// before each attachment, so a cancelled token stops the listing partway.
	/// </summary>
	public override List<Attachment> GetAttachments(CancellationToken token)
	{
		List<Attachment> list = new List<Attachment>();
		// Shared across all generated names in this call, so two unnamed attachments never receive
		// the same number.
		List<int> usedNumbers = new List<int>();
		Logger().Trace(StringTable.Lookup(678675151));
		if (mailMessage.Attachments == null)
		{
			return list;
		}
		for (int i = 0; i < mailMessage.Attachments.Count; i++)
		{
			CancellationTokenExtensions.TraceAndThrowIfCancelled(token, Logger());
			Logger().Trace(string.Format(StringTable.Lookup(678675156), i));
			Aspose.Email.Attachment attachment = mailMessage.Attachments[i];
			GalnoRas.Viewer.FileType fileType = DetectFileType(attachment);
			string text = attachment.Name;
			if (string.IsNullOrEmpty(text))
			{
				text = GenerateAttachmentName(usedNumbers);
			}
			// The identifier is the ContentId when it is not blank, otherwise the UniqueId; the
			// reported size is the content stream's length.
			Attachment item = new Attachment((!string.IsNullOrWhiteSpace(((Aspose.Email.AttachmentBase)attachment).ContentId)) ? ((Aspose.Email.AttachmentBase)attachment).ContentId : ((Aspose.Email.AttachmentBase)attachment).UniqueId, text, text, fileType, ((Aspose.Email.AttachmentBase)attachment).ContentStream.Length);
			list.Add(item);
		}
		return list;
	}

	/// <summary>
	/// Numbers already used by names of the form prefix plus integer are excluded. The new number
	/// is drawn at random from 0 to 49, or from 0 to the count of used numbers once 50 or more are
	/// used.
	/// </summary>
	private string GenerateAttachmentName(List<int> usedNumbers)
	{
		string prefix = StringTable.Lookup(678674947);
		for (int i = 0; i < mailMessage.Attachments.Count; i++)
		{
			string name = mailMessage.Attachments[i].Name;
			if (string.IsNullOrEmpty(name))
			{
				continue;
			}
			// For example, a name made of the prefix followed by " 7" becomes "7" after removal
			// and trimming, parses to 7, and 7 is then excluded.
			string text2 = name.Replace(prefix, string.Empty).Trim();
			int result = 0;
			if (int.TryParse(text2, out result) && !Enumerables.Contains(usedNumbers, result))
			{
				usedNumbers.Add(result);
			}
		}
		Random random = new Random();
		// The range always holds more values than usedNumbers has entries, so at least one free
		// number exists and the retry loop ends; with 50 used numbers the range is 0 to 50.
		int maxValue = Math.Max(50, usedNumbers.Count + 1);
		int num = random.Next(0, maxValue);
		while (Enumerables.Contains(usedNumbers, num))
		{
			num = random.Next(0, maxValue);
		}
		usedNumbers.Add(num);
		return string.Format(StringTable.Lookup(678440289), prefix, num);
	}

	/// <summary>
	/// The name's extension takes priority; the content type's media type is used only when the
	/// name has no extension, and Unknown is returned when neither is available.
	/// </summary>
	private GalnoRas.Viewer.FileType DetectFileType(Aspose.Email.Attachment attachment)
	{
		string extension = IO.Path.GetExtension(attachment.Name);
		if (!string.IsNullOrEmpty(extension))
		{
			return GalnoRas.Viewer.FileType.FromExtension(extension);
		}
		if (((Aspose.Email.AttachmentBase)attachment).ContentType != null && ((Aspose.Email.AttachmentBase)attachment).ContentType.MediaType != null)
		{
			return FileTypeFromMediaType(((Aspose.Email.AttachmentBase)attachment).ContentType.MediaType);
		}
		return GalnoRas.Viewer.FileType.Unknown;
	}

	private GalnoRas.Viewer.FileType FileTypeFromMediaType(string mediaType)
	{
		if (!string.IsNullOrEmpty(mediaType))
		{
			return GalnoRas.Viewer.FileType.FromMediaType(mediaType);
		}
		return GalnoRas.Viewer.FileType.Unknown;
	}

	/// <summary>
	/// Rewinds only seekable sources, so that the source can be read again from its start after the
	/// copy.
	/// </summary>
	private void CopyAndRewind(IO.Stream source, IO.Stream target)
	{
		StreamExtensions.CopyTo(source, target);
		if (source.CanSeek)
		{
			source.Position = 0L;
		}
	}

	/// <summary>
	/// The disposed flag keeps the message from being disposed twice, and the message is disposed
	/// only on the disposing path; the base release runs on every call.
	/// </summary>
	protected override void ReleaseManaged(bool disposing)
	{
		if (!disposed)
		{
			if (disposing && mailMessage != null)
			{
				mailMessage.Dispose();
			}
			disposed = true;
		}
		base.ReleaseManaged(disposing);
	}
}
