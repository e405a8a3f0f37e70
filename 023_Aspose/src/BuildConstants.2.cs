/*
 * Holds build values: three labels and a release date read from resource strings, plus two fixed
 * integers.
 */
using System;
[Marker]internal static class BuildConstants {
    public static readonly string LabelOne=ResourceStrings.GetString(-1405729513);
    public static readonly string LabelTwo=ResourceStrings.GetString(-1405729513);
    public static readonly string LabelThree=ResourceStrings.GetString(-1405729291);
    public static readonly int FormatCode=22;
    public static readonly int Revision=3;
    /// <summary>
    /// The date is parsed with a culture whose name comes from a resource string, not with the
    /// machine's current culture.
    /// </summary>
    public static readonly DateTime ReleaseDate=DateTime.Parse(ResourceStrings.GetString(-1405729452),System.Globalization.CultureInfo.CreateSpecificCulture(ResourceStrings.GetString(-1405729435)));
}
