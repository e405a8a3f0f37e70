using System;

/// <summary>
/// The constant units.
/// </summary>
internal static class SymbolStrings
{
    /// <summary>
    /// The bullet.
    /// </summary>
    public static readonly string Bullet = Char.ToString((char)0x2219);

    /// <summary>
    /// The degree.
    /// </summary>
    public static readonly string Degree = Char.ToString((char)0x00B0);
}
