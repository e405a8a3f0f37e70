/*
 * Adds the mail header block to a document and copies its subject and date into the parent's mail
 * message. The subject is read from the first span of the content's first child, which must be a
 * heading. The date is read from the first span of the last child, which must be a div.
 * ApplyHeaders first adds the title kind and the container classes to the content context and then
 * copies; ApplyMailHeaders only copies. Every step returns early when IsFormat rejects its flags
 * or an expected element is missing.
 */
using System.Globalization;
using GalnoRas.Editor.Options;

/// <exclude />
internal sealed partial class MailHeaderComponent : WrapperBase<ExcludedFooterChild>
{
	internal override CssClassList3 GetContainerClasses()
	{
		return new CssClassList3("d-flex align-items-end pb-2 mb-2 border-bottom", true);
	}

	internal static MailHeaderComponent Create(IMailExporter exporter)
	{
		return new MailHeaderComponent(exporter);
	}

	internal static MailHeaderComponent Create(IMailExporter exporter, ExcludedFooterChild footerChild)
	{
		// Creating the component with a footer child fails with InvalidFormatException when that
		// child's resolved title is null or empty.
		if (string.IsNullOrEmpty(MailHeaderKind.Title.ResolveValue(footerChild)))
			throw new GalnoRas.Editor.InvalidFormatException("You're trying to convert an invalid HTML document.");

		return new MailHeaderComponent(exporter, footerChild);
	}

	internal void ApplyMailHeaders()
	{
		if (!IsFormat(MailMessageOutput.Subject | MailMessageOutput.Date))
			return;

		Aspose.Email.MailMessage aMailMessage = parent.Message();
		SetSubject(aMailMessage);
		SetDate(aMailMessage);
	}

	internal void ApplyHeaders()
	{
		if (!IsFormat(MailMessageOutput.Subject | MailMessageOutput.Date))
			return;

		content.GetContext().Add(MailHeaderKind.Title);

		// GetContainerClasses builds a new list on each call, so the null check and AddRange work
		// on separate but equal instances.
		if (GetContainerClasses() != null)
			content.GetContext().AddRange(GetContainerClasses());

		Aspose.Email.MailMessage aMailMessage = parent.Message();
		SetSubject(aMailMessage);
		SetDate(aMailMessage);
	}

	private void SetDate(Aspose.Email.MailMessage mailMessage)
	{
		if (!IsFormat(MailMessageOutput.Date))
			return;

		DivElement2 lastElement = content.LastChildElement() as DivElement2;
		if (lastElement == null)
			return;

		SpanElement2 span = lastElement.FirstChildElement() as SpanElement2;
		if (span == null)
			return;

		// The span is serialized with default settings and parsed with the invariant culture. Text
		// that does not parse leaves the message date unchanged.
		if (System.DateTime.TryParse(span.Serialize(HtmlSerializerSettings.CreateDefault()),
			DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out var date))
		{
			mailMessage.Date = date;
		}
	}

	private void SetSubject(Aspose.Email.IMessage message)
	{
		if (!IsFormat(MailMessageOutput.Subject))
			return;

		Heading heading = content.FirstChildElement() as Heading;
		if (heading == null)
			return;

		SpanElement2 span = heading.FirstChildElement() as SpanElement2;
		if (span == null)
			return;

		// Unlike SetDate, the subject is serialized with a newly constructed
		// HtmlSerializerSettings instead of CreateDefault.
		message.Subject = span.Serialize(new HtmlSerializerSettings());
	}
}
