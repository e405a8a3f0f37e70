/*
 * Adds a numbered suffix to a name, or raises the one it has, and keeps any extension from the
 * last dot on. When VersionPattern matches the stem, its first group plus one becomes the new
 * number and the stem is cut at the match start. Otherwise number 1 is appended.
 */
using System;
using System.Text.RegularExpressions;

            internal sealed class CopyNameGenerator
            {
    private static Regex VersionPattern = new Regex( StringPool.Lookup( -188244269));
    private static int callCount = 0;

    internal static string AddCopySuffix(string name)
    {
    callCount++;
    // callCount is static and nothing here resets it, so across all callers the 26th call throws.
    if(callCount > 25) { throw new System.OverflowException( StringPool.Lookup( -188244312)); }
    int version = 1; /* erstmal annehmen, dass es noch keine Versionsnummer gibt */
    int dot = name.LastIndexOf('.');

    if(dot == -1) {

    Match match = VersionPattern.Match(name);
    if(match.Success)
    {
    version = int.Parse(match.Groups[1].Value) + 1;
    string suffix = string.Format( StringPool.Lookup( -188244335), version);
    name = name.Substring(0 , match.Index) + suffix ;
    }
    else
    {
    /* Bezeichner hat nocht keine Versionsnummer */
    string suffix = string.Format( StringPool.Lookup( -188244335), version );
    name += suffix;
    }
    } else {

    /* versuche, Versionsnummer des bereits vorher gelaufenen Lspass zu ermitteln */
    Match match = VersionPattern.Match(name.Substring(0 , dot));
    if(match.Success)
    {
    version = int.Parse(match.Groups[1].Value) + 1;
    string suffix = string.Format( StringPool.Lookup( -188244335), version);
    // The extension, dot included, is added back after the new suffix.
    name = name.Substring(0 , match.Index) + suffix + name.Substring(dot);
    }
    else
    {
    /* Bezeichner hat nocht keine Versionsnummer */
    string suffix = string.Format( StringPool.Lookup( -188244335), version );
    name = name.Substring(0 , dot) + suffix + name.Substring(dot);
    }
    }
    return name;
    }
            }
