/*
 * Exposes an email message as a document. The message is loaded from the source stream on first
 * use and cached, and the attachment container is built from it on demand. Plain text comes from
 * the body or from text extracted from the HTML body. Formatted text comes from saving the message
 * as HTML and reading it back as an HTML document. Disposal releases both cached objects.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using System.Collections.Generic;
using System.IO;

internal sealed class MailDocument : DocumentBase
{
	private Aspose.Email.MailMessage message;

	private MailAttachmentContainer container;

	public override bool IsValid(string feature)
	{
		if (feature == null)
		{
			return false;
		}
		// Narrows the match by length and then by first letter; a feature is supported only if it
		// exactly equals the one resource string for that branch, and null is not supported.
		switch (feature.Length)
		{
		case 4:
			return feature == ResourceStrings.GetString(844097990);
		case 6:
			switch (feature[0])
			{
			case 'I':
				return feature == ResourceStrings.GetString(844098219);
			case 'S':
				return feature == ResourceStrings.GetString(844098618);
			default:
				return false;
			}
		case 8:
			return feature == ResourceStrings.GetString(844075296);
		case 9:
			switch (feature[0])
			{
			case 'C':
				return feature == ResourceStrings.GetString(844098235);
			case 'H':
				return feature == ResourceStrings.GetString(844098601);
			case 'S':
				return feature == ResourceStrings.GetString(844098777);
			default:
				return false;
			}
		case 13:
			return feature == ResourceStrings.GetString(844098582);
		default:
			return false;
		}
	}

	public override TextReader GetPageReader(int? pageIndex, FlagsState options)
	{
		// Any specific page index yields null; a null index returns the whole body text, or an
		// empty string if there is none.
		if (pageIndex.HasValue)
		{
			return null;
		}
		string str = GetBodyText();
		return new StringReader(str ?? string.Empty);
	}

	public override TextReader GetPageTextReader(int? pageIndex, FormattedTextOptions2 options)
	{
		if (pageIndex.HasValue)
		{
			return null;
		}
		using (MemoryStream memoryStream = new MemoryStream())
		{
			// Saves the message as HTML into memory and reads that stream as an HTML document.
			GetMessage().Save(memoryStream, new Aspose.Email.HtmlSaveOptions());
			using (WordsDocumentReader reader = new WordsDocumentReader(new SourceInfo(memoryStream, FileType.HTML), new ConversionContext(null, null, null, null)))
			{
				return reader.GetPageTextReader(null, options);
			}
		}
	}

	public override IEnumerable<ContainerItem> GetContainerItems()
	{
		return GetContainer().GetItems();
	}

	public override IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PlacedBounds bounds)
	{
		// Ignores pageIndex and bounds and computes the areas from the container items.
		return DocumentUtilities.GetBoundingRectangle(GetContainerItems());
	}

	public override IEnumerable<MetadataItem> GetMetadata()
	{
		List<MetadataItem> list = new List<MetadataItem>();
		Aspose.Email.MailMessage mailMessage = GetMessage();
		list.Add(new MetadataItem(ResourceStrings.GetString(844075550), mailMessage.Subject));
		if (mailMessage.From != null)
		{
			list.Add(new MetadataItem(ResourceStrings.GetString(844076322), mailMessage.From.Address));
		}
		// The field can be read directly because the GetMessage call above has loaded it. To and
		// CC entries are always added, even when empty, while From is added only when present.
		string value = MailLoader.JoinAddresses(message.To);
		list.Add(new MetadataItem(ResourceStrings.GetString(844076511), value));
		string value2 = MailLoader.JoinAddresses(message.CC);
		list.Add(new MetadataItem(ResourceStrings.GetString(844076492), value2));
		return list;
	}

	protected override void ReleaseResources(bool disposing)
	{
		// The cached objects are disposed only when disposing is true; the base class then
		// releases its own resources.
		if (disposing)
		{
			if (message != null)
			{
				message.Dispose();
				message = null;
			}
			if (container != null)
			{
				container.Dispose();
				container = null;
			}
		}
		base.ReleaseResources(disposing);
	}

	protected override ArchiveEntryBase CreateStructureEnumerator()
	{
		// The structure comes from parsing the HTML body as a separate document.
		return new DocumentElementEnumerator(DocumentFactory.CreateDocument(DocumentUtilities.ToStringStream(GetMessage().HtmlBody), null));
	}

	private string GetBodyText()
	{
		Aspose.Email.MailMessage mailMessage = GetMessage();
		// A non-null plain body wins. Otherwise the HTML and RTF body types both extract text from
		// HtmlBody, and other types return the null Body.
		if (mailMessage.Body != null)
		{
			return mailMessage.Body;
		}
		switch (mailMessage.BodyType)
		{
		case Aspose.Email.Mapi.BodyContentType.Html:
			return DocumentFactory.ExtractText(DocumentUtilities.ToStringStream(mailMessage.HtmlBody));
		case Aspose.Email.Mapi.BodyContentType.Rtf:
			return DocumentFactory.ExtractText(DocumentUtilities.ToStringStream(mailMessage.HtmlBody));
		default:
			return mailMessage.Body;
		}
	}

	private Aspose.Email.MailMessage GetMessage()
	{
		if (message == null)
		{
			// Loaded once and cached; later calls reuse the same message.
			message = MailLoader.LoadMailMessage(GetSource().OpenStream(), GetLoadOptions());
		}
		return message;
	}

	private MailAttachmentContainer GetContainer()
	{
		if (container == null)
		{
			// Building the container needs the message, so this loads the message first if it is
			// not loaded yet.
			container = new MailAttachmentContainer(GetMessage(), GetRoot());
		}
		return container;
	}
}
