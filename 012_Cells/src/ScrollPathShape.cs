/// <summary>
/// Builds an outline of two elliptical arcs joined by horizontal top and bottom lines, with the
/// curve orientation chosen by RenderContext.rki. SetBounds narrows the incoming rectangle before
/// passing it to the base class.
/// </summary>
internal sealed class ScrollPathShape : ShapeBase2 {
    internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF a) {
        float b = a.X;
        float e = a.Y;
        float g = a.Width;
        float t = a.Height;
        System.Drawing.Drawing2D.GraphicsPath r = new System.Drawing.Drawing2D.GraphicsPath();
        // Cases 1–2 give a convex left end (ellipse centred at x+0.15w) and a concave right end
        // whose ellipse is centred on the right edge. Cases 3–4 mirror this, with a convex right
        // end centred at x+0.85w and a concave left end centred on x. Any other value returns an
        // empty path.
        switch (RenderContext.rki) {
        case 1:
        case 2:
            r.AddArc(b, e, 0.3f * g, t, 90, 180);
            r.AddLine(b + 0.15f * g, e, b + (0.85f * g), e);
            r.AddArc(b + (0.85f * g), e, 0.3f * g, t, 270, -180);
            r.AddLine(b + (0.85f * g), e + t, b + (0.15f * g), e + t);
            break;
        case 3:
        case 4:
            r.AddLine(b, e, b + 0.15f * g, e);
            r.AddArc(b + (a.Width * 0.7f), e, 0.3f * g, t, 270, 180);
            r.AddLine(b + (0.85f * g), e + t, b, e + t);
            r.AddArc(b - (0.15f * g), e, 0.3f * g, t, 90, -180);
            break;
        }
        return r;
    }

    internal override void SetBounds(System.Drawing.RectangleF a) {
        a = GetInnerBounds(a);
        base.SetBounds(a);
    }

    private System.Drawing.RectangleF GetInnerBounds(System.Drawing.RectangleF a) {
        // Keeps the middle two thirds horizontally. Example: x=0, width=60 becomes x=10, width=40,
        // while y and height are unchanged.
        float b = a.X + a.Width / 6;
        float e = a.Y;
        return new System.Drawing.RectangleF(b, e, a.Width * 2 / 3, a.Height);
    }        

}
