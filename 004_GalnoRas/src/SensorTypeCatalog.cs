/*
 * Maps sensor type codes to readable descriptions. Codes 1 to 5, 7 and 8 have entries, and 6 has
 * none.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class SensorTypeCatalog : EnumValueInterpreter3<int>
{
    /// <summary>
    /// The debugger never shows this static table.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> sensorTypeNames = new Dictionary<int, string>()
    {
        { 1, "Not defined" },
        { 2, "One-chip color area sensor" },
        { 3, "Two-chip color area sensor" },
        { 4, "Three-chip color area sensor" },
        { 5, "Color sequential area sensor" },
        { 7, "Trilinear sensor" },
        { 8, "Color sequential linear sensor" }
    };
}
