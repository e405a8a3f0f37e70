/*
 * Holds a GlyphPlacement together with a vertical level, and exposes their values through
 * read-only accessors, most of which forward straight to the placement. Json.NET stores just the
 * two private fields and rebuilds the object through the marked constructor.
 */
using System.Drawing;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class GlyphMetricsInfo
{

    [JsonProperty]
    private GlyphPlacement glyphMetrics;

    [JsonProperty]
    private float verticalLevel;

    [JsonConstructor]
    public GlyphMetricsInfo(GlyphPlacement glyphMetrics, float verticalLevel)
    {
        this.glyphMetrics = glyphMetrics;
        this.verticalLevel = verticalLevel;
    }

    /// <summary>
    /// Builds the placement from the advance, rectangle and bits; verticalLevel is kept beside it
    /// and is not passed into the placement.
    /// </summary>
    public GlyphMetricsInfo(
        float horizontalAdvance,
        float verticalLevel,
        RectangleF textRectangle,
        byte bits)
    {
        this.glyphMetrics = new GlyphPlacement(horizontalAdvance, textRectangle, bits);
        this.verticalLevel = verticalLevel;
    }

    public float GetAscent() => this.glyphMetrics.GetLevel();

    public float GetVerticalLevel() => this.verticalLevel;

    public RectangleF GetBoundsRect() => this.glyphMetrics.GetBoundsCopy();

    public float GetAdvanceWidth() => this.glyphMetrics.GetPrimaryOrigin();

    public float GetTrailingSpace() => this.glyphMetrics.GetTrailingSpace();

    public int GetGlyphIndex() => this.glyphMetrics.GetGlyphType();

    /// <summary>
    /// The flag accessors map crosswise: HasFlagA reads IsKindB and HasFlagB reads IsKindA, so
    /// check the target before changing either.
    /// </summary>
    public bool HasFlagA() => this.glyphMetrics.IsKindB();

    public bool HasFlagB() => this.glyphMetrics.IsKindA();

    public bool HasFlagC() => this.glyphMetrics.HasFlagBit();

    public bool HasFlagD() => this.glyphMetrics.IsKindC();

    public bool HasFlagE() => this.glyphMetrics.IsKindD();
}
