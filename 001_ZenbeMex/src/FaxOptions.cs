using System;

/// <summary>
/// UNKNOWN = -1 has every bit set, so HasFlag of any flag is true on it.
/// </summary>
[Flags]
internal enum FaxOptions
{
    /// <summary>
    ///  Error in received image
    /// </summary>
    UNKNOWN = -1,

    /// <summary>
    ///  Is it 2D-encoding?
    /// </summary>
    ENCODING2D = (1 << 0),

    /// <summary>
    ///  Is data uncompressed?
    /// </summary>
    UNCOMPRESSED = (1 << 1),

    /// <summary>
    ///  fill order change?
    /// </summary>
    FILLBITS = (1 << 2)
}
