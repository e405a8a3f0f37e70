using System;

/// <summary>
/// This class implements all required operations for working with the <see cref="FileFormatKind"/> enum.
/// </summary>
internal sealed class FileFormatNameConverter : ValueConverter<FileFormatKind>
{
    /// <summary>
    /// Returns a value from the <see cref="FileFormatKind" /> enum by its string representation .
    /// </summary>
    /// <param name="value">A string that contains a name of a value from the <see cref="FileFormatKind" /> enum (not case sensitive).</param>
    public override bool TryParse(string value, out FileFormatKind valueObj)
    {
        // Matching ignores case because the input is lowered first. ToLower uses the current
        // culture. An unknown string throws rather than returning false, so this method never
        // returns false.
        switch (value.ToLower())
        {
            case "rasterized":
                valueObj = FileFormatKind.Rasterized;
                return true;
            case "editable":
                valueObj = FileFormatKind.Editable;
                return true;
            case "smart3d":
                valueObj = FileFormatKind.Smart3D;
                return true;
            default:
                throw new ArgumentException("Unknown string for value of the enum XmpPlacedLayerKind.");
        }

    }

    /// <summary>
    /// Returns a <see cref="FileFormatKind" /> enum value textual representation.
    /// </summary>
    /// <param name="value">A value from the <see cref="FileFormatKind" /> enum.</param>
    public override string Encode(FileFormatKind value)
    {
        // Each value encodes to exactly the string TryParse accepts, so the three known values
        // round-trip. Any other value throws.
        switch (value)
        {
            case FileFormatKind.Rasterized:
                return "rasterized";
            case FileFormatKind.Editable:
                return "editable";
            case FileFormatKind.Smart3D:
                return "smart3d";
            default:
                throw new ArgumentException("Wrong value of the enum XmpPlacedLayerKind.");
        }
    }
}
