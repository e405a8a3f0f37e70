/// <summary>
/// Keeps four edge values as strings and turns them into a RectangleF on demand. Each edge is taken
/// as a point value or, failing that, resolved through the guide list.
/// </summary>
internal sealed class RectangleSpec {
    private readonly string left;
    private readonly string top;
    private readonly string right;
    private readonly string bottom;
    internal RectangleSpec(string left, string top, string right, string bottom) {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }
    internal RectangleSpec Clone() {
        return (RectangleSpec)MemberwiseClone();
    }
    private static float ParseValue(string value, GuideList provider) {
        double parsedValue = ReaderBase2.ParsePointValue(value, null);
        // A NaN from the parser marks a value that is not a point value, and such a value is
        // handed to the guide list instead.
        if (!double.IsNaN(parsedValue)) {
            return (float)parsedValue;
        }
        return (float)provider.GetPosition(value);
    }
    internal string GetLeft() {
        return left;
    }
    internal string GetTop() {
        return top;
    }
    internal string GetRight() {
        return right;
    }
    internal string GetBottom() {
        return bottom;
    }
    internal System.Drawing.RectangleF ToRectangle(GuideList provider, bool pixel) {
        System.Drawing.RectangleF rect;
        try {
            float leftValue = ParseValue(left, provider);
            float topValue = ParseValue(top, provider);
            float rightValue = ParseValue(right, provider);
            float bottomValue = ParseValue(bottom, provider);
            System.Drawing.RectangleF tmp = System.Drawing.RectangleF.FromLTRB(leftValue, topValue, rightValue, bottomValue);
            if (pixel) {
                float pageHeight = ParseValue(StringTable2.Lookup(-2076887050), provider);
                // Pixel mode keeps X and the width, but moves the old height into Y and uses page
                // height minus that height as the new height. Edges 0, 10, 100 and 30 with a page
                // height of 200 give (0, 20, 100, 180).
                tmp = new System.Drawing.RectangleF(tmp.X, tmp.Height, tmp.Width, pageHeight - tmp.Height);
            }
            rect = tmp;
        } catch {
            rect = System.Drawing.RectangleF.Empty;
        }

        return rect;
    }
}
