/*
 * Converts RGB pixels to four-byte CMYK pixels, either through a colour-profile pipeline or
 * through a fixed formula. The constructor chooses the path once: a ColorTransformPipeline is
 * built only when both a source and a target profile stream are given, and a profile that fails
 * with InvalidFormatException is replaced by an embedded stream. WriteCmykPixels handles packed
 * three-byte RGB arrays and ConvertPixels handles int pixels; both choose a path by whether the
 * pipeline field is set. Every path inverts each component before storing it, so a stored 255
 * means none of that component and 0 means full.
 */
using System;
using System.IO;

internal sealed class CmykConverter : ColorConverterBase
{
    /// <summary>
    /// Null when either profile stream was null; the conversion methods then use the formula
    /// overloads instead of a profile transform.
    /// </summary>
    private readonly ColorTransformPipeline pipeline;

    public CmykConverter(IRenderOptions2 options, Stream sourceProfile, Stream targetProfile)
    {
        Source = options;
        OpaqueColor = ColorValue.GetCmykDefault();
        if (sourceProfile != null)
        {
            if (targetProfile != null)
            {
                pipeline = new ColorTransformPipeline();
                // The source profile is added before the target one. A source stream that throws
                // InvalidFormatException is swapped for the second embedded source, and a failing
                // target for the first.
                try
                {
                    pipeline.AddProfileFromStream(sourceProfile);
                }
                catch (InvalidFormatException)
                {
                    pipeline.AddProfileFromStream(EmbeddedSourceFactory.CreateSecondEmbeddedSource().Stream);
                }

                try
                {
                    pipeline.AddProfileFromStream(targetProfile);
                }
                catch (InvalidFormatException)
                {
                    pipeline.AddProfileFromStream(EmbeddedSourceFactory.CreateFirstEmbeddedSource().Stream);
                }
            }
        }
    }

    /// <summary>
    /// rgb holds three bytes per pixel in red, green, blue order, and cmyk must have room for four
    /// bytes per pixel, written from index 0.
    /// </summary>
    protected override void WriteCmykPixels(byte[] rgb, byte[] cmyk)
    {
        if (pipeline != null)
        {
            ToCmyk(rgb, cmyk, pipeline);
            return;
        }

        ToCmyk(rgb, cmyk);
    }

    /// <summary>
    /// Returns a new array with four bytes for each input int.
    /// </summary>
    protected override byte[] ConvertPixels(int[] pixels)
    {
        if (pipeline == null)
        {
            return ToCmyk(pixels);
        }

        return ToCmyk(pixels, pipeline);
    }

    private void ToCmyk(byte[] rgb, byte[] cmyk, ColorTransformPipeline transform)
    {
        int offset = 0;
        if (rgb.Length % 3 != 0)
        {
            if (cmyk.Length % 4 != 0)
            {
                throw new ArrayLengthException();
            }
        }

        // The input and output buffers are reused for every pixel. Each RGB byte is scaled to 0..1
        // before the transform, and each transform output is stored as 255 * (1 - value), clamped
        // to 0..255 and truncated by the byte cast.
        double[] input = new double[3];
        double[] output = new double[4];
        // rgb.Length must be a multiple of three, otherwise the last pass reads past the end of
        // rgb.
        for (int index = 0; index < rgb.Length; index += 3)
        {
            input[0] = rgb[index] / 255d;
            input[1] = rgb[index + 1] / 255d;
            input[2] = rgb[index + 2] / 255d;
            transform.Transform(input, output);
            double cyan = output[0];
            double magenta = output[1];
            double yellow = output[2];
            double black = output[3];
            cmyk[offset++] = (byte)Clamp(255d * (1d - cyan), 0d, 255d);
            cmyk[offset++] = (byte)Clamp(255d * (1d - magenta), 0d, 255d);
            cmyk[offset++] = (byte)Clamp(255d * (1d - yellow), 0d, 255d);
            cmyk[offset++] = (byte)Clamp(255d * (1d - black), 0d, 255d);
        }
    }

