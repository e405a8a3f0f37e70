/*
 * Builds markup-like text from fixed pieces fetched from ResourceStrings2 by numeric key.
 * BuildDirectiveLine does the assembly: an opening token, the name, an optional attribute, the
 * content and a closing sequence that repeats the name. BuildDirective and FormatDirectiveDate are
 * thin wrappers around it, and the date wrapper formats the value first. WriteFields sends two
 * fixed key/value entries to an OffsetTableWriter.
 */
using System;

internal sealed class DirectiveBuilder : PayloadWriter6
{
    internal static string BuildDirectiveLine(string name, string attribute, string content)
    {
        // When BinaryUtil.IsNonEmpty rejects the content, nothing is emitted, not even the name.
        if (!BinaryUtil.IsNonEmpty(content))
            return string.Empty;
        string[] parts = new string[10];
        parts[0] = ResourceStrings2.GetString(-923330428);
        parts[1] = name;
        // The attribute must not be null, since its Length is read. An empty attribute adds
        // nothing, while a non-empty one is preceded by a fixed separator.
        parts[2] = attribute.Length != 0 ? ResourceStrings2.GetString(-923334665) + attribute : string.Empty;
        parts[3] = ResourceStrings2.GetString(-923330420);
        // Content that begins with the opening token used in parts[0] gets an extra fixed piece in
        // front. The same piece follows content that ends with the token used in parts[3].
        parts[4] = content.StartsWith(ResourceStrings2.GetString(-923330428)) ? ResourceStrings2.GetString(-923330412) : string.Empty;
        parts[5] = content;
        parts[6] = content.EndsWith(ResourceStrings2.GetString(-923330420)) ? ResourceStrings2.GetString(-923330412) : string.Empty;
        parts[7] = ResourceStrings2.GetString(-923405272);
        parts[8] = name;
        parts[9] = ResourceStrings2.GetString(-922781258);
        return string.Concat(parts);
    }

    internal static string BuildDirective(string name, string content)
    {
        string result = BuildDirectiveLine(name, string.Empty, content);
        return result;
    }

    internal static string FormatDirectiveDate(string name, DateTime value)
    {
        // DateTime.MinValue counts as unset and yields an empty string instead of a directive.
        if (value == DateTime.MinValue)
            return string.Empty;
        string result = BuildDirectiveLine(name, string.Empty, value.ToString(ResourceStrings2.GetString(-923338919)) + ResourceStrings2.GetString(-923394491));
        return result;
    }

    private static string EscapeMarkup(string value)
    {
        if (!BinaryUtil.IsNonEmpty(value))
            return value;
        // The three Replace calls run in sequence, so text produced by an earlier replacement is
        // seen by the later ones.
        return value.Replace(ResourceStrings2.GetString(-923336289), ResourceStrings2.GetString(-923408345)).Replace(ResourceStrings2.GetString(-923330428), ResourceStrings2.GetString(-923408262)).Replace(ResourceStrings2.GetString(-923330420), ResourceStrings2.GetString(-923408305));
    }

    private static string DirectionToString(Direction2 direction)
    {
        if (direction == Direction2.Horizontal)
            return ResourceStrings2.GetString(-923306869);
        if (direction == Direction2.Vertical)
            return ResourceStrings2.GetString(-923277291);
        // Any value other than Horizontal or Vertical throws.
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922780916));
    }

    internal override void WriteFields(OffsetTableWriter writer)
    {
        writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922784160));
        writer.WriteEntry(ResourceStrings2.GetString(-922785159), ResourceStrings2.GetString(-922780911));
    }
}
