/*
 * Extends StyleBase2 with a grid-box brush, a pen mode, X and Y scale floats and a transform
 * record. Equality and hashing cover the base state and all five of these fields.
 */
using System;

internal sealed class BrushStyle3 : StyleBase2
{
    private GridBox brush;
    private GraphicsMode pen;
    private float scaleX;
    private float scaleY;
    private TextRecord2 transform;

    public GridBox GetBrush()
    {
        return this.brush;
    }

    public void SetBrush(GridBox usf)
    {
        this.brush = usf;
    }

    public GraphicsMode GetPen()
    {
        return this.pen;
    }

    public void SetPen(GraphicsMode qky)
    {
        this.pen = qky;
    }

    public float GetScaleX()
    {
        return this.scaleX;
    }

    public void SetScaleX(float num)
    {
        this.scaleX = num;
    }

    public float GetScaleY()
    {
        return this.scaleY;
    }

    public void SetScaleY(float num)
    {
        this.scaleY = num;
    }

    public TextRecord2 GetTransform()
    {
        return this.transform;
    }

    public void SetTransform(TextRecord2 fam)
    {
        this.transform = fam;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923737379), (object)base.ToString(), (object)this.GetBrush(), (object)this.GetPen(), (object)this.GetScaleX(), (object)this.GetScaleY(), (object)this.GetTransform());
    }

    protected bool MatchesStyle(BrushStyle3 other)
    {
        // Floats are compared with Equals rather than ==, so two NaN scales count as equal. Brush
        // and transform go through object.Equals, so they may be null on either side.
        return MatchesBase(other) && object.Equals((object)this.brush, (object)other.brush) && (this.pen == other.pen && scaleX.Equals(other.scaleX) && (scaleY.Equals(other.scaleY) && object.Equals((object)transform, (object)other.transform)));
    }

    public override bool Equals(object obj)
    {
        // The runtime type must match exactly before the cast, so comparing with any other
        // StyleBase2 type returns false.
        return obj != null && (object.ReferenceEquals((object)this, obj) || !(obj.GetType() != this.GetType()) && this.MatchesStyle((BrushStyle3)obj));
    }

    /// <summary>
    /// Mixes the base hash with each field by multiplying by 397 and XORing, with a null brush or
    /// transform counted as 0.
    /// </summary>
    public override int GetHashCode() => ((((base.GetHashCode() * 397 ^ (this.brush != null ? this.brush.GetHashCode() : 0)) * 397 ^ (int)this.pen) * 397 ^ scaleX.GetHashCode()) * 397 ^ scaleY.GetHashCode()) * 397 ^ (transform != null ? transform.GetHashCode() : 0);
}
