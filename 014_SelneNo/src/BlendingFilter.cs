/*
 * Composites an overlay image onto a pixel buffer using one of sixteen blend modes. MergePixels
 * intersects the overlay's rectangle with the buffer bounds and stores the clipped origin, and how
 * far into the overlay it falls, in a RenderContext. It then picks a function pointer to the
 * matching static blend method and hands every buffer row to RenderContext.ProcessRow in parallel.
 * The blend methods combine two RgbaColor values channel by channel. Hue, Saturation, Color and
 * Luminosity share luminance and saturation helpers, and ClipColor pulls their channels back
 * toward the 0 to 1 range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;
using ImageBlendingFilterOptions = SelneNo.ImageFilters.FilterOptions.ImageBlendingFilterOptions;

/// <summary>
/// Filter.
/// </summary>
internal sealed partial class BlendingFilter : PixelBufferSource
{
    private readonly ImageBlendingFilterOptions options;


    /// <summary>
    /// Initializes a new instance of the <see cref="BlendingFilter"/> class.
    /// </summary>
    /// <param name="options">The options.</param>
    public BlendingFilter(FilterOptionsBase options)
        : base(options)
    {
        var @params = options as ImageBlendingFilterOptions;
this.options = @params;
    }

    protected unsafe override void MergePixels(IList<int> sourceBytes, IList<int> destBytes)
    {
        var context = new RenderContext()
{
Owner=this,
Source=sourceBytes,
Destination=destBytes,
Bounds=GetBounds()
};
        int rows;
        var imgrect = new Rectangle(options.Position, new Size(options.Image.Width, options.Image.Height));
        // Example: bounds (0, 0, 100, 100) and a 30 by 30 overlay at (-10, 20) give clippedRect
        // (0, 20, 20, 30). That makes Top 20, Left 0, OffsetX 10 and OffsetY 0.
        var clippedRect = Rectangle.Intersect(context.Bounds, imgrect);
        context.Top = clippedRect.Y;
        context.Left = clippedRect.X;
        context.OffsetX = clippedRect.X - imgrect.X;
        context.OffsetY = clippedRect.Y - imgrect.Y;
        // rows spans the full bounds height. The clipped area reaches ProcessRow only through Top,
        // Left, the offsets and the overlay size.
        rows = context.Bounds.Height;
        context.Width = context.Bounds.Width;
        context.ImageWidth = imgrect.Width;
        context.ImageHeight = imgrect.Height;
        // Each mode maps to a static method taken as a function pointer. Any unlisted mode throws
        // before a row is processed.
        switch (options.BlendingMode)
        {
            case BlendingMode.Normal:
                context.BlendFunction = &NormalBlend;
                break;
            case BlendingMode.Multiply:
                context.BlendFunction = &MultiplyBlend;
                break;
            case BlendingMode.Screen:
                context.BlendFunction = &ScreenBlend;
                break;
            case BlendingMode.Overlay:
                context.BlendFunction = &OverlayBlend;
                break;
            case BlendingMode.Darken:
                context.BlendFunction = &DarkenBlend;
                break;
            case BlendingMode.Lighten:
                context.BlendFunction = &LightenBlend;
                break;
            case BlendingMode.ColorDodge:
                context.BlendFunction = &ColorDodgeBlend;
                break;
            case BlendingMode.ColorBurn:
                context.BlendFunction = &ColorBurnBlend;
                break;
            case BlendingMode.HardLight:
                context.BlendFunction = &HardLightBlend;
                break;
            case BlendingMode.SoftLight:
                context.BlendFunction = &SoftLightBlend;
                break;
            case BlendingMode.Difference:
                context.BlendFunction = &DifferenceBlend;
                break;
            case BlendingMode.Exclusion:
                context.BlendFunction = &ExclusionBlend;
                break;
            case BlendingMode.Hue:
                context.BlendFunction = &HueBlend;
                break;
            case BlendingMode.Saturation:
                context.BlendFunction = &SaturationBlend;
                break;
            case BlendingMode.Color:
                context.BlendFunction = &ColorBlend;
                break;
            case BlendingMode.Luminosity:
                context.BlendFunction = &LuminosityBlend;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        Parallel.For(0, rows, context.ProcessRow);
    }

    /// <summary>
    /// Each channel adds the part of b that a leaves uncovered, the part of a that b leaves
    /// uncovered, and their product. For a red 0.4 at alpha 0.5 and b red 0.6 opaque: 0.5 * 0.6 + 0
    /// + 0.24 = 0.54. When both inputs are opaque the result is simply a * b.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    private static RgbaColor MultiplyBlend(RgbaColor a, RgbaColor b)
    {
        var m = new RgbaColor
        {
            Red = (1 - a.Alpha)*b.Red + (1 - b.Alpha)*a.Red + a.Red*b.Red,
            Green = (1 - a.Alpha)*b.Green + (1 - b.Alpha)*a.Green + a.Green*b.Green,
            Blue = (1 - a.Alpha)*b.Blue + (1 - b.Alpha)*a.Blue + a.Blue*b.Blue
        };
        return m;
    }

    /// <summary>
    /// b shows through by a's uncovered fraction, and b's alpha is not read. For a red 0.2 at alpha
    /// 0.5 over b red 0.8: 0.5 * 0.8 + 0.2 = 0.6.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    private static RgbaColor NormalBlend(RgbaColor a, RgbaColor b)
    {
        return new RgbaColor
        {
            Red = (1 - a.Alpha)*b.Red + a.Red,
            Green = (1 - a.Alpha)*b.Green + a.Green,
            Blue = (1 - a.Alpha)*b.Blue + a.Blue
        }; 
    }

    /// <summary>
    /// Ignores both alphas. Inputs 0.5 and 0.5 give 0.5 + 0.5 - 0.25 = 0.75, and 1 in either input
    /// gives 1.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    private static RgbaColor ScreenBlend(RgbaColor a, RgbaColor b)
    {
        return new RgbaColor
        {
            Red = b.Red + a.Red - a.Red*b.Red,
            Green = b.Green + a.Green - a.Green*b.Green,
            Blue = b.Blue + a.Blue - a.Blue*b.Blue
        }; 
    }

    /// <summary>
    /// Takes the smaller of a composited over b and b composited over a. With both inputs opaque
    /// these reduce to a and b, so reds 0.2 and 0.6 give 0.2.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    private static RgbaColor DarkenBlend(RgbaColor a, RgbaColor b)
    {
        return new RgbaColor
        {
            Red = Math.Min(((1 - a.Alpha) * b.Red) + a.Red, ((1 - b.Alpha) * a.Red) + b.Red),
            Green = Math.Min(((1 - a.Alpha) * b.Green) + a.Green, ((1 - b.Alpha) * a.Green) + b.Green),
            Blue = Math.Min(((1 - a.Alpha) * b.Blue) + a.Blue, ((1 - b.Alpha) * a.Blue) + b.Blue)
        };
    }       

    /// <summary>
    /// Works like DarkenBlend but with Math.Max, so opaque reds 0.2 and 0.6 give 0.6.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    private static RgbaColor LightenBlend(RgbaColor a, RgbaColor b)
    {
        return new RgbaColor
        {
            Red = Math.Max(((1 - a.Alpha)*b.Red) + a.Red, ((1 - b.Alpha)*a.Red) + b.Red),
            Green = Math.Max(((1 - a.Alpha)*b.Green) + a.Green, ((1 - b.Alpha)*a.Green) + b.Green),
            Blue = Math.Max(((1 - a.Alpha)*b.Blue) + a.Blue, ((1 - b.Alpha)*a.Blue) + b.Blue)
        };
    }    

    /// <summary>
    /// Examples with both inputs opaque and a.Red 0.5. For b.Red 0.2, 0.4 &lt; 1 holds and the
    /// result is 2 * 0.5 * 0.2 = 0.2. For b.Red 0.8 the test fails and the result is 1 - 2 * 0.2 *
    /// 0.5 = 0.8.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    private static RgbaColor OverlayBlend(RgbaColor a, RgbaColor b)
    {
        // The branch depends on b: below half its alpha it uses the Multiply form, otherwise the
        // Screen form.
        return new RgbaColor
        {
            Red = 2*b.Red < b.Alpha ? (1 - a.Alpha)*b.Red + (1 - b.Alpha)*a.Red + 2*a.Red*b.Red : (1 - a.Alpha)*b.Red + (1 - b.Alpha)*a.Red + a.Alpha*b.Alpha - 2*(b.Alpha - b.Red)*(a.Alpha - a.Red),
            Green = 2*b.Green < b.Alpha ? (1 - a.Alpha)*b.Green + (1 - b.Alpha)*a.Green + 2*a.Green*b.Green : (1 - a.Alpha)*b.Green + (1 - b.Alpha)*a.Green + a.Alpha*b.Alpha - 2*(b.Alpha - b.Green)*(a.Alpha - a.Green),
            Blue = 2*b.Blue < b.Alpha ? (1 - a.Alpha)*b.Blue + (1 - b.Alpha)*a.Blue + 2*a.Blue*b.Blue : (1 - a.Alpha)*b.Blue + (1 - b.Alpha)*a.Blue + a.Alpha*b.Alpha - 2*(b.Alpha - b.Blue)*(a.Alpha - a.Blue)
        };
    }    

    /// <summary>
    /// Uses OverlayBlend's formulas, but the branch compares a against a's own alpha. With both
    /// opaque, a.Red 0.3 and b.Red 0.6 take the first branch: 2 * 0.6 * 0.3 = 0.36.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    private static RgbaColor HardLightBlend(RgbaColor a, RgbaColor b)
    {
        return new RgbaColor
        {
            Red = 2*a.Red < a.Alpha ? (1 - b.Alpha)*a.Red + (1 - a.Alpha)*b.Red + 2*b.Red*a.Red : (1 - b.Alpha)*a.Red + (1 - a.Alpha)*b.Red + a.Alpha*b.Alpha - 2*(b.Alpha - b.Red)*(a.Alpha - a.Red),
            Green = 2*a.Green < a.Alpha ? (1 - b.Alpha)*a.Green + (1 - a.Alpha)*b.Green + 2*b.Green*a.Green : (1 - b.Alpha)*a.Green + (1 - a.Alpha)*b.Green + a.Alpha*b.Alpha - 2*(b.Alpha - b.Green)*(a.Alpha - a.Green),
            Blue = 2*a.Blue < a.Alpha ? (1 - b.Alpha)*a.Blue + (1 - a.Alpha)*b.Blue + 2*b.Blue*a.Blue : (1 - b.Alpha)*a.Blue + (1 - a.Alpha)*b.Blue + a.Alpha*b.Alpha - 2*(b.Alpha - b.Blue)*(a.Alpha - a.Blue)
        };
    }       

    /// <summary>
    /// With both inputs opaque this is |a - b|: 0.7 and 0.2 give 0.9 - 2 * 0.2 = 0.5.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    private static RgbaColor DifferenceBlend(RgbaColor a, RgbaColor b)
    {
        return new RgbaColor
        {
            Red = a.Red + b.Red - 2*Math.Min(a.Red*b.Alpha, b.Red*a.Alpha),
            Green = a.Green + b.Green - 2*Math.Min(a.Green*b.Alpha, b.Green*a.Alpha),
            Blue = a.Blue + b.Blue - 2*Math.Min(a.Blue*b.Alpha, b.Blue*a.Alpha)
        };
    }

    /// <summary>
    /// a == 1 is tested first, so the division never uses 1 - a = 0. Otherwise the result is b / (1
    /// - a) capped at 1: a 0.5 and b 0.3 give 0.6.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    private static RgbaColor ColorDodgeBlend(RgbaColor a, RgbaColor b)
    {
        return new RgbaColor
        {
            Red = a.Red == 1 ? 1 : Math.Min(b.Red/(1 - a.Red), 1),
            Green = a.Green == 1 ? 1 : Math.Min(b.Green/(1 - a.Green), 1),
            Blue = a.Blue == 1 ? 1 : Math.Min(b.Blue/(1 - a.Blue), 1)
        }; 
    }

    /// <summary>
    /// The b == 1 and a == 0 cases are settled before dividing by a. Otherwise the result is 1 -
    /// min((1 - b) / a, 1): a 0.5 and b 0.6 give 1 - 0.4 / 0.5 = 0.2.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    private static RgbaColor ColorBurnBlend(RgbaColor a, RgbaColor b)
    {
        return new RgbaColor
        {
            Red = b.Red == 1 ? 1 : a.Red == 0 ? 0 : 1 - Math.Min((1 - b.Red)/a.Red, 1),
            Green = b.Green == 1 ? 1 : a.Green == 0 ? 0 : 1 - Math.Min((1 - b.Green)/a.Green, 1),
            Blue = b.Blue == 1 ? 1 : a.Blue == 0 ? 0 : 1 - Math.Min((1 - b.Blue)/a.Blue, 1)
        }; 
    }

    /// <summary>
    /// When a is below 0.5 it darkens b; otherwise it moves b toward sqrt(b). a 0.25 with b 0.5
    /// gives 0.5 - 0.5 * 0.25 = 0.375. a 0.75 with b 0.25 gives 0.25 + 0.5 * 0.25 = 0.375.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    public static RgbaColor SoftLightBlend(RgbaColor a, RgbaColor b)
    {
        return new RgbaColor
        {
            Red = a.Red < 0.5f ? b.Red - (1 - 2*a.Red)*b.Red*(1 - b.Red) : b.Red + (2*a.Red - 1)*((float) Math.Sqrt(b.Red) - b.Red),
            Green = a.Green < 0.5f ? b.Green - (1 - 2*a.Green)*b.Green*(1 - b.Green) : b.Green + (2*a.Green - 1)*((float) Math.Sqrt(b.Green) - b.Green),
            Blue = a.Blue < 0.5f ? b.Blue - (1 - 2*a.Blue)*b.Blue*(1 - b.Blue) : b.Blue + (2*a.Blue - 1)*((float) Math.Sqrt(b.Blue) - b.Blue)
        }; 
    }

    /// <summary>
    /// Inputs 0.5 and 0.5 give 0.5, 1 and 0.3 give 0.7, and 0 and 0.3 give 0.3.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    public static RgbaColor ExclusionBlend(RgbaColor a, RgbaColor b)
    {
        return new RgbaColor
        {
            Red = a.Red + b.Red - 2*a.Red*b.Red,
            Green = a.Green + b.Green - 2*a.Green*b.Green,
            Blue = a.Blue + b.Blue - 2*a.Blue*b.Blue
        }; 
    }

    /// <summary>
    /// Rescales a's channels to b's saturation, then shifts them to b's luminance. Only the order
    /// and proportions of a's channels survive.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    public static RgbaColor HueBlend(RgbaColor a, RgbaColor b)
    {
        return SetLuminance(SetSaturation(a, GetSaturation(b)), GetLuminance(b)); 
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    public static RgbaColor SaturationBlend(RgbaColor a, RgbaColor b)
    {
        return SetLuminance(SetSaturation(b, GetSaturation(a)), GetLuminance(b)); 
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    public static RgbaColor ColorBlend(RgbaColor a, RgbaColor b)
    {
        return SetLuminance(a, GetLuminance(b)); 
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    public static RgbaColor LuminosityBlend(RgbaColor a, RgbaColor b)
    {
        return SetLuminance(b, GetLuminance(a)); 
    }

    /// <summary>
    /// The weights sum to 1, so gray (v, v, v) has luminance v, and (1, 0, 0) has 0.3.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    private static float GetLuminance(RgbaColor a)
    {
        return 0.3f*a.Red + 0.59f*a.Green + 0.11f*a.Blue; 
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]      
    private static float GetSaturation(RgbaColor a)
    {
        return Math.Max(a.Red, Math.Max(a.Green, a.Blue)) - Math.Min(a.Red, Math.Min(a.Green, a.Blue));
    }            
        
    /// <summary>
    /// Moves every channel along the line through luminance l, scaling until the lowest reaches 0
    /// or the highest reaches 1. Luminance stays l throughout. Example (1.2, 0.5, 0.5): l = 0.71
    /// and t = 0.29 / 0.49 ≈ 0.59, giving red 1.0 and green and blue ≈ 0.59.
    /// </summary>
    private static RgbaColor ClipColor(RgbaColor a)
    {
        float l = GetLuminance(a);
        float min = Math.Min(a.Red, Math.Min(a.Green, a.Blue));
        float max = Math.Max(a.Red, Math.Max(a.Green, a.Blue));
        var c = a;
        if (min < 0)
        {
            float t = l/(l - min);
            c.Red = l + (c.Red - l) * t;
            c.Green = l + (c.Green - l) * t;
            c.Blue = l + (c.Blue - l) * t;
        }

        if (max > 1)
        {
            float t = (1 - l) / (max - l);
            c.Red = l + (c.Red - l) * t;
            c.Green = l + (c.Green - l) * t;
            c.Blue = l + (c.Blue - l) * t;
        }


        return c;
    }

    /// <summary>
    /// Adding the same d to every channel raises luminance by exactly d, because the weights sum to
    /// 1. m is built without Alpha, so every result has Alpha 0.
    /// </summary>
    private static RgbaColor SetLuminance(RgbaColor a, float l)
    {
        float d = l - GetLuminance(a);
        var m = new RgbaColor
        {
            Red = a.Red + d,
            Green = a.Green + d,
            Blue = a.Blue + d
        };
        return ClipColor(m); 
    }

    /// <summary>
    /// Keeps which channel is lowest, middle and highest, then sets the highest to s and the lowest
    /// to 0 and scales the middle proportionally. Example (0.8, 0.4, 0.2) with s = 0.3: green
    /// becomes 0.2 * 0.3 / 0.6 = 0.1, giving (0.3, 0.1, 0).
    /// </summary>
    private static RgbaColor SetSaturation(RgbaColor a, float s)
    {
        var c = new ChannelEntry[3];
        c[0].Id = ChannelId.Red; c[0].Value = a.Red;
        c[1].Id = ChannelId.Green; c[1].Value = a.Green;
        c[2].Id = ChannelId.Blue; c[2].Value = a.Blue;
        // cmin starts at red and cmax at blue, and only strict comparisons replace them. Ties
        // therefore keep the earlier pick: (0.5, 0.5, 0.2) gives min blue and max red, leaving
        // green as the middle.
        ChannelEntry cmin = c[0]; ChannelEntry cmid = c[1]; ChannelEntry cmax = c[2];
        foreach(var comp in c)
        {
            if (comp.Value < cmin.Value)
                cmin = comp;
            if (comp.Value > cmax.Value)
                cmax = comp;
        }
        foreach (var comp in c)
        {
            if(comp.Id != cmax.Id && comp.Id!= cmin.Id)
            {
                cmid = comp;
            }
        }
        // Equal extremes mean there is no spread to rescale, so a is returned unchanged and no
        // division by zero occurs.
        if (cmax.Value > cmin.Value)
        {
            cmid.Value = (cmid.Value - cmin.Value) * s / (cmax.Value - cmin.Value);
            cmax.Value = s;
            cmin.Value = 0;
            // ChannelEntry is a struct, so cmin, cmid and cmax are copies. Their new values reach
            // the array only through these writes, each indexed by the entry's Id cast to int.
            c[(int)cmid.Id] = cmid;
            c[(int)cmax.Id] = cmax;
            c[(int)cmin.Id] = cmin;
        }
        else
        {
            return a;
        }
        var result = new RgbaColor();
        foreach (var comp in c)
        {
            if (comp.Id == ChannelId.Red)
            {
                result.Red = comp.Value;
            }
            else if (comp.Id == ChannelId.Green)
            {
                result.Green = comp.Value;
            }
            else if (comp.Id == ChannelId.Blue)
            {
                result.Blue = comp.Value;
            }
        }
        return result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]       
    private static float Clamp(float x)
    {
        return x < 0 ? 0 : x > 1 ? 1 : x;
    }

    internal struct ChannelEntry
    {
        public ChannelId Id;
        public float Value;
    }

    /// <summary>
    /// All sixteen blend methods set only Red, Green and Blue in the value they return, so every
    /// blend result carries Alpha 0.
    /// </summary>
    internal struct RgbaColor
    {
        public float Alpha;
        public float Red;
        public float Green;
        public float Blue;
    }

    private sealed partial class RenderContext
    {
        /// <summary>
        /// OffsetX and OffsetY give how far into the overlay the clipped area starts. Top and Left
        /// give where that area starts in the buffer.
        /// </summary>
        public int OffsetY;
        public int Top;
        public int ImageHeight;
        public BlendingFilter Owner;
        public int OffsetX;
        public int Width;
        public Rectangle Bounds;
        public IList<int> Source;
        public int Left;
        public int ImageWidth;
        public IList<int> Destination;
        /// <summary>
        /// MergePixels sets this before any row runs. It points at one static blend method and
        /// takes two RgbaColor values.
        /// </summary>
        public unsafe delegate*<RgbaColor, RgbaColor, RgbaColor> BlendFunction;
    }

    public delegate RgbaColor BlendFunctionDelegate(RgbaColor first, RgbaColor second);
}
