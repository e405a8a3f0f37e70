/*
 * Holds a token span with a copied path root and produces its caption with escape sequences
 * resolved. GetUnescaped caches its result. The static helpers reach an EscapedPath through an
 * ErrorResult node and return that unescaped text, most of them without its first character.
 */
using System;
using System.Text.RegularExpressions;

internal sealed class EscapedPath : TokenSpan
{
    public EscapedPath(int type, PathModels.PathRoot pathRoot) : base(type)
    {
        root = new PathModels.PathRoot(pathRoot);
    }

    public EscapedPath(int type, PathModels.PathRoot pathRoot, int start, int end) : base(type)
    {
        root = new PathModels.PathRoot(pathRoot);
        startOffset = start;
        endOffset = end;
    }

    private PathModels.PathRoot root;

    private string unescaped;

    private static readonly Regex escapePattern = new Regex(StringDecoder.DecodeString(312678025));

    public string GetUnescaped()
    {
        // A null caption returns null without caching anything, so the caption is checked again on
        // each call.
        if (unescaped != null || GetCaption() == null) return unescaped;
        var text = GetCaption();
        if (text.IndexOf('\\') != -1)
            text = escapePattern.Replace(text, Unescape);
        // If a backslash still remains, a fixed decoded string is removed from the text.
        if (text.IndexOf('\\') != -1)
            text = text.Replace(StringDecoder.DecodeString(312678053), "");
        return unescaped = text;
    }

    public EscapedPath WithRoot(PathModels.PathRoot value)
    {
        root = value;
        return this;
    }

    public PathModels.PathRoot GetRoot()
    {
        return root;
    }

    public static string GetPathBody(ITreeNode node)
    {
        // A null text throws here and an empty one throws from the range; a single character
        // yields an empty string.
        return ((EscapedPath) ((ErrorResult) node).__n5e4e7fb18cbb341759ab383f()).GetUnescaped()[1..];
    }

    public static string StripPrefix(string s)
    {
        // Drops four characters, then one leading quote of either kind, e.g. "abcd'x" gives "x";
        // input shorter than four characters throws.
        var value = s[4..];
        if (value.Length > 0)
        {
            if (value[0] == '\'' || value[0] == '"')
            {
                value = value[1..];
            }
        }

        return value;
    }

    public static string GetBodyText(ITreeNode node)
    {
        return ((EscapedPath) ((ErrorResult) node).__n5e4e7fb18cbb341759ab383f()).GetUnescaped()[1..];
    }

    public static string GetBodyFromIndexOne(ITreeNode node)
    {
        return ((EscapedPath) ((ErrorResult) node).__n5e4e7fb18cbb341759ab383f()).GetUnescaped()[1..];
    }

    public static string GetBodyFromIndexOneAlt(ITreeNode node)
    {
        return ((EscapedPath) ((ErrorResult) node).__n5e4e7fb18cbb341759ab383f()).GetUnescaped()[1..];
    }

    public static string GetRawText(ITreeNode node)
    {
        return ((EscapedPath) ((ErrorResult) node).__n5e4e7fb18cbb341759ab383f()).GetUnescaped();
    }

    public override string ToString()
    {
        return '/' + root?.ToString() + '/' + base.ToString();
    }

    /// <summary>
    /// Parses the match after its first character as hex, e.g. \41 gives 'A' (0x41 = 65); text that
    /// does not parse removes the match.
    /// </summary>
    private static string Unescape(Match match)
    {
        if (!int.TryParse(match.Value[1..], System.Globalization.NumberStyles.HexNumber, ParseContext.cshd, out var result))
        {
            return string.Empty;
        }

        return new string((char)result, 1);
    }
}
