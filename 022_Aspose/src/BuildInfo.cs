/*
 * Holds build constants. Three labels and a build date come from StringTable when the type is
 * initialized, next to fixed minor and patch numbers.
 */
using System;
using System.Globalization;

[ConstantsMarker]
internal sealed class BuildInfo
{
    private BuildInfo()
        : base()
    {
    }

    public static readonly string PrimaryLabel = StringTable.szd(1625565656);

    public static readonly string SecondaryLabel = StringTable.szd(1625565656);

    public static readonly string TertiaryLabel = StringTable.szd(1625565652);

    public static readonly int MinorVersion = 26;

    public static readonly int PatchVersion = 11;

    /// <summary>
    /// The specific culture makes parsing independent of the current culture. A parse failure
    /// throws during type initialization.
    /// </summary>
    public static readonly DateTime BuildDate = DateTime.Parse(StringTable.szd(1625557199), CultureInfo.CreateSpecificCulture(StringTable.szd(1625557168)));
}
