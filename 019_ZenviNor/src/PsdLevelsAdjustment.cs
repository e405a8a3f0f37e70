/*
 * Applies a levels adjustment to ARGB pixels. The constructor requires a level table among the
 * section descriptors and sets the highest channel index from the color mode. Entry 0 of the table
 * is the composite level, used only in RGB and CMYK; entry n + 1 belongs to channel n.
 * ProcessPixels applies each channel's level to its component, then the composite level to every
 * component, and keeps each pixel's alpha.
 */
using System;
using ZenviNor;
using ZenviNor.FileFormats.Psd;

[StringValue]
internal sealed partial class PsdLevelsAdjustment : PaletteImage
{
    internal PsdLevelsAdjustment(PsdHeader rawSectionData, ChunkDescriptor[] sectionParams)
        : base(rawSectionData, null, sectionParams)
    {
        elsv(sectionParams);
        LoadLevels(sectionParams);
        InitializeChannelCount();
    }

    public ViewportBlock GetBaseLevel()
    {
        if (!HasCompositeChannel())
        {
            return null;
        }

        return levels.GetEntry(0);
    }

    public ViewportBlock GetLevel(int channel)
    {
        ValidateChannel(channel);
        return levels.GetEntry(channel + 1);
    }

    internal override Pair5<int[], Rectangle> ProcessPixels(Rectangle targetBounds, int[] plane, Point startPoint, Point endPoint)
    {
        // Sized maxChannel + 1; in modes where maxChannel is -1 the per-channel loops below do
        // nothing.
        byte[] pixelData = new byte[maxChannel + 1];
        ViewportBlock[] fx = new ViewportBlock[maxChannel + 1];
        for (int k = 0; k < fx.Length; k++)
        {
            fx[k] = GetLevel(k);
        }

        ViewportBlock alpha = GetBaseLevel();
        bool hasAlpha = HasCompositeChannel();
        for (int i = 0; i < plane.Length; i++)
        {
            FillComponents(plane[i], ref pixelData);
            for (int j = 0; j <= maxChannel; j++)
            {
                pixelData[j] = ApplyLevel(pixelData[j], fx[j]);
            }

            if (hasAlpha)
            {
                for (int k = 0; k <= maxChannel; k++)
                {
                    pixelData[k] = ApplyLevel(pixelData[k], alpha);
                }
            }

            // The pixel's original top byte is passed back so alpha survives the adjustment.
            plane[i] = ToArgbColor(pixelData, (byte)(plane[i] >> 24));
        }

        return new Pair5<int[], Rectangle>(plane, targetBounds);
    }

    private byte ApplyLevel(byte value, ViewportBlock fx)
    {
        // Maps the input through start to end, then gamma 1/zoom, then anchor to extent. With
        // start 0, end 200, zoom 1, anchor 0 and extent 255, input 100 gives 0.5, then 127.5,
        // stored as 127.
        double num = ((double)value - (double)fx.GetStart()) / ((double)fx.GetEnd() - (double)fx.GetStart());
        // This bounds the ratio to 0..255, not 0..1; the final clamp to anchor..extent limits the
        // result.
        num = Math.Min(255.0, Math.Max(0.0, num));
        num = Math.Pow(num, 1.0f / fx.GetZoom());
        num = num * ((double)fx.GetExtent() - (double)fx.GetAnchor()) + (double)fx.GetAnchor();
        return (byte)Math.Min((double)fx.GetExtent(), Math.Max((double)fx.GetAnchor(), num));
    }

    private bool HasCompositeChannel()
    {
        if (eluo().GetColorMode() != ColorModes.Cmyk)
        {
            return eluo().GetColorMode() == ColorModes.Rgb;
        }

        return true;
    }

    private void ValidateChannel(int channel)
    {
        // Channels up to maxChannel pass. Past that, the exception depends on the color mode, with
        // FormatException for the modes whose maxChannel is -1.
        if (channel <= maxChannel)
        {
            return;
        }

        switch (eluo().GetColorMode())
        {
            case ColorModes.Bitmap:
            case ColorModes.Indexed:
            case ColorModes.Multichannel:
                throw new FormatException(ResourceStrings2.GetString(-923672561));
            case ColorModes.Grayscale:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923672148));
            case ColorModes.Rgb:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923672210));
            case ColorModes.Cmyk:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923672278));
            case ColorModes.Duotone:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923671823));
            case ColorModes.Lab:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923671887));
        }
    }

    private void InitializeChannelCount()
    {
        // RGB yields 3 and CMYK 4, so they process 4 and 5 channel slots; modes not listed leave
        // maxChannel unchanged.
        switch (eluo().GetColorMode())
        {
            case ColorModes.Bitmap:
            case ColorModes.Indexed:
            case ColorModes.Multichannel:
                maxChannel = -1;
                break;
            case ColorModes.Grayscale:
            case ColorModes.Duotone:
                maxChannel = 0;
                break;
            case ColorModes.Rgb:
                maxChannel = 3;
                break;
            case ColorModes.Cmyk:
                maxChannel = 4;
                break;
            case ColorModes.Lab:
                maxChannel = 2;
                break;
        }
    }

    private void LoadLevels(ChunkDescriptor[] sectionParams)
    {
        // When several level tables are present, the last one is kept.
        foreach (ChunkDescriptor num in sectionParams)
        {
            if (num is EntryTable8)
            {
                levels = (EntryTable8)num;
            }
        }

        if (levels == null)
        {
            // Disposed before throwing, because a constructor that throws hands no instance back
            // to its caller.
            Dispose();
            throw new FormatException(ResourceStrings2.GetString(-923671942));
        }
    }
}
