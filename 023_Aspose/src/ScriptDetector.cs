/*
 * Chooses a font key for a text run by working out which Unicode script the text uses.
 * DetectScript reads a 123-bit script set from the context and tries the flagged scripts in
 * ascending bit order against the text. If none of them fits, it classifies the text by the range
 * of its first character. FindFontKeyWithScript maps the resulting script to one or two candidate
 * keys from ResourceCache. It returns the first key present in the font table that options
 * selects, or null if none is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#nullable disable
internal static partial class ScriptDetector
{
  public static string FindFontKey(FontContext2 context, ChannelOptions options, string text)
  {
    return ScriptDetector.FindFontKeyWithScript(context, options, text, out ScriptCode _);
  }

  public static string FindFontKeyWithScript(FontContext2 context, ChannelOptions options, string text, out ScriptCode script)
  {
    script = ScriptDetector.DetectScript(context, text);
    // An Unknown script uses the same single key as the default branch.
    if (script == ScriptCode.Unknown)
      return ScriptDetector.FirstAvailable(context, options, new string[1]
      {
        ResourceCache.Lookup(596731700)
      });
    switch (script)
    {
      // All four Latin blocks share one candidate key.
      case ScriptCode.BasicLatin:
      case ScriptCode.Latin1Supplement:
      case ScriptCode.LatinExtendedA:
      case ScriptCode.LatinExtendedB:
        return ScriptDetector.FirstAvailable(context, options, new string[1]
        {
          ResourceCache.Lookup(596732363)
        });
      case ScriptCode.Devanagari:
        // The candidates are tried in array order, so the first key is preferred whenever both
        // exist.
        return ScriptDetector.FirstAvailable(context, options, new string[2]
        {
          ResourceCache.Lookup(596732222),
          ResourceCache.Lookup(596732197)
        });
      case ScriptCode.Telugu:
        return ScriptDetector.FirstAvailable(context, options, new string[2]
        {
          ResourceCache.Lookup(596732200),
          ResourceCache.Lookup(596732191)
        });
      default:
        return ScriptDetector.FirstAvailable(context, options, new string[1]
        {
          ResourceCache.Lookup(596731700)
        });
    }
  }

  private static bool HasFontKey(FontContext2 context, ChannelOptions options, string key)
  {
    // Secondary looks up the ljg() table and every other option looks up d(); a key counts as
    // present when the indexer yields non-null.
    return (options == ChannelOptions.Secondary ? context.c7iFd().ljg().kfu()[key] : context.c7iFd().d().kfu()[key]) != null;
  }

  private static string FirstAvailable(FontContext2 context, ChannelOptions options, string[] keys)
  {
    foreach (string key in keys)
    {
      if (ScriptDetector.HasFontKey(context, options, key))
        return key;
    }
    // FindFontKey passes this null through to its own caller.
    return null;
  }

  public static ScriptCode DetectScript(FontContext2 context, string text)
  {
    // Without the bit-set source the method returns at once, and ClassifyText is never reached.
    if (context.c7iFd().ljy() == null)
      return ScriptCode.Unknown;
    List<ScriptCode> scripts = new List<ScriptCode>();
    for (int bit = 0; bit < 123; ++bit)
    {
      // Maps a bit to its 32-bit word: 0–31 go to word 0 and 96–122 to word 3; bit 70, for
      // example, is bit 6 of word 2.
      int word = bit < 32 ? 0 : (bit < 64 ? 1 : (bit < 96 ? 2 : 3));
      if (BitMath2.IsBitSet(context.c7iFd().ljy().odm()[word], (ushort) (bit - word * 32)))
        scripts.Add((ScriptCode) bit);
    }
    ScriptCode result = ScriptCode.Unknown;
    if (scripts.Count != 0)
    {
      // Every candidate also accepts Basic Latin characters, so all-ASCII text takes the lowest
      // flagged bit, whatever script that bit is.
      foreach (ScriptCode candidate in scripts)
      {
        if (ScriptDetector.MatchesScript(text, candidate))
        {
          result = candidate;
          break;
        }
      }
    }
    // Reached when no bit is flagged or no flagged script covers every character.
    return result != ScriptCode.Unknown ? result : ScriptDetector.ClassifyText(text);
  }

  public static ScriptCode ScriptOf(string text) => ScriptDetector.ClassifyText(text);

  internal static ScriptCode ScriptFromName(string name)
  {
    // Inverse of the key choice in FindFontKeyWithScript; any other name yields Unknown.
    if (name == ResourceCache.Lookup(596732197) || name == ResourceCache.Lookup(596732222))
      return ScriptCode.Devanagari;
    if (name == ResourceCache.Lookup(596732200) || name == ResourceCache.Lookup(596732191))
      return ScriptCode.Telugu;
    return name == ResourceCache.Lookup(596732363) ? ScriptCode.BasicLatin : ScriptCode.Unknown;
  }

  private static bool MatchesScript(string text, ScriptCode script)
  {
    // Empty text matches no script, so DetectScript falls through to ClassifyText, which also
    // returns Unknown.
    if (text.Length == 0)
      return false;
    UnicodeRange range = ScriptDetector.RangeFor(script);
    // Mixed text such as a Devanagari letter followed by an ASCII digit still matches, because
    // each character may be in the range or in Basic Latin.
    return ScriptDetector.IsInRangeOrBasic(text[0], range) && ScriptDetector.RestInRange(text, range);
  }

  private static bool RestInRange(string text, UnicodeRange range)
  {
    // Starts at 1 because each caller has already tested or used text[0].
    for (int index = 1; index < text.Length; ++index)
    {
      if (!ScriptDetector.IsInRangeOrBasic(text[index], range))
        return false;
    }
    return true;
  }

  private static bool IsInRangeOrBasic(char ch, UnicodeRange range) => range.Contains(ch) || ScriptDetector.IsBasicLatin(ch);

  private static UnicodeRange RangeFor(ScriptCode script)
  {
    switch (script)
    {
      case ScriptCode.BasicLatin:
        return UnicodeRange.BasicLatin;
      case ScriptCode.Latin1Supplement:
        return UnicodeRange.Latin1Supplement;
      case ScriptCode.LatinExtendedA:
        return UnicodeRange.LatinExtendedA;
      case ScriptCode.LatinExtendedB:
        return UnicodeRange.LatinExtendedB;
      case ScriptCode.Devanagari:
        return UnicodeRange.Devanagari;
      case ScriptCode.Telugu:
        return UnicodeRange.Telugu;
      // Any script not listed here, Arabic included, gets the Unknown range, which contains no
      // character, so only ASCII text can match it.
      default:
        return UnicodeRange.Unknown;
    }
  }

  private static ScriptCode ClassifyText(string text)
  {
    if (text.Length == 0)
      return ScriptCode.Unknown;
    // The first character fixes the range. "é" (233) selects Latin1Supplement, but "aé" selects
    // BasicLatin, and é then fails, so the result is Unknown.
    UnicodeRange range = ScriptDetector.RangeOf(text[0]);
    return ScriptDetector.RestInRange(text, range) ? range.Script : ScriptCode.Unknown;
  }

  private static UnicodeRange RangeOf(char ch)
  {
    // The ranges do not overlap, so the first hit is the only one.
    foreach (UnicodeRange range in UnicodeRange.AllRanges)
    {
      if (range.Contains(ch))
        return range;
    }
    return UnicodeRange.Unknown;
  }

  private static bool IsBasicLatin(char ch) => UnicodeRange.BasicLatin.Contains(ch);

  internal sealed class UnicodeRange
  {
    public int Start;
    public int End;
    public ScriptCode Script;
    /// <summary>
    /// Start and End of -1 mean Contains is false for every char, since a char is never negative.
    /// </summary>
    public static UnicodeRange Unknown = new UnicodeRange(-1, -1, ScriptCode.Unknown);
    public static UnicodeRange BasicLatin = new UnicodeRange(0, 127 /*0x7F*/, ScriptCode.BasicLatin);
    public static UnicodeRange Latin1Supplement = new UnicodeRange(128 /*0x80*/, (int) byte.MaxValue, ScriptCode.Latin1Supplement);
    public static UnicodeRange LatinExtendedA = new UnicodeRange(256, 383, ScriptCode.LatinExtendedA);
    public static UnicodeRange LatinExtendedB = new UnicodeRange(384, 591, ScriptCode.LatinExtendedB);
    public static UnicodeRange Arabic = new UnicodeRange(1536 /*0x0600*/, 2303, ScriptCode.Arabic);
    public static UnicodeRange Devanagari = new UnicodeRange(2304, 2431, ScriptCode.Devanagari);
    public static UnicodeRange Telugu = new UnicodeRange(3072, 3199, ScriptCode.Telugu);
    public static readonly UnicodeRange[] AllRanges = new UnicodeRange[]
    {
      BasicLatin,
      Latin1Supplement,
      LatinExtendedA,
      LatinExtendedB,
      Arabic,
      Devanagari,
      Telugu
    };

    public UnicodeRange(int start, int end, ScriptCode script)
    {
      this.Start = start;
      this.End = end;
      this.Script = script;
    }

    /// <summary>
    /// Both bounds are inclusive, so 127 is inside BasicLatin and 128 is not.
    /// </summary>
    public bool Contains(char ch) => ch >= this.Start && ch <= this.End;

    /// <summary>
    /// True only for ranges built with a -1 bound, such as Unknown.
    /// </summary>
    public bool IsUnset() => this.Start == -1 || this.End == -1;
  }
}
