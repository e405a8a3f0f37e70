/*
 * Splits a string into pieces, each one code point followed by any run of non-spacing or enclosing
 * marks, and yields each piece as a string. MoveNext reads one code point ahead. The first
 * non-mark it meets ends the current piece and is held in pendingCodePoint to start the next one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
#nullable disable

internal sealed class CombiningSequenceEnumerator : IEnumerator<string>, IDisposable, IEnumerator, IEnumerable<string>, IEnumerable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly CodePointEnumerator codePoints;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly StringBuilder buffer;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int pendingCodePoint = int.MinValue;

  public CombiningSequenceEnumerator(string text)
  {
    this.codePoints = new CodePointEnumerator(text);
    this.buffer = new StringBuilder();
  }

  public bool MoveNext()
  {
    bool flag = false;
    // The buffer is empty only on the very first call, so the first code point is fetched here. If
    // that code point is itself a mark, it still starts the first piece.
    if (this.buffer.Length == 0 && (flag = this.codePoints.MoveNext()))
      this.pendingCodePoint = this.codePoints.Current;
    if (this.pendingCodePoint != int.MinValue)
    {
      flag = true;
      this.buffer.Length = 0;
      UnicodeHelper2.AppendCodePoint(this.buffer, this.pendingCodePoint);
      this.pendingCodePoint = int.MinValue;
    }
    while (this.codePoints.MoveNext())
    {
      int codePoint = this.codePoints.Current;
      if (!CombiningSequenceEnumerator.IsNonSpacingMark(codePoint))
      {
        this.pendingCodePoint = codePoint;
        break;
      }
      UnicodeHelper2.AppendCodePoint(this.buffer, codePoint);
    }
    // Once no pending code point remains, later calls return false and Current keeps returning the
    // last piece.
    return flag;
  }

  public void Reset() => this.codePoints.Reset();

  public void Dispose() => this.codePoints.Dispose();

  public string Current => this.buffer.ToString();

  object IEnumerator.Current => (object) this.Current;

  public IEnumerator<string> GetEnumerator() => (IEnumerator<string>) this;

  IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

  /// <summary>
  /// Code points above U+FFFF are classified by CharUnicodeInfo through their surrogate pair, which
  /// accepts non-spacing and enclosing marks. BMP code points use the bidi class from
  /// BidiClassifier instead.
  /// </summary>
  private static bool IsNonSpacingMark(int codePoint)
  {
    if (codePoint > 0xFFFF)
    {
      UnicodeCategory category = CharUnicodeInfo.GetUnicodeCategory(char.ConvertFromUtf32(codePoint), 0);
      return category == UnicodeCategory.NonSpacingMark || category == UnicodeCategory.EnclosingMark;
    }
    return BidiClassifier.chas((char) codePoint) == BidiClass.NonSpacingMark;
  }
}
