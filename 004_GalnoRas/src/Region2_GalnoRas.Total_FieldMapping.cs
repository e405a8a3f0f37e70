/*
 * Describes an abstract region that set operations build up lazily. Intersect, Union, Xor, Exclude
 * and Complement compute no geometry. Each one wraps this region and its operand in a
 * CombinedRegion together with the matching CombineMode. The rectangle overloads first wrap the
 * rectangle in a PositionedRectangle. Subclasses supply Transform and ApplyTransform.
 */
using System.Drawing.Drawing2D;

internal abstract class Region2 {
    [MarkerAttribute2(true)]
    public abstract void ApplyTransform(ISettingsApplier p0);

    public abstract Region2 Transform(TransformMatrix p0);

    public Region2 Intersect(Region2 a) {
        return new CombinedRegion(this, a, System.Drawing.Drawing2D.CombineMode.Intersect);
    }

    public Region2 Intersect(System.Drawing.RectangleF a) {
        return this.Intersect(new PositionedRectangle(a));
    }

    public Region2 Union(Region2 a) {
        return new CombinedRegion(this, a, System.Drawing.Drawing2D.CombineMode.Union);
    }

    public Region2 Union(System.Drawing.RectangleF a) {
        return this.Union(new PositionedRectangle(a));
    }

    public Region2 Xor(Region2 a) {
        return new CombinedRegion(this, a, System.Drawing.Drawing2D.CombineMode.Xor);
    }

    public Region2 Xor(System.Drawing.RectangleF a) {
        return this.Xor(new PositionedRectangle(a));
    }

    public Region2 Exclude(Region2 a) {
        return new CombinedRegion(this, a, System.Drawing.Drawing2D.CombineMode.Exclude);
    }

    public Region2 Complement(Region2 a) {
        return new CombinedRegion(this, a, System.Drawing.Drawing2D.CombineMode.Complement);
    }

    public virtual Region2 Translate(float a, float b) {
        // The matrix (1,0,0,1,a,b) is the identity plus an offset, so every point moves by (a,b)
        // and nothing is scaled or rotated.
        return this.Transform(new TransformMatrix(1f, 0f, 0f, 1f, a, b));
    }

    /// <summary>
    /// By default a region is treated as non-empty, and subclasses may override this.
    /// </summary>
    public virtual bool IsEmpty() {
        return false;
    }

    /// <summary>
    /// Both factories return shared instances rather than new objects.
    /// </summary>
    public static DefaultVisitor2 CreateInfinite() {
        return DefaultVisitor2.GetInstance();
    }

    public static DefaultVisitor CreateEmpty() {
        return DefaultVisitor.GetInstance();
    }
}
