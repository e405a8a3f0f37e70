/*
 * Bundles encoder settings in a mutable struct. The constructor fills defaults and then adjusts a
 * few of them for the given color model. Validate checks the fields against fixed ranges and
 * throws CompressorException for the first one out of range. The constructor never calls Validate
 * itself, so values assigned to the public fields afterwards are checked only when Validate runs.
 */
using System;

using ZenviNor.CadExceptions;

internal struct CompressionOptions
{
    public bool IsEnabled;

    public int Threshold;

    public int Quality;

    public bool OptimizeHuffman;

    public bool Interlaced;

    public int Filter;

    public int Level;

    public bool UseDct;

    public ImageMode Subsampling;

    public bool PreserveMetadata;

    public bool Grayscale;

    public int Mode;

    public int Opacity;

    public int[] Tables;

    public int Dither;

    public int Profile;

    public int Passes;

    public int Flags;

    public float Sharpness;

    public int Channels;

    public bool Lossless;

    public int Density;

    public float Tolerance;

    public int Offset;

    public bool Verbose;

    public CompressionOptions(ColorModel mode)
    {
        IsEnabled = true;
        Threshold = 1;
        Quality = 100;
        OptimizeHuffman = false;
        Interlaced = false;
        Filter = 0;
        Level = 60;
        UseDct = true;
        Subsampling = ImageMode.Default;
        PreserveMetadata = false;
        Grayscale = false;
        Mode = 4;
        Opacity = 100;
        // Arrays are reference types, so copies of this struct share one Tables array. Writing an
        // entry through one copy is visible in all of them.
        Tables = new int[4];
        Dither = 0;
        Profile = 0;
        Passes = 1;
        Flags = 0;
        Sharpness = 80f;
        Channels = 4;
        Lossless = false;
        Density = 50;
        Tolerance = 0f;
        Offset = 0;
        Verbose = false;
        // Models not listed keep the defaults above, such as Density 50, Filter 0, Level 60 and
        // Channels 4.
        switch (mode)
        {
            default:
                return;

            case ColorModel.Rgb:
                Density = 80;
                Filter = 4;
                Level = 35;
                // Masking with -3 clears bit 1 (value 2) and keeps the other bits. Because Flags
                // starts at 0 here, it stays 0.
                Flags &= -3;
                return;

            case ColorModel.Rgba:
                Density = 80;
                Filter = 3;
                Level = 30;
                // Setting bit 1 makes Flags equal 2, which is still inside the 0 to 7 range that
                // Validate accepts.
                Flags |= 2;
                return;

            case ColorModel.Indexed:
                Density = 25;
                Filter = 6;
                Level = 10;
                return;

            case ColorModel.Grayscale:
                Density = 0;
                Level = 0;
                Flags &= -3;
                return;

            case ColorModel.GrayscaleAlpha:
                Density = 0;
                Level = 0;
                Flags &= -3;
                // GrayscaleAlpha is the only model that lowers Channels, from 4 to 2.
                Channels = 2;
                return;
        }
    }

    /// <summary>
    /// The checks run in a fixed order and stop at the first failure. Threshold, Offset and
    /// Tolerance have only a lower bound, and IsEnabled, Tables and the boolean switches are not
    /// checked. The constructor defaults pass, for example Sharpness 80 within 0 to 100 and Passes
    /// 1 within 1 to 10.
    /// </summary>
    public void Validate()
    {
        if (Sharpness < 0f || Sharpness > 100f)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923759804), Sharpness));
        if (Offset < 0)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923759850), Offset));
        if (Tolerance < 0f)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923759398), Tolerance));
        if (Mode < 0 || Mode > 6)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923759506), Mode));
        if (Channels < 1 || Channels > 4)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923759565), Channels));
        if (Density < 0 || Density > 100)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923759162), Density));
        if (Level < 0 || Level > 100)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923759212), Level));
        if (Filter < 0 || Filter > 7)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923759313), Filter));
        if (Passes < 1 || Passes > 10)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923758853), Passes));
        if (Flags < 0 || Flags > 7)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923758975), Flags));
        if (Profile < 0 || Profile > 3)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923759009), Profile));
        if (Dither < 0 || Dither > 100)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923758624), Dither));
        if (Threshold < 0)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923758661), Threshold));
        if (Quality < 0 || Quality > 100)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923758773), Quality));
        if (Opacity < 0 || Opacity > 100)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923758824), Opacity));
        // The enum is compared as an int, so values of 4 and above are rejected. This check does
        // not catch a negative underlying value.
        if ((int)Subsampling >= 4)
            throw new CompressorException(string.Format(ResourceStrings2.GetString(-923762507), Subsampling));
    }
}
