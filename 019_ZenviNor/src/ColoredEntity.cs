/*
 * Color source that keeps a layer value and a float color index. Its empty color comes from the
 * settings' layer table, with black as the fallback. It reports a fixed dash style, brush source
 * and kind.
 */
using System;

internal sealed class ColoredEntity : ColorSource {
    private DrawableKind layer;
    private float colorIndex;
    internal DrawableKind GetLayer() {
        ColoredEntity a = this;
        return a.layer;
    }
    internal void SetLayer(DrawableKind a) {
        layer = a;
    }
    internal float GetColorIndex() {
        ColoredEntity a = this;
        return a.colorIndex;
    }
    internal void SetColorIndex(float a) {
        colorIndex = a;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override int GetEmptyArgb() {
        // Black is the fallback whenever either the settings object or its layer table is missing.
        if (GetSettings() == null || GetSettings().GetLayerTable() == null) return ZenviNor.Color.Black.ToArgb();
        // The float index is truncated toward zero by the int cast, so an index of 3.7 reads table
        // entry 3.
        return GetSettings().GetLayerTable().GetColor((int)GetColorIndex()).ToArgb();
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override DashStyle CreatePen() {
        return DashStyle.aymc;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override DrawableKind CreateBrushSource() {
        ColoredEntity a = this;
        return a.GetLayer();
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind() {
        return Convert.ToByte(10);
    }
}
