/*
 * A plain mutable record of one shape's values: style, layer, width, height and priority as
 * shorts, an int code, a bounds Rectangle and an array of child PointSetBounds, each exposed
 * through a get and set pair that does no checking.
 */
using ZenviNor;

internal sealed class ShapeRecord3 : ShallowCopyable
{
    private short style;
    private short layer;
    private int code;
    private short width;
    private short height;
    private short priority;
    private Rectangle bounds;
    private PointSetBounds[] children;

    public short GetStyle() {
        return style;
    }

    public void SetStyle(short value) {
        style = value;
    }

    public short GetLayer() {
        return layer;
    }

    public void SetLayer(short value) {
        layer = value;
    }

    public int GetCode() {
        return code;
    }

    public void SetCode(int value) {
        code = value;
    }

    public short GetWidth() {
        return width;
    }

    public void SetWidth(short value) {
        width = value;
    }

    public short GetHeight() {
        return height;
    }

    public void SetHeight(short value) {
        height = value;
    }

    public short GetPriority() {
        return priority;
    }

    public void SetPriority(short value) {
        priority = value;
    }

    public Rectangle GetBounds() {
        return bounds;
    }

    public void SetBounds(Rectangle value) {
        bounds = value;
    }

    public PointSetBounds[] GetChildren() {
        return children;
    }

    /// <summary>
    /// Keeps the caller's array itself, so later changes to it show through GetChildren.
    /// </summary>
    public void SetChildren(PointSetBounds[] value) {
        children = value;
    }
}
