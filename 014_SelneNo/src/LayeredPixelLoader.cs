using System;
using System.Linq;
using SelneNo;

/// <summary>
/// Loads layer pixels with the layer effects applied.
/// </summary>
[TagAttribute]
internal sealed class LayeredPixelLoader : IPartialArgb32PixelLoader
{
    /// <summary>
    /// The layer
    /// </summary>
    private PsdLayer layer;

    /// <summary>
    /// The bounds offset
    /// </summary>
    private Rectangle bounds;

    /// <summary>
    /// Initializes a new instance of the <see cref="LayeredPixelLoader" /> class.
    /// </summary>
    /// <param name="param">The layer.</param>
    /// <param name="bounds">The bounds.</param>
    public LayeredPixelLoader
        (PsdLayer param, Rectangle bounds)
    {
        layer = param;
        this.bounds = bounds;
    }

    /// <summary>
    /// Applies the layer effects to the pixels.
    /// </summary>
    /// <param name="src">The source.</param>
    /// <param name="effects">The layer effects.</param>
    /// <param name="boundsRectangle">The bounds.</param>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <param name="argParams">The layer.</param>
    /// <returns>The resulting pixels and their bounds.</returns>
    public static Pair<int[], Rectangle> RenderEffects
        (int[] src, PsdLayerEffects effects, Rectangle boundsRectangle, Point left, Point right,
         PsdLayer argParams)
    {
        var bitmap = new Pair<int[], Rectangle>(src, boundsRectangle);
        // Effects composite onto this copy while each RenderShadow call still receives the
        // unmodified source pixels and bounds.
        var originalBitmap = new Pair<int[], Rectangle>(new int[src.Length], boundsRectangle);
        bitmap.First().CopyTo(originalBitmap.First(), 0);

        var arguments = effects.GetEffectsResources().ToArray();
        // Effects run in ascending Type order regardless of their order in the resource.
        Array.Sort(arguments, (x, y) => x.Type.CompareTo(y.Type));
        for (var i = 0; i < arguments.Length; i++)
        {
            var arg = arguments[i];
            if (arg.EffectEnabled)
            {
                var result = arg.RenderShadow
                    (bitmap.First(), effects, bitmap.Second(), left, right, argParams);
                if (result == null)
                {
                    // An effect that renders nothing contributes nothing and does not grow the
                    // canvas.
                    continue;
                }

                // The canvas grows to the union of its bounds and the effect's bounds, e.g. for a
                // shadow offset past the layer edge. Existing pixels are copied where rows
                // overlap.
                var presentationBounds = Rectangle.Union(originalBitmap.Second(), result.Second());
                if (presentationBounds.Width > originalBitmap.Second().Width ||
                    presentationBounds.Height > originalBitmap.Second().Height)
                {
                    //Presentation bigger than original. Need to resize original bitmap
                    var newPixels = new int[presentationBounds.Width * presentationBounds.Height];

                    PixelCompositor.CopyIntersectingRows(newPixels, presentationBounds, originalBitmap.First(), originalBitmap.Second());

                    originalBitmap = new Pair<int[], Rectangle>(newPixels, presentationBounds);
                }

                // Drop shadows are composed at Normal blend and full opacity, and the canvas is
                // replaced by the composed result. Other effects blend in place with their own
                // mode and opacity.
                if (arg is DropShadowEffect2)
                {
                    originalBitmap = PixelCompositor.ComposeUnion(result.Second(), result.First(), originalBitmap.Second(), originalBitmap.First(), BlendModeKind.Normal, (byte)255);
                }
                else
                {
                    PixelCompositor.BlendPixels(originalBitmap.First(), originalBitmap.Second(), result.First(), result.Second(),
                        arg.BlendMode, arg.Opacity);
                }
            }
        }

        return originalBitmap;
    }

