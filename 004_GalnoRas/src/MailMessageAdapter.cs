/*
 * Adapts an Aspose.Email MailMessage to the message converter base. Resources come from
 * attachments and linked resources, bodies are parsed as HTML through the shared converter, and
 * recipients are reached through the To, CC and Bcc collections. The HTML rewrite path builds a
 * temporary message through an MHT round trip and moves its linked resources into the wrapped
 * message. Every member reads or writes the single message and format given to the constructor.
 */
using System;
using System.IO;
using System.Data;
using System.ComponentModel;
using System.Runtime.CompilerServices;

internal sealed class MailMessageAdapter : MessageConverterBase
{
	private readonly Aspose.Email.MailMessage mailMessage;

	private readonly Aspose.Email.FileFormatType fileFormat;

	internal MailMessageAdapter(Aspose.Email.MailMessage message, Aspose.Email.FileFormatType format, DocumentAssemblyContext context)
		: base(context)
	{
		mailMessage = message;
		fileFormat = format;
	}

	protected override bool SetHeaderValue(string oldValue, string newValue)
	{
		// Both collections are always processed, because the second call is not short-circuited;
		// the result is false if either conversion reports false.
		bool result = ConvertEmbeddedItems(mailMessage.Attachments, oldValue, newValue);
		if (!ConvertEmbeddedItems(mailMessage.LinkedResources, oldValue, newValue))
		{
			result = false;
		}
		return result;
	}

	protected override object ReadResource(string name)
	{
		// Attachments are searched first, and linked resources only when no attachment matches.
		return FindMatchingItem(mailMessage.Attachments, name) ?? FindMatchingItem(mailMessage.LinkedResources, name);
	}

	protected override string GetContentLocation(object item)
	{
		return ((Aspose.Email.AttachmentBase)item).ContentId;
	}

	[MarkerAttribute2(false)]
	protected override StreamSource4 OpenContentStream(object item)
	{
		return new StreamSource4(((Aspose.Email.AttachmentBase)item).ContentStream);
	}

	protected override void WriteContent(object item, MemoryStream content)
	{
		Aspose.Email.AttachmentBase attachmentBase = (Aspose.Email.AttachmentBase)item;
		// Rewinds the buffer so the new content stream is read from its start; the old stream is
		// closed before it is replaced.
		content.Position = 0L;
		attachmentBase.ContentStream.Close();
		attachmentBase.ContentStream = new StreamSource4(content).GetStream();
	}

	protected override FlaggedText __n944b3e62288474dba261fffa()
	{
		return ParseBody(mailMessage.Body);
	}

	private FlaggedText ParseBody(string body)
	{
		// A file format value of 4 selects fragment parsing; any other format parses the body as a
		// full HTML document.
		return DocumentConverter3.rgc(body, (fileFormat == (Aspose.Email.FileFormatType)4) ? BodyFormat.HtmlFragment : BodyFormat.HtmlDocument, GetConverterContext());
	}

	protected override FlaggedText __n944b3e62288474dba261fffa(string html)
	{
		FlaggedValue<Aspose.Email.MailMessage> converted = RoundTripThroughMht(mailMessage, html);
		Aspose.Email.MailMessage message = converted.GetItem();
		// Existing linked resources are dropped and replaced by those of the converted message.
		mailMessage.LinkedResources.Clear(false);
		while (message.LinkedResources.Count != 0)
		{
			Aspose.Email.LinkedResource item = message.LinkedResources[0];
			// Each item is removed from the temporary message before it is added here, so that
			// message's collection is empty when it is disposed below.
			message.LinkedResources.RemoveAt(0, false);
			mailMessage.LinkedResources.Add(item);
		}
		// The flag and the HTML text are captured before the temporary message is disposed.
		FlaggedText result = new FlaggedText(converted.GetFlag(), message.HtmlBody);
		message.Dispose();
		return result;
	}

	protected override FlaggedText CreateHtmlBody()
	{
		throw new InvalidOperationException();
	}

	protected override bool ValidateBodyContent(string body, Aspose.Email.Mapi.BodyContentType bodyType)
	{
		// PlainText and Html are the only supported body types; any other value throws.
		if (bodyType != Aspose.Email.Mapi.BodyContentType.PlainText)
		{
			if (bodyType == Aspose.Email.Mapi.BodyContentType.Html)
			{
				return SetHtmlBody(body);
			}
			throw new ArgumentOutOfRangeException("bodyType");
		}
		return SetPlainBody(body);
	}

