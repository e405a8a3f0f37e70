/*
 * Carries the inputs of one rendering pass as read-only values fixed at construction: a source, a
 * target, scale factors, an enabled flag, indices and an optional filter, mask and layers. Only
 * the tag can change afterwards, through SetTag.
 */
using System.Collections.Generic;

internal sealed class RenderParams 
{
    private readonly ImageFormat3 source;
    private readonly ChunkCollection2 target;
    private readonly ResampleFilter filter;
    private readonly ImageMask mask;
    private readonly double scaleX;
    private readonly double scaleY;
    private readonly bool isEnabled;
    private readonly int[] indices;
    private object tag;
    private readonly List<ItemData> layers;

    /// <summary>
    /// An omitted filter and mask get their type's default value and layers stays null, so the
    /// getters can return those values.
    /// </summary>
    public RenderParams(ImageFormat3 source, ChunkCollection2 target, double scaleX, double scaleY, bool isEnabled, int[] indices, ResampleFilter filter = default(ResampleFilter), ImageMask mask = default(ImageMask), List<ItemData> layers = null) {
        this.source = source;
        this.target = target;
        this.scaleX = scaleX;
        this.scaleY = scaleY;
        this.isEnabled = isEnabled;
        // The array and the list are stored as passed, and the getters return those same objects,
        // so a later change by either side is seen by both.
        this.indices = indices;
        this.filter = filter;
        this.mask = mask;
        this.layers = layers;
    }

    public ImageFormat3 GetSource() {
        return source;
    }

    public ChunkCollection2 GetTarget() {
        return target;
    }

    public ResampleFilter GetFilter() {
        return filter;
    }

    public ImageMask GetMask() {
        return mask;
    }

    public double GetScaleX() {
        return scaleX;
    }

    public double GetScaleY() {
        return scaleY;
    }

    public bool GetIsEnabled() {
        return isEnabled;
    }

    public int[] GetIndices() {
        return indices;
    }

    public object GetTag() {
        return tag;
    }

    /// <param name="value">The value to be assigned to the tag</param>
    public void SetTag(object value) {
        tag = value;
    }

   public List<ItemData> GetLayers() {
        return layers;
    }
}
