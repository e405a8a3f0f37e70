/*
 * A text shape that also carries rasterization settings: source flags, a matrix, a quality value,
 * and smoothing and blending switches. The first two constructors pass everything else to the
 * matching base constructor and then store the flags, matrix and quality. The third copies an
 * existing shape by reading its getters into the first constructor. The accessors only read or
 * write their fields.
 */
using System.Runtime.CompilerServices;

internal sealed class RasterizedImage : TextShape, IMaskOptions {
    private EntityFlags3 source;
    private Matrix4 target;
    private ZenviNor.ImageOptions.RasterizationQualityValue quality;
    /// <summary>
    /// No constructor sets smoothing or blending, so both start as false until their setters are
    /// called.
    /// </summary>
    private bool smoothing;
    private bool blending;

    internal RasterizedImage(TextFont2 barra, Brush3 brush, PenSettings color, float penWidth, Vector3D2 position, string vetorTipoDeLinha, FloatPoint size, float factor, EntityFlags3 flags, Matrix4 pattern, ZenviNor.ImageOptions.RasterizationQualityValue quality)
        : base(barra, brush, color, penWidth, position, vetorTipoDeLinha, size, factor) {
        SetSource(flags);
        SetTarget(pattern);
        SetQuality(quality);
    }

    internal RasterizedImage(TextFont2 barra, ArgbColor3 fillColor, ArgbColor3 color, float penWidth, Vector3D2 position, string vetorTipoDeLinha, FloatPoint size, float factor, Brush4 iColor, EntityFlags3 flags, Matrix4 pattern, ZenviNor.ImageOptions.RasterizationQualityValue quality)
        : base(barra, fillColor, color, penWidth, position, vetorTipoDeLinha, size, factor, iColor) {
        SetSource(flags);
        SetTarget(pattern);
        SetQuality(quality);
    }

    /// <summary>
    /// The copy takes the values o returns at this moment, passed positionally into the first
    /// constructor. Current and mode have no constructor parameter, so they are copied after
    /// construction.
    /// </summary>
    internal RasterizedImage(TextShape o, EntityFlags3 flags, Matrix4 pattern, ZenviNor.ImageOptions.RasterizationQualityValue quality)
        : this(o.GetFont(), o.GetLocation(), o.GetBounds(), o.GetOpacity(), o.GetPosition(), o.GetText(), o.GetSize(), o.GetLineWidth(), flags, pattern, quality) {
        SetCurrent(o.GetCurrent());
        SetMode(o.GetMode());
    }

    [SpecialName]
    public EntityFlags3 GetSource() {
        EntityFlags3 currentSource = this.source;
        return currentSource;
    }

    [SpecialName]
    public void SetSource(EntityFlags3 value) {
        source = value;
    }

    [SpecialName]
    public Matrix4 GetTarget() {
        Matrix4 currentTarget = this.target;
        return currentTarget;
    }

    [SpecialName]
    public void SetTarget(Matrix4 value) {
        target = value;
    }

    [SpecialName]
    public ZenviNor.ImageOptions.RasterizationQualityValue GetQuality() {
        ZenviNor.ImageOptions.RasterizationQualityValue currentQuality = this.quality;
        return currentQuality;
    }

    [SpecialName]
    public void SetQuality(ZenviNor.ImageOptions.RasterizationQualityValue value) {
        quality = value;
    }

    [SpecialName]
    public bool GetSmoothing() {
        bool currentSmoothing = this.smoothing;
        return currentSmoothing;
    }

    [SpecialName]
    public void SetSmoothing(bool value) {
        smoothing = value;
    }

    [SpecialName]
    public bool GetBlending() {
        bool currentBlending = this.blending;
        return currentBlending;
    }

    [SpecialName]
    public void SetBlending(bool value) {
        blending = value;
    }
}
