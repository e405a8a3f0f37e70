using GalnoRas.Watermark.Contents.Email;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.Watermarks;

/// <summary>
/// Search of attached images possible watermarks.
/// </summary>
internal sealed class EmailAttachmentSearch : EmailSearcher
{
    /// <summary>
    /// Search object type represented by current instance.
    /// </summary>
    protected override EmailSearchableObjects GetSearchableObjects()
    {
        // Limits this searcher to images attached to e-mails.
        return EmailSearchableObjects.AttachedImages;
    }
    /// <summary>
    /// Returns all email attachments.
    /// </summary>
    /// <param name="email">Email.</param>
    protected override IReadableList<EmailAttachmentBase> GetAttachments(EmailContent email)
    {
        // Returns every attachment of the message, whatever its type.
        return email.Attachments;
    }
    /// <summary>
    /// Returns possible watermark of attached image type.
    /// </summary>
    /// <param name="email">Email.</param>
    /// <param name="attachment">Attachment.</param>
    protected override PossibleWatermark SearchAttachment(EmailContent email, EmailAttachmentBase attachment)
    {
        // The cast requires an EmailAttachment. Any other EmailAttachmentBase subtype throws
        // InvalidCastException.
        return new EmailAttachedImagePossibleWatermark(email, (EmailAttachment)attachment);
    }
}
