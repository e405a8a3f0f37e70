/*
 * Serves list markers built from one fixed character. A compiled regex is made from the
 * character's numeric code and one of two string-table suffixes. It matches list items, recognizes
 * marker text and produces that same character as the marker for any input or level.
 */
using System;
using System.Text.RegularExpressions;
using ZenbeMex;

/// <summary>
///     Shared logic between symbol and wingding lists.
/// </summary>
abstract class SingleCharListMarker : NumberFormatterBase
{
    readonly char markerChar;
    readonly Regex itemPattern;

    protected SingleCharListMarker(char markerChar, bool useAlternatePattern)
        : base(true, false, NumberStyle.Bullet)
    {
        this.markerChar = markerChar;
        string suffix =
            useAlternatePattern ? StringTable.cgza(1247105432) : StringTable.cgza(1247392796);

        // The character is passed as an int, so the format receives its numeric code rather than
        // the character itself.
        itemPattern = new Regex(string.Format(StringTable.cgza(1247392782), (int) this.markerChar, suffix), RegexOptions.Compiled);
    }

    protected SingleCharListMarker(char markerChar)
        : this(markerChar, false)
    {
    }

    internal override NamedValues MatchListItem(string text)
    {
        Match match = itemPattern.Match(text);
        if (match.Success)
        {
            string[] values = new string[] {Convert.ToString(markerChar)};
            // On a match the result holds a one-element array with the marker character. The
            // matched text itself is discarded.
            return new NamedValues(values, values[0]);
        }

        return null;
    }

    internal override bool IsMarkerText(string text)
    {
        // Only a string of exactly one character, equal to markerChar, counts as marker text.
        return text.Length == 1 && text[0] == markerChar;
    }

    internal override string GetMarkerText(string text)
    {
        return Convert.ToString(markerChar);
    }

    /// <summary>
    /// The level is ignored, so every level yields the same marker.
    /// </summary>
    internal override string GetMarkerForLevel(int level)
    {
        return Convert.ToString(markerChar);
    }
}
