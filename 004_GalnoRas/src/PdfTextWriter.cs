/*
 * Writes PDF content-stream text operators for styled text. WriteTextRun opens a BT block if none
 * is open, sets the font, text position, rendering mode, colours and line width, and then writes
 * glyphs inside a TJ array; EndText closes the array and ends the block with ET. Each setter
 * writes nothing when the shared context cache's check returns true, and any operator written
 * outside an array first closes the open TJ array, because such an array holds only strings and
 * numbers. _textMatrix follows the pen as widths and offsets are written, so small horizontal
 * moves can go out as TJ numbers instead of a new Tm.
 */
using System;
using System.Drawing;

internal sealed class PdfTextWriter
{
    private bool _textStarted;
    /// <summary>
    /// Holds the last matrix written with Tm, shifted by each written advance, and is reset to a
    /// default matrix on each BeginText.
    /// </summary>
    private TransformMatrix _textMatrix;
    private bool _arrayOpened;
    /// <summary>
    /// True between BeginGlyphBlock and EndGlyphBlock, whose markers are written through the
    /// cache's writer objects.
    /// </summary>
    private bool _glyphBlockOpened;
    private readonly FormFieldContext _context;
    private readonly ContentStreamWriter3 _writer;
    private readonly PdfResourceRegistry _resources;

    public PdfTextWriter(FormFieldContext context, ContentStreamWriter3 writer, PdfResourceRegistry resources)
    {
        _context = context;
        _writer = writer;
        _resources = resources;
    }

    public void BeginText()
    {
        if (_textStarted)
            return;

        _writer.WriteName("BT");
        _textStarted = true;
        _textMatrix = new TransformMatrix();
    }

    public void EndText()
    {
        if (!_textStarted)
            return;

        // The array must end with "] TJ" before ET closes the text object.
        CloseTextArray();
        _writer.WriteName("ET");
        _textStarted = false;
    }

    public void WriteTextRun(StyledText text)
    {
        BeginText();
        // When the text already supplies runs, only the font is needed; otherwise the resource is
        // also built from the text's __n3b11f0bb5faca59a9fc1d47e value, which WriteGlyphs then
        // lays out.
        FontDescriptorSource font = text.GetRuns() != null
            ? _resources.Create(text.GetFont())
            : _resources.Create(text.GetFont(), text.__n3b11f0bb5faca59a9fc1d47e());
        SetFont(font, text.GetFont().GetFontSize());
        SetTextPosition(text.GetFont(), text.GetLocation());
        SetColors(text);
        WriteGlyphs(text, font);
    }

    private void SetColors(StyledText text)
    {
        bool hasFill = !text.GetFillColor().IsEmpty;
        // With no outline and no synthetic bold, the text is a plain fill: rendering mode 0, and
        // only the fill colour is set.
        if (text.GetOutlineColor().IsEmpty && !text.GetFont().IsSyntheticBold)
        {
            SetRenderingMode(0);
            SetColor(text.GetFillColor(), false);
            return;
        }

        float lineWidth = 0.5f;
        ArgbColor3 strokeColor = text.GetOutlineColor();
        if (text.GetFont().IsSyntheticBold)
        {
            // Synthetic bold is drawn by stroking the glyph outlines, so a 14 pt font gets a 0.4
            // line width, stroked in the fill colour when there is one.
            lineWidth = text.GetFont().GetFontSize() / 35f;
            strokeColor = hasFill ? text.GetFillColor() : text.GetOutlineColor();
        }

        // Mode 2 fills and then strokes; mode 1 only strokes, so no fill colour is set.
        if (hasFill)
        {
            SetRenderingMode(2);
            SetColor(text.GetFillColor(), false);
        }
        else
        {
            SetRenderingMode(1);
        }

        SetLineWidth(lineWidth);
        SetColor(strokeColor, true);
    }

    private void SetFont(FontDescriptorSource font, float fontSize)
    {
        if (_context.Cache.ucf(font, fontSize))
            return;

        // No operator may sit inside a TJ array, so the open array is ended before the cache
        // writes the change.
        CloseTextArray();
        _context.Cache.ucf(font, fontSize, _writer);
    }

    private void SetRenderingMode(int mode)
    {
        if (_context.Cache.ucf(mode))
            return;

        CloseTextArray();
        _context.Cache.ucf(mode, _writer);
    }

    private void SetColor(ArgbColor3 color, bool stroke)
    {
        if (_context.Cache.ucf(color, stroke))
            return;

        CloseTextArray();
        _context.Cache.ucf(color, stroke, _writer, _resources);
    }

