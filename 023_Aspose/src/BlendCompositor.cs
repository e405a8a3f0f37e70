/*
 * Implements blend modes on float pixels held in Pixel2. Every blend function takes a source and a
 * backdrop and returns a new pixel with Red, Green and Blue set and Alpha left at zero. Normal,
 * Multiply, Darken, Lighten, Overlay, HardLight and Difference weight each pixel by the other's
 * alpha, while Screen, ColorDodge, ColorBurn, SoftLight and Exclusion use the color channels
 * alone. Hue, Saturation, Color and Luminosity go through GetLuminosity, GetSaturation,
 * SetSaturation and SetLuminosity, and ClipColor pulls their results back into the 0 to 1 range.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed partial class BlendCompositor : TileSource
{
    private LayerSurface surface;
    public BlendCompositor(ProviderBase source) : base(source)
    {
        // The as cast leaves surface null when source is not a LayerSurface; the base constructor
        // receives source either way.
        this.surface = (source as LayerSurface);
    }
    /// <summary>
    /// Tags a channel value with the channel it came from, so SetSaturation can rank the three
    /// channels by value and still write each one back to its own field.
    /// </summary>
    internal struct ChannelSample
    {
        public BlendCompositor.ChannelKind Channel;
        public float Value;
    }
    internal struct Pixel2
    {
        public float Alpha;
        public float Red;
        public float Green;
        public float Blue;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static BlendCompositor.Pixel2 Multiply(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // Each pixel shows through where the other is transparent, plus their product. An opaque
        // source of 0.5 over an opaque backdrop of 0.4 gives 0.2. A half-transparent source
        // holding 0.25 over the same backdrop gives 0.5*0.4 + 0.25*0.4 = 0.3.
        return new BlendCompositor.Pixel2
        {
            Red = (1f - source.Alpha) * backdrop.Red + (1f - backdrop.Alpha) * source.Red + source.Red * backdrop.Red,
            Green = (1f - source.Alpha) * backdrop.Green + (1f - backdrop.Alpha) * source.Green + source.Green * backdrop.Green,
            Blue = (1f - source.Alpha) * backdrop.Blue + (1f - backdrop.Alpha) * source.Blue + source.Blue * backdrop.Blue
        };
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static BlendCompositor.Pixel2 Normal(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // The backdrop is kept in proportion to 1 minus the source alpha, and the source channel
        // is added unscaled. A source with alpha 0.5 holding 0.25, over a backdrop of 0.8, gives
        // 0.4 + 0.25 = 0.65.
        return new BlendCompositor.Pixel2
        {
            Red = (1f - source.Alpha) * backdrop.Red + source.Red,
            Green = (1f - source.Alpha) * backdrop.Green + source.Green,
            Blue = (1f - source.Alpha) * backdrop.Blue + source.Blue
        };
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static BlendCompositor.Pixel2 Screen(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // Ignores alpha: 0.5 and 0.4 give 0.9 - 0.2 = 0.7, which is never darker than either input
        // while both lie in 0 to 1.
        return new BlendCompositor.Pixel2
        {
            Red = backdrop.Red + source.Red - source.Red * backdrop.Red,
            Green = backdrop.Green + source.Green - source.Green * backdrop.Green,
            Blue = backdrop.Blue + source.Blue - source.Blue * backdrop.Blue
        };
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static BlendCompositor.Pixel2 Darken(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // Takes the smaller of source-over-backdrop and backdrop-over-source. Opaque 0.3 and 0.6
        // give 0.3; Lighten below keeps the larger composite and gives 0.6 for the same pair.
        return new BlendCompositor.Pixel2
        {
            Red = (float)Math.Min((1f - source.Alpha) * backdrop.Red + source.Red, (1f - backdrop.Alpha) * source.Red + backdrop.Red),
            Green = (float)Math.Min((1f - source.Alpha) * backdrop.Green + source.Green, (1f - backdrop.Alpha) * source.Green + backdrop.Green),
            Blue = (float)Math.Min((1f - source.Alpha) * backdrop.Blue + source.Blue, (1f - backdrop.Alpha) * source.Blue + backdrop.Blue)
        };
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static BlendCompositor.Pixel2 Lighten(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        return new BlendCompositor.Pixel2
        {
            Red = (float)Math.Max((1f - source.Alpha) * backdrop.Red + source.Red, (1f - backdrop.Alpha) * source.Red + backdrop.Red),
            Green = (float)Math.Max((1f - source.Alpha) * backdrop.Green + source.Green, (1f - backdrop.Alpha) * source.Green + backdrop.Green),
            Blue = (float)Math.Max((1f - source.Alpha) * backdrop.Blue + source.Blue, (1f - backdrop.Alpha) * source.Blue + backdrop.Blue)
        };
    }
    /// <summary>
    /// For an opaque source of 0.5, a backdrop of 0.2 takes the multiply branch: 2*0.5*0.2 = 0.2. A
    /// backdrop of 0.8 takes the screen branch: 1 - 2*0.2*0.5 = 0.8.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static BlendCompositor.Pixel2 Overlay(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // Chooses multiply or screen by the backdrop channel; the threshold is half its alpha.
        return new BlendCompositor.Pixel2
        {
            Red = ((2f * backdrop.Red < backdrop.Alpha) ? ((1f - source.Alpha) * backdrop.Red + (1f - backdrop.Alpha) * source.Red + 2f * source.Red * backdrop.Red) : ((1f - source.Alpha) * backdrop.Red + (1f - backdrop.Alpha) * source.Red + source.Alpha * backdrop.Alpha - 2f * (backdrop.Alpha - backdrop.Red) * (source.Alpha - source.Red))),
            Green = ((2f * backdrop.Green < backdrop.Alpha) ? ((1f - source.Alpha) * backdrop.Green + (1f - backdrop.Alpha) * source.Green + 2f * source.Green * backdrop.Green) : ((1f - source.Alpha) * backdrop.Green + (1f - backdrop.Alpha) * source.Green + source.Alpha * backdrop.Alpha - 2f * (backdrop.Alpha - backdrop.Green) * (source.Alpha - source.Green))),
            Blue = ((2f * backdrop.Blue < backdrop.Alpha) ? ((1f - source.Alpha) * backdrop.Blue + (1f - backdrop.Alpha) * source.Blue + 2f * source.Blue * backdrop.Blue) : ((1f - source.Alpha) * backdrop.Blue + (1f - backdrop.Alpha) * source.Blue + source.Alpha * backdrop.Alpha - 2f * (backdrop.Alpha - backdrop.Blue) * (source.Alpha - source.Blue)))
        };
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static BlendCompositor.Pixel2 HardLight(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // Swapping the arguments makes Overlay test its threshold on this call's source instead of
        // the backdrop. The alpha terms are symmetric, so nothing else changes.
        return Overlay(backdrop, source);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static BlendCompositor.Pixel2 Difference(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // For opaque pixels this is the absolute difference: 0.3 and 0.7 give 1.0 - 2*0.3 = 0.4.
        // The alpha factors choose the smaller channel after each is weighted by the other pixel's
        // alpha.
        return new BlendCompositor.Pixel2
        {
            Red = source.Red + backdrop.Red - 2f * Math.Min(source.Red * backdrop.Alpha, backdrop.Red * source.Alpha),
            Green = source.Green + backdrop.Green - 2f * Math.Min(source.Green * backdrop.Alpha, backdrop.Green * source.Alpha),
            Blue = source.Blue + backdrop.Blue - 2f * Math.Min(source.Blue * backdrop.Alpha, backdrop.Blue * source.Alpha)
        };
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static BlendCompositor.Pixel2 ColorDodge(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // Alpha is not used. A source channel of exactly 1 returns 1 before it can cause a
        // division by zero, and other results are capped at 1: a backdrop of 0.3 gives 0.6 with a
        // source of 0.5 and 1 with a source of 0.8.
        return new BlendCompositor.Pixel2
        {
            Red = ((source.Red == 1f) ? 1f : Math.Min(backdrop.Red / (1f - source.Red), 1f)),
            Green = ((source.Green == 1f) ? 1f : Math.Min(backdrop.Green / (1f - source.Green), 1f)),
            Blue = ((source.Blue == 1f) ? 1f : Math.Min(backdrop.Blue / (1f - source.Blue), 1f))
        };
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static BlendCompositor.Pixel2 ColorBurn(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // A backdrop of 1 stays 1, and a source of 0 gives 0 without dividing. Otherwise a source
        // of 0.5 and a backdrop of 0.6 give 1 - 0.4/0.5 = 0.2.
        return new BlendCompositor.Pixel2
        {
            Red = ((backdrop.Red == 1f) ? 1f : ((source.Red == 0f) ? 0f : 1f - Math.Min((1f - backdrop.Red) / source.Red, 1f))),
            Green = ((backdrop.Green == 1f) ? 1f : ((source.Green == 0f) ? 0f : 1f - Math.Min((1f - backdrop.Green) / source.Green, 1f))),
            Blue = ((backdrop.Blue == 1f) ? 1f : ((source.Blue == 0f) ? 0f : 1f - Math.Min((1f - backdrop.Blue) / source.Blue, 1f)))
        };
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BlendCompositor.Pixel2 SoftLight(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // Sources under 0.5 darken, and the rest lighten toward the square root of the backdrop.
        // Source 0.25 with backdrop 0.5 gives 0.375, and source 0.75 with backdrop 0.25 gives 0.25
        // + 0.5*0.25 = 0.375. On the lighten side, a negative backdrop channel gives NaN from
        // Math.Sqrt.
        return new BlendCompositor.Pixel2
        {
            Red = ((source.Red < 0.5f) ? (backdrop.Red - (1f - 2f * source.Red) * backdrop.Red * (1f - backdrop.Red)) : (backdrop.Red + (2f * source.Red - 1f) * ((float)Math.Sqrt((double)backdrop.Red) - backdrop.Red))),
            Green = ((source.Green < 0.5f) ? (backdrop.Green - (1f - 2f * source.Green) * backdrop.Green * (1f - backdrop.Green)) : (backdrop.Green + (2f * source.Green - 1f) * ((float)Math.Sqrt((double)backdrop.Green) - backdrop.Green))),
            Blue = ((source.Blue < 0.5f) ? (backdrop.Blue - (1f - 2f * source.Blue) * backdrop.Blue * (1f - backdrop.Blue)) : (backdrop.Blue + (2f * source.Blue - 1f) * ((float)Math.Sqrt((double)backdrop.Blue) - backdrop.Blue)))
        };
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BlendCompositor.Pixel2 Exclusion(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // Like Difference without alpha, with a product in place of the minimum: 0.5 and 0.4 give
        // 0.9 - 0.4 = 0.5.
        return new BlendCompositor.Pixel2
        {
            Red = source.Red + backdrop.Red - 2f * source.Red * backdrop.Red,
            Green = source.Green + backdrop.Green - 2f * source.Green * backdrop.Green,
            Blue = source.Blue + backdrop.Blue - 2f * source.Blue * backdrop.Blue
        };
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BlendCompositor.Pixel2 Hue(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // Keeps the source's hue but takes saturation and luminosity from the backdrop. Saturation
        // is set first because SetLuminosity shifts all channels equally, which keeps their spread
        // except where clipping scales it.
        return BlendCompositor.SetLuminosity(BlendCompositor.SetSaturation(source, BlendCompositor.GetSaturation(backdrop)), BlendCompositor.GetLuminosity(backdrop));
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BlendCompositor.Pixel2 Saturation(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // Reshapes the backdrop to the source's saturation, then gives it back its own luminosity.
        return BlendCompositor.SetLuminosity(BlendCompositor.SetSaturation(backdrop, BlendCompositor.GetSaturation(source)), BlendCompositor.GetLuminosity(backdrop));
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BlendCompositor.Pixel2 Color(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        return BlendCompositor.SetLuminosity(source, BlendCompositor.GetLuminosity(backdrop));
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BlendCompositor.Pixel2 Luminosity(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop)
    {
        // The backdrop's color, moved to the source's luminosity.
        return BlendCompositor.SetLuminosity(backdrop, BlendCompositor.GetLuminosity(source));
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static float GetLuminosity(BlendCompositor.Pixel2 color)
    {
        // The weights sum to 1, so gray (0.5, 0.5, 0.5) gives 0.5 and pure red (1, 0, 0) gives
        // 0.3.
        return 0.3f * color.Red + 0.59f * color.Green + 0.11f * color.Blue;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static float GetSaturation(BlendCompositor.Pixel2 color)
    {
        float max = Math.Max(color.Red, Math.Max(color.Green, color.Blue));
        float min = Math.Min(color.Red, Math.Min(color.Green, color.Blue));
        // The spread between the largest and smallest channel: (0.2, 0.5, 0.9) gives 0.7.
        return max - min;
    }
    private static BlendCompositor.Pixel2 ClipColor(BlendCompositor.Pixel2 color)
    {
        float luminosity = BlendCompositor.GetLuminosity(color);
        BlendCompositor.Pixel2 result;
        float min = Math.Min(color.Red, Math.Min(color.Green, color.Blue));
        float max = Math.Max(color.Red, Math.Max(color.Green, color.Blue));
        result = color;
        // Scales every channel toward the luminosity until the lowest lands on 0, with luminosity
        // unchanged. (-0.2, 0.5, 0.5) has luminosity 0.29 and scale 0.29/0.49, so red becomes 0
        // and the others about 0.414.
        if (min < 0f)
        {
            float scale = luminosity / (luminosity - min);
            result.Red = luminosity + (result.Red - luminosity) * scale;
            result.Green = luminosity + (result.Green - luminosity) * scale;
            result.Blue = luminosity + (result.Blue - luminosity) * scale;
        }
        // Does the same for the top. (1.2, 0.9, 0.9) has luminosity 0.99 and scale 0.01/0.21,
        // which brings red to 1 and the others to about 0.986.
        if (max > 1f)
        {
            float scale = (1f - luminosity) / (max - luminosity);
            result.Red = luminosity + (result.Red - luminosity) * scale;
            result.Green = luminosity + (result.Green - luminosity) * scale;
            result.Blue = luminosity + (result.Blue - luminosity) * scale;
        }
        return result;
    }
    private static BlendCompositor.Pixel2 SetLuminosity(BlendCompositor.Pixel2 color, float luminosity)
    {
        // Adding the same delta to all three channels changes luminosity by exactly delta because
        // the weights sum to 1. ClipColor then pulls any channel outside 0 to 1 back in.
        float delta = luminosity - BlendCompositor.GetLuminosity(color);
        return BlendCompositor.ClipColor(new BlendCompositor.Pixel2
        {
            Red = color.Red + delta,
            Green = color.Green + delta,
            Blue = color.Blue + delta
        });
    }
    private static BlendCompositor.Pixel2 SetSaturation(BlendCompositor.Pixel2 color, float saturation)
    {
        BlendCompositor.ChannelSample[] samples =
        {
            new BlendCompositor.ChannelSample
            {
                Channel = BlendCompositor.ChannelKind.Red,
                Value = color.Red
            },
            new BlendCompositor.ChannelSample
            {
                Channel = BlendCompositor.ChannelKind.Green,
                Value = color.Green
            },
            new BlendCompositor.ChannelSample
            {
                Channel = BlendCompositor.ChannelKind.Blue,
                Value = color.Blue
            }
        };
        BlendCompositor.ChannelSample min = samples[0];
        BlendCompositor.ChannelSample mid = samples[1];
        BlendCompositor.ChannelSample max = samples[2];
        {
            // Strict comparisons keep the first channel met on ties. With min starting at red and
            // max at blue, a color whose channels are all equal keeps those starting picks.
            foreach (BlendCompositor.ChannelSample sample in samples)
            {
                if (sample.Value < min.Value)
                {
                    min = sample;
                }
                if (sample.Value > max.Value)
                {
                    max = sample;
                }
            }
            // The middle is the channel that is neither max nor min. The two always differ, either
            // by value or by their starting picks, so exactly one channel is left.
            foreach (BlendCompositor.ChannelSample sample in samples)
            {
                if (sample.Channel != max.Channel && sample.Channel != min.Channel)
                {
                    mid = sample;
                }
            }
            // Rescales so the smallest becomes 0, the largest becomes saturation and the middle
            // keeps its relative place: (0.2, 0.6, 0.4) with saturation 0.5 becomes (0, 0.5,
            // 0.25). A color with all channels equal has no spread to stretch and is returned as
            // it came in.
            if (max.Value > min.Value)
            {
                mid.Value = (mid.Value - min.Value) * saturation / (max.Value - min.Value);
                max.Value = saturation;
                min.Value = 0f;
            }
            else
            {
                return color;
            }
            BlendCompositor.Pixel2 result = default(BlendCompositor.Pixel2);
            // min, mid and max are struct copies, so the samples array is untouched; this loop
            // sends each copy back to its channel field.
            foreach (BlendCompositor.ChannelSample sample in new BlendCompositor.ChannelSample[] { min, mid, max })
            {
                if (sample.Channel == BlendCompositor.ChannelKind.Red)
                {
                    result.Red = sample.Value;
                }
                else
                {
                    if (sample.Channel == BlendCompositor.ChannelKind.Green)
                    {
                        result.Green = sample.Value;
                    }
                    else
                    {
                        if (sample.Channel == BlendCompositor.ChannelKind.Blue)
                        {
                            result.Blue = sample.Value;
                        }
                    }
                }
            }
            return result;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static float Clamp(float value)
    {
        // Limits a value to 0 to 1: -0.1 gives 0 and 1.3 gives 1. NaN fails both comparisons and
        // is returned as NaN.
        return (value < 0f) ? 0f : ((value > 1f) ? 1f : value);
    }
    /// <summary>
    /// Matches the (source, backdrop) signature of the blend functions above, so any of them can be
    /// held and called through this one delegate type.
    /// </summary>
    public delegate BlendCompositor.Pixel2 BlendFunction(BlendCompositor.Pixel2 source, BlendCompositor.Pixel2 backdrop);
}
