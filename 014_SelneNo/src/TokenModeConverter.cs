/*
 * Maps the five ExportSettings members to their two-letter names and back. TryParse lowercases the
 * key first, so "AB" parses to ab. Both methods throw ArgumentException for any other value or
 * key, so TryParse never returns false.
 */
using System;

internal sealed class TokenModeConverter : ValueConverter<ExportSettings>
{
    public override string Encode(ExportSettings enumValue)
    {
        switch (enumValue)
        {
            case ExportSettings.ab: return "ab";
            case ExportSettings.bc: return "bc";
            case ExportSettings.ac: return "ac";
            case ExportSettings.ba: return "ba";
            case ExportSettings.cb: return "cb";
            default:
                throw new ArgumentException("Unknown enum key name : ColorPlacements.");
        }
    }

    public override bool TryParse(string key, out ExportSettings
        colorPlacements)
    {
        const string ab = "ab";
        const string bc = "bc";
        const string ac = "ac";
        const string ba = "ba";
        const string cb = "cb";

        // A null key throws NullReferenceException from ToLower before the switch.
        switch (key.ToLower())
        {
            case ab:
                colorPlacements = ExportSettings.ab;
                return true;
            
            case bc:
                colorPlacements = ExportSettings.bc;
                return true;

            case ac:
                colorPlacements = ExportSettings.ac;
                return true;

            case ba:
                colorPlacements = ExportSettings.ba;
                return true;

            case cb:
                colorPlacements = ExportSettings.cb;
                return true;

            default:
                throw new ArgumentException("Unknown key name : ColorPlacements.");
        }
    }
}
