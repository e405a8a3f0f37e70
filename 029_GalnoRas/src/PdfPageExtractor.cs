/*
 * Turns PDF pages into Page objects holding lines, words and characters with positions. BuildPages
 * walks pages 1..pageCount. BuildLines groups the fragments returned by FindFragments into lines,
 * starting a new line whenever a fragment's top edge changes. CreateWord and CreateCharacters
 * convert each rectangle to coordinates measured from the page's top-left. extractAllCharacters
 * decides whether only the first four segments, and four characters per segment, are kept.
 */
using DraneZo.Text;
using GalnoRas.Viewer.Results;
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class PdfPageExtractor
{
  private readonly DraneZo.Document document;
  private readonly bool extractAllCharacters;

  public PdfPageExtractor(DraneZo.Document document, bool extractAllCharacters)
  {
    this.document = document;
    this.extractAllCharacters = extractAllCharacters;
  }

  /// <summary>
  /// DraneZo page numbers are 1-based, and pageCount must not exceed the document's page count.
  /// Memory is freed after each page to keep only one page's data alive at a time.
  /// </summary>
  public List<Page> BuildPages(int pageCount)
  {
    List<Page> pages = new List<Page>();
    for (int pageNumber = 1; pageNumber <= pageCount; ++pageNumber)
    {
      DraneZo.Page pdfPage = this.document.Pages[pageNumber];
      DraneZo.Rectangle pageRect = pdfPage.GetPageRect(true);
      List<Line> lines = this.BuildLines(pdfPage);
      Page page = new Page(pageNumber, true, (int) pageRect.Width, (int) pageRect.Height, lines);
      pages.Add(page);
      pdfPage.FreeMemory();
      this.document.FreeMemory();
    }
    return pages;
  }

  private List<Line> BuildLines(DraneZo.Page page)
  {
    List<Line> lines = new List<Line>();
    DraneZo.Rectangle pageRect = page.GetPageRect(true);
    double lastTop = 0.0;
    double lineLeft = 0.0;
    double lineTop = 0.0;
    double lineWidth = 0.0;
    double lineHeight = 0.0;
    // offsetX cancels a non-zero MediaBox origin. offsetY shifts y so that y = pageRect.URY - URY
    // measures downward from the top. Example: with URY 792 on a 792-high page and MediaBox.URY
    // 792, a fragment top at 700 gives y 92.
    double offsetX = -page.MediaBox.LLX;
    double offsetY = page.MediaBox.URY - pageRect.Height;
    StringBuilder lineText = new StringBuilder();
    List<Word> words = new List<Word>();
    bool isFirst = true;
    TextFragmentCollection fragments = this.FindFragments(page);
    if (fragments.Count > 0)
    {
      foreach (TextFragment fragment in fragments)
      {
        double top = fragment.Rectangle.URY;
        bool startsLine = true;
        // double.Epsilon is the smallest positive double, so any difference in top starts a new
        // line. Fragments share a line only with exactly equal tops that arrive consecutively.
        if (isFirst || Math.Abs(lastTop - top) > double.Epsilon)
        {
          // Flushes the line being built before resetting the accumulators for the new one.
          if (!isFirst)
            lines.Add(this.CreateLine(lineText, words, lineLeft, lineTop, lineWidth, lineHeight));
          isFirst = false;
          lineLeft = fragment.Rectangle.LLX - pageRect.LLX + offsetX;
          lineTop = pageRect.URY - fragment.Rectangle.URY + offsetY;
          lineHeight = fragment.Rectangle.Height;
          lineText = new StringBuilder();
          words = new List<Word>();
        }
        else
          startsLine = false;
        // Extends the width to the right edge of the latest fragment, measured from the line's
        // first fragment.
        lineWidth = fragment.Rectangle.LLX - pageRect.LLX + offsetX + fragment.Rectangle.Width - lineLeft;
        // The first fragment of a line gets string.Empty as the leading argument, and later
        // fragments get a separator string.
        lineText.Append(string.Format(StringTable.Lookup(678438610), (object) (startsLine ? string.Empty : StringTable.Lookup(678437205)), (object) fragment.Text));
        words.Add(this.CreateWord(fragment, pageRect, offsetX, offsetY));
        lastTop = top;
      }
      // The final line is flushed after the loop. The Count guard means a page without fragments
      // returns an empty list.
      Line lastLine = this.CreateLine(lineText, words, lineLeft, lineTop, lineWidth, lineHeight);
      lines.Add(lastLine);
    }
    return lines;
  }

  private TextFragmentCollection FindFragments(DraneZo.Page page)
  {
    TextFragmentAbsorber textFragmentAbsorber = new TextFragmentAbsorber(StringTable.Lookup(678692758));
    TextSearchOptions textSearchOptions = new TextSearchOptions(true);
    textFragmentAbsorber.TextSearchOptions = textSearchOptions;
    page.Accept(textFragmentAbsorber);
    return textFragmentAbsorber.TextFragments;
  }

  private Line CreateLine(
    StringBuilder lineText,
    List<Word> words,
    double left,
    double top,
    double lineWidth,
    double lineHeight)
  {
    string text = lineText.ToString();
    // Lines and words are rounded to 5 decimals, characters to 3.
    double roundedX = Math.Round(left, 5);
    double roundedY = Math.Round(top, 5);
    double width = Math.Round(lineWidth, 5);
    double height = Math.Round(lineHeight, 5);
    return new Line(text, roundedX, roundedY, width, height, words);
  }

  private Word CreateWord(TextFragment fragment, DraneZo.Rectangle pageRect, double offsetX, double offsetY)
  {
    string text = fragment.Text;
    double roundedX = Math.Round(fragment.Rectangle.LLX - pageRect.LLX + offsetX, 5);
    double roundedY = Math.Round(pageRect.URY - fragment.Rectangle.URY + offsetY, 5);
    double width = Math.Round(fragment.Rectangle.Width, 5);
    double height = Math.Round(fragment.Rectangle.Height, 5);
    List<Character> charList = this.CreateCharacters(fragment, pageRect, offsetX, offsetY);
    return new Word(text, roundedX, roundedY, width, height, charList);
  }

  private List<Character> CreateCharacters(TextFragment fragment, DraneZo.Rectangle pageRect, double offsetX, double offsetY)
  {
    List<Character> characters = new List<Character>();
    // Segment and character collections are indexed from 1, while segment.Text is a zero-based
    // string, hence charIndex - 1.
    for (int segmentIndex = 1; segmentIndex <= this.LimitCount(fragment.Segments.Count); ++segmentIndex)
    {
      TextSegment segment = fragment.Segments[segmentIndex];
      for (int charIndex = 1; charIndex <= this.LimitCount(segment.Characters.Count); ++charIndex)
      {
        CharInfo charInfo = segment.Characters[charIndex];
        char value = segment.Text[charIndex - 1];
        double roundedX = Math.Round(charInfo.Rectangle.LLX - pageRect.LLX + offsetX, 3);
        double roundedY = Math.Round(pageRect.URY - charInfo.Rectangle.URY + offsetY, 3);
        double width = Math.Round(charInfo.Rectangle.Width, 3);
        double height = Math.Round(charInfo.Rectangle.Height, 3);
        characters.Add(new Character(value, roundedX, roundedY, width, height));
      }
    }
    return characters;
  }

  /// <summary>
  /// Example: without full extraction, a segment of 10 characters contributes only its first 4.
  /// </summary>
  private int LimitCount(int count) => !this.extractAllCharacters ? Math.Min(count, 4) : count;
}
