/*
 * Splits a string into bidirectional runs, then, within each run, groups consecutive code points
 * that use the same font into shaped text runs. It assembles them into a TextLayout. Create fills
 * a fresh builder's fields and calls Build once. Build walks the code points and brackets each
 * font change with FlushRun and StartRun, and CreateRun shapes the buffered text. _currentRun,
 * _builder, _lineRuns and _result are mutable state shared by these methods.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static class EmptyArray<T0> {
    public static readonly T0[] Value = new T0[0];
}
internal sealed class TextRunBuilder3
{
    public static TextLayout Create(FontRun baseRun, string text, bool rightToLeft, bool shapeFlag, IFontResolver fontResolver, IShaper shaper)
    {
        TextRunBuilder3 builder = new TextRunBuilder3();
        builder._baseRun = baseRun;
        builder._text = text;
        builder._rightToLeft = rightToLeft;
        builder._shapeFlag = shapeFlag;
        builder._fontResolver = fontResolver;
        builder._shaper = shaper;
        builder.Build();
        return new TextLayout(text, baseRun, rightToLeft, builder._result);
    }

    private void Build()
    {
        _bidiRuns = BidiAnalyzer.edij(_text, _rightToLeft);
        // Starts at -1 and is incremented before use, so the first code point gets start 0. It
        // keeps counting across all bidi runs.
        int index = -1;
        foreach (BidiRun bidiRun in _bidiRuns)
        {
            _lineRuns.Clear();
            _codePoints.ejdz(bidiRun.dtze());
            while (_codePoints.MoveNext())
            {
                int codePoint = _codePoints.Current;
                index++;
                var fontRun = _baseRun;
                // Only when the matcher accepts the code point for the base font is the resolver
                // asked for other font properties. A null answer keeps the base run.
                if (CharacterMatcher.clvn(codePoint, _baseRun.GetFont()))
                {
                    var properties = _fontResolver.aksj(_baseRun.GetFont(), codePoint, true);
                    if (properties != null)
                    {
                        fontRun = new FontRun(fontRun.GetSize(), fontRun.GetStyle(), properties);
                    }
                }

                if (_currentRun == null)
                {
                    StartRun(index, fontRun);
                }
                else if ((object)_currentRun.GetFont() != (object)fontRun.GetFont())
                {
                    FlushRun(bidiRun.dtzf());
                    StartRun(index, fontRun);
                }

                CharAppender.bnck(_builder, codePoint);
            }

            // Flushes the tail at every bidi boundary so no text run spans two bidi runs.
            FlushRun(bidiRun.dtzf());
            if (bidiRun.dtzf())
            {
                // Sub-runs of a reversed bidi run are reversed so they appear in visual order.
                _lineRuns.Reverse();
            }

            if (_rightToLeft)
            {
                // Prepending reverses the bidi run order: runs A then B end up as B, A.
                _result.InsertRange(0, _lineRuns);
            }
            else
            {
                _result.AddRange(_lineRuns);
            }
        }
    }

    private void StartRun(int start, FontRun run)
    {
        _currentStart = start;
        _currentRun = run;
        _builder = new System.Text.StringBuilder();
    }

    private void FlushRun(bool reversed)
    {
        // An empty buffer returns without clearing _currentRun.
        if (_builder.Length == 0)
        {
            return;
        }

        _lineRuns.Add(CreateRun(reversed));
        _builder = new System.Text.StringBuilder();
        _currentRun = null;
    }

    private TextRun2 CreateRun(bool reversed)
    {
        var text = _builder.ToString();
        var array = _shaper.Shape(text, _currentRun, reversed, _shapeFlag);
        if (reversed)
        {
            // Only the shaped array is reversed; the text and start index stay as buffered.
            Array.Reverse(array);
        }

        return new TextRun2(text, reversed, _currentRun, array, _currentStart);
    }

    private FontRun _baseRun;
    private readonly List<TextRun2> _result = new List<TextRun2>();
    private string _text;
    private bool _rightToLeft;
    private bool _shapeFlag;
    private IFontResolver _fontResolver;
    private IShaper _shaper;
    private BidiRun[] _bidiRuns;
    private FontRun _currentRun;
    private int _currentStart;
    /// <summary>
    /// Reused across bidi runs and reloaded at the start of each one.
    /// </summary>
    private readonly CodePointEnumerable _codePoints = new CodePointEnumerable(string.Empty);
    private readonly List<TextRun2> _lineRuns = new List<TextRun2>();
    private StringBuilder _builder = new StringBuilder();
}
