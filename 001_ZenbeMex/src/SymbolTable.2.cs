/// <summary>
/// Maps symbol numbers to and from text names and to the characters they stand in for, and sorts
/// numbers into groups. The names and codes arrays are parallel, so index i of one pairs with index
/// i of the other. GetName uses them to turn a number into a name. Parse and IsKnownName use them
/// to turn a name into a number, and kUQ handles any name outside the table. Most group tests pass
/// straight to kUQ, and a few add fixed numbers on top.
/// </summary>
internal sealed class SymbolTable
{
 /// <summary>
 /// Each entry pairs by index with codes, and both arrays hold 43 entries, so a new symbol must go
 /// in at the same position in each.
 /// </summary>
 private static readonly string[] names = new string[]
  {
  YFP.O(-745915127),
  YFP.O(-745695946),
  YFP.O(-745695932),
  YFP.O(-745693953),
  YFP.O(-745693972),
  YFP.O(-745695943),
  YFP.O(-745695953),
  YFP.O(-745695971),
  YFP.O(-745693994),
  YFP.O(-745694003),
  YFP.O(-745694022),
  YFP.O(-745694050),
  YFP.O(-745695987),
  YFP.O(-745694492),
  YFP.O(-745694487),
  YFP.O(-745694498),
  YFP.O(-745694538),
  YFP.O(-745694086),
  YFP.O(-745694102),
  YFP.O(-745694557),
  YFP.O(-745694588),
  YFP.O(-745694130),
  YFP.O(-745694167),
  YFP.O(-745694203),
  YFP.O(-745694606),
  YFP.O(-745694618),
  YFP.O(-745693723),
  YFP.O(-745693741),
  YFP.O(-745693749),
  YFP.O(-745693792),
  YFP.O(-745693794),
  YFP.O(-745943097),
  YFP.O(-745694636),
  YFP.O(-745694626),
  YFP.O(-745694655),
  YFP.O(-745694664),
  YFP.O(-745694680),
  YFP.O(-745693834),
  YFP.O(-745694701),
  YFP.O(-745694720),
  YFP.O(-745694709),
  YFP.O(-745694239),
  YFP.O(-745694252)
  };
 
 /// <summary>
 /// 21857 appears twice. GetName(21857) returns the name at the first of those positions, while
 /// Parse maps both names to 21857.
 /// </summary>
 private static readonly int[] codes = new int[]
  {
  0,
  9217,
  9216,
  10754,
  12803,
  10768,
  10769,
  10770,
  10782,
  10783,
  10784,
  10785,
  9747,
  11284,
  11285,
  9238,
  11799,
  9251,
  9250,
  9752,
  9753,
  9754,
  9244,
  9245,
  21639,
  21857,
  21857,
  21858,
  21859,
  21860,
  21861,
  21595,
  21586,
  21577,
  21536,
  21537,
  21788,
  10528,
  21779,
  21514,
  21515,
  21513,
  25604
  };

 /// <summary>
 /// Only spaces and tabs are stripped from input names, so other whitespace such as a newline stays
 /// part of the name and won't match the table.
 /// </summary>
 private static readonly char[] trimChars = new char[]
  {
  ' ',
  '\t'
  };

 /// <summary>
 /// Retrieves the symbol class value from a symbol number.
 /// </summary>
 internal static XU0 GetSymbolClass(int d)
 {
   // The class is bits 10 to 12 of the number (mask 7168 = 0x1C00). For example, 10754 & 7168 =
   // 2048.
   return (XU0)(d & 7168);
 }

 /// <summary>
 /// Returns numbers for symbols internally substituted in the text of the document.
 /// </summary>
 internal static int FromChar(char d)
 {
  int br;
  switch (d)
  {
    case ' ':
      br = 10754;
      break;
    case '\u2003':
      br = 10768;
      break;
    case '\n':
      br = 10768;
      break;
    case '\u2002':
      br = 10769;
      break;
    case '\u2005':
      br = 10770;
      break;
    case '\u3000':
      br = 10782;
      break;
    case '\u200B':
      br = 10783;
      break;
    case '\uFEFF':
      br = 10784;
      break;
    case '\u00A0':
      br = 9747;
      break;
    case '—':
      br = 11284;
      break;
    case '–':
      br = 11285;
      break;
    case '\u200D':
      br = 9753;
      break;
    case '\u200C':
      br = 9752;
      break;
    case '\r':
      br = 21537;
      break;
    case '\u061C':
    case '\u200E':
    case '\u200F':
    case '\u202A':
    case '\u202B':
    case '\u202C':
    case '\u202D':
    case '\u202E':
    case '\u2066':
    case '\u2067':
    case '\u2068':
    case '\u2069':
      br = 9754;
      break;
    case '\u0002':
    case '\u0005':
      br = 9217;
      break;
    case '\u0003':
      br = 9244;
      break;
    case '\u0004':
      br = 9245;
      break;
    default:
      br = 9217;
      break;
  }
  return br;
 }

