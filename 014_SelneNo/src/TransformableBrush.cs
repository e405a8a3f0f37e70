/*
 * Holds the transform and wrap mode shared by derived brushes. With opt-in serialization, only the
 * two fields marked JsonProperty are written to JSON.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal abstract partial class TransformableBrush : BrushDescriptor
{
    [JsonProperty]
    private TransformMatrix transform;

    [JsonProperty]
    private System.Drawing.Drawing2D.WrapMode wrapMode;
    
    /// <summary>
    /// Chains to the fill-type constructor first, then stores the wrap mode through its setter.
    /// </summary>
    protected TransformableBrush(System.Drawing.Drawing2D.WrapMode wrapMode, FillType fillType)
        : this(fillType)
    {
        this.SetWrapMode(wrapMode);
    }

    /// <summary>
    /// Gets transformation applied to brush.
    /// </summary>
    public TransformMatrix GetTransform()
    {
        // Creates a TransformMatrix on the first read, so the getter never returns null. After
        // SetTransform(null), the next read creates a fresh one.
        if (this.transform == null)
            this.transform = new TransformMatrix();

        return this.transform;
    }
    
    public void SetTransform(TransformMatrix value)
    {
        this.transform = value;
    }

    public System.Drawing.Drawing2D.WrapMode GetWrapMode()
    {
        return this.wrapMode;
    }

    public void SetWrapMode(System.Drawing.Drawing2D.WrapMode value)
    {
        this.wrapMode = value;
    }
}
