/// <summary>
/// Base for layer effects. It stores the descriptor and effect type passed at construction and
/// leaves enabled state, blend mode, opacity, visibility, clipping and pixel rendering to
/// subclasses. It also offers a helper that grows a rectangle outward.
/// </summary>
internal abstract class LayerEffect : ILayerPainter {
    
    protected readonly Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptor;
    
    private Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.LayerEffectsTypes effectType;
    
    protected LayerEffect(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptor, Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.LayerEffectsTypes effectType) {
        this.descriptor = descriptor;
        this.SetEffectType(effectType);
    }
    
    public abstract void SetEnabled(bool enabled);
    
    public abstract void SetBlendMode(Aspose.PSD.FileFormats.Core.Blending.BlendMode blendMode);

    public abstract void SetOpacity(byte opacity);
    
    public abstract bool IsVisible();
    
    public abstract void SetVisible(bool visible);
    
    public abstract bool IsClipped();
    
    public abstract void SetClipped(bool clipped);
    
    public Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure Descriptor {
        get {
            return this.descriptor;
        }
    }
    
    public Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.LayerEffectsTypes EffectType {
        get {
            return this.effectType;
        }
    }
    
    private void SetEffectType(Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.LayerEffectsTypes type) {
        this.effectType = type;
    }
    
    /// <summary>
    /// By default the bounds are returned unchanged and padding is ignored; subclasses can override
    /// this to enlarge them.
    /// </summary>
    public virtual Aspose.PSD.Rectangle ComputeBounds(Aspose.PSD.Rectangle bounds, int padding) {
        return bounds;
    }
    
    public abstract Aspose.PSD.PixelsData RenderPixels(Aspose.PSD.PixelsData pixels, Aspose.PSD.Point sourceOrigin, Aspose.PSD.Point targetOrigin, LayerSnapshot snapshot);
    
    /// <summary>
    /// Floors left and top and ceils right and bottom. Left 10, right 20 and amount 1.5 give 8 and
    /// 22. A negative amount shrinks the rectangle: -1.5 gives 11 and 19.
    /// </summary>
    internal static Aspose.PSD.Rectangle InflateBounds(Aspose.PSD.Rectangle rectangle, double amount) {
        int left = (int)System.Math.Floor(rectangle.Left - amount);
        int top = (int)System.Math.Floor(rectangle.Top - amount);
        int right = (int)System.Math.Ceiling(rectangle.Right + amount);
        int bottom = (int)System.Math.Ceiling(rectangle.Bottom + amount);
        Aspose.PSD.Rectangle result = Aspose.PSD.Rectangle.FromLeftTopRightBottom(left, top, right, bottom);
        return result;
    }
}
