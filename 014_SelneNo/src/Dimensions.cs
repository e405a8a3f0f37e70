/*
 * Holds a mutable width, height and ratio, with value equality over all three fields.
 */
using System;

internal sealed class Dimensions
{
    private int width;
    private int height;
    private float ratio;

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public float GetRatio()
    {
        return ratio;
    }

    public void SetRatio(float value)
    {
        ratio = value;
    }

    protected bool IsEqualTo(Dimensions ppmDescription)
    {
        // Ratio is compared with float.Equals, so two NaN ratios count as equal, which == would
        // not do.
        return
            GetWidth() == ppmDescription.GetWidth()
            && GetHeight() == ppmDescription.GetHeight()
            && GetRatio().Equals(ppmDescription.GetRatio());
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Demands the exact same runtime type before comparing fields, so an object of any other
        // type is unequal.
        if (obj.GetType() != this.GetType()) return false;
        return IsEqualTo((Dimensions)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Unchecked lets the products wrap on overflow instead of throwing. For example, width
            // 2 and height 3 give (794 ^ 3) * 397 = 314821 before the ratio hash is XORed in.
            int hashCode = ((GetWidth() * 397) ^ GetHeight()) * 397;
            hashCode = (hashCode ^ GetRatio().GetHashCode());
            return hashCode;
        }
    }
}
