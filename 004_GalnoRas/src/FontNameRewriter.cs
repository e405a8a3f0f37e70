/*
 * Prefixes the font family names declared in @font-face rules of a text with a given string.
 * CollectFontRenames finds the single-quoted family after each font-family and skips names that
 * already carry the prefix. It maps each distinct remaining name to the prefix plus the name, cut
 * to 30 characters. ReplaceFontNames then substitutes every occurrence of each old name anywhere
 * in the text, not only inside the rules.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class FontNameRewriter
{
    private static Dictionary<string, string> CollectFontRenames(string a, string b)
    {
        Dictionary<string, string> oldFonts = new Dictionary<string, string>();

        Regex fontRegex = new Regex(
            @"(\@font\-face \{(?:.|\r?\n)*?font\-family:\s*?')([^']*)(')",
            RegexOptions.Multiline
        );

        foreach (Match match in fontRegex.Matches(a))
        {
            string family = match.Groups[2].ToString();

            // Names already prefixed are left alone, so running the rewrite twice does not stack
            // prefixes on them.
            if (family.StartsWith(b))
            {
                continue;
            }

            string name = family;

            if (!oldFonts.ContainsKey(name))
            {
                // For example, prefix "ab" and family "Arial" give "abArial"; a 29-character
                // family would give 31 characters, truncated to 30.
                string newName = b + name;

                if (newName.Length > 30)
                {
                    newName = newName.Substring(0, 30);
                }

                oldFonts.Add(name, newName);
            }
        }

        return oldFonts;
    }

    public string ReplaceFontNames(string a, string b)
    {
        if (String.IsNullOrEmpty(a))
        {
            return a;
        }

        Dictionary<string, string> oldFonts = CollectFontRenames(a, b);

        StringBuilder modifiedSVG = new StringBuilder(a);

        foreach (KeyValuePair<string, string> renamingPair in oldFonts)
        {
            modifiedSVG.Replace(renamingPair.Key, renamingPair.Value);
        }

        return modifiedSVG.ToString();
    }
}