 internal static bool IsInGroupExceptSpaces(int d)
 {
  // 10754, the number for ' ', and 12803 return false before kUQ.t is consulted.
  switch (d)
  {
    case 10754:
    case 12803:
      return false;
  }
  return kUQ.t(d);
 }

 internal static bool IsInGroup1(int d)
 {
  return kUQ.n(d);
 }

 internal static bool IsInGroup2(int d)
 {
  return kUQ.B(d);
 }

 internal static bool IsInGroup3(int d)
 {
  return kUQ.b(d);
 }

 internal static bool IsInGroup4(int d)
 {
  return kUQ.m(d);
 }

 internal static bool IsInGroup5(int d)
 {
  return kUQ.O(d);
 }

 internal static bool IsInGroup6(int d)
 {
  return kUQ.u(d);
 }

 internal static bool IsInGroup7(int d)
 {
  return kUQ.g(d);
 }

 internal static bool IsInGroup8(int d)
 {
  return kUQ.e(d);
 }

 internal static bool IsInGroup2Flagged(int d)
 {
  // Bit 8 (value 256) must also be set, so a group-2 number with d & 256 == 0 gives false.
  return IsInGroup2(d) && 256 == (d & 256);
 }

 internal static bool IsInGroup9(int d)
 {
  return kUQ.N(d);
 }

 internal static bool IsInGroup10(int d)
 {
  return kUQ.Y(d);
 }

 internal static bool IsInGroup11(int d)
 {
  return kUQ.M(d);
 }

 internal static bool IsInGroup12(int d)
 {
  return kUQ.T(d);
 }

 internal static bool IsInGroup13(int d)
 {
  return kUQ.K(d);
 }

 internal static bool IsInGroup9Widest(int d)
 {
  // Accepts everything IsInGroup9Wide does, plus 21779.
  return IsInGroup9Wide(d) || d == 21779;
 }

 internal static bool IsInGroup9Wide(int d)
 {
  // IsInGroup9 plus the single number 21788.
  return IsInGroup9(d) || d == 21788;
 }

 internal static bool IsSpaceLike(int d)
 {
  // True only for 9216 and 21536.
  return 9216 == d || 21536 == d;
 }

 internal static bool IsPlainTextSymbol(int d)
 {
  switch (d)
  {
    case 9216:
    case 9217:
    case 9238:
    case 11284:
    case 11285:
    case 25604:
      return true;
    default:
      return false;
  }
 }

 public static int Normalize(int d)
 {
  // Any number with bits 5 to 7 equal to 011 becomes 21857. For example, 21859 & 224 = 96. This
  // test runs first, so it takes precedence over the space rule below.
  if ((d & 224) == 96)
  {
   d = 21857;
  }
  else if (10754 == d || 12803 == d)
  {
   // 10754 and 12803 become 9217, and every other number is returned unchanged.
   d = 9217;
  }
  return d;
 }

 public static int PassThrough(int d)
 {
  return d;
 }

 public static string GetName(int d)
 {
  // Linear search in which the first matching position wins. An unknown number throws
  // InvalidOperationException rather than returning a default.
  int br = System.Array.IndexOf<int>(codes, d);
  if (0 > br)
  {
   throw new System.InvalidOperationException(YFP.O(-745693852));
  }
  return SymbolTable.names[br];
 }

 public static int Parse(string d)
 {
  // The match ignores case on both sides, and ToLower uses the current culture. A null name throws
  // here.
  d = d.ToLower().Trim(trimChars);
  for (int br = 0; br < SymbolTable.names.Length; br++)
  {
   if (SymbolTable.names[br].ToLower() == d)
   {
    return SymbolTable.codes[br];
   }
  }
  // Names not found in the table go to kUQ.X, and its result is returned unchanged through
  // PassThrough.
  return PassThrough(kUQ.X(d));
 }

 public static int ParseSymbol(string d)
 {
  return Parse(d);
 }

 internal static bool IsKnownName(string d)
 {
  // kUQ.V sees the original, untrimmed string, before the local table is checked.
  if (kUQ.V(d))
  {
   return true;
  }
  d = d.ToLower().Trim(trimChars);
  for (int br = 0; br < SymbolTable.names.Length; br++)
  {
   if (SymbolTable.names[br].ToLower() == d)
   {
    return true;
   }
  }
  return false;
 }
}
