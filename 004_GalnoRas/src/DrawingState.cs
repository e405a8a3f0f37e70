/*
 * A plain mutable holder for two Bezier paths, a position and three flags. Each is read and
 * written through a getter and setter pair with no checks or side effects.
 */
using System.Drawing;

internal sealed class DrawingState
{
    private BezierPath primary;
    private BezierPath secondary;
    private bool visible;
    private bool locked;
    /// <summary>
    /// Until a setter runs, the paths are null, the flags are false and the position is
    /// PointF.Empty, that is (0, 0).
    /// </summary>
    private PointF position;
    private bool highlighted;

    internal BezierPath Primary() => this.primary;

    internal void Primary(BezierPath obj) => this.primary = obj;

    internal BezierPath Secondary() => this.secondary;

    internal void Secondary(BezierPath obj) => this.secondary = obj;

    internal bool Visible() => this.visible;

    internal void Visible(bool flag) => this.visible = flag;

    internal bool Locked() => this.locked;

    internal void Locked(bool flag) => this.locked = flag;

    internal PointF Position() => this.position;

    internal void Position(PointF pointF) => this.position = pointF;

    internal bool Highlighted() => this.highlighted;

    internal void Highlighted(bool flag) => this.highlighted = flag;
}
