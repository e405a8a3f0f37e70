/// <summary>
/// PSD blend modes; each value is the mode's four-character key as the PSD format writes it (big endian).
/// </summary>
internal enum BlendModeKind : uint
{
    PassThrough = 0x70617373,
    Normal = 0x6E6F726D,
    Dissolve = 0x64697373,
    Darken = 0x6461726B,
    Multiply = 0x6D756C20,
    ColorBurn = 0x69646976,
    LinearBurn = 0x6C62726E,
    DarkerColor = 0x646B436C,
    Lighten = 0x6C697465,
    Screen = 0x7363726E,
    ColorDodge = 0x64697620,
    LinearDodge = 0x6C646467,
    LighterColor = 0x6C67436C,
    Overlay = 0x6F766572,
    SoftLight = 0x734C6974,
    HardLight = 0x684C6974,
    VividLight = 0x764C6974,
    LinearLight = 0x6C4C6974,
    PinLight = 0x704C6974,
    HardMix = 0x684D6978,
    Difference = 0x64696666,
    Exclusion = 0x736D7564,
    Subtract = 0x66737562,
    Divide = 0x66646976,
    Hue = 0x68756520,
    Saturation = 0x73617420,
    Color = 0x636F6C72,
    Luminosity = 0x6C756D20
}
