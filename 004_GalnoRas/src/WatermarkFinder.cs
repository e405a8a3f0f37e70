/*
 * Finds candidate watermarks in a word-processing document. The search covers three kinds:
 * hyperlink fields, shapes and their hyperlinks, and text matches. Each finder returns nothing
 * when its WordProcessingSearchableObjects flag is clear. Each one lazily yields only the
 * candidates that SearchCriteria.Matches accepts. Text search runs a find-and-replace pass over
 * the node's range, and TextMatchCollector records the matches instead of replacing them.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Replacing;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.WordProcessing;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Search.Watermarks;

/// <summary>
/// Represents a Word Processing type possible watermark search implementation.
/// </summary>
internal static partial class WatermarkFinder
{
    public static IEnumerable<PossibleWatermark> FindInCompositeNodes(ContentPart part, CompositeNode compositeNode, SearchCriteria criteria, WordProcessingSearchableObjects searchableObjects)
    {
        // A null node or a clear Hyperlinks flag yields nothing.
        if (compositeNode == null || (searchableObjects & WordProcessingSearchableObjects.Hyperlinks) == 0)
        {
            yield break;
        }

        // find all hyperlinks in word processing node (paragraph, document e.t.c)
        NodeCollection children = compositeNode.GetChildNodes(NodeType.FieldStart, true);
        foreach (FieldStart child in children)
        {
            // Only fields whose start character reports the hyperlink type become candidates.
            if (((FieldChar)child).FieldType == FieldType.FieldHyperlink)
            {
                FieldHyperlink fieldHyperlink = (FieldHyperlink)((FieldChar)child).GetField();
                PossibleWatermark possibleWatermark = new WordProcessingTextHyperlinkPossibleWatermark(part, fieldHyperlink);
                if (criteria.Matches(possibleWatermark))
                {
                    yield return possibleWatermark;
                }
            }
        }
    }

    public static IEnumerable<PossibleWatermark> FindInShapes(WordProcessingShapeCollection shapes, WordProcessingHeaderFooter seekedHeaderFooter, SearchCriteria criteria, WordProcessingSearchableObjects searchableObjects)
    {
        // The loop runs if either flag is set; each flag is then tested again for every shape.
        if ((searchableObjects & (WordProcessingSearchableObjects.Shapes | WordProcessingSearchableObjects.Hyperlinks)) == 0)
        {
            yield break;
        }

        foreach (WordProcessingShape shape in shapes)
        {
            // A null header/footer means shapes from every location are considered.
            if (seekedHeaderFooter == null || shape.HeaderFooter == seekedHeaderFooter)
            {
                // The shape candidate is built even when Shapes is off, because the hyperlink
                // candidate wraps it.
                WordProcessingShapePossibleWatermark shapePossibleWatermark = new WordProcessingShapePossibleWatermark(shape, shapes);
                if (((searchableObjects & WordProcessingSearchableObjects.Shapes) != 0) && criteria.Matches(shapePossibleWatermark))
                {
                    yield return shapePossibleWatermark;
                }
                if ((searchableObjects & WordProcessingSearchableObjects.Hyperlinks) != 0)
                {
                    HyperlinkPossibleWatermark hyperlinkPossibleWatermark = new HyperlinkPossibleWatermark(shapePossibleWatermark, shape);
                    if (criteria.Matches(hyperlinkPossibleWatermark))
                    {
                        yield return hyperlinkPossibleWatermark;
                    }
                }
            }
        }
    }

    internal static IEnumerable<PossibleWatermark> FindInNodes(ContentPart part, Node node, SearchCriteria criteria, WordProcessingSearchableObjects searchableObjects)
    {
        if (node == null || (searchableObjects & WordProcessingSearchableObjects.Text) == 0)
        {
            yield break;
        }

        TextMatchCollector collector = new TextMatchCollector(part);
        SearchCriteriaPattern pattern = new SearchCriteriaPattern();
        // The criteria visit the pattern builder; if no pattern results, no pass runs and nothing
        // is yielded.
        criteria.Accept(pattern);
        if (pattern.GetPattern() != null)
        {
            FindReplaceOptions options = new FindReplaceOptions();
            options.ReplacingCallback = collector;
            // The empty replacement text plays no part here, because the callback returns Skip for
            // every match.
            node.Range.Replace(pattern.GetPattern(), string.Empty, options);
        }

        foreach (WordProcessingTextPossibleWatermark possibleWatermark in collector.ReplacedElements)
        {
            // Matches found by the pattern are still checked against the full criteria.
            if (criteria.Matches(possibleWatermark))
            {
                yield return possibleWatermark;
            }
        }
    }

    private sealed partial class TextMatchCollector : IReplacingCallback
    {
        private readonly ContentPart part;

        public TextMatchCollector(ContentPart part)
        {
            this.part = part;
            this.ReplacedElements = new List<WordProcessingTextPossibleWatermark>();
        }

        public List<WordProcessingTextPossibleWatermark> ReplacedElements { get; private set; }

        /// <summary>
        /// A match is kept only if it is non-empty, lies in a Run and is not rejected by
        /// IsDuplicateReplacement.
        /// </summary>
        public ReplaceAction Replacing(ReplacingArgs args)
        {
            if (args.Match.Length > 0 && args.MatchNode is Run && !IsDuplicateReplacement(args.MatchNode))
            {
                this.ReplacedElements.Add(new WordProcessingTextPossibleWatermark(this.part, args));
            }
            return ReplaceAction.Skip;
        }
    }
}
