/*
 * Auto-levels a tile of packed ARGB pixels. It builds a 256-bin histogram of either a gray value
 * or Lab lightness, picks black and white points at two configured percentiles, and stretches the
 * values linearly so the white point moves toward a target, with the factor capped. The settings
 * are read once from a provider that must be ProcessorSettings. FillBuffer picks a path; each path
 * converts width×height pixels to bytes, runs StretchLevels in place, then writes to target. The
 * lightness path keeps the a/b channels and changes only L.
 */
using System;
using System.Collections.Generic;

internal sealed class PercentileStretch : TileSource
{
    private readonly bool useGrayscale;
    private readonly int lowPercent;
    private readonly int highPercent;
    private readonly int targetWhite;
    private readonly float maxStretch;

    public PercentileStretch(ProviderBase provider) : base(provider)
    {
        // A provider of any other type, or a null one, makes the constructor throw.
        var settings = provider as ProcessorSettings;
        if (settings == null)
        {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405861188).ToString(), ResourceStrings.GetString(-1405861181).ToString());
        }

        // The setting values are copied into readonly fields, so later changes to the provider do
        // not affect this instance.
        this.useGrayscale = settings.d();
        this.lowPercent = settings.jbo();
        this.highPercent = settings.v();
        this.targetWhite = settings.c();
        this.maxStretch = settings.jbp();
    }

    protected override void FillBuffer(IList<int> source, IList<int> target)
    {
        if (source == null || target == null)
        {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405861125).ToString());
        }

        // The flag from settings.d() chooses the path; both paths take their dimensions from the
        // Options() region.
        if (this.useGrayscale)
        {
            this.StretchGrayscale(source, target, ((CodecBase2)this).Options());
        }
        else
        {
            this.StretchLightness(source, target, ((CodecBase2)this).Options());
        }
    }

    // 将 ARGB 转换为灰度
    private void StretchGrayscale(IList<int> source, IList<int> target, ImageRegion region)
    {
        int width = region.c();
        int height = region.t();
        int count = width * height;

        // Both lists must hold at least width×height entries; entries past that count are neither
        // read nor written.
        if (source.Count < count || target.Count < count)
        {
            throw new System.ArgumentException(ResourceStrings.GetString(-1405861332).ToString());
        }

        // 转换为灰度 (0-255)
        var gray = new byte[count];
        // Alpha is ignored. The BT.601 weights add up to 1, so each gray value stays within
        // 0..255, and the byte cast truncates it.
        for (int i = 0; i < count; i++)
        {
            int pixel = source[i];
            byte r = (byte)((pixel >> 16) & 0xFF);
            byte g = (byte)((pixel >> 8) & 0xFF);
            byte b = (byte)(pixel & 0xFF);

            // 灰度转换到 BT.601 标准
            gray[i] = (byte)(0.299 * r + 0.587 * g + 0.114 * b);
        }

        // 应用调整
        this.StretchLevels(gray, width, height);

        // 转换回 ARGB
        for (int i = 0; i < count; i++)
        {
            byte value = gray[i];
            // The output is opaque gray with alpha forced to 0xFF; for example, a gray value of
            // 128 becomes 0xFF808080.
            target[i] = unchecked((int)0xFF000000) | (value << 16) | (value << 8) | value;
        }
    }

    // 将 ARGB 转换为 Lab 并调整亮度
    private void StretchLightness(IList<int> source, IList<int> target, ImageRegion region)
    {
        int width = region.c();
        int height = region.t();
        int count = width * height;

        if (source.Count < count || target.Count < count)
        {
            throw new System.ArgumentException(ResourceStrings.GetString(-1405861332).ToString());
        }

        // 提取 RGB 分量
        ColorConverter2.SplitChannels(source, region, out var reds, out var greens, out var blues);

        // 将亮度转换为 0-255 范围用于亮度调整
        var lumArray = new byte[count];
        var channelAArray = new float[count];
        var channelBArray = new float[count];

        for (int i = 0; i < count; i++)
        {
            ColorConverter2.RgbToLab(reds[i], greens[i], blues[i], out var lightness, out float channelA, out float channelB);
            // Clamping keeps the byte cast in range; an L of 50 gives 127.5, which truncates to
            // 127.
            lumArray[i] = (byte)GeometryMath.Clamp(lightness * 2.55f, 0f, 255f); // 亮度 0-100 转 0-255
            channelAArray[i] = channelA;
            channelBArray[i] = channelB;
        }

        // 应用亮度调整
        this.StretchLevels(lumArray, width, height);

        // 转换回 Lab 然后回到 RGB
        var rArray = new byte[count];
        var gArray = new byte[count];
        var bArray = new byte[count];

        for (int i = 0; i < count; i++)
        {
            // Dividing by 2.55 turns the stretched byte back into L, while a and b pass through
            // unchanged from the first conversion.
            ColorConverter2.LabToRgb(lumArray[i] / 2.55f, channelAArray[i], channelBArray[i], out var r, out var g, out var b);
            rArray[i] = r;
            gArray[i] = g;
            bArray[i] = b;
        }

        // 转换为 ARGB
        ColorConverter2.MergeChannels(rArray, gArray, bArray, target, region);
    }

    // 核心自动色阶算法 (简化的直方图方法)
    private void StretchLevels(byte[] values, int width, int height)
    {
        // 构建亮度直方图
        int[] hist = new int[256];
        // count must not exceed values.Length; both callers pass arrays of exactly width×height.
        int count = width * height;

        for (int i = 0; i < count; i++)
        {
            hist[values[i]]++;
        }

        // 找到阈值位置
        int lowThreshold = (int)((long)count * this.lowPercent / 100);
        // The thresholds are pixel counts, and the long product keeps large tiles from overflowing
        // int. For example, 10000 pixels with percentages 1 and 99 give 100 and 9900.
        int highThreshold = (int)((long)count * this.highPercent / 100);

        // 找到黑点和白点（从低端开始）
        int blackPoint = 0;
        bool blackFound = false;
        int whitePoint = 255;

        int cumulative = 0;
        // One upward pass fills in both points. The loop stops at the first level whose running
        // count reaches highThreshold, and whitePoint stays 255 if that count is never reached.
        for (int level = 0; level < 256; level++)
        {
            cumulative += hist[level];
            // The first level whose running count reaches the low threshold becomes the black
            // point.
            if (cumulative >= lowThreshold && !blackFound)
            {
                blackPoint = level;
                blackFound = true;
            }

            if (cumulative >= highThreshold)
            {
                whitePoint = level;
                break;
            }
        }

        // 确保有最小范围
        if (whitePoint <= blackPoint + 10)
        {
            // This forces a span of at least ten levels, capped at 255; for example, black 100
            // with white 105 becomes white 110.
            whitePoint = System.Math.Min(blackPoint + 10, 255);
        }

        // 计算拉伸因子
        if (whitePoint < this.targetWhite) // 目标白点
        {
            // Stretching happens only when whitePoint is below targetWhite; otherwise the values
            // are left as they are. For example, black 20, white 180 and target 240 give 220/160 =
            // 1.375 before the maxStretch cap, and 1e-6 keeps the divisor nonzero.
            float factor = (this.targetWhite - blackPoint) / (whitePoint - blackPoint + 1e-6f);
            factor = System.Math.Min(factor, this.maxStretch); // 最大拉伸因子

            for (int i = 0; i < count; i++)
            {
                // 线性拉伸
                int stretched = (int)((values[i] - blackPoint) * factor + blackPoint + 0.5f);
                // Values below blackPoint move lower: with the example above, 10 gives -13.75+20.5
                // = 6.75, which becomes 6, while 180 maps to exactly 240.
                stretched = GeometryMath.Clamp(stretched, 0, 255);

                // 防止高光裁剪
                if (stretched > this.targetWhite)
                {
                    // Values above whitePoint overshoot; in the example, 200 gives 268, which is
                    // clamped to 255 and then lowered to 240.
                    stretched = this.targetWhite;
                }

                values[i] = (byte)stretched;
            }
        }
    }
}