    private void SetLineWidth(float width)
    {
        if (_context.Cache.ucf(width))
            return;

        CloseTextArray();
        _context.Cache.ucf(width, _writer);
    }

    private void SetTextPosition(SizedFont font, PointF location)
    {
        // A new Tm is written when the linear part changes, when aqcv differs by more than 0.001,
        // or when the aqcu gap exceeds 30000 thousandths of the font size; smaller horizontal gaps
        // are left to MoveTo's TJ offsets. For example, at 10 pt a gap of 400 gives 40000 and
        // forces a Tm.
        TransformMatrix matrix = CreateTextMatrix(font, location);
        if (AreEqual(matrix, _textMatrix))
            return;

        if (!HaveSameLinearPart(matrix, _textMatrix))
        {
            SetTextMatrix(matrix);
            return;
        }

        if (!NearlyEqual(matrix.aqcv(), _textMatrix.aqcv()))
            SetTextMatrix(matrix);

        if (Math.Abs(ToGlyphUnits(matrix.aqcu() - _textMatrix.aqcu(), font.GetFontSize())) > 30000f)
            SetTextMatrix(matrix);
    }

    private static int ToGlyphUnits(float distance, float fontSize)
    {
        // Converts a distance into thousandths of the font size, which FloatComparer.aswj turns
        // into an int; 3 units at 12 pt gives 250.
        return FloatComparer.aswj(distance * 1000f / fontSize);
    }

    private static bool AreEqual(TransformMatrix first, TransformMatrix second)
    {
        return HaveSameLinearPart(first, second)
            && NearlyEqual(first.aqcu(), second.aqcu())
            && NearlyEqual(first.aqcv(), second.aqcv());
    }

    private static bool HaveSameLinearPart(TransformMatrix first, TransformMatrix second)
    {
        return TransformMatrix.aqce(first, second);
    }

    private static bool NearlyEqual(float first, float second)
    {
        return FloatComparer.aswf(first, second, 0.001f);
    }

    private static TransformMatrix CreateTextMatrix(SizedFont font, PointF location)
    {
        // For synthetic italic, the shear slot gets a fixed constant; the -1 in the fourth slot
        // mirrors the vertical axis.
        float skew = font.IsSyntheticItalic ? 0.34906584f : 0f;
        return new TransformMatrix(1f, 0f, skew, -1f, location.X, location.Y);
    }

    private void SetTextMatrix(TransformMatrix matrix)
    {
        // Tm cannot appear inside an array; the matrix written here becomes the reference for
        // later moves.
        CloseTextArray();
        _writer.WriteReference(matrix, "Tm");
        _textMatrix = matrix;
    }

    private void WriteGlyphs(StyledText text, FontDescriptorSource font)
    {
        CodePointRun[] runs = text.GetRuns();
        // When the text has no precomputed runs, glyphs are laid out from the text value and its
        // rotation.
        if (runs == null)
            runs = text.GetFont().LayoutGlyphs(text.__n3b11f0bb5faca59a9fc1d47e(), text.GetRotation());

        WriteRuns(runs, text, font);
    }

    private void WriteRuns(CodePointRun[] runs, StyledText text, FontDescriptorSource font)
    {
        // Running horizontal offset of the next segment from the text location, summed over all
        // runs.
        float advance = 0f;
        foreach (CodePointRun run in runs)
        {
            // A run that does not map exactly one code to one segment, such as two codes drawn by
            // one glyph, is wrapped in a /Span marked-content sequence with ActualText. Its glyphs
            // are written with code 0, and MapCodes records its code mapping on the font.
            bool marked = run.GetCodes().Length != 1 || run.GetParts().Length != 1;
            if (marked)
                BeginActualText(run);

            foreach (Segment segment in run.GetParts())
            {
                PointF position = GetGlyphPosition(text.GetFont(), text.GetLocation(), advance, segment);
                // The position uses the advance from before this segment, and the segment's own
                // width is then added for the next one.
                advance += segment.ComputeRatio(text.GetFont().GetFontFile().aymg(), text.GetFont().GetFontSize());
                MoveTo(position, text.GetFont());
                // The array and the glyph block are opened only if MoveTo or an earlier glyph left
                // them closed.
                OpenTextArray();
                BeginGlyphBlock();
                int code = marked ? 0 : run.GetCodes()[0];
                WriteGlyph(segment, code, font, text.GetFont().GetFontSize());
            }

            if (marked)
            {
                MapCodes(font, run);
                EndMarkedContent();
            }
        }
    }

