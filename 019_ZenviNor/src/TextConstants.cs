/*
 * Holds shared text pieces loaded from resource strings when the type initialises. Heading and
 * PrefixedNewLine join earlier pieces with Indent and the platform NewLine.
 */
using System;

internal static class TextConstants
{
    public static string Indent = ResourceStrings2.GetString(-923309886);
    public static string Marker = ResourceStrings2.GetString(-923330500);
    public static string NewLine = Environment.NewLine;
    /// <summary>
    /// Static fields initialise in textual order, so Indent, Prefix and NewLine must stay above the
    /// fields that concatenate them.
    /// </summary>
    public static string Heading = string.Concat(ResourceStrings2.GetString(-923320121), Indent, NewLine);
    public static string Comment = ResourceStrings2.GetString(-923333573);
    public static string Prefix = ResourceStrings2.GetString(-923333629);
    public static string PrefixedNewLine = string.Concat(Prefix, Indent, NewLine);
    public static string Separator = ResourceStrings2.GetString(-923331288);
    public static string Footer = ResourceStrings2.GetString(-923334665);
    public static string Trailer = ResourceStrings2.GetString(-923333581);
}
