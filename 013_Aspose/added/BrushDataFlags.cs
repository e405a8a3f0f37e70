using System;

/// <summary>
/// Which optional parts a gradient or texture brush record holds (read from the record as a 32-bit value).
/// </summary>
[Flags]
internal enum BrushDataFlags
{
    BrushDataPath = 0x01,
    BrushDataTransform = 0x02,
    BrushDataPresetColors = 0x04,
    BrushDataBlendFactorsH = 0x08,
    BrushDataBlendFactorsV = 0x10,
    BrushDataFocusScales = 0x40,
    BrushDataIsGammaCorrected = 0x80,
}