    /// <summary>
    /// Processes the specified bounds.
    /// </summary>
    /// <param name="bounds">The bounds.</param>
    /// <param name="source">The source.</param>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    public 
        void Process(Rectangle bounds, int[] source, Point left, Point right)
    {
        // A layer with no effective or own opacity is skipped, and source stays unchanged.
        if (layer.ComputeEffectiveOpacity() <= 0 || layer.GetOpacity() <= 0)
        {
            return;
        }

        // The corners become a rectangle, e.g. (2,3) and (10,7) give 8 x 4 at (2,3).
        this.ApplyEffects(source, new Rectangle(left.X, left.Y, right.X - left.X, right.Y - left.Y), left, right, layer);
    }

    /// <summary>
    /// Finds the last layer effects resource.
    /// </summary>
    /// <param name="resources">The resources.</param>
    /// <returns>The layer effects, or null.</returns>
    private static PsdLayerEffects FindLayerEffects(ResourceBase[] resources)
    {
        // When several layer effects resources exist, the last one wins; a null array or no match
        // yields null.
        PsdLayerEffects effectResult = null;
        if (resources != null)
        {
            for (var i = 0; i < resources.Length; i++)
            {
                var effect = resources[i] as PsdLayerEffects;
                if (effect == null)
                {
                    continue;
                }

                effectResult = effect;
            }
        }

        return effectResult;
    }

    /// <summary>
    /// Determines whether the specified layer effects are enabled.
    /// </summary>
    /// <param name="effect">The layer effects.</param>
    /// <returns><c>true</c> if the effects are valid and enabled; otherwise, <c>false</c>.</returns>
    private static bool IsEffectEnabled(PsdLayerEffects effect)
    {
        if (effect == null)
        {
            return false;
        }

        // Enabled only when this structure exists, its flag is set and the fields are valid. A
        // structure that is not a BoolRecord throws InvalidCastException.
        var structure = effect.FindStructure(StringDecoder.DecodeString(312536193));
        if (structure == null)
        {
            return false;
        }

        var isEnabled = ((BoolRecord)structure).GetFlag();
        return effect.HasValidFields && isEnabled;
    }

    /// <summary>
    /// Applies the effects.
    /// </summary>
    /// <param name="src">The source.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <param name="argParams">The layer.</param>
    private 
        void ApplyEffects(int[] src, Rectangle bounds, Point left, Point right, PsdLayer argParams)
    {
        // Shifts the rectangle by this loader's bounds origin; the size is kept.
        bounds = new Rectangle(bounds.Left + this.bounds.Left, bounds.Top + this.bounds.Top, bounds.Width, bounds.Height);
        var result = this.RenderLayerEffects(src, bounds, left, right, argParams);
        if (result != null)
        {
            // Only the part of the result overlapping the requested rectangle is blended into src,
            // with the layer's blend mode and opacity.
            var intersectBounds = Rectangle.Intersect(result.Second(), bounds);

            var pixels = PixelCompositor.CopyRegion(result.First(), result.Second(), intersectBounds);
            PixelCompositor.BlendPixels(src, bounds, pixels, intersectBounds, argParams.GetBlendModeKey(), argParams.GetOpacity());
        }
    }

    /// <summary>
    /// Renders the layer effects.
    /// </summary>
    /// <param name="src">The source.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <param name="argParams">The layer.</param>
    /// <returns>The resulting pixels and their bounds, or null.</returns>
    private 
        Pair<int[], Rectangle> RenderLayerEffects(int[] src, Rectangle bounds, Point left, Point right, PsdLayer argParams)
    {
        var layerEffects = FindLayerEffects(this.layer.GetResources());

        if (!IsEffectEnabled(layerEffects))
        {
            return null;
        }

        // temp takes src values only where the region pixel is non-zero; zero pixels stay zero.
        // The loop runs to src.Length, so temp must be at least that long.
        var temp = PixelCompositor.ReadRegion(bounds, argParams);
        int value;
        for (value = 0; value < src.Length; value++)
        {
            if (temp[value] == 0) continue;
            temp[value] = src[value];
        }

        // Buffers are initialized before rendering, which reads them.
        layerEffects.InitializeBuffers(argParams);
        var result = RenderEffects(temp, layerEffects, bounds, left, right, argParams);

        // The layer mask applies to the composed result, after every effect.
        PixelCompositor.ApplyMaskLayer(result.Second(), this.layer.GetLayerMaskData(), result.First());

        return result;
    }
}
