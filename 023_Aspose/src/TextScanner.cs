/*
 * Walks a string with a cursor: peeks return EndChar past the end, and the Skip and Advance
 * methods move the cursor but never beyond the text's length.
 */
using System;

internal sealed class TextScanner
{
    public TextScanner() : this(null) {}
    public TextScanner(string text) { SetText(text); }
    public string Text() { return _text; }
    public int GetPosition() { return _position; }
    public int Remaining() { return _text.Length - _position; }
    public bool IsAtEnd() { return _position>=_text.Length; }
    public void Rewind() { _position = 0; }
    /// <summary>
    /// Null becomes empty text so later calls never meet null; the cursor restarts at 0.
    /// </summary>
    public void SetText(string text) { _text = text != null ? text : string.Empty; _position = 0; }
    public char Peek() { return PeekAt(0); }
    /// <summary>
    /// At or past the end, EndChar is returned instead of throwing, so a '\0' inside the text looks
    /// the same.
    /// </summary>
    public char PeekAt(int offset) { int pos = _position + offset; return pos < _text.Length ? _text[pos] : EndChar; }
    /// <summary>
    /// Offset is an absolute index into the text, not relative to the cursor.
    /// </summary>
    public string PeekRest(int offset) { return Slice(offset, _text.Length); }
    public string Slice(int begin, int end) { return _text.Substring(begin, end - begin); }
    public void Advance() { AdvanceBy(1); }
    public void AdvanceBy(int shift) { _position = Math.Min(_position+shift, _text.Length); }
    /// <summary>
    /// A miss moves the cursor to the end instead of leaving -1.
    /// </summary>
    public void SkipToString(string text, bool ignoreCase) { _position = _text.IndexOf(text,_position,ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal); if (_position == -1) _position = _text.Length; }
    public void SkipToChar(char value) { _position = _text.IndexOf(value,_position); if (_position == -1) _position = _text.Length; }
    public void SkipToAny(char[] values) { _position = _text.IndexOfAny(values,_position); if (_position == -1) _position = _text.Length; }
    public void SkipChars(char[] values) { while (IsOneOf(Peek(), values)) Advance(); }
    /// <summary>
    /// Stops before the line break, leaving '\r' or '\n' unconsumed.
    /// </summary>
    public void SkipLine() { while (true) { char ch = Peek(); if (ch == '\r' || ch == '\n' || IsAtEnd()) break; Advance(); } }
    /// <summary>
    /// EndChar is not whitespace, so the loop ends at the end of the text.
    /// </summary>
    public void SkipWhitespace() { while(char.IsWhiteSpace(Peek())) Advance(); }
    protected bool IsOneOf(char ch, char[] values) { foreach (var t in values) { if (ch == t) return true; } return false; }
    public static readonly char EndChar = '\0';
    private int _position;
    private string _text;
}
