using System;
using System.Collections.Generic;
using Color = SelneNo.Color;
using Point = System.Drawing.Point;
using Rectangle = SelneNo.Rectangle;

/// <summary>
/// Encodes one 4x4 block as 8 bytes of DXT1 data: two RGB565 endpoints followed by 32 bits of 2-bit
/// palette indices.
/// </summary>
internal static class ColorBlockEncoder
{
    /// <summary>
    /// Сжимает данные блока 4x4 пикселя методом DXT1.
    /// </summary>
    /// <param name="block">Массив для записи сжатых блоков.</param>
    /// <param name="x">Координата X верхнего левого угла блока.</param>
    /// <param name="y">Координата Y верхнего левого угла блока.</param>
    /// <param name="imageSize">Размер исходного изображения.</param>
    /// <param name="finalPixelsArray">Массив пикселей изображения.</param>
    public static void EncodeBlock(ByteCursor block, int x, int y, Rectangle imageSize, int[] finalPixelsArray)
    {
        if (block == null)
        {
            throw new ArgumentNullException("block");
        }

        if (finalPixelsArray == null)
        {
            throw new ArgumentNullException("finalPixelsArray");
        }

        // The palette has to exist before the indices are built, because each pixel is matched
        // against these four colors.
        Color[] four = GetBlockColors(x, y, imageSize, finalPixelsArray);
        int interpolation = GetInterpolation(x, y, imageSize, finalPixelsArray, four);

        // Записываем данные DXT1 Block
        block.WriteUInt16(ColorConversion2.ToRgb565(four[0]));
        // DXT1 decoders treat the block as three-color with transparency when the first endpoint
        // is not greater than the second, so the order of these two writes carries the mode.
        block.WriteUInt16(ColorConversion2.ToRgb565(four[1]));
        block.WriteInt32(interpolation);
    }

    /// <summary>
    /// Возвращает 4 цвета для блока 4x4 пикселя.
    /// </summary>
    /// <param name="x">Координата X верхнего левого угла блока.</param>
    /// <param name="y">Координата Y верхнего левого угла блока.</param>
    /// <param name="imageSize">Размер исходного изображения.</param>
    /// <param name="finalPixelsArray">Массив пикселей изображения.</param>
    /// <returns>4 цвета для блока.</returns>
    private static Color[] GetBlockColors(int x, int y, Rectangle imageSize, int[] finalPixelsArray)
    {
        var buffer = GetBlockPixels(x, y, imageSize, finalPixelsArray);

        // A packed value of 0 anywhere in the block puts the lower endpoint first, which selects
        // the three-color mode; otherwise the higher endpoint comes first.
        bool useMode = buffer.Contains(0);

        // If no pixel of the block lies inside imageSize, the buffer is empty and FindMinMax
        // throws on buffer[0].
        FindMinMax(buffer, out ushort start, out ushort end);
        // The packed-int order of the pixels need not match their RGB565 order, so the endpoints
        // are ranked again as 16-bit values.
        ushort low = Math.Min(start, end);
        ushort high = Math.Max(start, end);
        start = useMode ? low : high;
        end = useMode ? high : low;

        Color color1 = ColorConversion2.FromRgb565(start);
        Color color2 = ColorConversion2.FromRgb565(end);

        ColorBlender.BlendColors(useMode, color1, color2, out Color color3, out Color color4);

        return new[] { color1, color2, color3, color4 };
    }

    /// <summary>
    /// Возвращает индексы цветов пикселей блока 4x4 пикселя в виде одного целого числа.
    /// </summary>
    /// <param name="x">Координата X верхнего левого угла блока.</param>
    /// <param name="y">Координата Y верхнего левого угла блока.</param>
    /// <param name="imageSize">Размер исходного изображения.</param>
    /// <param name="finalPixelsArray">Массив пикселей изображения.</param>
    /// <param name="four">4 цвета для блока.</param>
    /// <returns>Индексы цветов, по 2 бита на пиксель.</returns>
    private static int GetInterpolation(int x, int y, Rectangle imageSize, int[] finalPixelsArray, Color[] four)
    {
        int interpolation = 0;
        for (int k = 0; k < 16; k++)
        {
            Point position = BlockIndexing.GetPointFromBlock(x, y, k);
            // Pixels outside the image keep index 0, so they decode as four[0].
            if (position.X < imageSize.Width && position.Y < imageSize.Height)
            {
                int index = BlockIndexing.GetIndexFromPoint(position, imageSize.Width);
                Color pixel = ColorConversion2.FromPackedArgb(finalPixelsArray[index]);
                int distance = GetClosestColorIndex(four, pixel);
                // Pixel k takes bits 2k and 2k+1; for example, pixel 3 choosing color 2 adds 2 <<
                // 6 = 128. Index 2 or 3 at pixel 15 sets bit 31, which makes the int negative
                // while the bit pattern stays correct.
                interpolation |= distance << (k * 2);
            }
        }

        return interpolation;
    }

    /// <summary>
    /// Возвращает список цветов для блока 4x4 пикселя.
    /// </summary>
    /// <param name="x">Координата X верхнего левого угла блока.</param>
    /// <param name="y">Координата Y верхнего левого угла блока.</param>
    /// <param name="imageSize">Размер исходного изображения.</param>
    /// <param name="finalPixelsArray">Массив пикселей изображения.</param>
    /// <returns>Цвета для блока.</returns>
    private static List<int> GetBlockPixels(int x, int y, Rectangle imageSize, int[] finalPixelsArray)
    {
        var buffer = new List<int>();
        for (int k = 0; k < 16; k++)
        {
            Point positionInBlock = BlockIndexing.GetPointFromBlock(x, y, k);
            // Edge blocks of images whose sides are not multiples of 4 return fewer than 16
            // values.
            if (positionInBlock.X < imageSize.Width && positionInBlock.Y < imageSize.Height)
            {
                int index = BlockIndexing.GetIndexFromPoint(positionInBlock, imageSize.Width);
                buffer.Add(finalPixelsArray[index]);
            }
        }

        return buffer;
    }

    /// <summary>
    /// Находит минимум и максимум цветов блока в виде RGB565.
    /// </summary>
    /// <param name="buffer">Компоненты цвета, изображённого блока.</param>
    /// <param name="min">Минимум.</param>
    /// <param name="max">Максимум.</param>
    private static void FindMinMax(List<int> buffer, out ushort min, out ushort max)
    {
        // Sorts the caller's list in place. It compares signed packed ints, so the extremes are
        // the smallest and largest integers, not the darkest and brightest colors.
        buffer.Sort();

        var alpha = ColorConversion2.FromPackedArgb(buffer[0]);

        var omega = ColorConversion2.FromPackedArgb(buffer[buffer.Count - 1]);

        min = ColorConversion2.ToRgb565(alpha);
        max = ColorConversion2.ToRgb565(omega);
    }

    /// <summary>
    /// Возвращает индекс ближайшего к пикселю цвета.
    /// </summary>
    /// <param name="four">4 цвета для блока.</param>
    /// <param name="pixel">Пиксель.</param>
    /// <returns>Индекс ближайшего цвета.</returns>
    private static int GetClosestColorIndex(Color[] four, Color pixel)
    {
        // The strict < keeps the lowest index when two palette colors are equally close.
        int minimalDistance = int.MaxValue;
        int progressValue = -1;
        for (int k = 0; k < four.Length; k++)
        {
            int distance = ColorConversion2.GetColorDistance(pixel, four[k]);
            if (distance < minimalDistance)
            {
                progressValue = k;
                minimalDistance = distance;
            }
        }

        // Returns -1 only when four is empty.
        return progressValue;
    }
}
