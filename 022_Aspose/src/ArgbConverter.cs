using System;

/// <summary>
/// The utility class that represents the ARGB color.
/// </summary>
internal sealed class ArgbConverter
{
    #region Methods

    #region Public Methods

    /// <summary>
    /// Helper function to calculate each ARGB channel.
    /// </summary>
    /// <param name="argbVal">The input ARGB value.</param>
    /// <param name="alpha">The alpha channel.</param>
    /// <param name="red">The red channel.</param>
    /// <param name="green">The green channel.</param>
    /// <param name="blue">The blue channel.</param>
    public static void SplitArgb(int argbVal, out byte alpha, out byte red, out byte green, out byte blue)
    {
        // BitConverter follows the machine's byte order. These indexes assume little-endian, where
        // byte 0 is the low byte, blue.
        byte[] mass = BitConverter.GetBytes(argbVal);
        alpha = mass[3];
        red = mass[2];
        green = mass[1];
        blue = mass[0];
    }

    /// <summary>
    /// Converts the specified ARGB channels to an integer.
    /// </summary>
    /// <param name="alpha">The alpha channel.</param>
    /// <param name="red">The red channel.</param>
    /// <param name="green">The green channel.</param>
    /// <param name="blue">The blue channel.</param>
    /// <returns>The integer format of the color.</returns>
    public static int JoinArgb(byte alpha, byte red, byte green, byte blue)
    {
        byte[] bytes = new byte[4];
        bytes[0] = blue;
        bytes[1] = green;
        bytes[2] = red;
        bytes[3] = alpha;
        byte[] textBytes = bytes;
        // This mirrors SplitArgb, so JoinArgb(SplitArgb(v)) returns v on little-endian machines.
        return BitConverter.ToInt32(textBytes, 0);
    }

    #endregion

    #endregion
}
