/// <summary>
/// Holds optional border, shading and list-index settings on top of the inherited property store.
/// It can make a deep copy of itself and can report whether any of these settings is set.
/// </summary>
internal sealed class ChartErrorBars : PropertyHolderBase {
    private RenderState4 shadingData;

    private AttributeValue borderData;

    /// <summary>
    /// int.MinValue means no list index has been set. HasListIndex and IsDefault both test against
    /// this value.
    /// </summary>
    private int listIndex = -2147483648;

    public ChartErrorBars() {
    }

    internal ChartErrorBars CloneState() {
        // MemberwiseClone copies only references, so the border and shading objects are cloned
        // next. Without this the copy would share and change the same instances as this object.
        ChartErrorBars copy = (ChartErrorBars)MemberwiseClone();
        if (borderData != null) {
            copy.borderData = borderData.Clone();
        }
        if (shadingData != null) {
            copy.shadingData = shadingData.Clone();
        }
        copy.TabStops(this.CloneProperties());
        return copy;
    }

    internal RenderState4 GetShadingData() {
        return shadingData;
    }

    internal void SetShadingData(RenderState4 value) {
        shadingData = value;
    }

    internal AttributeValue GetBorderData() {
        // The border object is created on first read, so this getter never returns null. IsDefault
        // still treats an empty border as unset.
        if (borderData == null) {
            borderData = new AttributeValue();
        }
        return borderData;
    }

    internal int GetListIndex() {
        return listIndex;
    }

    internal void SetListIndex(int value) {
        listIndex = value;
    }

    internal bool IsDefault() {
        if ((borderData == null || borderData.IsEmpty()) && shadingData == null) {
            return !HasListIndex();
        }
        return false;
    }

    internal bool HasListIndex() {
        return listIndex != int.MinValue;
    }
}
