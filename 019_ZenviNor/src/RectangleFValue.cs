/*
 * Wraps one RectangleF as ContentBase content, so generic value code can fetch the rectangle
 * through GetContent and recognize its kind through GetMetadata.
 */
using ZenviNor.FileFormats.Cad;

[System.Serializable]
internal sealed class RectangleFValue : ContentBase {

    // -------------------------------------------------
    // FIELDS / PROPERTIES
    // -------------------------------------------------
    private ZenviNor.RectangleF rectangle;



    // -------------------------------------------------
    // CONSTRUCTORS
    // -------------------------------------------------
    public RectangleFValue(ZenviNor.RectangleF value) {
        this.rectangle = value;
    }

    // -------------------------------------------------
    // PUBLIC METHODS
    // -------------------------------------------------
    [System.Runtime.CompilerServices.SpecialName]
    public override object GetContent() {
        return this.rectangle;
    }

    /// <summary>
    /// Returns the fixed RectangleF tag, which callers can check before casting GetContent's object
    /// back to a rectangle.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind8 GetMetadata() {
        return ValueKind8.RectangleF;
    }
}
