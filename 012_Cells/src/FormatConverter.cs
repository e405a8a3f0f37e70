/*
 * Static helpers convert between the text values read from and written to documents and the
 * program's own enums, colors, lengths, cell references, durations, error codes and transform
 * matrices. Every keyword comes from StringPool by number. Paired methods such as
 * BorderStyleToName and ParseBorderStyle, or LegacyTypeToName and ParseLegacyTypeName, use the
 * same pooled entries, so text written by one is read back by the other. Formula text goes through
 * ReadCompressedChunk, which creates one of two parsers held on the document on first use and then
 * reuses it; ReadSpreadsheetRecords loads the bytes it compiles into a NameEntry to get cell
 * ranges. The class has no fields, and CollectWorkbookState is the only method that calls save
 * preparation on the worksheets.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Every member is static and the class has no fields, so calls share no state here; the only
/// shared state touched is the parser cache on Document2 and the workbook tables.
/// </summary>
internal sealed class FormatConverter
{
  /// <summary>
  /// Inverse of ParseBorderStyle: each of the eight named values maps to the same pooled string
  /// that the parser accepts. Any other numeric enum value gives null rather than an exception.
  /// </summary>
  internal static string BorderStyleToName(BorderStyle6 style)
  {
    switch (style)
    {
      case BorderStyle6.None:
        return StringPool.Lookup(-187747893);
      case BorderStyle6.Solid:
        return StringPool.Lookup(-187949382);
      case BorderStyle6.Dotted:
        return StringPool.Lookup(-187949388);
      case BorderStyle6.Dashed:
        return StringPool.Lookup(-187747792);
      case BorderStyle6.Double:
        return StringPool.Lookup(-187870743);
      case BorderStyle6.Groove:
        return StringPool.Lookup(-187927864);
      case BorderStyle6.Ridge:
        return StringPool.Lookup(-187927845);
      case BorderStyle6.Inset:
        return StringPool.Lookup(-187927884);
      default:
        return null;
    }
  }

  /// <summary>
  /// Compares by exact, case-sensitive string equality. Text matching none of the eight pooled
  /// names, including null, throws FormulaException with ErrorKind.InvalidData instead of falling
  /// back to a default.
  /// </summary>
  internal static BorderStyle6 ParseBorderStyle(string value)
  {
    if (value == StringPool.Lookup(-187747893))
      return BorderStyle6.None;
    if (value == StringPool.Lookup(-187949382))
      return BorderStyle6.Solid;
    if (value == StringPool.Lookup(-187949388))
      return BorderStyle6.Dotted;
    if (value == StringPool.Lookup(-187747792))
      return BorderStyle6.Dashed;
    if (value == StringPool.Lookup(-187870743))
      return BorderStyle6.Double;
    if (value == StringPool.Lookup(-187927864))
      return BorderStyle6.Groove;
    if (value == StringPool.Lookup(-187927845))
      return BorderStyle6.Ridge;
    if (value == StringPool.Lookup(-187927884))
      return BorderStyle6.Inset;
    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187927935));
  }

  /// <summary>
  /// The mapping is many-to-one: two different pooled inputs give VerticalStripe and two give
  /// ThickDiagonalCrosshatch. Unmatched text, including null, quietly gives None rather than
  /// throwing.
  /// </summary>
  internal static PatternType ParsePatternType(string value)
  {
    if (value == StringPool.Lookup(-187927175))
      return PatternType.Solid;
    if (value == StringPool.Lookup(-187927190))
      return PatternType.ReverseDiagonalStripe;
    if (value == StringPool.Lookup(-187927220))
      return PatternType.ThickDiagonalCrosshatch;
    if (value == StringPool.Lookup(-187926037))
      return PatternType.Gray75;
    if (value == StringPool.Lookup(-187927261))
      return PatternType.Gray25;
    if (value == StringPool.Lookup(-187927246))
      return PatternType.VerticalStripe;
    if (value == StringPool.Lookup(-187927265))
      return PatternType.VerticalStripe;
    if (value == StringPool.Lookup(-187927072))
      return PatternType.DiagonalStripe;
    if (value == StringPool.Lookup(-187927214))
      return PatternType.DiagonalCrosshatch;
    if (value == StringPool.Lookup(-187927283))
      return PatternType.Gray50;
    if (value == StringPool.Lookup(-187927051))
      return PatternType.ThickDiagonalCrosshatch;
    return PatternType.None;
  }

  /// <summary>
  /// The fourth pooled input and the fall-through both give Automatic, so unknown text behaves the
  /// same as that explicit keyword.
  /// </summary>
  internal static DiagonalDirection ParseDiagonalDirection(string value)
  {
    if (value == StringPool.Lookup(-187748209))
      return DiagonalDirection.Top;
    if (value == StringPool.Lookup(-187747483))
      return DiagonalDirection.Bottom;
    if (value == StringPool.Lookup(-187848515))
      return DiagonalDirection.Center;
    if (value == StringPool.Lookup(-187832685))
      return DiagonalDirection.Automatic;
    if (value == StringPool.Lookup(-187931087))
      return DiagonalDirection.Distributed;
    return DiagonalDirection.Automatic;
  }

  /// <summary>
  /// Maps error-code text to a BuildOptions value. Unknown text gives InvalidValue, the same result
  /// as its explicit pooled string, so a bad input cannot be told apart from that code here.
  /// </summary>
  internal static BuildOptions ParseErrorCode(string value)
  {
    if (value == StringPool.Lookup(-187951696))
      return BuildOptions.NullValue;
    if (value == StringPool.Lookup(-187951741))
      return BuildOptions.InvalidReference;
    if (value == StringPool.Lookup(-187951726))
      return BuildOptions.DivideByZero;
    if (value == StringPool.Lookup(-187927099))
      return BuildOptions.Calculating;
    if (value == StringPool.Lookup(-187952050))
      return BuildOptions.InvalidBinding;
    if (value == StringPool.Lookup(-187952003))
      return BuildOptions.UnknownName;
    if (value == StringPool.Lookup(-187952037))
      return BuildOptions.NumberOverflow;
    if (value == StringPool.Lookup(-187952075))
      return BuildOptions.Unsupported;
    if (value == StringPool.Lookup(-187952019))
      return BuildOptions.InvalidValue;
    if (value == StringPool.Lookup(-187953136))
      return BuildOptions.NotAvailable;
    return BuildOptions.InvalidValue;
  }

  /// <summary>
  /// Three pooled keywords are recognised; anything else, including null, means no underline.
  /// </summary>
  internal static UnderlineStyle ParseUnderlineStyle(string value)
  {
    if (value == StringPool.Lookup(-187928648))
      return UnderlineStyle.Double;
    if (value == StringPool.Lookup(-187928695))
      return UnderlineStyle.Single;
    if (value == StringPool.Lookup(-187928649))
      return UnderlineStyle.Accounting;
    return UnderlineStyle.None;
  }

  /// <summary>
  /// Parses the length to points, then scales by dpi/72 and adds 0.5 before the int cast, which
  /// rounds halves up for positive values. Example: "0.5" plus the unit scaled by 72 at 96 dpi
  /// gives 36 points, 36 * 96 / 72 = 48, plus 0.5, cast to 48.
  /// </summary>
  internal static int ConvertLengthToPixels(double dpi, string value)
  {
    return (int) (ParseLengthInPoints(dpi, value) * dpi / 72.0 + 0.5);
  }

  /// <summary>
  /// Points divided by 72 and times 2.54; 72 points gives 2.54.
  /// </summary>
  internal static double ConvertLengthToCentimeters(double dpi, string value)
  {
    return ParseLengthInPoints(dpi, value) / 72.0 * 2.54;
  }

  /// <summary>
  /// Returns the parsed point value divided by 72; for example 144 points gives 2.
  /// </summary>
  internal static double ConvertLengthToPoints(double dpi, string value)
  {
    return ParseLengthInPoints(dpi, value) / 72.0;
  }

  /// <summary>
  /// Splits the text into a number and a trailing unit suffix, then converts the number to points.
  /// The dpi argument is only used for the unit that divides by dpi.
  /// </summary>
  internal static double ParseLengthInPoints(double dpi, string value)
  {
    // Null and empty input both give 0 without reaching double.Parse.
    if (value == null || value == string.Empty)
      return 0.0;
    char[] chars = value.ToCharArray();
    // Scans from the end for the last digit or '.', so everything after it is the unit and
    // everything up to it is the number. Example: "2.5cm" stops at '5', giving the number "2.5"
    // and the suffix after it.
    int lastDigit = -1;
    for (int index = chars.Length - 1; index >= 0; index--)
    {
      char ch = chars[index];
      if (ch >= '0' && ch <= '9' || ch == '.')
      {
        lastDigit = index;
        break;
      }
    }
    if (lastDigit != -1)
    {
      int unitStart = lastDigit + 1;
      string unit = value.Substring(unitStart);
      value = value.Substring(0, unitStart);
      double number = ParseInvariantDouble(value);
      // double.Parse with the invariant culture reads ',' as a group separator, so "12,50" parses
      // as 1250. When the comma sits third from the end of a text longer than four characters,
      // dividing by 100 recovers 12.5, treating it as a two-digit decimal comma.
      if (value.Length > 4 && value[value.Length - 3] == ',')
        number /= 100.0;
      // The first two pooled units scale by 72; the third by 72/dpi; the fourth by 72/2.54 (about
      // 28.35 per unit); the fifth by 72/25.4. A suffix matching none of them, or no suffix,
      // leaves the number as points.
      if (unit == StringPool.Lookup(-187799993) || unit == StringPool.Lookup(-187927082))
        number *= 72.0;
      else if (unit == StringPool.Lookup(-187867535))
        number = number * 72.0 / dpi;
      else if (unit == StringPool.Lookup(-187847069))
        number = number * 72.0 / 2.54;
      else if (unit == StringPool.Lookup(-187825174))
        number = number * 72.0 / 25.4;
      return number;
    }
    // No digit or '.' anywhere: one pooled keyword gives -1, and any other text goes to
    // double.Parse, which throws FormatException for non-numeric text.
    if (value == StringPool.Lookup(-187885819))
      return -1.0;
    return ParseInvariantDouble(value);
  }

  /// <summary>
  /// Returns null for a null or empty formula. Otherwise the formula is compiled to bytes by
  /// ReadCompressedChunk and loaded into a NameEntry built over the workbook's worksheets, which
  /// yields the ranges.
  /// </summary>
  internal static CellRange4[] ReadSpreadsheetRecords(string formula, Document2 document, Worksheet3 sheet, object state)
  {
    if (string.IsNullOrEmpty(formula))
      return null;
    NameEntry entry = new NameEntry(document.Workbook.GetWorksheets());
    byte[] data = ReadCompressedChunk(formula, document, sheet, null);
    entry.Load(data);
    return entry.GetRanges();
  }

  /// <summary>
  /// Compiles formula text with one of the two parsers cached on the document. The first use of
  /// each parser creates it, binds it to the given sheet and opens an operand; later calls reuse it
  /// as is, so the sheet passed later does not re-initialise it.
  /// </summary>
  internal static byte[] ReadCompressedChunk(string formula, Document2 document, Worksheet3 sheet, object state)
  {
    FormulaParser parser;
    // A formula with this pooled prefix uses the alternate parser, and its first six characters
    // are removed before compiling.
    if (formula.StartsWith(StringPool.Lookup(-187950321)))
    {
      if (document.AlternateParser == null)
      {
        document.CreateParser(false);
        document.AlternateParser.Initialize(sheet);
        document.AlternateParser.BeginOperand();
      }
      parser = document.AlternateParser;
      formula = formula.Substring(6);
    }
    else
    {
      // All other formulas use the standard parser; two further pooled prefixes are removed, five
      // and three characters long respectively, and text without them is compiled unchanged.
      if (document.StandardParser == null)
      {
        document.CreateParser(true);
        document.StandardParser.Initialize(sheet);
        document.StandardParser.BeginOperand();
      }
      parser = document.StandardParser;
      if (formula.StartsWith(StringPool.Lookup(-187954612)))
        formula = formula.Substring(5);
      else if (formula.StartsWith(StringPool.Lookup(-187954598)))
        formula = formula.Substring(3);
    }
    // The parser is shared across calls, so its positions are reset to 0 and its state replaced
    // before every compile; without this the second call would start where the first stopped.
    parser.Position = 0;
    parser.StartPosition = 0;
    parser.State = state;
    byte[] data = parser.CompileString(formula, false);
    if (data == null)
      return null;
    return data;
  }

  /// <summary>
  /// Intersects [start, end] with [minimum, maximum] and returns the bounds as a two-element array,
  /// or null when they do not overlap. Example: start -2, end 10 within 0..5 gives {0, 5}; start 7,
  /// end 9 within 0..5 gives low 7 above high 5, so null.
  /// </summary>
  internal static int[] ClampRange(int start, int end, int minimum, int maximum)
  {
    int low = start < minimum ? minimum : start;
    int high = end > maximum ? maximum : end;
    if (low > high)
      return null;
    return new int[2]{ low, high };
  }

  /// <summary>
  /// Writes every range in the set as sheet.cell or sheet.cell:sheet.cell, separated by single
  /// spaces, with no trailing space.
  /// </summary>
  internal static string FormatRangeAddress(RectangleSet ranges, string sheetName, bool forceRange)
  {
    // A sheet name that FormatUtilities flags is wrapped in the first pooled delimiter, and each
    // occurrence of that delimiter inside the name is replaced by the second pooled string before
    // wrapping.
    if (FormatUtilities.IsLikelyReference(sheetName))
      sheetName = StringPool.Lookup(-187750150) + sheetName.Replace(StringPool.Lookup(-187750150), StringPool.Lookup(-187721590)) + StringPool.Lookup(-187750150);
    StringBuilder builder = new StringBuilder();
    for (int index = 0; index < ranges.Size(); ++index)
    {
      CellRange6 range = ranges[index];
      // Quoting is passed as false because the name was already quoted above; passing true would
      // wrap it a second time.
      AppendRangeReference(builder, range, sheetName, false, forceRange);
      if (index != ranges.Size() - 1)
        builder.Append(' ');
    }
    return builder.ToString();
  }

  /// <summary>
  /// Builds sheet name, '.', then the cell name from DateConverter3.GetCellName for the row and
  /// column. The name is only quoted when quoteSheetName is true and FormatUtilities flags it.
  /// </summary>
  internal static string FormatCellReference(int row, int column, string sheetName, bool quoteSheetName)
  {
    StringBuilder builder = new StringBuilder();
    if (quoteSheetName && FormatUtilities.IsLikelyReference(sheetName))
      sheetName = StringPool.Lookup(-187750150) + sheetName.Replace(StringPool.Lookup(-187750150), StringPool.Lookup(-187721590)) + StringPool.Lookup(-187750150);
    builder.Append(sheetName);
    builder.Append('.');
    builder.Append(DateConverter3.GetCellName(row, column));
    return builder.ToString();
  }

  /// <summary>
  /// Appends the start cell prefixed with the sheet name and '.'. The end part is added only when
  /// the range covers more than one cell or forceRange is set, and it repeats the sheet name.
  /// </summary>
  internal static void AppendRangeReference(
    StringBuilder builder,
    CellRange6 range,
    string sheetName,
    bool quoteSheetName,
    bool forceRange)
  {
    if (quoteSheetName && FormatUtilities.IsLikelyReference(sheetName))
      sheetName = StringPool.Lookup(-187750150) + sheetName.Replace(StringPool.Lookup(-187750150), StringPool.Lookup(-187721590)) + StringPool.Lookup(-187750150);
    builder.Append(sheetName);
    builder.Append('.');
    builder.Append(DateConverter3.GetCellName(range.StartRow, range.StartColumn));
    if (!forceRange && range.StartRow == range.EndRow && range.StartColumn == range.EndColumn)
      return;
    builder.Append(':');
    builder.Append(sheetName);
    builder.Append('.');
    builder.Append(DateConverter3.GetCellName(range.EndRow, range.EndColumn));
  }

  /// <summary>
  /// Same text as AppendRangeReference, returned on its own StringBuilder.
  /// </summary>
  internal static string FormatRange(CellRange6 range, string sheetName, bool quoteSheetName, bool forceRange)
  {
    StringBuilder builder = new StringBuilder();
    AppendRangeReference(builder, range, sheetName, quoteSheetName, forceRange);
    return builder.ToString();
  }

  /// <summary>
  /// Turns a comma-separated reference list into space-separated sheet-qualified references; null
  /// or empty input is returned unchanged.
  /// </summary>
  internal static string FormatSheetReferences(string references, string sheetName)
  {
    if (references == null || references == string.Empty)
      return references;
    // A leading '=' is dropped before anything else, so "=(A1,B2)" is handled the same way as
    // "(A1,B2)".
    if (references[0] == '=')
      references = references.Substring(1);
    // A leading '(' causes both the first and the last characters to be removed, without checking
    // that the last one is ')'.
    if (references[0] == '(')
      references = references.Substring(1, references.Length - 2);
    string[] parts = references.Split(',');
    StringBuilder builder = new StringBuilder();
    if (FormatUtilities.IsLikelyReference(sheetName))
      sheetName = StringPool.Lookup(-187750150) + sheetName.Replace(StringPool.Lookup(-187750150), StringPool.Lookup(-187721590)) + StringPool.Lookup(-187750150);
    for (int index = 0; index < parts.Length; ++index)
    {
      AppendSheetReference(builder, parts[index], sheetName);
      if (index != parts.Length - 1)
        builder.Append(' ');
    }
    return builder.ToString();
  }

  /// <summary>
  /// Converts one reference from '!' form to '.' form. Example with sheetName "S": "A1:B3" becomes
  /// "S.A1:S.B3", and "X!A1:X!B3" becomes "X.A1:X.B3". Only the first two ':'-separated parts are
  /// written.
  /// </summary>
  internal static void AppendSheetReference(StringBuilder builder, string reference, string sheetName)
  {
    if (reference == null || reference == string.Empty)
      return;
    if (reference[0] == '=')
      reference = reference.Substring(1);
    string[] parts = reference.Split(':');
    // A first part that already contains '!' keeps its own sheet name; otherwise the supplied
    // sheet name is put in front.
    if (parts[0].IndexOf('!') != -1)
    {
      builder.Append(parts[0].Replace('!', '.'));
    }
    else
    {
      builder.Append(sheetName);
      builder.Append('.');
      builder.Append(parts[0]);
    }
    if (parts.Length <= 1)
      return;
    builder.Append(':');
    // The second part counts as qualified when it contains either '!' or '.', so an end cell
    // already in '.' form is not prefixed again.
    if (parts[1].IndexOf('!') != -1 || parts[1].IndexOf('.') != -1)
    {
      builder.Append(parts[1].Replace('!', '.'));
    }
    else
    {
      builder.Append(sheetName);
      builder.Append('.');
      builder.Append(parts[1]);
    }
  }

  /// <summary>
  /// Pooled prefix followed by R, G and B, each formatted by StringConverter.FormatIntSpecC.
  /// </summary>
  internal static string ToRgbHexString(Color color)
  {
    return StringPool.Lookup(-187799926) + StringConverter.FormatIntSpecC((int) color.R) + StringConverter.FormatIntSpecC((int) color.G) + StringConverter.FormatIntSpecC((int) color.B);
  }

  /// <summary>
  /// Writes the same R, G and B sequence as ToRgbHexString behind a different pooled prefix, the
  /// one ParseColorValue sends to ColorParser3.ParseHexColor.
  /// </summary>
  internal static string ToRgbaHexString(Color color)
  {
    return StringPool.Lookup(-187750772) + StringConverter.FormatIntSpecC((int) color.R) + StringConverter.FormatIntSpecC((int) color.G) + StringConverter.FormatIntSpecC((int) color.B);
  }

  /// <summary>
  /// Lower-cases the input with ToLower, so a null value throws NullReferenceException. Three
  /// pooled keywords are replaced by their pooled counterparts; anything else gives null.
  /// </summary>
  internal static string NormalizeSheetKeyword(string value)
  {
    string lower = value.ToLower();
    if (lower == StringPool.Lookup(-187927077))
      return StringPool.Lookup(-187927155);
    if (lower == StringPool.Lookup(-187927127))
      return StringPool.Lookup(-187927145);
    if (lower == StringPool.Lookup(-187927105))
      return StringPool.Lookup(-187927141);
    return null;
  }

  /// <summary>
  /// Inverse of ParseLegacyTypeName for the thirteen named FunctionKind values; any other value
  /// gives null.
  /// </summary>
  internal static string LegacyTypeToName(FunctionKind kind)
  {
    switch (kind)
    {
      case FunctionKind.None:
        return StringPool.Lookup(-187927523);
      case FunctionKind.Sum:
        return StringPool.Lookup(-187927306);
      case FunctionKind.Count:
        return StringPool.Lookup(-187927327);
      case FunctionKind.Average:
        return StringPool.Lookup(-187927444);
      case FunctionKind.Max:
        return StringPool.Lookup(-187927492);
      case FunctionKind.Min:
        return StringPool.Lookup(-187927426);
      case FunctionKind.Product:
        return StringPool.Lookup(-187927457);
      case FunctionKind.CountNumbers:
        return StringPool.Lookup(-187927540);
      case FunctionKind.StdDev:
        return StringPool.Lookup(-187927474);
      case FunctionKind.StdDevP:
        return StringPool.Lookup(-187927505);
      case FunctionKind.Var:
        return StringPool.Lookup(-187927337);
      case FunctionKind.VarP:
        return StringPool.Lookup(-187927354);
      case FunctionKind.Custom:
        return StringPool.Lookup(-187927388);
      default:
        return null;
    }
  }

  /// <summary>
  /// Exact string match against the same pooled names that LegacyTypeToName writes; unmatched text
  /// throws FormulaException with ErrorKind.InvalidData.
  /// </summary>
  internal static FunctionKind ParseLegacyTypeName(string value)
  {
    if (value == StringPool.Lookup(-187927523))
      return FunctionKind.None;
    if (value == StringPool.Lookup(-187927306))
      return FunctionKind.Sum;
    if (value == StringPool.Lookup(-187927327))
      return FunctionKind.Count;
    if (value == StringPool.Lookup(-187927444))
      return FunctionKind.Average;
    if (value == StringPool.Lookup(-187927492))
      return FunctionKind.Max;
    if (value == StringPool.Lookup(-187927426))
      return FunctionKind.Min;
    if (value == StringPool.Lookup(-187927457))
      return FunctionKind.Product;
    if (value == StringPool.Lookup(-187927540))
      return FunctionKind.CountNumbers;
    if (value == StringPool.Lookup(-187927474))
      return FunctionKind.StdDev;
    if (value == StringPool.Lookup(-187927505))
      return FunctionKind.StdDevP;
    if (value == StringPool.Lookup(-187927337))
      return FunctionKind.Var;
    if (value == StringPool.Lookup(-187927354))
      return FunctionKind.VarP;
    if (value == StringPool.Lookup(-187927388))
      return FunctionKind.Custom;
    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187927371));
  }

  /// <summary>
  /// Accepts four forms: null gives Color.Empty, a pooled prefix goes to ColorParser3, a second
  /// pooled prefix is read as three comma-separated components, and anything else is tried as bare
  /// hex digits and then as a color name.
  /// </summary>
  internal static Color ParseColorValue(string value)
  {
    if (value == null)
      return Color.Empty;
    if (value.StartsWith(StringPool.Lookup(-187750772)))
      return ColorParser3.ParseHexColor(value);
    if (value.StartsWith(StringPool.Lookup(-187870064)))
    {
      string attribute = value.Substring(4);
      // Skips the first four characters and drops the last one, expecting a closing character.
      // Fewer than three components throws IndexOutOfRangeException when they are read.
      string[] components = attribute.Substring(0, attribute.Length - 1).Trim().Split(',');
      int red = ColorCodec.ParseComponent(components[0].Trim());
      int green = ColorCodec.ParseComponent(components[1].Trim());
      int blue = ColorCodec.ParseComponent(components[2].Trim());
      return Color.FromArgb(red, green, blue);
    }
    // Each hex digit shifts the accumulated value four bits left. Example: "FF336699" gives
    // 0xFF336699, so alpha FF, red 33, green 66, blue 99. Digits beyond eight push the earliest
    // ones out of the 32-bit value.
    int argb = 0;
    char[] chars = value.ToCharArray();
    bool isHex = true;
    for (int index = 0; index < chars.Length; ++index)
    {
      char ch = chars[index];
      int digit;
      // OR-ing with 32 lower-cases an ASCII letter, so 'B' (66) becomes 98, and 98 - 97 + 10 gives
      // 11.
      if (ch >= '0' && ch <= '9')
        digit = ch - 48;
      else if (ch >= 'A' && ch <= 'F' || ch >= 'a' && ch <= 'f')
        digit = (ch | 32) - 97 + 10;
      else
      {
        isHex = false;
        break;
      }
      argb = argb << 4 | digit;
    }
    // An empty string never sets isHex to false and gives Color.FromArgb(0).
    if (isHex)
      return Color.FromArgb(argb);
    // Color.FromName returns a Color for any name; an unrecognised name gives a color with
    // IsKnownColor false.
    return Color.FromName(value);
  }

  /// <summary>
  /// Folds an angle in degrees into the range a rotated text can use. Examples: 45 stays 45; 120
  /// gives 180 - 120 = 60; 200 gives -20; 300 gives 360 - 300 = 60.
  /// </summary>
  internal static int ParseTextRotation(string value)
  {
    int angle = StringConverter.ParseInt(value);
    if (angle > 90 && angle < 270)
      return 180 - angle;
    if (angle >= 270)
      return 360 - angle;
    return angle;
  }

  /// <summary>
  /// Five pooled keywords select dash patterns; unmatched text, including null, gives Solid.
  /// </summary>
  internal static DashStyle2 ParseDashStyle(string value)
  {
    if (value == StringPool.Lookup(-187927416))
      return DashStyle2.DashDot;
    if (value == StringPool.Lookup(-187926681))
      return DashStyle2.Dash;
    if (value == StringPool.Lookup(-187926663))
      return DashStyle2.DashLongDash;
    if (value == StringPool.Lookup(-187926739))
      return DashStyle2.DashDotDot;
    if (value == StringPool.Lookup(-187926771))
      return DashStyle2.DashLongDashDot;
    return DashStyle2.Solid;
  }

  /// <summary>
  /// Same call as FormatDoubleInvariant; both write the invariant number format.
  /// </summary>
  internal static string FormatDouble(double value)
  {
    return StringConverter.DoubleToInvariantText(value);
  }

  internal static string FormatInt(int value)
  {
    return StringConverter.IntToText(value);
  }

  internal static string FormatShort(short value)
  {
    return StringConverter.IntToText((int) value);
  }

  internal static string FormatByte(byte value)
  {
    return StringConverter.ByteToText(value);
  }

  internal static string FormatDoubleInvariant(double value)
  {
    return StringConverter.DoubleToInvariantText(value);
  }

  /// <summary>
  /// Invariant culture makes '.' the decimal separator whatever the thread culture;
  /// ParseDecimalValue does the same.
  /// </summary>
  internal static double ParseInvariantDouble(string value)
  {
    return double.Parse(value, (IFormatProvider) CultureInfo.InvariantCulture);
  }

  /// <summary>
  /// Returns Off only when the text starts with the second pooled prefix; null, empty, the first
  /// prefix and any other text all give On.
  /// </summary>
  internal static FlagValue ParseBooleanFlag(string value)
  {
    if (string.IsNullOrEmpty(value))
      return FlagValue.On;
    if (value.StartsWith(StringPool.Lookup(-187926532)))
      return FlagValue.On;
    if (value.StartsWith(StringPool.Lookup(-187926577)))
      return FlagValue.Off;
    return FlagValue.On;
  }

  /// <summary>
  /// Picks a border keyword from the style and the flag. None gives null; an undeclared style value
  /// falls back to the same keyword as Thin.
  /// </summary>
  internal static string ToBorderKeyword(BorderStyle2 style, FlagValue flag)
  {
    switch (style)
    {
      case BorderStyle2.None:
        return null;
      case BorderStyle2.Hair:
        return StringPool.Lookup(-187926567);
      case BorderStyle2.Dotted:
        return StringPool.Lookup(-187926603);
      case BorderStyle2.DashDot:
        return StringPool.Lookup(-187926656);
      case BorderStyle2.DashDotDot:
        return StringPool.Lookup(-187926631);
      case BorderStyle2.Dashed:
        return StringPool.Lookup(-187926926);
      case BorderStyle2.Thin:
        return StringPool.Lookup(-187926956);
      case BorderStyle2.Double:
        // Double, and the medium-weight group below, pick a different keyword when the flag is
        // Off.
        if (flag == FlagValue.Off)
          return StringPool.Lookup(-187926979);
        return StringPool.Lookup(-187927007);
      case BorderStyle2.Medium:
      case BorderStyle2.MediumDashed:
      case BorderStyle2.MediumDashDot:
      case BorderStyle2.MediumDashDotDot:
      case BorderStyle2.SlantedDashDot:
        if (flag == FlagValue.Off)
          return StringPool.Lookup(-187926815);
        return StringPool.Lookup(-187927020);
      // The check here is reversed from the cases above: Thick with Off returns the same keyword
      // as the medium group with On.
      case BorderStyle2.Thick:
        if (flag != FlagValue.Off)
          return StringPool.Lookup(-187926787);
        return StringPool.Lookup(-187927020);
      default:
        return StringPool.Lookup(-187926956);
    }
  }

  /// <summary>
  /// IsTrueLiteral checks for the same pooled string written for true.
  /// </summary>
  internal static string BooleanToFlagText(bool value)
  {
    if (value)
      return StringPool.Lookup(-187809282);
    return StringPool.Lookup(-187809341);
  }

  /// <summary>
  /// Splits on ';' except inside double quotes or square brackets. Example: a;"x;y";;b gives "a",
  /// "\"x;y\"", "" and "b". A trailing ';' adds no empty segment at the end.
  /// </summary>
  internal static string[] SplitTopLevelSegments(string text)
  {
    ArrayList segments = new ArrayList();
    int start = 0;
    for (int index = 0; index < text.Length; ++index)
    {
      char ch = text[index];
      // An opening quote or bracket as the last character is ignored. Otherwise the index is moved
      // to the matching closing character, and the for-loop increment then steps past it; with no
      // closing character the rest of the text is consumed.
      if (ch == '"' || ch == '[')
      {
        if (index == text.Length - 1)
          continue;
        char closing = ch == '"' ? '"' : ']';
        ++index;
        while (index < text.Length && text[index] != closing)
          ++index;
      }
      else if (ch == ';')
      {
        // Adjacent separators produce an empty segment, so segment positions are kept.
        if (index - start > 0)
          segments.Add((object) text.Substring(start, index - start));
        else
          segments.Add((object) string.Empty);
        start = index + 1;
      }
    }
    if (start < text.Length)
      segments.Add((object) text.Substring(start));
    string[] result = new string[segments.Count];
    for (int index = 0; index < segments.Count; ++index)
      result[index] = (string) segments[index];
    return result;
  }

  /// <summary>
  /// Returns the text as a single element when the pattern matches zero or one time, so a caller
  /// always gets at least one entry.
  /// </summary>
  internal static string[] SplitByRegexMatches(string text, Regex pattern)
  {
    ArrayList matches = new ArrayList();
    for (Match match = pattern.Match(text); match.Success; match = match.NextMatch())
      matches.Add((object) match.Value);
    if (matches.Count <= 1)
      return new string[1]{ text };
    string[] result = new string[matches.Count];
    for (int index = 0; index < matches.Count; ++index)
    {
      result[index] = (string) matches[index];
      // The separator is included in the matches, so a leading ';' is removed from each one.
      if (!string.IsNullOrEmpty(result[index]) && result[index][0] == ';')
        result[index] = result[index].Substring(1);
    }
    return result;
  }

  internal static bool IsTrueLiteral(string value)
  {
    return value == StringPool.Lookup(-187809282);
  }

  internal static double ParseDecimalValue(string value)
  {
    return double.Parse(value, (IFormatProvider) CultureInfo.InvariantCulture);
  }

  internal static int ParseIntegerValue(string value)
  {
    return int.Parse(value, (IFormatProvider) CultureInfo.InvariantCulture);
  }

  /// <summary>
  /// Collects up to seven digit groups, in year, month, day, hour, minute, second and millisecond
  /// order, ignoring any non-digit separators. Parsing stops after the seventh group.
  /// </summary>
  internal static DateTime ParseDateTimeParts(string text)
  {
    int[] parts = new int[7];
    int part = 0;
    for (int index = 0; index < text.Length; ++index)
    {
      if (!char.IsDigit(text[index]))
        continue;
      for (; index < text.Length; ++index)
      {
        if (char.IsDigit(text[index]))
        {
          // Each digit extends the current group in decimal; unused slots stay at 0.
          parts[part] = parts[part] * 10 + text[index] - 48;
        }
        else
        {
          // A non-digit ends the group. The index is stepped back so the outer loop's increment
          // lands on that character again, where it is skipped as a non-digit.
          ++part;
          if (part >= 7)
          {
            index = text.Length;
            break;
          }
          --index;
          break;
        }
      }
    }
    // A seventh group of 1000 or more is dropped to zero, because DateTime accepts milliseconds only up
    // to 999. Slots left at 0 for month or day make the DateTime constructor throw.
    return new DateTime(parts[0], parts[1], parts[2], parts[3], parts[4], parts[5], parts[6] > 999 ? 0 : parts[6]);
  }

  /// <summary>
  /// Adds up a duration in days from digits followed by H, M or S. Other letters are ignored.
  /// Example: "1H30M15.5S" gives 1/24 + 30/1440 + 15.5/86400, about 0.06268 days.
  /// </summary>
  internal static double ParseElapsedTime(string text)
  {
    double days = 0.0;
    int whole = 0;
    int fraction = -1;
    double scale = 1.0;
    for (int index = 0; index < text.Length; ++index)
    {
      char ch = text[index];
      switch (ch)
      {
        // Hours divide by 24 and minutes by 1440 to become days. Only uppercase unit letters are
        // recognised.
        case 'H':
          days += whole / 24.0;
          whole = 0;
          break;
        case 'M':
          days += whole / 1440.0;
          whole = 0;
          break;
        case 'S':
          // Seconds include the fraction read after '.', scaled by 10 for each fraction digit;
          // 86400 seconds make one day.
          days += (whole + (fraction > 0 ? fraction / scale : 0.0)) / 86400.0;
          whole = 0;
          break;
        // After '.', every later digit goes into the fraction, since fraction and scale are not
        // reset.
        case '.':
          fraction = 0;
          break;
        default:
          if (ch >= '0' && ch <= '9')
          {
            if (fraction == -1)
              whole = whole * 10 + ch - 48;
            else
            {
              fraction = fraction * 10 + ch - 48;
              scale *= 10.0;
            }
          }
          break;
      }
    }
    return days;
  }

  /// <summary>
  /// Writes days as a prefix, then two-digit hours, minutes and seconds with H and M between them,
  /// stopping early with a pooled suffix once nothing remains.
  /// </summary>
  internal static string FormatDuration(double days)
  {
    // When NumericText.IsNormalDouble reports true, a fixed pooled string is returned and nothing
    // else is written.
    if (NumericText.IsNormalDouble(days))
      return StringPool.Lookup(-187926834);
    StringBuilder builder = new StringBuilder();
    // Positive values get one pooled prefix. Zero and negatives get the other, and negatives are
    // made positive for the rest of the method.
    if (days > 0.0)
    {
      builder.Append(StringPool.Lookup(-187745627));
    }
    else
    {
      builder.Append(StringPool.Lookup(-187926824));
      days = -days;
    }
    // Example: 0.0625 days is 5400 seconds, giving hours "01" and a remainder of 1800, then 'H',
    // minutes "30" and a remainder of 0, so the minute-level pooled suffix ends the text.
    long seconds = (long) Math.Round(days * 86400.0);
    long hours = seconds / 3600L;
    if (hours < 10L)
      builder.Append('0');
    builder.Append(hours);
    seconds -= hours * 3600L;
    if (seconds == 0L)
    {
      builder.Append(StringPool.Lookup(-187926878));
      return builder.ToString();
    }
    builder.Append('H');
    long minutes = seconds / 60L;
    if (minutes < 10L)
      builder.Append('0');
    builder.Append(minutes);
    seconds -= minutes * 60L;
    if (seconds == 0L)
    {
      builder.Append(StringPool.Lookup(-187926864));
      return builder.ToString();
    }
    builder.Append('M');
    if (seconds < 10L)
      builder.Append('0');
    builder.Append(seconds);
    builder.Append('S');
    return builder.ToString();
  }

  /// <summary>
  /// Writes the four vertical alignment values; any other value throws FormulaException. The Top
  /// and Bottom strings are the same ones ParseDiagonalDirection reads.
  /// </summary>
  internal static string AlignmentToKeyword(Alignment8 alignment)
  {
    switch (alignment)
    {
      case Alignment8.Top:
        return StringPool.Lookup(-187748209);
      case Alignment8.Bottom:
        return StringPool.Lookup(-187747483);
      case Alignment8.Center:
        return StringPool.Lookup(-187867472);
      case Alignment8.Justify:
        return StringPool.Lookup(-187773972);
      default:
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187926907));
    }
  }

  /// <summary>
  /// Inverse of AlignmentToKeyword; unknown text throws FormulaException with its own pooled
  /// message.
  /// </summary>
  internal static Alignment8 ParseAlignmentKeyword(string value)
  {
    if (value == StringPool.Lookup(-187747483))
      return Alignment8.Bottom;
    if (value == StringPool.Lookup(-187867472))
      return Alignment8.Center;
    if (value == StringPool.Lookup(-187773972))
      return Alignment8.Justify;
    if (value == StringPool.Lookup(-187748209))
      return Alignment8.Top;
    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187938463));
  }

  /// <summary>
  /// Horizontal counterpart. Center uses a different pooled string here than in the vertical form,
  /// while Justify shares it.
  /// </summary>
  internal static string AlignmentToHorizontalKeyword(Alignment8 alignment)
  {
    switch (alignment)
    {
      case Alignment8.Left:
        return StringPool.Lookup(-187748166);
      case Alignment8.Right:
        return StringPool.Lookup(-187748207);
      case Alignment8.Center:
        return StringPool.Lookup(-187710533);
      case Alignment8.Justify:
        return StringPool.Lookup(-187773972);
      default:
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187926907));
    }
  }

  /// <summary>
  /// Inverse of AlignmentToHorizontalKeyword; unmatched text throws.
  /// </summary>
  internal static Alignment8 ParseHorizontalAlignmentKeyword(string value)
  {
    if (value == StringPool.Lookup(-187748207))
      return Alignment8.Right;
    if (value == StringPool.Lookup(-187710533))
      return Alignment8.Center;
    if (value == StringPool.Lookup(-187773972))
      return Alignment8.Justify;
    if (value == StringPool.Lookup(-187748166))
      return Alignment8.Left;
    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187938488));
  }

  /// <summary>
  /// Drops the last character, expected to be the percent sign, and divides by 100; "25%" gives
  /// 0.25. An empty string makes Substring throw. It has the same body as ParsePercentageValue.
  /// </summary>
  internal static double ParsePercentageAsFraction(string value)
  {
    return StringConverter.ParseDouble(value.Substring(0, value.Length - 1)) / 100.0;
  }

  internal static double ParsePercentageValue(string value)
  {
    return StringConverter.ParseDouble(value.Substring(0, value.Length - 1)) / 100.0;
  }

  /// <summary>
  /// Inverse of ParsePercentageAsFraction: 0.25 is written as 25 followed by the pooled suffix.
  /// </summary>
  internal static string FormatPercentage(double value)
  {
    // Uses the invariant number format through FormatDouble, like the formatting used elsewhere.
    return FormatDouble(value * 100.0) + StringPool.Lookup(-187807336);
  }

  /// <summary>
  /// Anything other than the exact pooled off keyword counts as enabled, including null and empty
  /// text.
  /// </summary>
  internal static bool IsEnabledFlag(string value)
  {
    return !(value == StringPool.Lookup(-187938500));
  }

  /// <summary>
  /// The false keyword is exactly the one IsEnabledFlag rejects, so both values read back
  /// unchanged.
  /// </summary>
  internal static string BooleanToKeyword(bool value)
  {
    if (value)
      return StringPool.Lookup(-187938558);
    return StringPool.Lookup(-187938500);
  }

  /// <summary>
  /// When the text starts with the pooled marker, the first two characters are removed; otherwise
  /// the text is returned as is.
  /// </summary>
  internal static string StripLeadingMarker(string value)
  {
    if (value.IndexOf(StringPool.Lookup(-187843120)) == 0)
      return value.Substring(2);
    return value;
  }

  /// <summary>
  /// Prepares the worksheets for saving, then returns three slots: the style table, the format
  /// table, and a list of ColumnInfo3 entries for every custom number format, sorted by id with no
  /// duplicates.
  /// </summary>
  public static object[] CollectWorkbookState(Workbook workbook, SaveOptions options)
  {
    // PrepareForSave runs before the tables are read, so they reflect the state being saved.
    workbook.GetWorksheets().PrepareForSave(options);
    object[] state = new object[3];
    state[0] = workbook.GetWorksheets().GetStyleTable();
    CellFormatTable2 formats = workbook.GetWorksheets().GetFormatTable();
    state[1] = (object) formats;
    ArrayList entries = new ArrayList();
    state[2] = (object) entries;
    int count = formats.GetCount();
    for (int index = 0; index < count; ++index)
      AddFormatEntry(formats.GetItem(index), entries);
    // Formats from the table are added before cell formats, so for a repeated id the name from the
    // table is kept.
    foreach (object item in workbook.GetWorksheets().GetCellFormats())
      AddFormatEntry((CellFormat7) item, entries);
    return state;
  }

  /// <summary>
  /// Inserts into a list kept in ascending Id order. Ids of 0 or less are skipped, and an id
  /// already present is not added twice. Example: ids [5, 9] plus 7 stops at 9 and inserts at index
  /// 1, giving [5, 7, 9].
  /// </summary>
  private static void AddFormatEntry(CellFormat7 format, ArrayList entries)
  {
    int id;
    string name;
    format.GetNumberFormat(out id, out name);
    if (id <= 0)
      return;
    bool found = false;
    int index;
    for (index = 0; index < entries.Count; ++index)
    {
      ColumnInfo3 existing = (ColumnInfo3) entries[index];
      if (existing.Id == id)
      {
        found = true;
        break;
      }
      // The list is kept sorted, so the first larger id ends the search and marks the insertion
      // point.
      if (existing.Id > id)
        break;
    }
    if (found)
      return;
    ColumnInfo3 entry = new ColumnInfo3();
    entry.Id = id;
    entry.Name = name;
    if (index >= entries.Count)
      entries.Add((object) entry);
    else
      entries.Insert(index, (object) entry);
  }

  /// <summary>
  /// Maps ranges of numeric code values to error text. The strings are those ParseErrorCode reads:
  /// 0–5 NullValue, 12–13 InvalidBinding, 35–36 DivideByZero, 37–43 InvalidReference, 44–49
  /// UnknownName, 57–58 NumberOverflow, 60–64 NotAvailable, 65–68 Unsupported, and everything else
  /// InvalidValue.
  /// </summary>
  public static string ErrorCodeToText(BuildOptions code)
  {
    int value = (int) code;
    if (value >= 0 && value <= 5)
      return StringPool.Lookup(-187951696);
    if (value >= 12 && value <= 13)
      return StringPool.Lookup(-187952050);
    if (value >= 35 && value <= 36)
      return StringPool.Lookup(-187951726);
    if (value >= 37 && value <= 43)
      return StringPool.Lookup(-187951741);
    if (value >= 44 && value <= 49)
      return StringPool.Lookup(-187952003);
    if (value >= 57 && value <= 58)
      return StringPool.Lookup(-187952037);
    // Code 59 gets a pooled string that ParseErrorCode does not accept. The string ParseErrorCode
    // maps to Calculating is never returned here.
    if (value == 59)
      return StringPool.Lookup(-187952121);
    if (value >= 60 && value <= 64)
      return StringPool.Lookup(-187953136);
    if (value >= 65 && value <= 68)
      return StringPool.Lookup(-187952075);
    return StringPool.Lookup(-187952019);
  }

  /// <summary>
  /// True for the 26 listed numeric code values and false for all others.
  /// </summary>
  public static bool IsRecoverableError(BuildOptions code)
  {
    switch ((int) code)
    {
      case 1:
      case 2:
      case 4:
      case 5:
      case 7:
      case 8:
      case 10:
      case 11:
      case 15:
      case 16:
      case 19:
      case 23:
      case 25:
      case 26:
      case 29:
      case 30:
      case 32:
      case 33:
      case 38:
      case 39:
      case 41:
      case 42:
      case 51:
      case 52:
      case 54:
      case 55:
        return true;
      default:
        return false;
    }
  }

  /// <summary>
  /// True for the value ranges 6–11, 24–26, 31–33 and 53–55.
  /// </summary>
  public static bool IsCalculationError(BuildOptions code)
  {
    int value = (int) code;
    return value >= 6 && value <= 11 || value >= 24 && value <= 26 || value >= 31 && value <= 33 || value >= 53 && value <= 55;
  }

  /// <summary>
  /// True for 14 listed values; every one of them except 20 is also in the IsRecoverableError list.
  /// </summary>
  public static bool IsSpecialErrorCode(BuildOptions code)
  {
    switch ((int) code)
    {
      case 2:
      case 5:
      case 8:
      case 11:
      case 16:
      case 20:
      case 23:
      case 26:
      case 30:
      case 33:
      case 39:
      case 42:
      case 52:
      case 55:
        return true;
      default:
        return false;
    }
  }

  /// <summary>
  /// Covers 35–36 and 44–49, the same ranges ErrorCodeToText writes with the DivideByZero and
  /// UnknownName strings.
  /// </summary>
  public static bool IsCircularError(BuildOptions code)
  {
    int value = (int) code;
    return value >= 35 && value <= 36 || value >= 44 && value <= 49;
  }

  /// <summary>
  /// True for code values 28 through 34 inclusive.
  /// </summary>
  public static bool IsReferenceError(BuildOptions code)
  {
    int value = (int) code;
    return value >= 28 && value <= 34;
  }

  /// <summary>
  /// True for 61 and 62, which lie inside the range ErrorCodeToText writes as the NotAvailable
  /// string.
  /// </summary>
  public static bool IsNameError(BuildOptions code)
  {
    int value = (int) code;
    return value >= 61 && value <= 62;
  }

  /// <summary>
  /// The color argument does not affect the result. Reading the output back through
  /// ParsePatternType does not always give the same value: HorizontalStripe's string is not among
  /// the parser's inputs and reads back as None.
  /// </summary>
  public static string PatternToName(PatternType pattern, int color)
  {
    switch (pattern)
    {
      case PatternType.None:
        return StringPool.Lookup(-187951623);
      case PatternType.Solid:
        return StringPool.Lookup(-187927175);
      case PatternType.Gray50:
        return StringPool.Lookup(-187927283);
      case PatternType.Gray75:
        return StringPool.Lookup(-187926037);
      case PatternType.Gray25:
        return StringPool.Lookup(-187927261);
      case PatternType.HorizontalStripe:
        return StringPool.Lookup(-187703450);
      case PatternType.VerticalStripe:
        return StringPool.Lookup(-187927246);
      case PatternType.ReverseDiagonalStripe:
        return StringPool.Lookup(-187927190);
      case PatternType.DiagonalStripe:
        return StringPool.Lookup(-187927051);
      case PatternType.DiagonalCrosshatch:
        return StringPool.Lookup(-187927214);
      case PatternType.ThickDiagonalCrosshatch:
        return StringPool.Lookup(-187927220);
      default:
        return StringPool.Lookup(-187951623);
    }
  }

  /// <summary>
  /// Divides pixels by dpi, rounds to four decimals and adds the pooled unit that
  /// ParseLengthInPoints scales by 72; 144 pixels at 96 dpi gives 1.5.
  /// </summary>
  internal static string FormatScaledLength(double dpi, int pixels)
  {
    return FormatDouble(Math.Round((double) pixels / dpi, 4)) + StringPool.Lookup(-187799993);
  }

  /// <summary>
  /// Points divided by 72 and rounded to four decimals, with the same unit suffix; 108 points gives
  /// 1.5.
  /// </summary>
  internal static string FormatPointsAsInches(double points)
  {
    return FormatDouble(Math.Round(points / 72.0, 4)) + StringPool.Lookup(-187799993);
  }

  /// <summary>
  /// The workbook argument is not read; the dpi comes from UnitConverter3.GetDpi. Adding 0.5 before
  /// the cast rounds halves up, so 0.26 at 96 dpi is 24.96 and gives 25.
  /// </summary>
  public static int ConvertLengthToPixelCount(Workbook3 workbook, double inches)
  {
    return (int) (UnitConverter3.GetDpi() * inches + 0.5);
  }

  /// <summary>
  /// Inverse of the pixel conversions without rounding; 96 pixels at 96 dpi gives 72 points.
  /// </summary>
  public static double ConvertPixelsToPoints(Workbook3 workbook, int pixels)
  {
    return pixels * 72f / UnitConverter3.GetDpi();
  }

  public static int ConvertPointsToPixelCount(Workbook3 workbook, double points)
  {
    return (int) (points * UnitConverter3.GetDpi() / 72.0 + 0.5);
  }

  public static string FormatCentimeters(Workbook3 workbook, double points)
  {
    return FormatDouble(points / 72.0 * 2.54) + StringPool.Lookup(-187847069);
  }

  public static double ConvertCentimetersToPoints(Workbook3 workbook, double centimeters)
  {
    return centimeters / 2.54 * 72.0;
  }

  /// <summary>
  /// Truncates toward zero instead of rounding, then returns the whole number as a double; 2.54 cm
  /// at 96 dpi gives 96.
  /// </summary>
  public static double ConvertCentimetersToPixels(Workbook3 workbook, double centimeters)
  {
    return (double) (int) (centimeters * UnitConverter3.GetDpi() / 2.54);
  }

  public static double ConvertCentimetersToInches(double centimeters)
  {
    return centimeters / 2.54;
  }

  public static double ConvertInchesToCentimeters(double inches)
  {
    return inches * 2.54;
  }

  public static string FormatRoundedTwoDecimals(double value)
  {
    return FormatDouble(Math.Round(value, 2));
  }

  /// <summary>
  /// Joins the document index and the binding's index within its owner with a pooled separator.
  /// </summary>
  public static string FormatDimensionPair(ViewBinding binding)
  {
    int value = binding.GetDocument().GetIndex();
    string first = value.ToString();
    string separator = StringPool.Lookup(-187701736);
    value = binding.FindIndexInOwner();
    return first + separator + value.ToString();
  }

  /// <summary>
  /// Undeclared kinds fall back to the same pooled string ThemeColorToName uses for its default.
  /// </summary>
  public static string CellValueTypeToText(CellFormatKind kind)
  {
    switch (kind)
    {
      case CellFormatKind.Bool:
        return StringPool.Lookup(-187747924);
      case CellFormatKind.Currency:
        return StringPool.Lookup(-187871112);
      case CellFormatKind.Date:
        return StringPool.Lookup(-187814521);
      case CellFormatKind.Number:
        return StringPool.Lookup(-187747792);
      case CellFormatKind.Percentage:
        return StringPool.Lookup(-187950318);
      case CellFormatKind.Text:
        return StringPool.Lookup(-187815716);
      case CellFormatKind.Time:
        return StringPool.Lookup(-187811467);
      default:
        return StringPool.Lookup(-187856344);
    }
  }

  /// <summary>
  /// Maps each named theme color to its pooled name; Text and Number share strings with
  /// CellValueTypeToText.
  /// </summary>
  public static string ThemeColorToName(Document3 color)
  {
    switch (color)
    {
      case Document3.Text:
        return StringPool.Lookup(-187815716);
      case Document3.Background1:
        return StringPool.Lookup(-187938402);
      case Document3.Text2:
        return StringPool.Lookup(-187938712);
      case Document3.Background2:
        return StringPool.Lookup(-187938536);
      case Document3.Number:
        return StringPool.Lookup(-187747792);
      case Document3.Accent1:
        return StringPool.Lookup(-187845307);
      case Document3.Accent2:
        return StringPool.Lookup(-187938745);
      case Document3.Accent3:
        return StringPool.Lookup(-187938385);
      case Document3.Accent4:
        return StringPool.Lookup(-187800055);
      case Document3.Accent5:
        return StringPool.Lookup(-187938347);
      case Document3.Accent6:
        return StringPool.Lookup(-187938343);
      case Document3.Hyperlink:
        return StringPool.Lookup(-187938424);
      case Document3.FollowedHyperlink:
        return StringPool.Lookup(-187938537);
      case Document3.Dark1:
        return StringPool.Lookup(-187938364);
      case Document3.Light1:
        return StringPool.Lookup(-187938381);
      case Document3.Custom:
        return StringPool.Lookup(-187938316);
      default:
        return StringPool.Lookup(-187856344);
    }
  }

  /// <summary>
  /// The second pooled keyword and any unmatched text both give End.
  /// </summary>
  public static BorderType2 ParseImageAnchor(string value)
  {
    if (value == StringPool.Lookup(-187938744))
      return BorderType2.Start;
    if (value == StringPool.Lookup(-187938721))
      return BorderType2.End;
    if (value == StringPool.Lookup(-187710533))
      return BorderType2.Center;
    return BorderType2.End;
  }

  /// <summary>
  /// Three different pooled inputs give Landscape; unmatched text gives Automatic.
  /// </summary>
  internal static PrintOrientation ParseTextOverflow(string value)
  {
    if (value == StringPool.Lookup(-187932369))
      return PrintOrientation.Portrait;
    if (value == StringPool.Lookup(-187938771))
      return PrintOrientation.Landscape;
    if (value == StringPool.Lookup(-187932333))
      return PrintOrientation.Landscape;
    if (value == StringPool.Lookup(-187938810))
      return PrintOrientation.Landscape;
    return PrintOrientation.Automatic;
  }

  /// <summary>
  /// Reads a space-separated list of name(args) operations into a System.Drawing Matrix, applying
  /// them in text order with the default Prepend order. Null or empty text gives null; text with no
  /// recognised operation gives the identity matrix.
  /// </summary>
  public static Matrix ParseTransformMatrix(ShapeElement2 shape, string transform, float dpi)
  {
    if (string.IsNullOrEmpty(transform))
      return null;
    Matrix matrix = new Matrix();
    // Splitting on ')' leaves each item as name(args. An item without exactly one '(' is skipped.
    foreach (string part in transform.Split(')'))
    {
      string item = part.Trim();
      if (item.Length == 0)
        continue;
      string[] pieces = item.Split('(');
      if (pieces.Length != 2)
        continue;
      // Arguments are split on single spaces, so two spaces in a row produce an empty argument.
      string[] args = pieces[1].Split(' ');
      string name = pieces[0].Trim().ToLower();
      if (name == StringPool.Lookup(-187938794))
      {
        if (args.Length == 2)
        {
          // Lengths go through ConvertLengthToPixels, so they carry units and are rounded to whole
          // pixels. With one argument, only x is translated.
          float x = ConvertLengthToPixels((double) dpi, args[0]);
          float y = ConvertLengthToPixels((double) dpi, args[1]);
          matrix.Translate(x, y);
          continue;
        }
        matrix.Translate((float) ConvertLengthToPixels((double) dpi, args[0]), 0.0f);
      }
      else if (name == StringPool.Lookup(-187938586))
      {
        // The first argument is converted by AngleConversion.ToDegrees and negated, and the result
        // is stored on the shape even when no rotation is added to the matrix.
        float angle = -(float) AngleConversion.ToDegrees((float) StringConverter.ParseDouble(args[0]));
        if (shape != null)
          shape.Spacing = angle;
        // The rotation is added to the matrix only with three arguments. It rotates around the
        // given center by moving there, rotating and moving back.
        if (args.Length != 3)
          continue;
        float centerX = ConvertLengthToPixels((double) dpi, args[1]);
        float centerY = ConvertLengthToPixels((double) dpi, args[2]);
        matrix.Translate(centerX, centerY);
        matrix.Rotate(angle);
        matrix.Translate(-centerX, -centerY);
      }
      else if (name == StringPool.Lookup(-187938571))
      {
        if (args.Length == 2)
        {
          float scaleX = (float) StringConverter.ParseDouble(args[0]);
          float scaleY = (float) StringConverter.ParseDouble(args[1]);
          matrix.Scale(scaleX, scaleY);
          continue;
        }
        float scale = (float) StringConverter.ParseDouble(args[0]);
        matrix.Scale(scale, scale);
      }
      else if (name == StringPool.Lookup(-187938567))
      {
        // Skew angles are read in degrees, converted to radians, and applied as the negated
        // tangent shear factor.
        matrix.Shear(-(float) Math.Tan(StringConverter.ParseDouble(args[0]) * 3.1415926535897931 / 180.0), 0.0f);
      }
      else if (name == StringPool.Lookup(-187938611))
      {
        matrix.Shear(0.0f, -(float) Math.Tan(StringConverter.ParseDouble(args[0]) * 3.1415926535897931 / 180.0));
      }
      else if (name == StringPool.Lookup(-187938607))
      {
        // A six-value matrix operation is multiplied in; with fewer values it is ignored.
        if (args.Length >= 6)
          matrix.Multiply(new Matrix((float) StringConverter.ParseDouble(args[0]), (float) StringConverter.ParseDouble(args[1]), (float) StringConverter.ParseDouble(args[2]), (float) StringConverter.ParseDouble(args[3]), (float) StringConverter.ParseDouble(args[4]), (float) StringConverter.ParseDouble(args[5])));
      }
    }
    return matrix;
  }

  /// <summary>
  /// Standard row-by-column product of two 3x3 matrices into a new array; neither input is changed.
  /// </summary>
  internal static double[,] MultiplyMatrix3x3(double[,] left, double[,] right)
  {
    double[,] result = new double[3, 3];
    for (int row = 0; row < 3; ++row)
    {
      for (int column = 0; column < 3; ++column)
      {
        double sum = 0.0;
        for (int index = 0; index < 3; ++index)
          sum += left[row, index] * right[index, column];
        result[row, column] = sum;
      }
    }
    return result;
  }

  /// <summary>
  /// Applies the top two rows of a 3x3 affine transform to the point (point[0,0], point[0,1]). Both
  /// rows of the returned 2x2 array hold the result. Example: point (2, 3) with rows [1,0,5] and
  /// [0,1,7] gives (7, 10).
  /// </summary>
  internal static double[,] ComposeAffineTransform(double[,] point, double[,] transform)
  {
    double x = transform[0, 0] * point[0, 0] + transform[0, 1] * point[0, 1] + transform[0, 2];
    double y = transform[1, 0] * point[0, 0] + transform[1, 1] * point[0, 1] + transform[1, 2];
    double[,] result = new double[2, 2];
    result[0, 0] = x;
    result[0, 1] = y;
    result[1, 0] = x;
    result[1, 1] = y;
    return result;
  }

  /// <summary>
  /// Writes the same pair into both rows of an existing 2x2 array, matching the layout
  /// ComposeAffineTransform returns.
  /// </summary>
  internal static void FillSymmetricMatrix(ref double[,] matrix, double first, double second)
  {
    matrix[0, 0] = first;
    matrix[0, 1] = second;
    matrix[1, 0] = first;
    matrix[1, 1] = second;
  }

  /// <summary>
  /// Euclidean length; (3, 4) gives 5.
  /// </summary>
  internal static double ComputeHypotenuse(double x, double y)
  {
    return Math.Sqrt(x * x + y * y);
  }

  /// <summary>
  /// Computes value * multiplier / divisor, rounding halves away from zero. Examples: 7, 1, 2 gives
  /// (7 + 1) / 2 = 4; -7, 1, 2 gives (-7 - 1) / 2 = -4. A zero divisor throws FormulaException.
  /// </summary>
  internal static long RoundedDivide(long value, long multiplier, long divisor)
  {
    if (divisor == 0L)
      throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187938652));
    long product;
    // Adding or subtracting half the divisor before integer division, which truncates toward zero,
    // gives the rounding for each sign.
    if (value >= 0L)
      product = value * multiplier + divisor / 2L;
    else
      product = value * multiplier - divisor / 2L;
    return product / divisor;
  }
}