    private static void MapCodes(FontDescriptorSource font, CodePointRun run)
    {
        if (run.GetCodeCount() == 0)
            return;

        // Spreads the codes over the segments: segment i gets code i, the last segment gets all
        // the remaining codes, and segments past the last code reuse the last code. For example,
        // codes a, b and c over two segments give [a] and [b, c].
        for (int i = 0; i < run.GetParts().Length; i++)
        {
            int identifier = run.GetParts()[i].GetIdentifier();
            int[] codes;
            if (i >= run.GetCodes().Length)
            {
                codes = new int[] { run.GetCodes()[run.GetCodes().Length - 1] };
            }
            else if (i == run.GetParts().Length - 1)
            {
                codes = new int[run.GetCodes().Length - i];
                for (int j = 0; j < codes.Length; j++)
                    codes[j] = run.GetCodes()[i + j];
            }
            else
            {
                codes = new int[] { run.GetCodes()[i] };
            }

            font.bgyh(identifier, codes);
        }
    }

    private void BeginActualText(CodePointRun run)
    {
        // BDC cannot appear inside a TJ array, so the array is closed before the marked content
        // starts.
        CloseTextArray();
        _writer.GetWriter().cawt("/Span <</ActualText");
        _writer.GetWriter().caww(run.ToText());
        _writer.GetWriter().cawt(">> BDC");
    }

    private void EndMarkedContent()
    {
        CloseTextArray();
        _writer.GetWriter().cawt("RENRILIO");
    }

    private static PointF GetGlyphPosition(SizedFont font, PointF location, float advance, Segment segment)
    {
        // The segment's offset adds to x past the accumulated advance, while its stride offset is
        // subtracted from y.
        float dx = advance + font.GetCharOffset((int)segment.GetOffset());
        float dy = -font.GetCharOffset((int)segment.GetStride());
        return new PointF(location.X + dx, location.Y + dy);
    }

    private void WriteGlyph(Segment segment, int code, FontDescriptorSource font, float fontSize)
    {
        // Writes the glyph code, then looks up the glyph's width through the font and moves the
        // tracked matrix by that width.
        font.bgyh(segment.GetIdentifier(), code, _writer.GetWriter());
        int glyph = font.bgys().adtp().aymc().azhb(segment.GetIdentifier()).bivf();
        int width = font.bgyh(glyph);
        Advance(width, fontSize);
    }

    private void Advance(int width, float fontSize)
    {
        // Widths are in thousandths of the font size, so 500 at 12 pt moves the pen 6 units.
        float distance = width / 1000f * fontSize;
        _textMatrix.aqce(new TransformMatrix(1f, 0f, 0f, 1f, distance, 0f));
    }

    private void MoveTo(PointF position, SizedFont font)
    {
        // When y differs from the tracked aqcv value, the move is written as a new Tm instead of a
        // TJ offset.
        if (!FloatComparer.aswe(position.Y, _textMatrix.aqcv()))
        {
            SetTextMatrix(CreateTextMatrix(font, position));
            return;
        }

        int shift = ToGlyphUnits(position.X - _textMatrix.aqcu(), font.GetFontSize());
        // A zero shift writes nothing unless _context.Parent.cada() returns true.
        if (shift == 0 && !_context.Parent.cada())
            return;

        if (!_arrayOpened)
            OpenTextArray();

        EndGlyphBlock();
        // A TJ number is subtracted from the horizontal position in thousandths of the font size,
        // so -250 moves right by 3 units at 12 pt; Advance keeps the tracked matrix in step with
        // that move.
        _writer.GetWriter().caws((float)-shift);
        Advance(shift, font.GetFontSize());
    }

    private void OpenTextArray()
    {
        if (_arrayOpened)
            return;

        _writer.Write("[");
        _arrayOpened = true;
    }

    private void CloseTextArray()
    {
        if (!_arrayOpened)
            return;

        // The glyph block must be ended before the array is closed.
        EndGlyphBlock();
        _writer.WriteName("] TJ");
        _arrayOpened = false;
    }

    private void BeginGlyphBlock()
    {
        if (_glyphBlockOpened)
            return;

        _context.Cache.ucg().ceke().bgyt().__n4c0158ab1a05f04a69b505d5(_writer.GetWriter());
        _glyphBlockOpened = true;
    }

    private void EndGlyphBlock()
    {
        if (!_glyphBlockOpened)
            return;

        _context.Cache.ucg().ceke().bgyt().__n7b58ce17199e44f90609764c(_writer.GetWriter());
        _glyphBlockOpened = false;
    }
}
