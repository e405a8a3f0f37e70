/*
 * Builds the attachment part of a rendered mail message. It acts only when attachment output is
 * selected and the message has attachments. It then tags the content context as an attachment
 * header, adds its CSS classes and passes the attachments on for rendering.
 */
using Aspose.Email;
using GalnoRas.Editor.Options;

internal sealed partial class AttachmentSection : WrapperBase<AsideElement>
{
	internal override CssClassList3 GetCssClasses()
	{
        return new CssClassList3("border-bottom pb-3 d-flex flex-wrap", true);
	}

	internal static AttachmentSection Create(IMailExporter settings)
	{
		return new AttachmentSection(settings);
	}

    internal void AddAttachments()
    {
		var message = parent.Message();
		if (!IsFormat(MailMessageOutput.Attachments) || ((System.Collections.ObjectModel.Collection<Aspose.Email.Attachment>)message.Attachments).Count == 0)
		{
			return;
		}

		content.GetContext().Add((IEquatableCssValue)MailHeaderKind.Attachment);
		if (GetCssClasses() != null)
		{
			content.GetContext().AddClasses(GetCssClasses());
		}

		AddAttachments(content, message.Attachments);
	}
}
