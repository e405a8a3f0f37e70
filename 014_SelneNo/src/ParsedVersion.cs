/*
 * Splits a version string with one fixed regex into a product name, four numeric parts and an
 * edition. TryParse returns null instead of throwing when the text does not fit.
 */
using System;
using System.Text.RegularExpressions;

[Tag]
internal sealed class ParsedVersion
{
    public int Major;
    public int Minor;
    public int Build;
    public int Revision;
    public string ProductName = string.Empty;
    public string Edition = string.Empty;

    private ParsedVersion(string text)
    {
        Match match = versionPattern.Match(text);
        this.ProductName = match.Groups[StringDecoder.DecodeString(312638613)].Value.Replace(StringDecoder.DecodeString(312691584), string.Empty);
        // A group that did not match has an empty value, which Convert.ToInt32 rejects with an
        // exception; a number beyond Int32 throws as well.
        this.Major = Convert.ToInt32(match.Groups[StringDecoder.DecodeString(312957837)].Value);
        this.Minor = Convert.ToInt32(match.Groups[StringDecoder.DecodeString(312957855)].Value);
        this.Build = Convert.ToInt32(match.Groups[StringDecoder.DecodeString(312957841)].Value);
        this.Revision = Convert.ToInt32(match.Groups[StringDecoder.DecodeString(312957859)].Value);
        this.Edition = match.Groups[StringDecoder.DecodeString(312957877)].Value.Replace(StringDecoder.DecodeString(312691584), string.Empty);
    }

    private static Regex versionPattern = new Regex(StringDecoder.DecodeString(312957767));

    /// <summary>
    /// Any exception from parsing, including one caused by null text, is swallowed and gives null.
    /// </summary>
    public static ParsedVersion TryParse(string text)
    {
        ParsedVersion result = null;
        try
        {
            result = new ParsedVersion(text);
        }
        catch (Exception)
        {
        }

        return result;
    }
}
