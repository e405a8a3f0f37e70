/*
 * String helpers for spreadsheet text: delimiter counting and splitting, wildcard matching and
 * comparison with '*', '?' and '~' as escape, conversion of wildcard text to a Regex, font-based
 * text measurement, and fixed-length string reads. Across the wildcard methods the first string
 * argument carries the wildcards and the second is matched against it. MatchWildcardAt finds where
 * a '*' run ends in the text and is shared by the matching and comparison methods.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class NameHelper
{
  internal static bool IsNullOrEmpty(string text)
  {
    return text == null || text == string.Empty;
  }

  /// <summary>
  /// Counts occurrences of type between from (inclusive) and to (exclusive).
  /// </summary>
  internal static int CountSeparators(char[] c, int from, int to, char type)
  {
    int num = 0;
    for (int index = from; index < to; ++index)
    {
      if ((int) c[index] == (int) type)
      {
        ++num;
      }
      else
      {
        if ((int) c[index] == 34)
        {
          ++index;
          while (index < c.Length)
          {
            if ((int) c[index] != 34 || index + 1 >= c.Length || (int) c[index + 1] != 34)
              break;
            index += 2;
          }
        }
      }
    }
    return num;
  }

  /// <summary>
  /// Without any quote character this is a plain Split. Otherwise each separator closes the current
  /// field, and the last field is always added, so n separators give n + 1 fields.
  /// </summary>
  internal static string[] SplitCsvLine(string str, char separator)
  {
    if (str.IndexOf('"') != -1)
    {
      char[] charArray = str.ToCharArray();
      ArrayList arrayList = new ArrayList();
      StringBuilder stringBuilder = new StringBuilder(charArray.Length);
      for (int index = 0; index < charArray.Length; ++index)
      {
        if ((int) charArray[index] == (int) separator)
        {
          arrayList.Add((object) stringBuilder.ToString());
          stringBuilder = new StringBuilder(charArray.Length);
        }
        else if ((int) charArray[index] == 34)
        {
          ++index;
          while (index < charArray.Length)
          {
            if ((int) charArray[index] != 34 || index + 1 >= charArray.Length || (int) charArray[index + 1] != 34)
              break;
            stringBuilder.Append('"');
            index += 2;
          }
        }
        else
        {
          stringBuilder.Append(charArray[index]);
        }
      }
      arrayList.Add((object) stringBuilder.ToString());
      return (string[]) arrayList.ToArray(typeof (string));
    }
    return str.Split(separator);
  }

  /// <summary>
  /// Returns the index in txt of the last character matched by pat from i onward, or a value of
  /// txt.Length or more when no match fits. Wildcards at i are skipped, and txt is scanned from j
  /// for the next literal. Example: pat "*bc", txt "abc", i = 1, j = 0 finds 'b' at 1 and 'c' at 2,
  /// and returns 2, which is txt.Length - 1.
  /// </summary>
  internal static int MatchWildcardAt(char[] pat, char[] txt, int i, int j)
  {
    int index = i;
    while (index < pat.Length && ((int) pat[index] == 42 || (int) pat[index] == 63))
      ++index;
    // Only wildcards remain, so they consume the rest of the text.
    if (index >= pat.Length)
      return txt.Length - 1;
    while (j < txt.Length)
    {
      if ((int) pat[index] == (int) txt[j])
      {
        bool flag = true;
        int num1 = j + 1;
        int num2 = index + 1;
        while (num2 < pat.Length)
        {
          if ((int) pat[num2] == 42)
          {
            if (num2 + 1 == pat.Length)
              return txt.Length - 1;
            // A later '*' starts a nested search after the characters matched so far.
            return NameHelper.MatchWildcardAt(pat, txt, num2 + 1, num1);
          }
          // The text ran out mid-literal, so this returns txt.Length, which callers treat as
          // failure.
          if (num1 >= txt.Length)
            return num1;
          if ((int) pat[num2] != (int) txt[num1])
          {
            flag = false;
            break;
          }
          ++num2;
          ++num1;
        }
        if (flag)
          return num1 - 1;
      }
      ++j;
    }
    return j;
  }

  /// <summary>
  /// input is the wildcard pattern and pattern is the text checked against it. isCaseInt uppercases
  /// both first. Example: ("a*c", "abbc") matches 'a', then the '*' search reaches text index 3,
  /// which equals length - 1, so it returns true.
  /// </summary>
  public static bool IsWildcardMatch(string input, string pattern, bool isCaseInt)
  {
    if (isCaseInt)
    {
      input = input.ToUpper();
      pattern = pattern.ToUpper();
    }
    char[] charArray1 = input.ToCharArray();
    char[] charArray2 = pattern.ToCharArray();
    int length1 = charArray1.Length;
    int length2 = charArray2.Length;
    int index1 = 0;
    int index2 = 0;
    while (index1 < length1)
    {
      if (index2 >= length2)
      {
        if ((int) charArray1[index1] == 42 && index1 + 1 == length1)
          return true;
        return false;
      }
      switch (charArray1[index1])
      {
        case '*':
          if (index1 + 1 == length1)
            return true;
          // For a doubled '*', the text index is held back one step, since both indexes advance at
          // the end of the loop.
          if ((int) charArray1[index1 + 1] == 42)
          {
            --index2;
            break;
          }
          int start = index2;
          index2 = NameHelper.MatchWildcardAt(charArray1, charArray2, index1 + 1, start);
          // Retries the '*' search from later text positions until it ends on the last text
          // character or fails.
          while (index2 + 1 < length2)
            index2 = NameHelper.MatchWildcardAt(charArray1, charArray2, index1 + 1, ++start);
          if (index2 >= length2)
            return false;
          if (index2 + 1 == length2)
            return true;
          break;
        case '?':
          break;
        case '~':
          // '~' before '*' or '?' makes that character a literal; any other '~' is compared as
          // itself.
          if (index1 + 1 < length1 && ((int) charArray1[index1 + 1] == 42 || (int) charArray1[index1 + 1] == 63))
            ++index1;
          if ((int) charArray1[index1] != (int) charArray2[index2])
            return false;
          break;
        default:
          if ((int) charArray1[index1] != (int) charArray2[index2])
            return false;
          break;
      }
      checked { ++index1; ++index2; }
    }
    if (index2 < length2)
      return false;
    return true;
  }

    /// <summary>
    /// Uses the same walk as IsWildcardMatch but returns 0 for a match and otherwise 1 or -1.
    /// Literal mismatches give the sign of the first argument's character minus the second's, and
    /// leftover text gives -1.
    /// </summary>
    public static int CompareWildcard(string input, string pattern, bool isCaseInt)
    {
        if (isCaseInt)
        {
            input = input.ToUpper();
            pattern = pattern.ToUpper();
        }
        char[] charArray1 = input.ToCharArray();
        char[] charArray2 = pattern.ToCharArray();
        int length1 = charArray1.Length;
        int length2 = charArray2.Length;
        int index1 = 0;
        int num1 = 0;
        while (index1 < length1)
        {
            if (num1 >= length2)
            {
                if ((int)charArray1[index1] == 42 && index1 + 1 == length1)
                    return 0;
                return 1;
            }
            switch (charArray1[index1])
            {
                case '*':
                    if (index1 + 1 == length1)
                        return 0;
                    if ((int)charArray1[index1 + 1] == 42)
                    {
                        --num1;
                        break;
                    }
                    int start = num1;
                    num1 = NameHelper.MatchWildcardAt(charArray1, charArray2, index1 + 1, start);
                    // Unlike IsWildcardMatch, a retry that runs past the text is discarded, and
                    // the last in-range position is kept.
                    while (num1 + 1 < length2)
                    {
                        int next = NameHelper.MatchWildcardAt(charArray1, charArray2, index1 + 1, ++start);
                        if (next >= length2)
                            break;
                        num1 = next;
                    }
                    if (num1 >= length2)
                        return 1;
                    if (num1 + 1 == length2)
                        return 0;
                    if (num1 + 1 < length2)
                        return -1;
                    break;
                case '?':
                    break;
                case '~':
                    if (index1 + 1 < length1 && ((int)charArray1[index1 + 1] == 42 || (int)charArray1[index1 + 1] == 63))
                        ++index1;
                    if ((int)charArray1[index1] > (int)charArray2[num1])
                        return 1;
                    if ((int)charArray1[index1] < (int)charArray2[num1])
                        return -1;
                    break;
                default:
                    if ((int)charArray1[index1] > (int)charArray2[num1])
                        return 1;
                    if ((int)charArray1[index1] < (int)charArray2[num1])
                        return -1;
                    break;
            }
            checked { ++index1; ++num1; }
        }
        if (num1 < length2)
            return -1;
        return 0;
    }

  internal static string Reverse(string str)
  {
    StringBuilder stringBuilder = new StringBuilder();
    char[] charArray = str.ToCharArray();
    int num = charArray.Length - 1;
    int index = num;
    while (index >= 0)
    {
      stringBuilder.Append(charArray[index]);
      checked { --index; }
    }
    return stringBuilder.ToString();
  }

  /// <summary>
  /// With no font, uses regular style, size 10 and the pooled default font name. Any nonzero tja()
  /// adds underline.
  /// </summary>
  internal static int MeasureTextWithFont(string text, FontSpec font)
  {
    FontStyle style = FontStyle.Regular;
    float size = 10f;
    string text1 = StringPool.Lookup(-187699756);
    if (font != null)
    {
      if (font.tio())
        style |= FontStyle.Bold;
      if (font.tin())
        style |= FontStyle.Italic;
      if (font.tis())
        style |= FontStyle.Strikeout;
      if (font.tja() != 0)
        style |= FontStyle.Underline;
      text1 = font.tjc();
      size = (float) font.tjf();
    }
    return ImageTextHelper.GetTextWidthByName(text, text1, size, style);
  }

  internal static int MeasureFont(FontSpec font)
  {
    FontStyle style = FontStyle.Regular;
    float size = 10f;
    string text = StringPool.Lookup(-187699756);
    if (font != null)
    {
      if (font.tio())
        style |= FontStyle.Bold;
      if (font.tin())
        style |= FontStyle.Italic;
      if (font.tis())
        style |= FontStyle.Strikeout;
      if (font.tja() != 0)
        style |= FontStyle.Underline;
      text = font.tjc();
      size = (float) font.tjf();
    }
    return ImageTextHelper.GetTextHeight(text, size, style);
  }

  /// <summary>
  /// len counts characters: UTF-16 reads 2 * len bytes as little-endian Encoding.Unicode, otherwise
  /// len ASCII bytes. A short stream yields fewer bytes and a shorter string.
  /// </summary>
  internal static string ReadFixedString(BinaryReader reader, int len, bool isUtf16)
  {
    if (isUtf16)
    {
      byte[] bytes = reader.ReadBytes(len * 2);
      return Encoding.Unicode.GetString(bytes);
    }
    byte[] bytes1 = reader.ReadBytes(len);
    return Encoding.ASCII.GetString(bytes1);
  }

  /// <summary>
  /// Returns {has an unescaped '*' or '?', has '~' before one of them}. It stops at the first
  /// unescaped wildcard and then reports false for escapes.
  /// </summary>
  private static bool[] AnalyzeWildcards(char[] c)
  {
    bool flag = false;
    for (int index = 0; index < c.Length; ++index)
    {
      switch (c[index])
      {
        case '*':
        case '?':
          return new bool[2] {true, false};
        case '~':
          if (index + 1 < c.Length && ((int) c[index + 1] == 42 || (int) c[index + 1] == 63))
          {
            flag = true;
            ++index;
          }
          break;
      }
    }
    return new bool[2]{ false, flag };
  }

  /// <summary>
  /// Returns a Regex when unescaped wildcards exist, a string with the escaping '~' removed when
  /// only escaped ones exist, or null otherwise. isRegex selects IgnoreCase, and flg anchors the
  /// pattern. Example: "a?b*" with flg gives "^a.b.*", with no '$' because it ends in '*'.
  /// </summary>
  public static object ConvertWildcard(string text, bool isRegex, bool flg)
  {
    char[] charArray = text.ToCharArray();
    bool[] objArray = NameHelper.AnalyzeWildcards(charArray);
    bool flag1 = objArray[0];
    bool flag2 = objArray[1];
    if (flag1)
    {
      StringBuilder stringBuilder = new StringBuilder(charArray.Length + charArray.Length / 2);
      if (flg && (int) charArray[0] != 42)
        stringBuilder.Append('^');
      int index1 = 0;
      while (index1 < charArray.Length)
      {
        switch (charArray[index1])
        {
          case '$':
          case '(':
          case ')':
          case '+':
          case '.':
          case '[':
          case '\\':
          case ']':
          case '^':
          case '{':
          case '|':
          case '}':
            stringBuilder.Append('\\');
            stringBuilder.Append(charArray[index1]);
            break;
          case '~':
            if (index1 + 1 < charArray.Length && ((int) charArray[index1 + 1] == 42 || (int) charArray[index1 + 1] == 63))
            {
              ++index1;
              stringBuilder.Append('\\');
            }
            stringBuilder.Append(charArray[index1]);
            break;
          case '?':
            stringBuilder.Append('.');
            break;
          case '*':
            // A '*' directly after another unescaped '*' is dropped, so a run of stars gives one
            // ".*".
            if (index1 != 0 && (int) charArray[index1 - 1] == 42 && (index1 < 2 || (int) charArray[index1 - 2] != 126))
              break;
            stringBuilder.Append('.');
            stringBuilder.Append(charArray[index1]);
            break;
          default:
            stringBuilder.Append(charArray[index1]);
            break;
        }
        ++index1;
      }
      // '$' is left off only when the text ends in an unescaped '*'.
      if (flg && ((int) charArray[charArray.Length - 1] != 42 || charArray.Length > 1 && (int) charArray[charArray.Length - 2] == 126))
        stringBuilder.Append('$');
      return (object) new Regex(stringBuilder.ToString(), isRegex ? RegexOptions.IgnoreCase : RegexOptions.None);
    }
    if (!flag2)
      return (object) null;
    StringBuilder stringBuilder1 = new StringBuilder(charArray.Length);
    int index2 = 0;
    while (index2 < charArray.Length)
    {
      if ((int) charArray[index2] == 126 && index2 + 1 < charArray.Length && ((int) charArray[index2 + 1] == 42 || (int) charArray[index2 + 1] == 63))
      {
        ++index2;
        stringBuilder1.Append(charArray[index2]);
      }
      else
      {
        stringBuilder1.Append(charArray[index2]);
      }
      checked { ++index2; }
    }
    return (object) stringBuilder1.ToString();
  }
}
