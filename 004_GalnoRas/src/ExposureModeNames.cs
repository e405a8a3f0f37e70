using System.Collections.Generic;

/// <summary>
/// Represents an Camera ExposureProgram stored in the image.
/// </summary>
internal sealed class ExposureModeNames : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Mapping of the exposure programs encodings.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> _exposureProgramDict = new Dictionary<int, string>() {
        {0, "Easy"},
        {1, "Program AE"},
        {2, "Shutter speed priority AE"},
        {3, "Aperture-priority AE"},
        {4, "Manual"},
        {5, "Depth-of-field AE"},
        {6, "M-Dep"},
        {7, "Bulb"},
        {8, "Flexible-priority AE"},
    };
}
