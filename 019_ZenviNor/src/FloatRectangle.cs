/// <summary>
/// A float rectangle that builds drawing nodes from its bounds. CreateRotatedBlock places a filled
/// frame whose anchor shifts by multiples of the height for each quarter-turn. CreateRotatedEntity
/// wraps a filled shape in a node whose transform combines a rotation about a given point with a
/// translation to the rectangle's origin.
/// </summary>
internal sealed class FloatRectangle {
    private float originX;
    private float originY;
    private float width;
    private float height;
    public FloatRectangle(float originX, float originY, float width, float height) {
        this.originX = originX;
        this.originY = originY;
        this.width = width;
        this.height = height;
    }
    /// <summary>
    /// Lower bound applied to the width and height in CreateRotatedEntity.
    /// </summary>
    private static float minSize = 1f;
    public float GetOriginX() {
        return originX;
    }
    public void SetOriginX(float value) {
        originX = value;
    }
    public float GetOriginY() {
        return originY;
    }
    public void SetOriginY(float value) {
        originY = value;
    }
    public float GetWidth() {
        return width;
    }
    public void SetWidth(float value) {
        width = value;
    }
    public float GetHeight() {
        return height;
    }
    public void SetHeight(float value) {
        height = value;
    }
    public ShapeStyle CreateRotatedBlock(Color5 color, int angle) {
        float x = originX;
        float y = originY + height;
        // Angles other than 90, 180 and 270 keep the default anchor. Example with origin (10, 20)
        // and height 5: 0 gives (10, 25), 90 gives (20, 15), 180 gives (10, 5) and 270 gives (0,
        // 15).
        switch (angle) {
        case 90:
            x = originX + 2f * height;
            y = originY - height;
            break;
        case 180:
            x = originX;
            y = originY - 3f * height;
            break;
        case 270:
            x = originX - 2f * height;
            y = originY - height;
            break;
        }
        ShapeStyle style = new ShapeStyle(width, height);
        style.SetOffsetX(x);
        style.SetOffsetY(y);
        Frame frame = new Frame(0f, height, width, height);
        frame.GetBrush().SetColor(color);
        frame.GetBrush().SetFilled(true);
        style.GetChildList().Add(frame);
        return style;
    }
    public VisitableNode2 CreateRotatedEntity(Brush3 brush, int angle, Offset2D offset) {
        float x = originX;
        float y = originY;
        Transform2 transform = new Transform2();
        transform.RotateAt(-angle, new Vector3D2(offset.GetX(), offset.GetY()));
        ShapeGroup shape;
        Transform2 translation = new Transform2();
        translation.Translate(x, y);
        transform.Multiply(translation, MatrixOrder.Append);
        VisitableNode2 node = new VisitableNode2();
        node.SetCurrent(transform);
        // The clamp writes back to the fields, so a width of 0.4 stays 1 for later calls and for
        // Clone.
        if (width < minSize) {
            width = minSize;
        }
        if (height < minSize) {
            height = minSize;
        }
        shape = ShapeGroup.FromBounds(new FloatRect(0f, 0f, width, height));
        shape.SetBrush(brush);
        shape.SetPen(null);
        node.AddChild(shape);
        return node;
    }
    internal object Clone() {
        return new FloatRectangle(originX, originY, width, height);
    }
}
