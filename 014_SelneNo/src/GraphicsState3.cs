/*
 * Holds a set of drawing settings: a GDI+ transform matrix, a clip region, a page unit and a clip
 * rectangle, each read and replaced through a get/set pair with no checks. The setters keep the
 * Matrix and Region objects they are given, so changing one after passing it in or getting it back
 * changes this state.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing;
internal sealed class GraphicsState3 {

    private System.Drawing.Drawing2D.Matrix transform;

    private System.Drawing.Region clipRegion;

    private System.Drawing.GraphicsUnit pageUnit;

    private SelneNo.Rectangle clipBounds;

    /// <summary>
    /// Starts with an identity matrix, an unbounded GDI+ region and Display units; the clip bounds
    /// keep their default value.
    /// </summary>
    public GraphicsState3() {
        SetTransform(new System.Drawing.Drawing2D.Matrix());
        SetClipRegion(new System.Drawing.Region());
        SetPageUnit(System.Drawing.GraphicsUnit.Display);
    }

    public System.Drawing.Drawing2D.Matrix GetTransform() {
        return transform;
    }

    public void SetTransform(System.Drawing.Drawing2D.Matrix value) {
        transform = value;
    }

    public System.Drawing.Region GetClipRegion() {
        return clipRegion;
    }

    public void SetClipRegion(System.Drawing.Region value) {
        clipRegion = value;
    }

    public System.Drawing.GraphicsUnit GetPageUnit() {
        return pageUnit;
    }

    public void SetPageUnit(System.Drawing.GraphicsUnit value) {
        pageUnit = value;
    }

    public SelneNo.Rectangle GetClipBounds() {
        return clipBounds;
    }

    public void SetClipBounds(SelneNo.Rectangle value) {
        clipBounds = value;
    }
}
