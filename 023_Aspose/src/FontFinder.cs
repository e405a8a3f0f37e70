/*
 * Acts as a singleton font provider that consults a custom font list, held by PayloadBuffer's
 * shared instance, before the system fonts. AddFonts applies the flag to that store and then adds
 * each name. CreateFont and CreateNamedFont fall back to SystemFonts only when the custom lookup
 * returns null.
 */
using System;
using System.Drawing;

internal sealed class FontFinder : FontProvider2
{
    private FontFinder()
    {
    }

    /// <summary>
    /// The instance is built once, and since the constructor is private, GetInstance is the only
    /// way to reach it.
    /// </summary>
    private static readonly FontFinder instance = new FontFinder();
    public void AddFonts(string[] fontNames, bool flag)
    {
        if (fontNames == null)
        {
            // This check runs before the flag is applied, so a null array leaves the store
            // untouched.
            throw new ArgumentNullException(ResourceStrings.GetString(-1405742447));
        }

        ((FontListStore)PayloadBuffer.GetInstance()).d(flag);
        foreach (string fontName in fontNames)
        {
            PayloadBuffer.GetInstance().AddMessage(fontName);
        }
    }

    public string[] GetFontNames()
    {
        string[] customNames = ((FontListStore)PayloadBuffer.GetInstance()).d();
        string[] systemNames = ((FontListStore)SystemFonts.d()).d();
        // With 2 custom and 3 system names, the result has 5 entries: custom at 0 and 1, system at
        // 2 to 4.
        string[] allNames = new string[customNames.Length + systemNames.Length];
        customNames.CopyTo(allNames, 0);
        systemNames.CopyTo(allNames, customNames.Length);
        return allNames;
    }

    public void Reset()
    {
        PayloadBuffer.GetInstance().ResetBuffers();
    }

    public override Font2 CreateFont(string name, FontStyle style)
    {
        return PayloadBuffer.GetInstance().EmiFd(name, style) ?? SystemFonts.d().EmiFd(name, style);
    }

    public override Font2 CreateNamedFont(string name, FontStyle style, string alias)
    {
        return PayloadBuffer.GetInstance().EmiFd(name, style) ?? SystemFonts.d().d(name, style, alias);
    }

    public Font2 GetFallbackFont()
    {
        return SystemFonts.d().obz();
    }

    public static FontFinder GetInstance()
    {
        return instance;
    }
}