    private byte[] ToCmyk(int[] pixels, ColorTransformPipeline transform)
    {
        int offset = 0;
        byte[] result = new byte[pixels.Length * 4];
        double[] input = new double[3];
        double[] output = new double[4];
        for (int index = 0; index < pixels.Length; index++)
        {
            int pixel = pixels[index];
            // Red comes from bits 16–23, green from bits 8–15 and blue from bits 0–7; bits 24–31
            // are ignored. For 0xFF336699 the inputs are 51/255, 102/255 and 153/255.
            input[0] = (byte)(pixel >> 16) / 255d;
            input[1] = (byte)(pixel >> 8) / 255d;
            input[2] = (byte)pixel / 255d;
            transform.Transform(input, output);
            double cyan = output[0];
            double magenta = output[1];
            double yellow = output[2];
            double black = output[3];
            result[offset++] = (byte)Clamp(255d * (1d - cyan), 0d, 255d);
            result[offset++] = (byte)Clamp(255d * (1d - magenta), 0d, 255d);
            result[offset++] = (byte)Clamp(255d * (1d - yellow), 0d, 255d);
            result[offset++] = (byte)Clamp(255d * (1d - black), 0d, 255d);
        }

        return result;
    }

    /// <summary>
    /// Formula path without a profile. Black is 1 minus the largest channel, and cyan, magenta and
    /// yellow are each channel's remaining deficit divided by (1 - black). For pure red (255, 0,
    /// 0), black is 0, cyan 0, magenta 1 and yellow 1, so the stored bytes are 255, 0, 0, 255.
    /// </summary>
    private void ToCmyk(byte[] rgb, byte[] cmyk)
    {
        int offset = 0;
        for (int index = 0; index < rgb.Length; index += 3)
        {
            double cyan, magenta, yellow;
            double red = rgb[index] / 255d;
            double green = rgb[index + 1] / 255d;
            double blue = rgb[index + 2] / 255d;
            double black = 1d - Math.Max(blue, Math.Max(red, green));
            // When black is within 0.001 of 1, the divisor 1 - black is near zero, so the division
            // is skipped. Pure black (0, 0, 0) gives black 1 and stores 255, 255, 255, 0.
            if (Math.Abs(black - 1d) < 0.001)
            {
                cyan = 0d;
                magenta = 0d;
                yellow = 0d;
            }
            else
            {
                cyan = (1d - red - black) / (1d - black);
                magenta = (1d - green - black) / (1d - black);
                yellow = (1d - blue - black) / (1d - black);
            }

            cmyk[offset++] = (byte)Clamp(255d * (1d - cyan), 0d, 255d);
            cmyk[offset++] = (byte)Clamp(255d * (1d - magenta), 0d, 255d);
            cmyk[offset++] = (byte)Clamp(255d * (1d - yellow), 0d, 255d);
            cmyk[offset++] = (byte)Clamp(255d * (1d - black), 0d, 255d);
        }
    }

    /// <summary>
    /// Same formula as the byte overload, but it reads packed int pixels and allocates the result
    /// at four bytes per pixel.
    /// </summary>
    private byte[] ToCmyk(int[] pixels)
    {
        int offset = 0;
        byte[] result = new byte[pixels.Length * 4];
        for (int index = 0; index < pixels.Length; index++)
        {
            int pixel = pixels[index];
            double red = (byte)(pixel >> 16) / 255d;
            double green = (byte)(pixel >> 8) / 255d;
            double blue = (byte)pixel / 255d;
            double black = 1d - Math.Max(blue, Math.Max(red, green));
            double cyan, magenta, yellow;
            if (Math.Abs(black - 1d) < 0.001)
            {
                cyan = 0d;
                magenta = 0d;
                yellow = 0d;
            }
            else
            {
                cyan = (1d - red - black) / (1d - black);
                magenta = (1d - green - black) / (1d - black);
                yellow = (1d - blue - black) / (1d - black);
            }

            result[offset++] = (byte)Clamp(255d * (1d - cyan), 0d, 255d);
            result[offset++] = (byte)Clamp(255d * (1d - magenta), 0d, 255d);
            result[offset++] = (byte)Clamp(255d * (1d - yellow), 0d, 255d);
            result[offset++] = (byte)Clamp(255d * (1d - black), 0d, 255d);
        }

        return result;
    }

    /// <summary>
    /// Keeps a scaled value inside the byte range before the cast. A value exactly at a bound is
    /// returned unchanged.
    /// </summary>
    private static double Clamp(double value, double min, double max)
    {
        if (value < min)
        {
            return min;
        }

        if (value > max)
        {
            return max;
        }

        return value;
    }
}
