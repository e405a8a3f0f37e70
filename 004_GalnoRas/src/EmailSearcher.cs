/*
 * Yields the possible watermarks found in an email's attachments. It runs only when this
 * searcher's object flags overlap the requested ones. Subclasses supply the flags, the attachment
 * list and the per-attachment search. Because the method uses yield, nothing is searched until the
 * caller enumerates the result.
 */
using System.Collections.Generic;
using GalnoRas.Watermark.Contents.Email;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;

internal abstract class EmailSearcher : ContentSearcher<EmailContent>
{
    protected abstract EmailSearchableObjects GetSearchableObjects();

    protected abstract IReadableList<EmailAttachmentBase> GetAttachments(EmailContent content);

    protected abstract PossibleWatermark SearchAttachment(EmailContent content, EmailAttachmentBase attachmentBase);

    public override IEnumerable<PossibleWatermark> SearchContentPart(EmailContent content, SearchCriteria criteria, SearchableObjects searchableObjects)
    {
        // Bitwise overlap: if any flag in the request matches any flag of this searcher, every
        // attachment is searched. If none match, the sequence is empty.
        if ((searchableObjects.EmailSearchableObjects & this.GetSearchableObjects()) != 0)
        {
            foreach (EmailAttachmentBase attachment in this.GetAttachments(content))
            {
                // Attachments whose internal form reports no images are skipped without calling
                // SearchAttachment.
                if (AttachmentMapper.ToInternal(attachment).ContainsImages())
                {
                    var possibleWatermark = this.SearchAttachment(content, attachment);
                    // Only candidates accepted by the criteria reach the caller.
                    if (criteria.Matches(possibleWatermark))
                    {
                        yield return possibleWatermark;
                    }
                }
            }
        }
    }
}
