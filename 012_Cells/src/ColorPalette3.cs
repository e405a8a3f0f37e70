/*
 * Keeps a table of colors packed as ints, with red in bits 0-7, green in bits 8-15 and blue in
 * bits 16-23, keyed by consecutive positions from zero. GetColor unpacks an entry and SetColors
 * packs Color values back into positions.
 */
using System.Collections;
using System.Drawing;

internal sealed class ColorPalette3
{
    private static readonly int[] StandardColors =
    {
        255, 65280, 16711680, 65535, 16711935, 16776960, 128,
        32768, 8388608, 32896, 8388736, 8421376, 12632256, 8421504
    };

    private static readonly int[] DefaultColors =
    {
        16751001, 6697881, 13434879, 16777164, 6684774, 8421631, 13395456, 16764108,
        8388608, 16711935, 65535, 16776960, 8388736, 128, 8421376, 16711680,
        16763904, 16777164, 13434828, 10092543, 16764057, 13408767, 16751052, 10079487,
        16737843, 13421619, 52377, 52479, 39423, 26367, 10053222, 9868950,
        6697728, 6723891, 13056, 13107, 13209, 6697881, 10040115, 3355443,
        0, 16777215, 255, 65280, 16711680, 65535, 16711935, 16776960,
        128, 32768, 8388608, 32896, 8388736, 8421376, 12632256, 8421504
    };

    private SortedList palette;

    /// <summary>
    /// Positions run on across both stages, so with includeStandard the caller's or default colors
    /// start at key 14. A null or empty list falls back to the 56 default entries, so the palette
    /// is never empty.
    /// </summary>
    internal ColorPalette3(SortedList colors, bool includeStandard)
    {
        palette = new SortedList();
        int index = 0;
        if (includeStandard)
        {
            foreach (int color in StandardColors)
            {
                palette[index++] = color;
            }
        }
        if (colors == null || colors.Count == 0)
        {
            foreach (int color in DefaultColors)
            {
                palette[index++] = color;
            }
            return;
        }
        for (int i = 0; i < colors.Count; i++)
        {
            // Takes values by position through GetByIndex of the given list. For a SortedList
            // that means key order, and each value must be an int for GetColor.
            palette[index++] = colors.GetByIndex(i);
        }
    }

    internal Color GetColor(int index)
    {
        // The index wraps by the palette size, so with 20 entries index 23 reads entry 3. A packed
        // 1193046 (0x123456) gives red 86, green 52, blue 18.
        int value = (int)palette[index % palette.Count];
        int red = value & 255;
        int green = (value & 65280) >> 8;
        int blue = (value & 16711680) >> 16;
        return Color.FromArgb(red, green, blue);
    }

    private void SetColorValue(int value, int index)
    {
        palette[index] = value;
    }

    internal void SetColors(Color[] colors, bool afterStandard)
    {
        if (colors == null || colors.Length == 0)
        {
            return;
        }
        int index = 0;
        if (afterStandard)
        {
            // Fourteen is the length of StandardColors, so writing starts just past that block.
            // Without the flag, writing starts at position 0 and overwrites what is there.
            index = 14;
        }
        for (int i = 0; i < colors.Length; i++)
        {
            // Reverses the unpacking in GetColor and drops alpha: R 86, G 52, B 18 gives 1193046.
            // A position past the current end is added as a new entry.
            int value = colors[i].R + (colors[i].G << 8) + (colors[i].B << 16);
            SetColorValue(value, index);
            index++;
        }
    }
}
