/*
 * Places comparison change elements on pages. Each Apply or Add method stores the page number as
 * the element's depth. When CompareOptions.CalculateCoordinates is set, it also builds a layout
 * rectangle through the factory given to SetCoordinates, and GetCoordinates returns that factory
 * with no default, so SetCoordinates must come first. MatchChanges rebuilds a comparison document
 * from a Document. It copies formatting, weight, text range and depth from its record sets onto
 * matching ChangeSets, then pairs their rows word by word. Flags mark rows that are already
 * matched so later passes skip them.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DraneZo;
using DraneZo.Text;
using GalnoRas.Comparison.Options;

internal sealed class CoordinateCalculator
{
    private readonly CompareOptions _compareOptions;
    /// <summary>
    /// Null until SetCoordinates is called.
    /// </summary>
    private IDocumentElementFactory _comparisonCoordinates;

    internal CoordinateCalculator(CompareOptions compareOptions)
    {
        _compareOptions = compareOptions;
    }

    internal IDocumentElementFactory GetCoordinates()
    {
        var result = _comparisonCoordinates;
        return result;
    }

    internal void SetCoordinates(IDocumentElementFactory coordinates)
    {
        _comparisonCoordinates = coordinates;
    }


    internal void ApplyFragmentChanges(IRecordSet result, TextFragment textFragment)
    {
        // Each segment positions at most one row: the first row whose caption equals the segment
        // text and whose label equals the segment's foreground colour string. The row must also be
        // unflagged and Deleted, Inserted or StyleChanged. The break ends the row search for that
        // segment, and the flag keeps later segments off that row.
        foreach (TextSegment segment in textFragment.Segments)
        {
            foreach (var cp in result.Rows())
            {
                if (BoolArrays.AllTrue(new bool[]
                    {
                        cp.Caption() == segment.Text,
                        !cp.IsFlagged(),
                        cp.Label() == segment.TextState.ForegroundColor.ToString(),
                        BoolArrays.AnyTrue(new bool[]
                        {
                            cp.GetChangeType() == ChangeType.Deleted,
                            cp.GetChangeType() == ChangeType.Inserted,
                            cp.GetChangeType() == ChangeType.StyleChanged
                        })
                    }))
                {
                    // A zero LLX or LLY is replaced by the page width or height. On a 612-wide
                    // page, LLX 0 becomes 612 and LLX 40 stays 40.
                    cp.SetLayout(this.GetCoordinates().CreateRectangle(
                            segment.Rectangle.LLX.Equals(0)
                            ? cp.GetFormatting().GetPageSize().Width() : segment.Rectangle.LLX,
                            segment.Rectangle.LLY.Equals(0)
                            ? cp.GetFormatting().GetPageSize().Height() : segment.Rectangle.LLY,
                            segment.Rectangle.Width,
                            segment.Rectangle.Height));
                    cp.SetFlagged(true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Depth is set even when coordinates are off. The rectangle's last argument is the
    /// formatting's DefaultMargin, and the per-row segment matching runs afterwards.
    /// </summary>
    internal void AddFragmentPosition(IRecordSet result, Rectangle rectangle, int pageNumber, TextFragment textFragment)
    {
        ((ChangeElement)result).SetDepth(pageNumber);
        if (_compareOptions.CalculateCoordinates)
        {
            ((ChangeElement)result).SetLayout(
                this.GetCoordinates().CreateRectangle(rectangle.LLX.Equals(0)
                    ? result.GetFormatting().GetPageSize().Width() : rectangle.LLX,
                    rectangle.LLY.Equals(0)
                    ? result.GetFormatting().GetPageSize().Height() : rectangle.LLY, rectangle.Width,
                    result.GetFormatting().DefaultMargin()));
            ApplyFragmentChanges(result, textFragment);
        }
    }

    /// <summary>
    /// The arguments passed on are left position, element height, topMargine and DefaultMargin, in
    /// that order.
    /// </summary>
    internal void ApplyPosition(IMatrixHolder result, int pageNumber, double topMargine)
    {
        ((ChangeElement)result).SetDepth(pageNumber);
        if (_compareOptions.CalculateCoordinates)
        {
            ((ChangeElement)result).SetLayout(
                this.GetCoordinates().CreateRectangle(result.GetLeftPosition(), result.Height(), topMargine,
                    result.GetFormatting().DefaultMargin()));
        }
    }

    /// <summary>
    /// The arguments go to CreateRectangle as width, height, left, top.
    /// </summary>
    internal void ApplyShapePosition(IDocumentMetrics result, int pageNumber, double left, double top)
    {
        ((ChangeElement)result).SetDepth(pageNumber);
        if (_compareOptions.CalculateCoordinates)
        {
            ((ChangeElement)result).SetLayout(this.GetCoordinates()
                .CreateRectangle(result.Width(), result.Height(), left, top));
        }
    }

    /// <summary>
    /// For each record, the loop breaks at the first ChangeSet whose first word-bearing caption
    /// equals the record's and whose type is Deleted or Inserted. That ChangeSet takes the record's
    /// formatting, weight, text range and depth. Every ChangeSet visited before that break also
    /// gets row-level pairing.
    /// </summary>
    internal static void MatchChanges(List<ChangeElement> abstractMods, Document document, List<StyleChangeApplier> pageChildrenElements)
    {
        var sp = new PdfComparisonDocument(document);
        sp.Fill();
        sp.Fill();
        foreach (TextContainer page in sp.GetChanges())
        {
            foreach (IRecordSet record in page.GetRecordSets())
            {
                foreach (ChangeElement element in abstractMods)
                {
                    var change = element as ChangeSet;
                    if (change != null)
                    {
                        // Starting at -1 makes PeekWords search from index 0.
                        if (PeekWords(change.Rows(), -1) == PeekWords(record.Rows(), -1))
                        {
                            if (change.GetChangeType() == ChangeType.Deleted ||
                                change.GetChangeType() == ChangeType.Inserted)
                            {
                                change.SetFormatting(record.GetFormatting());
                                change.SetWeight(record.Weight());
                                change.SetTextRange(record.GetTextRange());
                                // Depth comes from the record's first row, so the record must be a
                                // ChangeSet with at least one row.
                                change.SetDepth((record as ChangeSet).Rows()[0].GetDepth());
                                break;
                            }
                        }

                        FillSpaceAndTextModAfterTextModPdf(record, change, pageChildrenElements);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans forward from index i+1 and returns the first caption containing a word character. For
    /// captions " ", "," and "cat" with i = -1, the result is "cat". It returns null if no caption
    /// matches.
    /// </summary>
    private static string PeekWords(IList<StyleChangeBase> words, int i)
    {
        while (i + 1 < words.Count)
        {
            if (Regex.IsMatch(words[i + 1].Caption(), @"\w+"))
            {
                return words[i + 1].Caption();
            }
            ++i;
        }

        return null;
    }

    /// <summary>
    /// Scans backward from index i-1 down to 0. When i is 0 the loop never runs and the result is
    /// null.
    /// </summary>
    private static string PeekBackWord(IList<StyleChangeBase> words, int i)
    {
        while (i - 1 > 0 || i - 1 == 0)
        {
            if (Regex.IsMatch(words[i - 1].Caption(), @"\w+"))
            {
                return words[i - 1].Caption();
            }
            --i;
        }

        return null;
    }

    /// <summary>
    /// The result is true only when both the next words and the previous words are equal, with two
    /// nulls counting as equal. Every other branch returns false.
    /// </summary>
    private static bool NextPreviousEqual(IList<StyleChangeBase> words1, IList<StyleChangeBase> words2, int w1, int w2)
    {
        var nextW1 = PeekWords(words1, w1);
        var nextW2 = PeekWords(words2, w2);
        var backW1 = PeekBackWord(words1, w1);
        var backW2 = PeekBackWord(words2, w2);
        if (nextW1 == nextW2)
            if (backW1 == backW2)
                return true;
        if (nextW1 == nextW2)
            if (backW1 != null || backW2 != null)
                if (backW1 != backW2)
                    return false;
        if (backW1 == backW2)
            if (nextW1 != null || nextW2 != null)
                return false;
        return false;
    }

    private static void FillSpaceAndTextModAfterTextModPdf(IRecordSet second, ChangeElement result, List<StyleChangeApplier> compareTextParts)
    {
        // For each row of result, this looks for an unflagged row in second with the same caption,
        // taking only Deleted or Inserted rows from result.
        for (var start = 0; start < ((ChangeSet)result).Rows().Count; start++)
        {
            var apr = ((ChangeSet)result).Rows()[start];
            for (var start2 = 0; start2 < second.Rows().Count; start2++)
            {
                var apr2 = second.Rows()[start2];
                // Trailing spaces are trimmed in place on second's rows, so "word " becomes
                // "word". A lone " " is left as is because its length is 1.
                if (apr2.Caption().Length > 1)
                {
                    if (apr2.Caption().EndsWith(" "))
                    {
                        apr2.Caption(apr2.Caption().Remove(apr2.Caption().Length - 1, 1));
                    }
                }

                if (apr2.Caption() == apr.Caption() && !apr2.IsFlagged() && !apr.IsFlagged())
                    if (apr.GetChangeType() == ChangeType.Deleted ||
                        apr.GetChangeType() == ChangeType.Inserted)
                        if (apr2.Caption() == string.Empty || Regex.IsMatch(apr2.Caption(), @"^\s+$"))
                        {
                            StyleChangeApplier.Capture(compareTextParts, (ChangeElement)apr);
                            apr.SetChangeType(ChangeType.NotModified);
                        }
                        else
                        {
                            // Other matches need equal neighbouring words and a difference under
                            // 60 between apr2's sequence and apr's text-left value. Both rows are
                            // then flagged, and the inner scan stops for that row.
                            if (NextPreviousEqual(((ChangeSet)result).Rows(), second.Rows(), start, start2) &&
                                apr2.GetSequence() - apr.GetFormatting().GetTextLeft() < 60)
                            {
                                apr.SetFormatting(apr2.GetFormatting());
                                apr.Caption(apr2.GetNewText());
                                apr.SetSequencePerFragment(apr2.GetSequence());
                                apr2.SetFlagged(true);
                                apr.SetFlagged(true);
                                break;
                            }
                        }
            }
        }
    }
}
