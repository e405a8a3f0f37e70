/*
 * Converts a character buffer into text by looking up each position in per-range character maps or
 * in a fallback pair table, and writes a space for anything it cannot match. AddRange registers
 * inclusive code ranges, each with its own CharMap. AddMapping then fills the map whose range
 * covers a code or, failing that, the pair table, so ranges must be added before their mappings.
 * Normalize calls TryMatchEntry repeatedly; it tries a two-character code before a single
 * character and consumes as many input characters as the match reports.
 */
using System.Collections.Generic;
using System.Text;

internal class CharRangeTransformer : LigatureNormalizer
{
  #region Fields

  /// <summary>
  /// Inclusive lower bounds of the registered ranges; entries at the same index in rangeEnds and
  /// rangeMaps belong to the same range.
  /// </summary>
  private readonly List<int> rangeStarts = new List<int>();

  private readonly List<int> rangeEnds = new List<int>();

  private readonly List<CharMap> rangeMaps = new List<CharMap>();

  /// <summary>
  /// Fallback for two-character codes that no range covers, keyed by the combined code cast to
  /// char.
  /// </summary>
  private readonly IDictionary<char, string> pairMap = new Dictionary<char, string>();

  #endregion

  #region Methods
  /// <summary>
  /// Builds the result in a StringBuilder and consumes input from the front until none remains; an
  /// empty buffer gives an empty result.
  /// </summary>
  internal override ReadOnlyBuffer<char> Normalize(ReadOnlyBuffer<char> text)
  {
    var strBuilder = new StringBuilder(256);

    while (text.GetLength() > 0)
    {
      if (TryMatchEntry(text, out string textBlock, out int blockLength))
      {
        // Multi-character results go through the reorderer when the helper says so; single
        // characters are appended as they are.
        if (textBlock.Length > 1 && ItemListHelper.NeedsReordering(ArrayUtils.ToBuffer(textBlock)))
        {
          textBlock = TextReorderer.Reorder(new string[] { textBlock }, true)[0].GetText();
        }

        strBuilder.Append(textBlock);
        text = text.Slice(blockLength);
      }
      else
      {
        // An unmatched character becomes one space, so the loop advances by at least one character
        // on every pass.
        strBuilder.Append(' ');
        text = text.Slice(1);
      }
    }

    return ArrayUtils.ToBuffer(strBuilder.ToString());
  }

  internal void AddRange(char codeFrom, char codeTo)
  {
    rangeStarts.Add(codeFrom);
    rangeEnds.Add(codeTo);
    // The map width depends on the upper bound: a range ending at or below 255 gets a CharMap
    // built with 1, a higher one with 2.
    CharMap codeMap = new CharMap(codeTo <= 255 ? 1 : 2);
    rangeMaps.Add(codeMap);
  }

  internal override bool IsNormalizable(ReadOnlyBuffer<char> text)
  {
    // When the first character falls in a range, the text qualifies only if its length equals that
    // map's count; otherwise a single character is rejected and any longer text is accepted.
    if (TryGetMap(text[0], out CharMap map))
    {
      return map.GetCount() == text.GetLength();
    }

    if (text.GetLength() == 1)
    {
      return false;
    }

    return true;
  }

  internal void AddMapping(char code, string value)
  {
    // Range lookup comes first, so a code inside any registered range never reaches pairMap.
    if (TryGetMap(code, out CharMap map))
    {
      map[code] = value;
    }
    else
    {
      pairMap[code] = value;
    }
  }

  /// <summary>
  /// Tries to read a whole block from the specified text.
  /// </summary>
  protected virtual bool TryMatchEntry(ReadOnlyBuffer<char> text, out string str, out int len)
  {
    // A pair match takes priority, so a character that starts a known two-character code is not
    // looked up on its own.
    if (TryReadPair(text, out str))
    {
      len = 2;
      return true;
    }

    if (TryGetMapping(text, out str))
    {
      len = 1;
      return true;
    }

    len = 0;
    return false;
  }

  /// <summary>
  /// Tries to read a single character mapping from the specified text.
  /// </summary>
  protected bool TryGetMapping(ReadOnlyBuffer<char> text, out string str)
  {
    str = null;

    // Only the first character is examined; a covering range whose map holds null for it counts as
    // no match.
    char cur = text[0];
    if (this.TryGetMap(cur, out CharMap map))
      return (str = map[cur]) != null;

    return false;
  }

  /// <summary>
  /// Finds the map of the range that covers the specified code.
  /// </summary>
  private bool TryGetMap(uint code, out CharMap map)
  {
    // Ranges are scanned in insertion order and the first one covering the code wins, so
    // overlapping ranges resolve to the earliest one added.
    for (int i = 0; i < rangeEnds.Count; i++)
    {
      if (code >= rangeStarts[i] && code <= rangeEnds[i])
      {
        map = rangeMaps[i];
        return true;
      }
    }

    map = null;

    return false;
  }

  /// <summary>
  /// Tries to read a two-character code from the specified text.
  /// </summary>
  private bool TryReadPair(ReadOnlyBuffer<char> text, out string str)
  {
    str = null;

    if (text.GetLength() < 2)
      return false;

    // Combines the two characters with the first as the high byte: 0x12 and 0x34 give 0x12 * 256 +
    // 0x34 = 0x1234.
    uint code = text[0] * 256u + text[1];

    if (TryGetMap(code, out CharMap map) && (str = map[(char)code]) != null)
    {
      return true;
    }

    // Falls back to pairMap when no range covers the code or when its map has no entry for it.
    return pairMap.TryGetValue((char)code, out str);
  }

  #endregion Methods
  #region Constructor

  public CharRangeTransformer()
  {
  }

  #endregion Constructor
}
