/// <summary>
/// Util class
/// </summary>
internal static class Interlace2
{
    /// <summary>
    /// Horizontal step of each pass
    /// </summary>
    public static readonly byte[] PassStepX = { 8, 8, 4, 4, 2, 2, 1 };
    /// <summary>
    /// Horizontal offset of each pass
    /// </summary>
    public static readonly byte[] PassOffsetX = { 0, 4, 0, 2, 0, 1, 0 };
    /// <summary>
    /// Vertical step of each pass
    /// </summary>
    public static readonly byte[] PassStepY = { 8, 8, 8, 4, 4, 2, 2 };
    /// <summary>
    /// Vertical offset of each pass
    /// </summary>
    public static readonly byte[] PassOffsetY = { 0, 0, 4, 0, 2, 0, 1 };


    /// <summary>
    /// Returns the largest single-pass buffer over the seven passes. For a 10×10 image at 3 bytes
    /// per pixel, pass 0 is 2×2 (12 bytes) and pass 6 is 10×5 (150 bytes), which is the maximum.
    /// </summary>
    public static int ComputeMaxInterlaceSize(int width, int height, int bytesPerPixel)
    {
        int maxSize = 0;
        for (int i = 0; i < 7; i++)
        {
            int passWidth = GetPassWidth(width, i);
            int passHeight = GetPassHeight(height, i);
            int size = passWidth * passHeight * bytesPerPixel;
            if (size > maxSize)
            {
                maxSize = size;
            }
        }

        return maxSize;
    }

    public static int GetPassShiftX(int pass)
    {
        return pass <= 1 ? 3: ((7 - pass) >> 1);
    }

    public static int GetPassWidth(int width, int pass)
    {
        // Computes ceiling((width − offset) / step) by adding step − 1 before shifting. For width
        // 10 on pass 1 (offset 4, shift 3): (10 + 7 − 4) >> 3 = 1. A width at or below the offset
        // gives 0.
        return (width + ((1 << GetPassShiftX(pass)) - 1) - GetPassOffsetX(pass)) >> GetPassShiftX(pass);
    }

    public static int GetPassShiftY(int pass)
    {
        return pass <= 2 ? 3 : ((8 - pass) >> 1);
    }

    public static int GetPassHeight(int height, int pass)
    {
        return (height + ((1 << GetPassShiftY(pass)) - 1) - GetPassOffsetY(pass)) >> GetPassShiftY(pass);
    }

    public static int GetPassOffsetX(int pass)
    {
        return ((1 & pass) << (3 - ((pass + 1) >> 1))) & 7;
    }

    public static int GetPassOffsetY(int pass)
    {
        // The & 7 turns pass 0's shifted value of 8 into 0, matching PassOffsetY.
        return ((1 & (~pass)) << (3 - (pass >> 1))) & 7;
    }

    public static int GetPassStep(int pass)
    {
        // Returns 2^((7 − pass) >> 1), which gives 8, 8, 4, 4, 2, 2, 1 for passes 0–6, the same as
        // PassStepX.
        return (1 << ((7 - pass) >> 1));
    }

    public static int GetPassBlockSize(int pass)
    {
        // Gives 8, 8, 8, 4, 4, 2, 2 for passes 0–6, the same as PassStepY.
        return pass <= 2 ? 8 : (8 >> ((pass - 1) >> 1));
    }
}
