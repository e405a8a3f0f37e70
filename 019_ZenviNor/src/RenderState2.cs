/*
 * Holds per-shape drawing state: bounds, pen, scale, angle and a ShapeState3 transform, each a
 * plain field with a getter and setter. Nothing is validated or derived, so unset fields keep
 * their defaults, such as null for the pen and transform and zero for scale and angle.
 */
using ZenviNor;

internal sealed class RenderState2 : ShapeBase2
{
    private Rectangle bounds;
    private Pen2 pen;
    private float scale;
    private float angle;
    private ShapeState3 transform;

    public Rectangle GetBounds() {
        return bounds;
    }
    public void SetBounds(Rectangle value) {
        bounds = value;
    }
    public Pen2 GetPen() {
        return pen;
    }
    public void SetPen(Pen2 value) {
        pen = value;
    }
    public float GetScale() {
        return scale;
    }
    public void SetScale(float value) {
        scale = value;
    }
    public float GetAngle() {
        return angle;
    }
    public void SetAngle(float value) {
        angle = value;
    }
    public ShapeState3 GetTransform() {
        return transform;
    }
    public void SetTransform(ShapeState3 value) {
        transform = value;
    }
}
