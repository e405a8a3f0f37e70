/*
 * Base brush that adds a 2D transform and a wrap mode, both marked for serialization.
 */
using Aspose.Drawing;

[Configuration((FormatKind)1)]
internal abstract class WrappedBrushBase : BrushBase {
    [Serialized]
    private Transform2D transform;
    [Serialized]
    private System.Drawing.Drawing2D.WrapMode wrapMode;

    [DefaultConstructor]
    protected WrappedBrushBase(DrBrushType brushType)
        : base(brushType) {
    }

    /// <summary>
    /// Sets the wrap mode after the base brush type is set through the other constructor.
    /// </summary>
    protected WrappedBrushBase(System.Drawing.Drawing2D.WrapMode wrapMode, Aspose.Drawing.DrBrushType brushType)
        : this(brushType) {
        this.SetWrapMode(wrapMode);
    }

    /// <summary>
    /// Creates the transform on first access, so this never returns null, even after
    /// SetTransform(null).
    /// </summary>
    public Transform2D GetTransform() {
        if (this.transform == null) {
            this.transform = new Transform2D();
        }

        return this.transform;
    }

    public void SetTransform(Transform2D value) {
        this.transform = value;
    }

    public System.Drawing.Drawing2D.WrapMode GetWrapMode() {
        return this.wrapMode;
    }

    public void SetWrapMode(System.Drawing.Drawing2D.WrapMode value) {
        this.wrapMode = value;
    }
}
