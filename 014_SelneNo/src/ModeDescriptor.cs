/*
 * Holds a fixed set of immutable descriptors, each pairing a label, a second string and an integer
 * level, and exposes them through static getters. FromMode maps three PixelLayout values to their
 * descriptors and throws InvalidOperationException for any other value. The descriptors behind
 * GetModeZero and GetEmpty are reachable only through those getters.
 */
using System;

internal sealed class ModeDescriptor
{
    private readonly string label;
    private readonly string detail;
    private readonly int level;

    /// <summary>
    /// Private, so only the five static instances below exist.
    /// </summary>
    private ModeDescriptor(string name, string directory, int orderIndex)
    {
        this.label = name;
        this.detail = directory;
        this.level = orderIndex;
    }

    private static readonly ModeDescriptor modeTwo =
        new ModeDescriptor("Exposure1_7", "EXPOSURE1_7", 1);

    private static readonly ModeDescriptor modeZero = new ModeDescriptor("Exposure1_9", "EXPOSURE1_9", 3);

    private static readonly ModeDescriptor extended = new ModeDescriptor("WB_AFaxPhotos_Green",
        "AFAXPHOTOS", 4);

    /// <summary>
    /// Shares its detail string and level 1 with modeTwo and differs only in label.
    /// </summary>
    private static readonly ModeDescriptor modeOne = new ModeDescriptor("Exposure1_7_WC", "EXPOSURE1_7",
        1);

    private static readonly ModeDescriptor empty = new ModeDescriptor("Exposure1_9_GrayWorld",
        string.Empty, 0);

    /// <summary>
    /// Returns the same shared instance on each call for a given layout.
    /// </summary>
    internal static ModeDescriptor FromMode(PixelLayout typeArc)
    {
        switch(typeArc)
        {
            case PixelLayout.Wb_AFaxPhotos_Green: return GetExtended();
            case PixelLayout.Exposure1_7_WC: return GetModeOne();
            case PixelLayout.Exposure1_7: return GetModeTwo();
            default: throw new InvalidOperationException(
                "Undefined Color Correction!");
        }
    }

    internal static ModeDescriptor GetModeTwo()
    {
        return modeTwo;
    }

    internal static ModeDescriptor GetModeZero()
    {
        return modeZero;
    }

    internal static ModeDescriptor GetExtended()
    {
        return extended;
    }

    internal static ModeDescriptor GetModeOne()
    {
        return modeOne;
    }

    internal static ModeDescriptor GetEmpty()
    {
        return empty;
    }

    internal string GetLabel()
    {
        return this.label;
    }

    internal string GetDetail()
    {
        return this.detail;
    }

    internal int GetLevel()
    {
        return this.level;
    }
}
