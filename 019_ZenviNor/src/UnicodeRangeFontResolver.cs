/*
 * Finds a fallback font for text, using a map from Unicode ranges to font names read from XML. The
 * resolve method first works out which code points the given font lacks and loads the map on first
 * use. It then collects candidate names from every range that covers a lacking code point. Each
 * candidate is resolved through FontRegistry, and the one leaving the fewest code points missing
 * is kept. GetMissingCodePoints serves both the initial check and the scoring of candidates.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

internal sealed class UnicodeRangeFontResolver : ISettingsMerger
{
  private List<FontMapEntry> entries;
  private string configPath;

  public UnicodeRangeFontResolver(string configPath) => this.configPath = configPath;

  public IShapeDocument __nfcb1fce39a3adff2326199cb(string text, IShapeDocument font, FontFlags2 flags)
  {
    // With no font, every code point of the text counts, whitespace included. With a font, only
    // the code points it lacks count, and whitespace is excluded.
    List<int> intList = font == null ? new List<int>((IEnumerable<int>) UnicodeRangeFontResolver.GetCodePoints(text)) : UnicodeRangeFontResolver.GetMissingCodePoints(text, font);
    if (intList.Count == 0)
      return (IShapeDocument) null;
    // The map is loaded once and cached in entries, even when it comes back empty.
    if (this.entries == null)
      this.entries = UnicodeRangeFontResolver.LoadEntries(this.configPath);
    List<string> list = new List<string>();
    // Names keep first-seen order, so candidates are tried in map order for the earliest code
    // point that needs them.
    foreach (int num in intList)
      UnicodeRangeFontResolver.AddDistinct(list, this.GetFontNamesFor(num));
    IShapeDocument bestFont = (IShapeDocument) null;
    int num1 = 0;
    foreach (string str in list)
    {
      IShapeDocument fontSpec = FontRegistry.flej.ResolveFont(str, CacheSource.dtqn(flags));
      if (fontSpec != null)
      {
        int count = UnicodeRangeFontResolver.GetMissingCodePoints(text, fontSpec).Count;
        // A candidate must lack fewer code points than were missing at the start, and strictly
        // fewer than the best so far, so ties keep the earlier name. For example, with 3 missing,
        // a candidate lacking 1 beats one lacking 2, and one lacking 0 ends the search.
        if (count < intList.Count && (bestFont == null || count < num1))
        {
          bestFont = fontSpec;
          num1 = count;
          if (num1 == 0)
            break;
        }
      }
    }
    return bestFont;
  }

  /// <summary>
  /// A null path means the default files are read; otherwise only the given file is read. Any file
  /// that fails to load is skipped.
  /// </summary>
  private static List<FontMapEntry> LoadEntries(string path)
  {
    List<FontMapEntry> entryList = new List<FontMapEntry>();
    IEnumerable<string> strings = path == null ? (IEnumerable<string>) UnicodeRangeFontResolver.GetDefaultConfigFiles() : (IEnumerable<string>) new string[1]
    {
      path
    };
    foreach (string filename in strings)
    {
      XmlDocument xmlDocument = new XmlDocument();
      try
      {
        // With no resolver set, external resources referenced by the XML are not fetched.
        xmlDocument.XmlResolver = (XmlResolver) null;
        xmlDocument.Load(filename);
      }
      catch (Exception ex)
      {
        continue;
      }
      foreach (XmlNode elementsByTagName in xmlDocument.DocumentElement.GetElementsByTagName(ResourceStrings2.GetString(-922951837)))
      {
        FontMapEntry entry = new FontMapEntry();
        string str1 = elementsByTagName.Attributes[ResourceStrings2.GetString(-922951809)]?.Value;
        string str2 = elementsByTagName.Attributes[ResourceStrings2.GetString(-923390581)]?.Value;
        // Elements that lack either attribute are skipped. An element with no valid range is still
        // added, but it never matches.
        if (str1 != null && str2 != null)
        {
          char[] chArray1 = new char[1]{ ',' };
          foreach (string str3 in str1.Split(chArray1))
          {
            char[] chArray2 = new char[1]{ '-' };
            // Each comma-separated piece must be two hexadecimal numbers joined by one dash, such
            // as "0400-04FF". A piece with no dash or several dashes, or one that fails to parse,
            // is dropped silently.
            string[] strArray = str3.Split(chArray2);
            if (strArray.Length == 2)
            {
              try
              {
                UnicodeRange range = new UnicodeRange();
                range.SetStart(Convert.ToInt32(strArray[0].Trim(), 16));
                range.SetEnd(Convert.ToInt32(strArray[1].Trim(), 16));
                entry.GetRanges().Add(range);
              }
              catch (Exception ex)
              {
              }
            }
          }
          foreach (string str4 in str2.Split(','))
            entry.GetFontNames().Add(str4.Trim());
          entryList.Add(entry);
        }
      }
    }
    return entryList;
  }

  /// <summary>
  /// Returns at most two files: one at a fixed path, then the first match of the first search
  /// folder that has any. Missing folders, or a missing environment variable, are skipped.
  /// </summary>
  private static IEnumerable<string> GetDefaultConfigFiles()
  {
    List<string> stringList = new List<string>();
    string environmentVariable = Environment.GetEnvironmentVariable(ResourceStrings2.GetString(-922951743));
    if (environmentVariable == null)
      return (IEnumerable<string>) stringList;
    string str = ResourceStrings2.GetString(-922951871);
    // The file name str serves both as this fixed path's file name and as the search pattern for
    // the folders below.
    string path = Path.Combine(environmentVariable, Path.Combine(ResourceStrings2.GetString(-923709106), str));
    if (File.Exists(path))
      stringList.Add(path);
    string folder1 = Path.Combine(environmentVariable, Path.Combine(ResourceStrings2.GetString(-922951895), ResourceStrings2.GetString(-922951931)));
    string[] files1 = Directory.Exists(folder1) ? Directory.GetFiles(folder1, str, SearchOption.AllDirectories) : new string[0];
    if (files1.Length != 0)
    {
      stringList.Add(files1[0]);
      return (IEnumerable<string>) stringList;
    }
    string folder2 = Path.Combine(environmentVariable, Path.Combine(ResourceStrings2.GetString(-922951895), ResourceStrings2.GetString(-922951917)));
    string[] files2 = Directory.Exists(folder2) ? Directory.GetFiles(folder2, str, SearchOption.AllDirectories) : new string[0];
    if (files2.Length != 0)
    {
      stringList.Add(files2[0]);
      return (IEnumerable<string>) stringList;
    }
    return (IEnumerable<string>) stringList;
  }

  private static List<int> GetMissingCodePoints(string text, IShapeDocument font)
  {
    List<int> missing = new List<int>();
    foreach (int codePoint in UnicodeRangeFontResolver.GetCodePoints(text))
    {
      // A code point counts as missing when the IntegerKey value from the font palette lookup is
      // 0. Whitespace in the basic plane never counts as missing.
      if (!(codePoint <= 0xFFFF && char.IsWhiteSpace((char) codePoint)) && ((IntegerKey) font.GetPalette().__n72af7fea9d69a6a38b8f40b9(codePoint)).GetValue() == 0)
        missing.Add(codePoint);
    }
    return missing;
  }

  /// <summary>
  /// Decodes UTF-16 text into code points. For example, "A" followed by the surrogate pair for
  /// U+1F600 gives 0x41 and 0x1F600.
  /// </summary>
  private static List<int> GetCodePoints(string text)
  {
    List<int> intList = new List<int>();
    for (int index = 0; index < text.Length; ++index)
    {
      // A surrogate pair becomes one code point. A lone surrogate is kept as its raw value.
      if (char.IsHighSurrogate(text[index]) && index + 1 < text.Length && char.IsLowSurrogate(text[index + 1]))
      {
        intList.Add(char.ConvertToUtf32(text[index], text[checked (index + 1)]));
        checked { ++index; }
      }
      else
        intList.Add((int) text[index]);
    }
    return intList;
  }

  private static void AddDistinct(List<string> target, List<string> source)
  {
    foreach (string str in source)
    {
      if (!target.Contains(str))
        target.Add(str);
    }
  }

  /// <summary>
  /// Every entry with any range covering the code point, both ends included, adds its names. This
  /// relies on entries having been loaded by the resolve method.
  /// </summary>
  private List<string> GetFontNamesFor(int codePoint)
  {
    List<string> names = new List<string>();
    foreach (FontMapEntry entry in this.entries)
    {
      foreach (UnicodeRange range in entry.GetRanges())
      {
        if (codePoint >= range.GetStart() && codePoint <= range.GetEnd())
          UnicodeRangeFontResolver.AddDistinct(names, entry.GetFontNames());
      }
    }
    return names;
  }

  private sealed class FontMapEntry
  {
    private readonly List<UnicodeRange> ranges = new List<UnicodeRange>();
    private readonly List<string> fontNames = new List<string>();

    public List<UnicodeRange> GetRanges() => this.ranges;

    public List<string> GetFontNames() => this.fontNames;
  }

  /// <summary>
  /// start and end are both inclusive. A range whose end is below its start matches nothing.
  /// </summary>
  private sealed class UnicodeRange
  {
    private int start;
    private int end;

    public int GetStart() => this.start;

    public void SetStart(int value) => this.start = value;

    public int GetEnd() => this.end;

    public void SetEnd(int value) => this.end = value;
  }
}
