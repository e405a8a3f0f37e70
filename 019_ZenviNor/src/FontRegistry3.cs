/*
 * Keeps a static, process-wide list of allowed fonts and per-font alternate lists, and resolves a
 * requested font name to one that is both allowed and installed. Its other settings pass straight
 * through to the FontRegistry2 singleton. SetAvailableFonts defines the allowed list and
 * RegisterAlternates the fallbacks. ResolveFontName checks the name itself, then a cache, then the
 * alternates, then the allowed list in order. Font names are compared in lower case throughout.
 */
using System;
using System.Collections.Generic;

internal static class FontRegistry3
{
  /// <summary>
  /// Null means no restriction: IsFontAvailable then accepts any name without checking
  /// installation.
  /// </summary>
  private static Dictionary<string, bool> availableFonts;
  /// <summary>
  /// Set and cleared together with availableFonts; keeps the given spelling and order for the
  /// last-resort fallback in ResolveFontName.
  /// </summary>
  private static List<string> availableFontList;
  private static Dictionary<string, string[]> fontAlternates = new Dictionary<string, string[]>();
  /// <summary>
  /// Caches only results found through alternates, keyed by the lower-case requested name;
  /// RegisterAlternates and ClearAlternates empty it.
  /// </summary>
  private static Dictionary<string, string> resolvedFonts = new Dictionary<string, string>();

  /// <summary>
  /// These accessors hold no state of their own and forward to the FontRegistry2 singleton, so
  /// every user of that singleton sees the change.
  /// </summary>
  public static bool IsEnabled() => FontRegistry2.GetInstance().GetUseFallback();

  public static void SetEnabled(bool enabled) => FontRegistry2.GetInstance().SetUseFallback(enabled);

  public static string GetDefaultFontName() => FontRegistry2.GetInstance().GetActivePath();

  public static void SetDefaultFontName(string fontName) => FontRegistry2.GetInstance().SetActivePath(fontName);

  public static string[] GetFontPaths() => FontRegistry2.GetInstance().GetPaths();

  public static string[] GetFontNames() => FontRegistry2.GetInstance().GetSourcePaths();

  public static void SetFontPath(string path) => FontRegistry2.GetInstance().SetSinglePath(path);

  public static void ApplyFontNames(string[] names, bool value) => FontRegistry2.GetInstance().SetPaths(names, value);

  public static void ResetSettings() => FontRegistry2.GetInstance().Reload();

  public static void Initialize() => ModuleInitializer.Initialize();

  public static void SetAvailableFonts(string[] fontNames)
  {
    // Null lifts the restriction rather than allowing nothing.
    if (fontNames == null)
    {
      FontRegistry3.availableFonts = (Dictionary<string, bool>) null;
      FontRegistry3.availableFontList = (List<string>) null;
    }
    else
    {
      // Existing collections are reused and emptied, so each call fully replaces the previous
      // list.
      if (FontRegistry3.availableFonts == null)
      {
        FontRegistry3.availableFonts = new Dictionary<string, bool>(fontNames.Length);
        FontRegistry3.availableFontList = new List<string>(fontNames.Length);
      }
      FontRegistry3.availableFonts.Clear();
      FontRegistry3.availableFontList.Clear();
      foreach (string str in fontNames)
      {
        // Two names that differ only in case share one lower-case key; both stay in the list.
        FontRegistry3.availableFonts[str.ToLowerInvariant()] = true;
        FontRegistry3.availableFontList.Add(str);
      }
    }
  }

  public static bool IsFontAvailable(string fontName)
  {
    // With a list set, a name must be listed (case-insensitively) and also pass IsFontInstalled;
    // the listing check runs first, so an unlisted name never triggers a font lookup.
    return FontRegistry3.availableFonts == null || FontRegistry3.availableFonts.ContainsKey(fontName.ToLowerInvariant()) && FontRegistry3.IsFontInstalled(fontName);
  }

  public static string ResolveFontName(string fontName)
  {
    string lowerInvariant = fontName.ToLowerInvariant();
    // A usable name comes back in the caller's original casing.
    if (FontRegistry3.IsFontAvailable(lowerInvariant))
      return fontName;
    if (FontRegistry3.resolvedFonts.ContainsKey(lowerInvariant))
      return FontRegistry3.resolvedFonts[lowerInvariant];
    if (FontRegistry3.fontAlternates.ContainsKey(lowerInvariant))
    {
      string[] strArray = FontRegistry3.fontAlternates[lowerInvariant];
      int length = strArray.Length;
      // Alternates are tried in registration order, and the first usable one is cached and
      // returned. Example: "Arial" registered with {"A","B"}, where only "B" is usable, gives "B",
      // and later calls return "B" from the cache without checking again.
      for (int index = 0; index < length; ++index)
      {
        if (FontRegistry3.IsFontAvailable(strArray[index]))
        {
          FontRegistry3.resolvedFonts.Add(lowerInvariant, strArray[index]);
          return strArray[index];
        }
      }
    }
    // Results from this fallback are not cached, so each call rescans the list. This point is
    // reached only when availableFonts is set, and the list is always set along with it.
    if (FontRegistry3.availableFontList.Count > 0)
    {
      foreach (string str in FontRegistry3.availableFontList)
      {
        if (FontRegistry3.IsFontAvailable(str))
          return str;
      }
    }
    // When nothing is usable, the name comes back unchanged.
    return fontName;
  }

  public static string[] GetAlternates(string fontName)
  {
    string lowerInvariant = fontName.ToLowerInvariant();
    // An unknown name gives a new empty array, not null.
    return FontRegistry3.fontAlternates.ContainsKey(lowerInvariant) ? FontRegistry3.fontAlternates[lowerInvariant] : new string[0];
  }

  public static void RegisterAlternates(string fontName, string[] alternates)
  {
    if (alternates == null)
      throw new ArgumentException(ResourceStrings2.GetString(-923756827));
    string lowerInvariant = fontName.ToLowerInvariant();
    if (!FontRegistry3.fontAlternates.ContainsKey(lowerInvariant))
      FontRegistry3.fontAlternates.Add(lowerInvariant, alternates);
    else
      FontRegistry3.fontAlternates[lowerInvariant] = alternates;
    // Any cached resolution may have come from the replaced alternates, so the whole cache is
    // dropped.
    FontRegistry3.resolvedFonts.Clear();
  }

  public static void ClearAlternates()
  {
    FontRegistry3.fontAlternates.Clear();
    FontRegistry3.resolvedFonts.Clear();
  }

  private static bool IsFontInstalled(string fontName)
  {
    // A 12-pixel regular font is resolved by name and disposed after the check. The name counts as
    // installed unless the resolved family equals FontRegistry2's active path, which is the same
    // value GetDefaultFontName returns.
    using (TextFont fontEncoder = FontCache3.ResolveFont(new FontSpec(fontName, 12f, FontStyles.Regular, GraphicsUnit.Pixel), new ValueFactory2(FontRegistry2.GetInstance().GetSettingsStore)))
    {
      RuntimeHelper.GetPlatform();
      return !fontEncoder.GetFamilyName().Equals(FontRegistry2.GetInstance().GetActivePath());
    }
  }
}
