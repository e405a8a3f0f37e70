/// <summary>
/// Static drawing helpers for signature stamps: border line endpoints, font and size scaling, alpha
/// fading, text measurement, renderer choice by stamp type, and text bounds inside an outer stamp.
/// Each scale helper skips arithmetic when the factor equals exactly 1d and otherwise truncates
/// products toward zero with int casts. CalculateStampBounds does the real geometry, scanning rows
/// of an ellipse for round stamps.
/// </summary>
internal static class StampLayout2 {
    public static System.Drawing.Point[] CreateBorderPoints(int width, int height, int thickness) {
        // Consecutive pairs form four segments: top (0-1), left (2-3), right (4-5) and bottom
        // (6-7), each shifted in from its edge so a line of the given thickness stays inside width
        // by height.
        System.Drawing.Point[] l = new System.Drawing.Point[8];
        // With thickness 1 the segments lie on the outermost pixel rows and columns, and each
        // starts one pixel past the previous one, so corners are not drawn twice.
        if (thickness == 1) {
            l[0] = new System.Drawing.Point(0, 0);
            l[1] = new System.Drawing.Point(width - 1, 0);
            l[2] = new System.Drawing.Point(0, 1);
            l[3] = new System.Drawing.Point(0, height);
            l[4] = new System.Drawing.Point(width - 1, height - 1);
            l[5] = new System.Drawing.Point(width - 1, 1);
            l[6] = new System.Drawing.Point(width - 2, height - 1);
            l[7] = new System.Drawing.Point(1, height - 1);
        } else {
            // Integer division rounds down, so thickness 5 gives halfFloor 2 and halfCeil 3, while
            // thickness 4 gives 2 for both. Example: width 100, thickness 4 puts the top segment
            // from (0, 2) to (96, 2).
            int halfFloor = thickness % 2 == 0 ? thickness / 2 : thickness / 2;
            int halfCeil = thickness % 2 == 0 ? thickness / 2 : (thickness + 1) / 2;
            l[0] = new System.Drawing.Point(0, halfFloor);
            l[1] = new System.Drawing.Point(width - thickness, halfFloor);
            l[2] = new System.Drawing.Point(halfFloor, thickness);
            l[3] = new System.Drawing.Point(halfFloor, height);
            l[4] = new System.Drawing.Point(width - halfCeil, height - thickness);
            l[5] = new System.Drawing.Point(width - halfCeil, 0);
            l[6] = new System.Drawing.Point(width, height - halfCeil);
            l[7] = new System.Drawing.Point(thickness, height - halfCeil);
        }
        return l;
    }
    public static System.Drawing.Font CreateScaledFont(GalnoRas.Signature.Domain.SignatureFont a, double b) {
        System.Drawing.FontStyle c = System.Drawing.FontStyle.Regular;
        if (a.Bold) {
            c |= System.Drawing.FontStyle.Bold;
        }
        if (a.Italic) {
            c |= System.Drawing.FontStyle.Italic;
        }
        if (a.Underline) {
            c |= System.Drawing.FontStyle.Underline;
        }
        if (a.Strikeout) {
            c |= System.Drawing.FontStyle.Strikeout;
        }
        // The size is used as is for scale 1, otherwise truncated: size 12 at 1.5 gives 18, at 0.7
        // gives 8.
        return new System.Drawing.Font(a.FamilyName, b.Equals(1d) ? a.Size : (int)(a.Size * b), c);
    }
    public static int ScaleInt(int value, double scale) {
        if (!scale.Equals(1d)) {
            return (int)((double)value * scale);
        }
        return value;
    }
    public static float ScaleFloat(double value, double scale) {
        if (!scale.Equals(1d)) {
            return (float)(value * scale);
        }
        return (float)value;
    }
    public static System.Drawing.Rectangle ScaleRectangle(System.Drawing.Rectangle rectangle, double scale) {
        if (!scale.Equals(1d)) {
            // Only the size is scaled; X and Y stay put, so the rectangle grows or shrinks from
            // its top-left corner.
            return new System.Drawing.Rectangle(rectangle.X, rectangle.Y, (int)(rectangle.Width * scale), (int)(rectangle.Height * scale));
        }
        return rectangle;
    }
    public static System.Drawing.Color FadeColor(System.Drawing.Color a, double b) {
        System.Drawing.Color c = a;
        // Only b in (0, 1] changes the color, setting alpha to (int)(256 * (1 - b)): 0.25 gives
        // 192 and 1 gives 0. Any other b returns the color unchanged.
        if (b > 0d) {
            if (b <= 1d) {
                c = System.Drawing.Color.FromArgb((int)(256d * (1d - b)), a.R, a.G, a.B);
            }
        }
        return c;
    }
    internal static System.Drawing.RectangleF MeasureTextSize(string text, System.Drawing.Font font, int width, int height) {
        System.Drawing.RectangleF s = new System.Drawing.RectangleF(0f, 0f, (float)width, (float)height);
        // Both sizes nonzero returns the given rectangle without measuring. Otherwise the text is
        // measured on a 10 by 10 scratch bitmap, and the result is rounded up.
        if (width == 0 || height == 0) {
            using (System.Drawing.Image image = new System.Drawing.Bitmap(10, 10, System.Drawing.Imaging.PixelFormat.Format32bppArgb)) {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(image)) {
                    System.Drawing.SizeF size = graphics.MeasureString(text, font);
                    s.Width = (float)System.Math.Ceiling((double)size.Width);
                    s.Height = (float)System.Math.Ceiling((double)size.Height);
                    // A positive given size overrides its measured one. Example: width 200 and
                    // height 0 give width 200 with the measured height.
                    if (width > 0) {
                        s.Width = (float)width;
                    }
                    if (height > 0) {
                        s.Height = (float)height;
                    }
                }
            }
        }
        return s;
    }
    /// <summary>
    /// Round and Square pick different renderers, with l passed by reference to whichever
    /// constructor runs; any other type returns null.
    /// </summary>
    internal static IStampRenderer CreateStampShape(GalnoRas.Signature.Domain.StampType a, GalnoRas.Signature.Domain.StampLine b, System.Drawing.Rectangle c, ref int l, double s) {
        IStampRenderer x = null;
        if (a.Equals(GalnoRas.Signature.Domain.StampTypes.Round)) {
            x = new StampLineRenderer2(b, c, ref l, s);
        }
        if (a.Equals(GalnoRas.Signature.Domain.StampTypes.Square)) {
            x = new StampLineRenderer(b, c, ref l, s);
        }
        return x;
    }
    internal static System.Drawing.Rectangle CalculateStampBounds(GalnoRas.Signature.Options.StampSignOptions options, System.Drawing.Rectangle outer, System.Drawing.Rectangle inner, int top, int height) {
        double x;
        int left = 0;
        double ellipseHeight, ellipseWidth, upperEdge, lowerEdge, previousUpper, previousLower;
        int upperY, lowerY;
        System.Drawing.Point center = new System.Drawing.Point(outer.Width / 2, outer.Height / 2);
        // With no outer lines, left stays 0, and the width becomes twice the center X: an outer
        // width of 201 gives center 100 and width 200.
        if (options.OuterLines.Count > 0) {
            if (options.StampType.Equals(GalnoRas.Signature.Domain.StampTypes.Round)) {
                // Rows are measured from the bottom of the outer rectangle: upperY for the top of
                // the band, lowerY for its bottom.
                upperY = outer.Height - top;
                lowerY = outer.Height - (top + height);
                ellipseHeight = inner.Height;
                ellipseWidth = inner.Width;
                upperEdge = 0d;
                lowerEdge = 0d;
                previousUpper = outer.Width;
                previousLower = outer.Width;
                // For each row, the code evaluates |dx²/a² + dy²/b² − 1| against the inner ellipse
                // moving right from x = 0. The first x where this starts growing marks the point
                // nearest the ellipse edge, stored as x − 1.
                for (x = 0d; x < outer.Width; x++) {
                    double upperDelta = System.Math.Abs(System.Math.Pow(x - center.X, 2d) / System.Math.Pow(ellipseWidth / 2d, 2d) + System.Math.Pow((double)(upperY - center.Y), 2d) / System.Math.Pow(ellipseHeight / 2d, 2d) - 1d);
                    if (upperDelta > previousUpper && upperEdge.Equals(0d)) {
                        upperEdge = x - 1d;
                    }
                    previousUpper = upperDelta;
                    double lowerDelta = System.Math.Abs(System.Math.Pow(x - center.X, 2d) / System.Math.Pow(ellipseWidth / 2d, 2d) + System.Math.Pow((double)(lowerY - center.Y), 2d) / System.Math.Pow(ellipseHeight / 2d, 2d) - 1d);
                    if (lowerDelta > previousLower && lowerEdge.Equals(0d)) {
                        lowerEdge = x - 1d;
                    }
                    previousLower = lowerDelta;
                }
                // Taking the larger edge keeps the bounds inside the narrower of the two rows, and
                // 2 more pixels add a small inset.
                left = System.Math.Max((int)upperEdge, (int)lowerEdge) + 2;
            }
            if (options.StampType.Equals(GalnoRas.Signature.Domain.StampTypes.Square)) {
                // Square stamps simply start at the inner rectangle's left side: inner.X 20 with
                // outer width 200 gives width (100 − 20) * 2 = 160.
                left = inner.X;
            }
        }
        // Width is mirrored around the outer center, so the bounds stay horizontally centered
        // whatever left is.
        return new System.Drawing.Rectangle(left, top, (center.X - left) * 2, height);
    }
}
