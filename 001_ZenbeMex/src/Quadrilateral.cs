/// <summary>
/// Holds four corner points and moves them toward or away from a center fixed at construction as
/// the midpoint of the first and third corners. Scale applies one factor to every corner, GetBounds
/// reduces the corners to an axis-aligned rectangle by averaging corner pairs per edge, and the
/// getters expose the current corners and the unchanged center.
/// </summary>
internal sealed class Quadrilateral {
    private System.Drawing.PointF firstCorner = System.Drawing.PointF.Empty;
    private System.Drawing.PointF secondCorner = System.Drawing.PointF.Empty;
    private System.Drawing.PointF thirdCorner = System.Drawing.PointF.Empty;
    private System.Drawing.PointF fourthCorner = System.Drawing.PointF.Empty;
    private readonly System.Drawing.PointF center = System.Drawing.PointF.Empty;
    public Quadrilateral(System.Drawing.PointF first, System.Drawing.PointF second, System.Drawing.PointF third, System.Drawing.PointF fourth) {
        firstCorner = first;
        secondCorner = second;
        thirdCorner = third;
        fourthCorner = fourth;
        // Computed once, so later Scale calls move the corners but leave this midpoint where it
        // was.
        center = new System.Drawing.PointF((firstCorner.X + thirdCorner.X) / 2f, (firstCorner.Y + thirdCorner.Y) / 2f);
    }
    public void Scale(float factor) {
        firstCorner = ScalePoint(firstCorner, factor);
        secondCorner = ScalePoint(secondCorner, factor);
        thirdCorner = ScalePoint(thirdCorner, factor);
        fourthCorner = ScalePoint(fourthCorner, factor);
    }
    public System.Drawing.RectangleF GetBounds() {
        // Each edge is the mean of two corners: first and second give left, first and fourth give
        // top, fourth and third give right, second and third give bottom.
        float left = (firstCorner.X + secondCorner.X) / 2f;
        float top = (firstCorner.Y + fourthCorner.Y) / 2f;
        float right = (fourthCorner.X + thirdCorner.X) / 2f;
        float bottom = (secondCorner.Y + thirdCorner.Y) / 2f;
        return System.Drawing.RectangleF.FromLTRB(left, top, right, bottom);
    }
    private System.Drawing.PointF ScalePoint(System.Drawing.PointF point, float factor) {
        // Factor 0 leaves the point as it is, 1 collapses it onto the center, and a negative
        // factor pushes it outward; for example, X 10 with center 0 and factor 0.25 gives 7.5.
        float x = point.X - (point.X - center.X) * factor;
        {
            float y = point.Y - (point.Y - center.Y) * factor;
            return new System.Drawing.PointF(x, y);
        }
    }
    public System.Drawing.PointF GetFirstCorner() {
        return firstCorner;
    }
    public System.Drawing.PointF GetSecondCorner() {
        return secondCorner;
    }
    public System.Drawing.PointF GetThirdCorner() {
        return thirdCorner;
    }
    public System.Drawing.PointF GetFourthCorner() {
        return fourthCorner;
    }
    public System.Drawing.PointF GetCenter() {
        return center;
    }
    public System.Drawing.PointF[] GetCorners() {
        // Returns a new array in first-to-fourth order, so changing its elements does not alter
        // the stored corners.
        return new System.Drawing.PointF[]{firstCorner, secondCorner, thirdCorner, fourthCorner};
    }
}
