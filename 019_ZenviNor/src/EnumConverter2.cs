/*
 * Converts a blend mode to a brush value by keeping the same number, and throws
 * NotSupportedException for anything outside 0 to 5.
 */
using System;

internal static class EnumConverter2
{
    public static Brushes ToAbum(BlendMode4 mode)
    {
        int value = (int)mode;
        if (value < 0 || value > 5)
        {
            throw new NotSupportedException();
        }
        return (Brushes)value;
    }
}
