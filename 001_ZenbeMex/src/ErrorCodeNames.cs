/*
 * Maps short codes to string-table names and reports which codes are known. GetCodeName and
 * IsValidCode list the same 25 codes: 0–6, 8–17, 20–26 and 254. Any code IsValidCode rejects
 * therefore gets the default name, and GetCodeDescription builds on GetCodeName.
 */
#nullable disable
internal abstract class ErrorCodeNames
{
  public static string GetCodeName(short code)
  {
    switch (code)
    {
      case 0:
        return StringTable2.Lookup(-2077823452);
      case 1:
        return StringTable2.Lookup(-2077823416);
      case 2:
        return StringTable2.Lookup(-2077823363);
      case 3:
        return StringTable2.Lookup(-2077826733);
      case 4:
        return StringTable2.Lookup(-2077826720);
      case 5:
        return StringTable2.Lookup(-2077826673);
      case 6:
        return StringTable2.Lookup(-2077826633);
      case 8:
        return StringTable2.Lookup(-2077826595);
      case 9:
        return StringTable2.Lookup(-2077827029);
      case 10:
        return StringTable2.Lookup(-2077826985);
      case 11:
        return StringTable2.Lookup(-2077823390);
      case 12:
        return StringTable2.Lookup(-2077823344);
      case 13:
        return StringTable2.Lookup(-2077823298);
      case 14:
        return StringTable2.Lookup(-2077823324);
      case 15:
        return StringTable2.Lookup(-2077823284);
      case 16:
        return StringTable2.Lookup(-2077823253);
      case 17:
        return StringTable2.Lookup(-2077826945);
      case 20:
        return StringTable2.Lookup(-2077826799);
      case 21:
        return StringTable2.Lookup(-2077826814);
      case 22:
        return StringTable2.Lookup(-2077826764);
      case 23:
        return StringTable2.Lookup(-2077826696);
      case 24:
        return StringTable2.Lookup(-2077826566);
      case 25:
        return StringTable2.Lookup(-2077827064);
      case 26:
        return StringTable2.Lookup(-2077827042);
      case 254:
        return StringTable2.Lookup(-2077826583);
      // Reached by 7, 18, 19, 27 to 253, 255 and every negative code.
      default:
        return StringTable2.Lookup(-2076496570);
    }
  }

  public static string GetCodeDescription(short code)
  {
    // Concatenates the name, a fixed separator, the decimal code and a fixed suffix. For example,
    // code 3 gives the name for 3, then "3" between the two fixed strings; unknown codes still
    // show their number.
    return ErrorCodeNames.GetCodeName(code) + StringTable2.Lookup(-2076844192) + code.ToString() + StringTable2.Lookup(-2076844136);
  }

  /// <summary>
  /// Must list the same cases as GetCodeName. Adding a code to only one of the two switches makes
  /// them disagree.
  /// </summary>
  public static bool IsValidCode(short code)
  {
    switch (code)
    {
      case 0:
      case 1:
      case 2:
      case 3:
      case 4:
      case 5:
      case 6:
      case 8:
      case 9:
      case 10:
      case 11:
      case 12:
      case 13:
      case 14:
      case 15:
      case 16:
      case 17:
      case 20:
      case 21:
      case 22:
      case 23:
      case 24:
      case 25:
      case 26:
      case 254:
        return true;
      default:
        return false;
    }
  }

  protected ErrorCodeNames()
  {
  }
}
