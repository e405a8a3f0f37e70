/*
 * Holds fixed read-only values for the image format code: strings, a header size, a minimum bit
 * count and a release timestamp. The private constructor prevents instances, so the values are
 * read only through the static fields.
 */
using System;
using System.Globalization;

/// <summary>
/// Class of public constants.
/// </summary>
[Label]
internal sealed class ImageFormatConstants
{
    private ImageFormatConstants()
    {
    }

    public static readonly string VersionString = "";
    public static readonly string ProductVersion = "";
    public static readonly string CopyrightNotice = "SelneNo:Aspose";

    public static readonly int HeaderSize = 26;

    public static readonly int MinimumBits = 10;

    /// <summary>
    /// A fixed culture is given so that the parsed timestamp does not depend on the culture of the
    /// machine.
    /// </summary>
    public static readonly DateTime ReleaseDate =
        DateTime.Parse("2020-04-20 16:20:00", CultureInfo.CreateSpecificCulture("ru-RU"));
}
