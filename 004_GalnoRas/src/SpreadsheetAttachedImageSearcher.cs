/*
 * Lazily yields possible watermarks for the image attachments of one worksheet, but only when
 * attached images are among the searchable objects and the search criteria accept the candidate.
 */
using System.Collections.Generic;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Search.Watermarks;

internal sealed class SpreadsheetAttachedImageSearcher : ContentSearcher<SpreadsheetWorksheet>
{
    public override IEnumerable<PossibleWatermark> SearchContentPart(SpreadsheetWorksheet pageArtifacts,
        SearchCriteria searchCriteria, SearchableObjects searchableObjects)
    {
        // This is a bitwise test of the flag. When it is not set, the iterator yields nothing.
        if ((searchableObjects.SpreadsheetSearchableObjects & SpreadsheetSearchableObjects.AttachedImages) ==
            SpreadsheetSearchableObjects.AttachedImages)
        {
            foreach (var artifact in pageArtifacts.Attachments)
            {
                // Non-image attachments are skipped before any candidate is built.
                if (AttachmentMapper.ToInternal(artifact).IsImageAttachment())
                {
                    var possibleWatermark = new SpreadsheetAttachedImagePossibleWatermark(pageArtifacts, artifact);
                    if (searchCriteria.Matches(possibleWatermark))
                    {
                        yield return possibleWatermark;
                    }
                }
            }
        }
    }
}
