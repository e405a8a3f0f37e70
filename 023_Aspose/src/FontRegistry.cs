/*
 * Singleton font provider that resolves a family and style from hm.ltm() first, falling back to
 * zg.d() when that returns null. Registration and cache clearing touch only the first source.
 * GetFamilies joins both family lists.
 */
using System;

internal sealed class FontRegistry : FontLayoutProvider
{
private static readonly FontRegistry instance = new FontRegistry();

private FontRegistry()
{
}

public void RegisterFamilies(string[] fontFiles, bool enable)
{
if (fontFiles == null)
{
throw new ArgumentNullException(ResourceCache.Lookup(596701089));
}
((qm)hm.ltm()).d(enable);
string[] array = fontFiles;
foreach (string fontFile in array)
{
hm.ltm().d(fontFile);
}
}

public string[] GetFamilies()
{
string[] array = ((qm)hm.ltm()).d();
string[] array2 = ((qm)zg.d()).d();
// Families from the first source come first; duplicates are kept.
string[] array3 = new string[array.Length + array2.Length];
array.CopyTo(array3, 0);
array2.CopyTo(array3, array.Length);
return array3;
}

public void ClearCache()
{
hm.ltm().d();
}

public override DataSource3 ResolveFont(string familyName, System.Drawing.FontStyle style)
{
return hm.ltm().EmiFd(familyName, style) ?? zg.d().EmiFd(familyName, style);
}

public override DataSource3 ResolveFontNamed(string familyName, System.Drawing.FontStyle style, string name)
{
return hm.ltm().EmiFd(familyName, style) ?? zg.d().d(familyName, style, name);
}

public DataSource3 GetFallbackFont()
{
return zg.d().ois();
}

public static FontRegistry GetInstance()
{
return instance;
}
}
