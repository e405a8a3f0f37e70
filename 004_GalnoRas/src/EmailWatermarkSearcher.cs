/*
 * Finds regex matches of one search pattern in an email's subject, plain-text body and HTML body.
 * Each part is searched only when its flag is set in the searchable objects. The pattern comes
 * from letting the search criteria visit a SearchCriteriaPattern. Each non-empty match is wrapped
 * in a possible watermark for its part and is yielded only if the criteria accept that candidate.
 * Results are produced lazily, so no searching runs until the caller enumerates them.
 */
using System.Collections.Generic;
using GalnoRas.Watermark.Contents.Email;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Search.Watermarks;

internal sealed class EmailWatermarkSearcher : ContentSearcher<EmailContent>
{
    public override IEnumerable<PossibleWatermark> SearchContentPart(EmailContent content, SearchCriteria searchCriteria, SearchableObjects searchableObjects)
    {
        var pattern = new SearchCriteriaPattern();
        // Accept hands the pattern builder to the criteria, so GetPattern can only be read after
        // this call.
        searchCriteria.Accept(pattern);
        // With no pattern the iterator ends without results, whatever flags are set.
        if (pattern.GetPattern() == null)
        {
            yield break;
        }

        if (searchableObjects.EmailSearchableObjects.HasFlag(EmailSearchableObjects.Subject))
        {
            foreach (System.Text.RegularExpressions.Match match in pattern.GetPattern().Matches(content.Subject))
            {
                // Zero-length matches, which a pattern that can match empty text yields at each
                // position, are skipped.
                if (match.Length <= 0)
                {
                    continue;
                }

                var possibleWatermark = new EmailSubjectTextPossibleWatermark(content, match);
                // A regex hit alone is not enough, because the criteria must also accept the built
                // candidate.
                if (!searchCriteria.Matches(possibleWatermark))
                {
                    continue;
                }

                yield return possibleWatermark;
            }
        }

        if (searchableObjects.EmailSearchableObjects.HasFlag(EmailSearchableObjects.PlainTextBody))
        {
            foreach (System.Text.RegularExpressions.Match match in pattern.GetPattern().Matches(content.Body))
            {
                if (match.Length <= 0)
                {
                    continue;
                }

                var possibleWatermark = new EmailBodyTextPossibleWatermark(content, match);
                if (!searchCriteria.Matches(possibleWatermark))
                {
                    continue;
                }

                yield return possibleWatermark;
            }
        }

        // Parts are searched in the order subject, plain body, HTML body, so results come back
        // grouped in that order.
        if (searchableObjects.EmailSearchableObjects.HasFlag(EmailSearchableObjects.HtmlBody))
        {
            foreach (System.Text.RegularExpressions.Match match in pattern.GetPattern().Matches(content.HtmlBody))
            {
                if (match.Length <= 0)
                {
                    continue;
                }

                var possibleWatermark = new EmailHtmlBodyTextPossibleWatermark(content, match);
                if (!searchCriteria.Matches(possibleWatermark))
                {
                    continue;
                }

                yield return possibleWatermark;
            }
        }
    }
}
