/*
 * Converts between text and values. Numbers are read in the invariant culture, with percent and
 * fixed-point suffixes handled. Colors are read and written as ARGB hex, and slash-separated paths
 * are split, joined and resolved against a context path. Several enums are mapped to and from
 * pooled names. Every literal comes from StringPool.Lookup, so a writer case and its matching
 * reader case stay in step by using the same lookup id. Readers throw FormulaException with
 * ErrorKind.InvalidData on text they do not recognise. Each method works only on its arguments,
 * with no order of calls required.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Text;

internal sealed partial class ColorCodec
{
  internal static bool IsEnabled = true;

  /// <summary>
  /// Gets the preset name for the row and passes it through NormalizeLiteral, so the four pooled
  /// names that method remaps come out in their replacement form.
  /// </summary>
  internal static string ToText(int row) => ColorCodec.NormalizeLiteral(ColorCodec.GetPresetName(row));

  /// <summary>
  /// Exactly four pooled strings are swapped for four others. Any other value, including null, is
  /// returned unchanged.
  /// </summary>
  internal static string NormalizeLiteral(string colStr)
  {
    if (colStr == StringPool.Lookup(-187720669))
      return StringPool.Lookup(-187972328);
    if (colStr == StringPool.Lookup(-187905914))
      return StringPool.Lookup(-187972126);
    if (colStr == StringPool.Lookup(-187701076))
      return StringPool.Lookup(-187972108);
    return colStr == StringPool.Lookup(-187905860) ? StringPool.Lookup(-187972098) : colStr;
  }

  /// <summary>
  /// Keeps everything up to and including the last '/' and appends the second argument: "a/b/c.xml"
  /// with "s.xml" gives "a/b/s.xml". With no '/', nothing is cut: "c.xml" gives "c.xmls.xml".
  /// </summary>
  internal static string CombinePath(string absoluteFilePath, string stylesheets)
  {
    int num = absoluteFilePath.LastIndexOf('/');
    if (num != -1)
      absoluteFilePath = absoluteFilePath.Substring(0, num + 1);
    return absoluteFilePath + stylesheets;
  }

  /// <summary>
  /// Drops the last segment, then returns what follows the new last '/'. So "a/b/c.xml" becomes
  /// "a/b" and then "b", and "a/" gives "a". A string with no '/' comes back unchanged.
  /// </summary>
  internal static string GetLastSegment(string path)
  {
    int num = path.LastIndexOf('/');
    if (num != -1)
      path = path.Substring(0, num);
    int startIndex = path.LastIndexOf('/');
    if (startIndex != -1 && path.Length > 1)
      path = path.Substring(startIndex + 1);
    return path;
  }

  /// <summary>
  /// Wraps only the last segment in the pooled prefix and suffix and keeps the folder part in
  /// front. For example, "a/b.xml" gives "a/" + prefix + "b.xml" + suffix.
  /// </summary>
  internal static string WrapPath(string path)
  {
    int num = path.LastIndexOf('/');
    if (num != -1)
    {
      string str = path.Substring(0, num + 1);
      string s = path.Substring(num + 1);
      return str + StringPool.Lookup(-187695493) + s + StringPool.Lookup(-187695607);
    }
    return StringPool.Lookup(-187695493) + path + StringPool.Lookup(-187695607);
  }

  /// <summary>
  /// Null stays null. One leading '=' is removed and the rest trimmed, but only when the trimmed
  /// text is longer than one character, so "=" alone comes back as "=".
  /// </summary>
  internal static string StripAssignment(string str)
  {
    if (str == null)
      return null;
    string str1 = str.Trim();
    return str1.Length > 1 && str1[0] == '=' ? str1.Substring(1).Trim() : str1;
  }

  internal static string ToText(long l) => StringConverter.LongToText(l);

  internal static string ToText(double l) => StringConverter.DoubleToTextAlt(l);

  internal static string ToIntText(int i) => StringConverter.IntToText(i);

  internal static string ToText(short a) => StringConverter.IntToText(a);

  internal static string ToText(byte a) => StringConverter.ByteToText(a);

  /// <summary>
  /// The invariant culture keeps '.' as the decimal separator whatever the thread culture is. Bad
  /// input throws FormatException.
  /// </summary>
  internal static double ParseDouble(string d) => double.Parse(d, CultureInfo.InvariantCulture);

  internal static Decimal ParseDecimal(string d) => Decimal.Parse(d, CultureInfo.InvariantCulture);

  /// <summary>
  /// Convert the number string into double or int.
  /// </summary>
  internal static double ParseFraction(string str)
  {
    if (str.EndsWith(StringPool.Lookup(-187807336)))
      return ColorCodec.ParseDouble(str.Substring(0, str.Length - 1)) / 100.0;
    return UnitConverter3.ToDouble(int.Parse(str, CultureInfo.InvariantCulture));
  }

  /// <summary>
  /// Parse string into double
  /// </summary>
  internal static double ParsePercentValue(string str)
  {
    if (string.IsNullOrEmpty(str))
      return 0.0;
    // "50%" gives 0.5, "2f" gives 2.0 (the suffix is dropped but nothing is scaled), and "3.5"
    // gives 3.5. Null or empty input gives 0.
    switch (str[str.Length - 1])
    {
      case '%':
        return ColorCodec.ParseDouble(str.Substring(0, str.Length - 1)) / 100.0;
      case 'f':
        return ColorCodec.ParseDouble(str.Substring(0, str.Length - 1));
      default:
        return ColorCodec.ParseDouble(str);
    }
  }

  internal static double ParseFixed16(string str)
  {
    if (string.IsNullOrEmpty(str))
      return 0.0;
    // A value starting with '.' gets the pooled prefix put in front before it is parsed.
    if (str[0] == '.')
      str = StringPool.Lookup(-187721598) + str;
    switch (str[str.Length - 1])
    {
      case '%':
        return ColorCodec.ParseDouble(str.Substring(0, str.Length - 1)) / 100.0;
      case 'f':
        // The 'f' suffix marks a 16.16 fixed-point value: "65536f" gives 1.0 and "32768f" gives
        // 0.5.
        return ColorCodec.ParseDouble(str.Substring(0, str.Length - 1)) / 65536.0;
      default:
        return ColorCodec.ParseDouble(str);
    }
  }

  /// <summary>
  /// Parse string into int
  /// </summary>
  internal static int ParseThousandths(string str)
  {
    if (string.IsNullOrEmpty(str))
      return 0;
    // A '%' suffix multiplies by 1000, so "12.5%" gives 12500. Otherwise the double is cast, which
    // truncates toward zero: "7.9" gives 7. Empty input gives 0.
    return (int) (str[str.Length - 1] != '%' ? ColorCodec.ParseDouble(str) : ColorCodec.ParseDouble(str.Substring(0, str.Length - 1)) * 1000.0);
  }

  /// <summary>
  /// Spaces anywhere are skipped, so "1 2 3" gives 123. Any other non-digit, including a sign,
  /// returns -1 at once. Empty input gives 0.
  /// </summary>
  internal static int ParseUnsignedDigits(string s)
  {
    int num1 = 0;
    foreach (char ch in s.ToCharArray())
    {
      if (ch != ' ')
      {
        int num2 = ch - '0';
        if (num2 < 0 || num2 > 9)
          return -1;
        num1 = num1 * 10 + num2;
      }
    }
    return num1;
  }

  /// <summary>
  /// Parses an int but gives int.MinValue or int.MaxValue instead of throwing on over-long digit
  /// strings. Strings shorter than 10 characters always fit and are parsed directly, as is a
  /// 10-character negative, which has only 9 digits.
  /// </summary>
  internal static int ParseIntClamped(string num)
  {
    if (num.Length == 0)
      return 0;
    if (num.Length < 10)
      return int.Parse(num, CultureInfo.InvariantCulture);
    int num1;
    int num2;
    // Sets the limit to return on overflow, and sets the index of the first digit after any '-'.
    if (num[0] == '-')
    {
      if (num.Length == 10)
        return int.Parse(num, CultureInfo.InvariantCulture);
      num1 = int.MinValue;
      num2 = 1;
    }
    else
    {
      num1 = int.MaxValue;
      num2 = 0;
    }
    // Leading zeros are skipped so that only significant digits are counted: "-0000000005" leaves
    // one digit and parses to -5.
    if (num[num2] == '0')
    {
      ++num2;
      for (; num2 < num.Length && num[num2] == '0'; ++num2)
        ;
    }
    // For digit strings of equal length, ordinal comparison matches numeric order. So "2147483647"
    // parses, "2147483648" returns int.MaxValue, and any 11 significant digits return the limit.
    return num.Length - num2 < 10 || num.Length - num2 == 10 && string.CompareOrdinal(num.Substring(num2), num1.ToString(CultureInfo.InvariantCulture).TrimStart('-')) <= 0 ? int.Parse(num, CultureInfo.InvariantCulture) : num1;
  }

  internal static uint ParseUInt(string num) => uint.Parse(num, CultureInfo.InvariantCulture);

  internal static short ParseShort(string num) => short.Parse(num, CultureInfo.InvariantCulture);

  internal static int ReadIntAttribute(TokenReader apt) => apt.ReadInt(StringPool.Lookup(-187909238), null, 0);

  /// <summary>
  /// NumberStyles.HexNumber takes bare hex digits with no "0x". Eight digits fill all 32 bits, so
  /// "FFFFFFFF" gives -1.
  /// </summary>
  internal static int ParseHex(string clr) => int.Parse(clr, NumberStyles.HexNumber, CultureInfo.InvariantCulture);

  /// <summary>
  /// Needs a non-empty value. One leading '#' is dropped and only the last 8 hex digits are kept,
  /// then read as ARGB. Six digits such as "FF0000" therefore leave alpha at 0, while "#80FF0000"
  /// gives alpha 0x80.
  /// </summary>
  internal static System.Drawing.Color ParseColor(string value)
  {
    if (value[0] == '#')
      value = value.Substring(1);
    if (value.Length > 8)
      value = value.Substring(value.Length - 8, 8);
    return System.Drawing.Color.FromArgb(int.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
  }

  internal static string ColorToText(System.Drawing.Color color) => StringConverter.FormatIntSpecG(color.ToArgb());

  /// <summary>
  /// Same text as ColorToText with its first two characters removed.
  /// </summary>
  internal static string ColorToHexDigits(System.Drawing.Color color) => StringConverter.FormatIntSpecG(color.ToArgb()).Substring(2);

  /// <summary>
  /// Needs a non-empty path. A leading '/' is removed. A leading '.' drops the first three
  /// characters, so "../x" keeps "x", and the pooled prefix is put in front. Any other path just
  /// gets the prefix.
  /// </summary>
  internal static string NormalizeRelativePath(string tar)
  {
    if (tar[0] == '/')
      return tar.Substring(1);
    return tar[0] == '.' ? StringPool.Lookup(-187695587) + tar.Substring(3) : StringPool.Lookup(-187695587) + tar;
  }

  /// <summary>
  /// Scans backward from pos - 1, so the character at pos is never looked at. It returns the index
  /// of the first non-separator character found after at least one '/' or '\\'. For "a/b/c" with
  /// pos 4 it returns 2, and runs such as "//" are skipped. It returns -1 when no separator has a
  /// character before it.
  /// </summary>
  internal static int FindPathSeparator(char[] chPath, int pos)
  {
    bool flag = false;
    for (int index = pos - 1; index >= 0; --index)
    {
      char ch = chPath[index];
      if (ch == '/' || ch == '\\')
        flag = true;
      else if (flag)
        return index;
    }
    return -1;
  }

  /// <summary>
  /// Returns three strings: [0] the resolved path, [2] a folder part, and [1] that folder plus the
  /// pooled prefix, the remaining name and the pooled suffix. [1] and [2] stay null unless
  /// bVelidateSchem is set. The fragment must be non-empty.
  /// </summary>
  internal static string[] ResolvePathParts(string contextPath, string fragment, bool bVelidateSchem)
  {
    string[] strArray = new string[3];
    char[] fragmentChars = fragment.ToCharArray();
    // Absolute fragment. For "/a/b/c.xml", [0] is "a/b/c.xml" and the separator search returns 3.
    // That gives [2] = Substring(1, 3) = "a/b" and a name part of "/c.xml". With no inner
    // separator, [2] is empty and the whole remainder is wrapped.
    if (fragmentChars[0] == '/')
    {
      strArray[0] = fragment.Substring(1);
      int num = ColorCodec.FindPathSeparator(fragmentChars, fragment.Length - 1);
      if (bVelidateSchem)
      {
        if (num == -1)
        {
          strArray[2] = string.Empty;
          strArray[1] = StringPool.Lookup(-187972160) + strArray[0] + StringPool.Lookup(-187695607);
        }
        else
        {
          strArray[2] = fragment.Substring(1, num);
          strArray[1] = strArray[2] + StringPool.Lookup(-187972160) + fragment.Substring(num + 1) + StringPool.Lookup(-187695607);
        }
      }
    }
    else if (contextPath != null)
    {
      int end = -1;
      char[] contextChars = null;
      int index;
      // Each leading ".." moves index three places, as two plus the loop step, consuming "../".
      // Each also moves end one segment up. The first step starts from the end of contextPath, so
      // it only drops the file name.
      for (index = 0; index <= fragmentChars.Length; ++index)
      {
        if (index + 1 >= fragmentChars.Length || fragmentChars[index] != '.' || fragmentChars[index + 1] != '.')
          break;
        index += 2;
        if (contextChars == null)
        {
          contextChars = contextPath.ToCharArray();
          end = ColorCodec.FindPathSeparator(contextChars, contextChars.Length - 1);
        }
        else
          end = ColorCodec.FindPathSeparator(contextChars, end);
      }
      string str = null;
      if (contextChars != null)
      {
        // Running out of parents leaves an empty base. Otherwise the base keeps contextPath
        // through the separator after end: context "x/y/z.xml" with "../a.xml" gives base "x/y/"
        // and [0] "x/y/a.xml", and "../../a.xml" gives "x/a.xml".
        if (end == -1)
          str = string.Empty;
        else
          str = contextPath.Substring(0, end + 2);
      }
      else
        str = contextPath + StringPool.Lookup(-187744852);
      strArray[0] = str + (index == 0 ? fragment : fragment.Substring(index));
      if (bVelidateSchem)
      {
        // The split point is the later of the fragment's own last folder and the end of the
        // consumed "../" prefix. For "../a.xml" that is max(1, 2) = 2, giving [2] "x/y/" and name
        // "a.xml".
        int length = Math.Max(ColorCodec.FindPathSeparator(fragmentChars, fragment.Length - 1), index - 1);
        strArray[2] = str + fragment.Substring(index, length - index + 1);
        strArray[1] = strArray[2] + StringPool.Lookup(-187972160) + fragment.Substring(length + 1) + StringPool.Lookup(-187695607);
      }
    }
    // Reached only for a relative fragment with no contextPath. For "a/b.xml", [2] is "a" and the
    // name part is "/b.xml". With no separator, [2] is empty.
    if (strArray[0] == null)
    {
      strArray[0] = fragment;
      int length = ColorCodec.FindPathSeparator(fragmentChars, fragment.Length - 1);
      if (bVelidateSchem)
      {
        strArray[2] = fragment.Substring(0, length + 1);
        strArray[1] = strArray[2] + StringPool.Lookup(-187972160) + fragment.Substring(length + 1) + StringPool.Lookup(-187695607);
      }
    }
    return strArray;
  }

  /// <summary>
  /// Drops the first and last character, one wrapping pair, before the Guid constructor parses the
  /// rest.
  /// </summary>
  internal static System.Guid ParseGuid(string v) => new System.Guid(v.Substring(1, v.Length - 2));

  /// <summary>
  /// The Guid constructor needs exactly 16 bytes. Its default ToString form is wrapped in the
  /// pooled prefix and suffix.
  /// </summary>
  internal static string ToGuidText(byte[] bts) => StringPool.Lookup(-187699798) + new System.Guid(bts).ToString() + StringPool.Lookup(-187720493);

  /// <summary>
  /// A fragment starting with a separator is returned unchanged. A fragment with no leading '.' is
  /// appended to confine with no separator added.
  /// </summary>
  internal static string ResolveRelative(string confine, string fragment)
  {
    if (fragment[0] == '/' || fragment[0] == '\\')
      return fragment;
    switch (fragment[0])
    {
      case '.':
        int num = 0;
        int index;
        // Counts leading "../" or "..\" groups, but a group is counted only if at least one
        // character follows it.
        for (index = 0; index < fragment.Length && index + 3 < fragment.Length && fragment[index] == '.' && fragment[index + 1] == '.' && (fragment[index + 2] == '/' || fragment[index + 2] == '\\'); index += 3)
          ++num;
        // Walks confine backward and keeps it up to the (count + 1)-th separator from the end.
        // "a/b/c.xml" with "../d.xml" gives "a/d.xml", and with "./x" it gives "a/b/./x". If
        // confine has too few separators, the fragment is returned unchanged.
        for (int length = confine.Length - 1; length >= 0; --length)
        {
          if (confine[length] == '/' || confine[length] == '\\')
          {
            --num;
            if (num < 0)
              return confine.Substring(0, length + 1) + fragment.Substring(index);
          }
        }
        return fragment;
      case '/':
      case '\\':
        return fragment;
      default:
        return confine + fragment;
    }
  }

  /// <summary>
  /// Splits on single spaces and trims each piece. Empty pieces and pieces starting with '#' are
  /// skipped, and every other piece is parsed by CellRange6.Parse and appended. Items already in
  /// the list are kept.
  /// </summary>
  internal static void TokenizeInto(string rgb, ArrayList list)
  {
    foreach (string str in rgb.Split(new char[1]
    {
      ' '
    }))
    {
      string name = str.Trim();
      if (name.Length > 0 && name[0] != '#')
      {
        CellRange6 range = (CellRange6) CellRange6.Parse(name, true);
        list.Add(range);
      }
    }
  }

  /// <summary>
  /// Joins items from startIndex up to but not including endIndex, with one space between them.
  /// endIndex &lt;= startIndex gives "". The output uses the same space-separated layout
  /// TokenizeInto reads.
  /// </summary>
  internal static string JoinTokens(ArrayList list, int startIndex, int endIndex)
  {
    StringBuilder stringBuilder = new StringBuilder();
    for (int index1 = startIndex; index1 < endIndex; ++index1)
    {
      if (index1 > startIndex)
        stringBuilder.Append(' ');
      CellRange6 range = (CellRange6) list[index1];
      stringBuilder.Append(range.ToText());
    }
    return stringBuilder.ToString();
  }

  /// <summary>
  /// Same join, reading ranges through the RectangleSet indexer.
  /// </summary>
  internal static string JoinTokens(RectangleSet rgb, int startIndex, int endIndex)
  {
    StringBuilder stringBuilder = new StringBuilder();
    for (int index = startIndex; index < endIndex; ++index)
    {
      if (index > startIndex)
        stringBuilder.Append(' ');
      CellRange6 range = rgb[index];
      stringBuilder.Append(range.ToText());
    }
    return stringBuilder.ToString();
  }

  /// <summary>
  /// Only Off and On have names; any other value throws.
  /// </summary>
  internal static string SwitchToText(ElementKind2 pane)
  {
    switch (pane)
    {
      case ElementKind2.Off:
        return StringPool.Lookup(-187847321);
      case ElementKind2.On:
        return StringPool.Lookup(-187956522);
      default:
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187972137));
    }
  }

  /// <summary>
  /// A third pooled spelling is also read as On, so writing On after reading that spelling gives
  /// back the other name.
  /// </summary>
  internal static ElementKind2 ParseSwitch(string pane)
  {
    if (!(pane == StringPool.Lookup(-187847321)))
    {
      if (!(pane == StringPool.Lookup(-187956522)))
      {
        if (!(pane == StringPool.Lookup(-187855197)))
          throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187972163));
        return ElementKind2.On;
      }
      return ElementKind2.On;
    }
    return ElementKind2.Off;
  }

  /// <summary>
  /// Each SheetKind here has its own name, and ParseMode reverses the mapping exactly. FrozenSplit
  /// uses the same pooled entry that KindToText uses for None.
  /// </summary>
  internal static string ModeToText(SheetKind state)
  {
    switch (state)
    {
      case SheetKind.Frozen:
        return StringPool.Lookup(-187972512);
      case SheetKind.FrozenSplit:
        return StringPool.Lookup(-187703450);
      case SheetKind.Split:
        return StringPool.Lookup(-187972494);
      default:
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187972538));
    }
  }

  internal static SheetKind ParseMode(string state)
  {
    if (!(state == StringPool.Lookup(-187972512)))
    {
      if (!(state == StringPool.Lookup(-187703450)))
      {
        if (!(state == StringPool.Lookup(-187972494)))
          throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187972574));
        return SheetKind.Split;
      }
      return SheetKind.FrozenSplit;
    }
    return SheetKind.Frozen;
  }

  internal static string PriorityToText(Justification style)
  {
    switch (style)
    {
      case Justification.Left:
        return StringPool.Lookup(-187869779);
      case Justification.Center:
        return StringPool.Lookup(-187931092);
      case Justification.Right:
        return StringPool.Lookup(-187972585);
      case Justification.Distributed:
        return StringPool.Lookup(-187807660);
      default:
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187972377));
    }
  }

  /// <summary>
  /// Exact reverse of PriorityToText. Unknown text, including null, throws.
  /// </summary>
  internal static Justification ParsePriority(string style)
  {
    if (!(style == StringPool.Lookup(-187869779)))
    {
      if (!(style == StringPool.Lookup(-187931092)))
      {
        if (!(style == StringPool.Lookup(-187972585)))
        {
          if (!(style == StringPool.Lookup(-187807660)))
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187972415));
          return Justification.Distributed;
        }
        return Justification.Right;
      }
      return Justification.Center;
    }
    return Justification.Left;
  }

  internal static string ToggleToText(BorderStyle5 axis)
  {
    switch (axis)
    {
      case BorderStyle5.Off:
        return StringPool.Lookup(-187972440);
      case BorderStyle5.On:
        return StringPool.Lookup(-187972475);
      default:
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187972458));
    }
  }

  /// <summary>
  /// Exact reverse of ToggleToText for Off and On.
  /// </summary>
  internal static BorderStyle5 ParseToggle(string axis)
  {
    if (!(axis == StringPool.Lookup(-187972440)))
    {
      if (!(axis == StringPool.Lookup(-187972475)))
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187971727));
      return BorderStyle5.On;
    }
    return BorderStyle5.Off;
  }

  /// <summary>
  /// None is written with the same pooled entry as SheetKind.FrozenSplit.
  /// </summary>
  internal static string KindToText(ValidationAction ftype)
  {
    switch (ftype)
    {
      case ValidationAction.Fill:
        return StringPool.Lookup(-187747819);
      case ValidationAction.None:
        return StringPool.Lookup(-187703450);
      case ValidationAction.Gradient:
        return StringPool.Lookup(-187814521);
      case ValidationAction.GradientFill:
        return StringPool.Lookup(-187816258);
      case ValidationAction.Pattern:
        return StringPool.Lookup(-187973568);
      case ValidationAction.Picture:
        return StringPool.Lookup(-187971751);
      case ValidationAction.Solid:
        return StringPool.Lookup(-187811467);
      case ValidationAction.BlipFill:
        return StringPool.Lookup(-188022151);
      default:
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187971800));
    }
  }

  /// <summary>
  /// Null throws. A second pooled spelling is also read as None, but KindToText never writes it.
  /// </summary>
  internal static ValidationAction ParseKind(string ftype)
  {
    if (ftype != null)
    {
      if (ftype == StringPool.Lookup(-187703450))
        return ValidationAction.None;
      if (ftype == StringPool.Lookup(-187814521))
        return ValidationAction.Gradient;
      if (ftype == StringPool.Lookup(-187973568))
        return ValidationAction.Pattern;
      if (ftype == StringPool.Lookup(-187811467))
        return ValidationAction.Solid;
      if (ftype == StringPool.Lookup(-187747819))
        return ValidationAction.Fill;
      if (ftype == StringPool.Lookup(-187971829))
        return ValidationAction.None;
      if (ftype == StringPool.Lookup(-187816258))
        return ValidationAction.GradientFill;
      if (ftype == StringPool.Lookup(-187971751))
        return ValidationAction.Picture;
      if (ftype == StringPool.Lookup(-188022151))
        return ValidationAction.BlipFill;
    }
    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187971811));
  }

  internal static string StyleToText(ArgumentKind type)
  {
    switch (type)
    {
      case ArgumentKind.Linear:
        return StringPool.Lookup(-187971643);
      case ArgumentKind.Path:
        return StringPool.Lookup(-187971637);
      case ArgumentKind.Rectangular:
        return StringPool.Lookup(-187971617);
      case ArgumentKind.Circular:
        return StringPool.Lookup(-187971670);
      case ArgumentKind.Shape:
        return StringPool.Lookup(-187971656);
      case ArgumentKind.Balloon:
        return StringPool.Lookup(-187971702);
      case ArgumentKind.Flowchart:
        return StringPool.Lookup(-187971681);
      case ArgumentKind.Pie:
        return StringPool.Lookup(-187971986);
      default:
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187971969));
    }
  }

  /// <summary>
  /// Uses different pooled entries from StyleToText, except for Flowchart and Pie, which share the
  /// same entries in both.
  /// </summary>
  internal static string StyleToShortText(ArgumentKind type)
  {
    switch (type)
    {
      case ArgumentKind.Linear:
        return StringPool.Lookup(-187785470);
      case ArgumentKind.Path:
        return StringPool.Lookup(-187785456);
      case ArgumentKind.Rectangular:
        return StringPool.Lookup(-187972004);
      case ArgumentKind.Circular:
        return StringPool.Lookup(-187972041);
      case ArgumentKind.Shape:
        return StringPool.Lookup(-187972095);
      case ArgumentKind.Balloon:
        return StringPool.Lookup(-187972065);
      case ArgumentKind.Flowchart:
        return StringPool.Lookup(-187971681);
      case ArgumentKind.Pie:
        return StringPool.Lookup(-187971986);
      default:
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187971969));
    }
  }

  /// <summary>
  /// Compares only against the entries StyleToShortText writes. Null or any other text throws.
  /// </summary>
  internal static ArgumentKind ParseStyle(string v)
  {
    if (v != null)
    {
      if (v == StringPool.Lookup(-187785470))
        return ArgumentKind.Linear;
      if (v == StringPool.Lookup(-187785456))
        return ArgumentKind.Path;
      if (v == StringPool.Lookup(-187972004))
        return ArgumentKind.Rectangular;
      if (v == StringPool.Lookup(-187972041))
        return ArgumentKind.Circular;
      if (v == StringPool.Lookup(-187972095))
        return ArgumentKind.Shape;
      if (v == StringPool.Lookup(-187972065))
        return ArgumentKind.Balloon;
      if (v == StringPool.Lookup(-187971681))
        return ArgumentKind.Flowchart;
      if (v == StringPool.Lookup(-187971986))
        return ArgumentKind.Pie;
    }
    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187971860));
  }

  /// <summary>
  /// Unlike the other writers, unknown values do not throw: they fall back to the same entry as
  /// None.
  /// </summary>
  internal static string CodeToText(BorderStyle4 bbl)
  {
    switch (bbl)
    {
      case BorderStyle4.Solid:
        return StringPool.Lookup(-187748145);
      case BorderStyle4.Gray75:
        return StringPool.Lookup(-187971894);
      case BorderStyle4.Gray50:
        return StringPool.Lookup(-187971877);
      case BorderStyle4.Gray25:
        return StringPool.Lookup(-187971926);
      case BorderStyle4.Gray12:
        return StringPool.Lookup(-187919295);
      case BorderStyle4.Gray6:
        return StringPool.Lookup(-187971910);
      case BorderStyle4.HorizontalStripe:
        return StringPool.Lookup(-187971957);
      case BorderStyle4.VerticalStripe:
        return StringPool.Lookup(-187967130);
      case BorderStyle4.ReverseDiagonalStripe:
        return StringPool.Lookup(-187967117);
      case BorderStyle4.DiagonalStripe:
        return StringPool.Lookup(-187967168);
      case BorderStyle4.DiagonalCrosshatch:
        return StringPool.Lookup(-187967145);
      case BorderStyle4.ThickDiagonalCrosshatch:
        return StringPool.Lookup(-187967196);
      case BorderStyle4.ThinHorizontalStripe:
        return StringPool.Lookup(-187967178);
      case BorderStyle4.ThinVerticalStripe:
        return StringPool.Lookup(-187967220);
      case BorderStyle4.ThinReverseDiagonalStripe:
        return StringPool.Lookup(-187967208);
      case BorderStyle4.ThinDiagonalStripe:
        return StringPool.Lookup(-187967000);
      case BorderStyle4.ThinHorizontalCrosshatch:
        return StringPool.Lookup(-187966978);
      case BorderStyle4.ThinDiagonalCrosshatch:
        return StringPool.Lookup(-187967026);
      case BorderStyle4.None:
        return StringPool.Lookup(-187703450);
      default:
        return StringPool.Lookup(-187703450);
    }
  }
}