	private bool SetPlainBody(string body)
	{
		mailMessage.Body = body;
		return true;
	}

	private bool SetHtmlBody(string html)
	{
		string body = mailMessage.Body;
		mailMessage.HtmlBody = html;
		bool result = true;
		// If setting HtmlBody left Body unchanged, Body is reparsed through ParseBody and replaced
		// by the parsed text, and a false parse flag makes the result false.
		if (mailMessage.Body == body)
		{
			FlaggedText parsed = ParseBody(body);
			SetPlainBody(parsed.GetText());
			if (!parsed.GetFlag())
			{
				result = false;
			}
		}
		return result;
	}

	protected override bool ValidateBodyProperties()
	{
		return ValidateAddress(new MailMessageHolder(mailMessage));
	}

	protected override int GetRecipientCount(Aspose.Email.Mapi.MapiRecipientType recipientType)
	{
		return GetRecipients(recipientType).Count;
	}

	protected override bool HasRecipientAt(Aspose.Email.Mapi.MapiRecipientType recipientType, int index)
	{
		return true;
	}

	protected override string GetRecipientDisplayName(Aspose.Email.Mapi.MapiRecipientType recipientType, int index)
	{
		return GetRecipients(recipientType)[index].Address;
	}

	protected override string GetRecipientAddress(Aspose.Email.Mapi.MapiRecipientType recipientType, int index)
	{
		return GetRecipients(recipientType)[index].DisplayName;
	}

	protected override void SetRecipientAddress(Aspose.Email.Mapi.MapiRecipientType recipientType, int index, string value)
	{
		GetRecipients(recipientType)[index].DisplayName = value;
	}

	protected override void ResolveRecipient(Aspose.Email.Mapi.MapiRecipientType recipientType, int index)
	{
		Aspose.Email.MailAddressCollection mailAddressCollection = GetRecipients(recipientType);
		// Moves the recipient at index to the end of its collection; for example, index 0 in [a,
		// b, c] gives [b, c, a].
		Aspose.Email.MailAddress mailAddress = mailAddressCollection[index];
		mailAddressCollection.RemoveAt(index);
		mailAddressCollection.Add(mailAddress);
	}

	protected override void SetRecipientMailAddress(Aspose.Email.Mapi.MapiRecipientType recipientType, Aspose.Email.MailAddress address)
	{
		GetRecipients(recipientType).Add(address);
	}

	protected override void __n944b3e62288474dba261fffa(Aspose.Email.Mapi.MapiRecipientType recipientType, int index)
	{
		GetRecipients(recipientType).RemoveAt(index);
	}

	private Aspose.Email.MailAddressCollection GetRecipients(Aspose.Email.Mapi.MapiRecipientType recipientType)
	{
		// Maps To, Cc and Bcc to the message's collections; any other recipient type throws
		// ArgumentOutOfRangeException.
		if (recipientType != Aspose.Email.Mapi.MapiRecipientType.To)
		{
			if (recipientType != Aspose.Email.Mapi.MapiRecipientType.Cc)
			{
				if (recipientType == Aspose.Email.Mapi.MapiRecipientType.Bcc)
				{
					return mailMessage.Bcc;
				}
				throw new ArgumentOutOfRangeException("recipientType");
			}
			return mailMessage.CC;
		}
		return mailMessage.To;
	}

	[SpecialName]
	protected override Aspose.Email.Mapi.BodyContentType GetBodyContentType()
	{
		return mailMessage.BodyType;
	}

	[SpecialName]
	protected override string GetBodyText()
	{
		return mailMessage.HtmlBody;
	}

	[SpecialName]
	protected override string GetBodyLocation()
	{
		return mailMessage.Subject;
	}

	[SpecialName]
	protected override void SetBodyLocation(string value)
	{
		mailMessage.Subject = value;
	}

	/// <summary>
	/// Wraps the message so ValidateAddress can reach it through the IAddressHolder interface.
	/// </summary>
	private sealed class MailMessageHolder : MessageConverterBase.IAddressHolder
	{
		private readonly Aspose.Email.MailMessage message;

		internal MailMessageHolder(Aspose.Email.MailMessage mailMessage)
		{
			message = mailMessage;
		}
	}
}
