using GalnoRas.Parser.Options;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;

/// <summary>A search enumerator.</summary>
internal sealed class TextSearchEnumerator : IEnumerator<TextSpan>, IDisposable, IEnumerator
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly string text;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly string keyword;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly SearchOptions options;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly RegexOptions regexOptions;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Match match;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private TextSpan current;

  /// <summary>Initializes a new instance of the <see cref="TextSearchEnumerator" /> class.</summary>
  /// <param name="text">The text.</param>
  /// <param name="keyword">The keyword.</param>
  /// <param name="options">The options.</param>
  public TextSearchEnumerator(string text, string keyword, SearchOptions options)
  {
    // Null or empty text or keyword throws. A null options object is replaced with default
    // SearchOptions.
    if (string.IsNullOrEmpty(text))
      throw new ArgumentException(nameof (text));
    if (string.IsNullOrEmpty(keyword))
      throw new ArgumentException(nameof (keyword));
    this.text = text;
    this.keyword = keyword;
    this.options = options == null ? new SearchOptions() : options;
    this.match = (Match) null;
    this.current = (TextSpan) null;
    // When MatchCase is false the search ignores case.
    this.regexOptions = !this.options.MatchCase ? RegexOptions.IgnoreCase : RegexOptions.None;
  }

  /// <summary>Gets the element in the collection at the current position of the enumerator.</summary>
  /// <value>The current.</value>
  public TextSpan Current
  {
    get
    {
      return this.current;
    }
  }

  object IEnumerator.Current
  {
    get
    {
      return (object) this.Current;
    }
  }

  /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
  public void Dispose()
  {
  }

  /// <summary>Advances the enumerator to the next element of the collection.</summary>
  /// <returns>
  /// true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.
  /// </returns>
  public bool MoveNext()
  {
    // The keyword is used as a regex pattern, so characters such as '.' or '(' are pattern syntax,
    // and a bad pattern throws here. The first call starts the search and later calls continue
    // from the last match.
    while (true)
    {
      this.match = this.match == null ? Regex.Match(this.text, this.keyword, this.regexOptions) : this.match.NextMatch();
      if (!this.match.Success)
        return false;
      int index = this.match.Index;
      int length = this.match.Length;
      // A match rejected under MatchWholeWord is skipped and the loop moves on to the next
      // match.
      if (!this.options.MatchWholeWord || AreaFilter.bmuq(this.text, index, length))
      {
        this.current = new TextSpan(this.match.Index, this.match.Length);
        return true;
      }
    }
  }

  /// <summary>Sets the enumerator to its initial position, which is before the first element in the collection.</summary>
  public void Reset()
  {
    // Clearing the match makes the next MoveNext search again from the start of the text.
    this.match = (Match) null;
    this.current = (TextSpan) null;
  }
}
