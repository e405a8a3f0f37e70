/*
 * Turns the first countPage pages of a PDF into result pages made of lines, words and characters.
 * Their coordinates are measured from the top-left of the crop box and rounded. BuildPages walks
 * the pages from 1, has GetLinesData build each page's lines, and frees page and document memory
 * after each one. Words are non-whitespace fragments found by a regular-expression absorber, and
 * consecutive fragments with the same top edge are joined into one line with single spaces. Unless
 * useAllCharacters is set, character data is capped at four segments per word and four characters
 * per segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DraneZo;
using DraneZo.Text;
using GalnoRas.Viewer.Results;
using Rectangle = DraneZo.Rectangle;

internal sealed class PdfPageTextExtractor
{
    private readonly Document document;
    private readonly bool useAllCharacters;

    public PdfPageTextExtractor(Document document, bool useAllCharacters)
    {
        this.document = document;
        this.useAllCharacters = useAllCharacters;
    }

    public List<GalnoRas.Viewer.Results.Page> BuildPages(int countPage)
    {
        var pages = new List<GalnoRas.Viewer.Results.Page>();
        // countPage must not exceed the document's page count, because pages are indexed from 1 up
        // to that count.
        for (int p = 1; p <= countPage; p++)
        {
            DraneZo.Page page = document.Pages[p];

            Rectangle cropBox = page.GetPageRect(true);
            List<Line> parsedLines = GetLinesData(page);
            var pageWords = new GalnoRas.Viewer.Results.Page(p, true, (int)cropBox.Width, (int)cropBox.Height, parsedLines);
            pages.Add(pageWords);
            // Memory is released once the page's data has been copied into the result page, which
            // keeps no reference to the page object.
            page.FreeMemory();
            document.FreeMemory();
        }
        return pages;
    }

    private List<Line> GetLinesData(DraneZo.Page page)
    {
        var lines = new List<Line>();
        
        Rectangle cropBox = page.GetPageRect(true);

        double startBorderY = 0;
        double x = 0;
        double y = 0;
        double w = 0;
        double h = 0;

        // The offsets shift coordinates into the media box frame; with a crop box of 0,0,612,792
        // and a media box with LLX 0 and URY 792, both offsets are 0 and y becomes 792 minus the
        // fragment's URY.
        double fromLeftMediaBox = -page.MediaBox.LLX;
        double fromBottomMediaBox = page.MediaBox.URY - cropBox.Height;
        var sbLineText = new StringBuilder();
        var lineWords = new List<Word>();
        bool isNewLine = true;

        var words = GetTextFragmentCollection(page);
        if (words.Count > 0)
        {
            foreach (TextFragment word in words)
            {
                double wordY = word.Rectangle.URY;
                bool isWordFirstOnLine = true;
                // A fragment starts a new line when it is the first one or when its top edge
                // differs from the previous fragment's; against double.Epsilon this is an exact
                // comparison, so fragments 0.01 apart fall into separate lines.
                if (isNewLine || Math.Abs(startBorderY - wordY) > double.Epsilon)
                {
                    // The previous line is emitted only after at least one fragment has filled it.
                    if (!isNewLine)
                    {
                        lines.Add(GetLine(sbLineText, lineWords, x, y, w, h));
                    }

                    isNewLine = false;
                    x = word.Rectangle.LLX - cropBox.LLX + fromLeftMediaBox;
                    y = cropBox.URY - word.Rectangle.URY + fromBottomMediaBox;
                    h = word.Rectangle.Height;

                    sbLineText = new StringBuilder();
                    lineWords = new List<Word>();
                }
                else
                {
                    isWordFirstOnLine = false;
                }

                // Width runs from the line's left x to the right edge of the latest fragment, so
                // it grows as fragments are added; with x at 10 and a fragment at 50 of width 20,
                // w is 60.
                w = word.Rectangle.LLX - cropBox.LLX + fromLeftMediaBox + word.Rectangle.Width - x;

                sbLineText.Append(string.Format("{0}{1}", isWordFirstOnLine ? "" : " ", word.Text));

                lineWords.Add(GetWord(word, cropBox, fromLeftMediaBox, fromBottomMediaBox));

                startBorderY = wordY;
            }

            // The final line is emitted here, because the loop emits a line only when the next one
            // starts.
            Line line = GetLine(sbLineText, lineWords, x, y, w, h);
            lines.Add(line);
        }
        return lines;
    }

    private TextFragmentCollection GetTextFragmentCollection(DraneZo.Page page)
    {
        // The pattern matches runs of non-whitespace, so each fragment is one word, and
        // TextSearchOptions(true) turns on regular-expression search.
        var textFragmentAbsorber = new TextFragmentAbsorber("[\\S]+");
        textFragmentAbsorber.TextSearchOptions = new TextSearchOptions(true);
        page.Accept(textFragmentAbsorber);
        return textFragmentAbsorber.TextFragments;
    }

    private Line GetLine(StringBuilder text, List<Word> words, double x, double y, double w, double h)
    {
        string lineText = text.ToString();
        // Line and word values are rounded to five decimals, while character values are rounded to
        // three.
        double resX = Math.Round(x, 5);
        double resY = Math.Round(y, 5);
        double resW = Math.Round(w, 5);
        double resH = Math.Round(h, 5);
        return new Line(lineText, resX, resY, resW, resH, words);
    }

    private Word GetWord(TextFragment word, Rectangle cropBox, double fromLeftMediaBox, double fromBottomMediaBox)
    {
        string wordText = word.Text;
        double resX = Math.Round(word.Rectangle.LLX - cropBox.LLX + fromLeftMediaBox, 5);
        double resY = Math.Round(cropBox.URY - word.Rectangle.URY + fromBottomMediaBox, 5);
        double resW = Math.Round(word.Rectangle.Width, 5);
        double resH = Math.Round(word.Rectangle.Height, 5);
        List<Character> chars = GetCharsData(word, cropBox, fromLeftMediaBox, fromBottomMediaBox);
        return new Word(wordText, resX, resY, resW, resH, chars);
    }

    private List<Character> GetCharsData(TextFragment word, Rectangle cropBox, double fromLeftMediaBox, double fromBottomMediaBox)
    {
        var listChars = new List<Character>();
        // Segments and characters are 1-based, and offset + j - 1 indexes word.Text.
        int offset = 0;
        for(int i = 1; i <= IfUsedFirstFourWords(word.Segments.Count); i++)
        {
            var segment = word.Segments[i];
            for(int j = 1; j <= IfUsedFirstFourWords(segment.Characters.Count); j++)
            {
                DraneZo.Text.CharInfo character = segment.Characters[j];
                char charSymbol = word.Text[offset + j - 1];
                double resX = Math.Round(character.Rectangle.LLX - cropBox.LLX + fromLeftMediaBox, 3);
                double resY = Math.Round(cropBox.URY - character.Rectangle.URY + fromBottomMediaBox, 3);
                double resW = Math.Round(character.Rectangle.Width, 3);
                double resH = Math.Round(character.Rectangle.Height, 3);
                listChars.Add(new Character(charSymbol, resX, resY, resW, resH));
            }
            // offset grows by each segment's full character count rather than the capped count, so
            // the index into word.Text stays aligned for later segments even when characters are
            // skipped.
            offset += segment.Characters.Count;
        }
        return listChars;
    }

    private int IfUsedFirstFourWords(int countSymbols)
    {
        if (this.useAllCharacters)
        {
            return countSymbols;
        }
        // Without useAllCharacters, a count of 7 becomes 4 and a count of 2 stays 2.
        return Math.Min(countSymbols, 4);
    }
}
