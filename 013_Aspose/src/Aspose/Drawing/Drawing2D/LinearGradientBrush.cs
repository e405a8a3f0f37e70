/*
 * Describes a linear gradient brush as two end colors, the bounding rectangle of its gradient line
 * and a matrix that places the gradient in that rectangle. The point constructors set the
 * rectangle to the box spanned by the two points and build the matrix from their angle. The
 * rectangle constructors chain to them with the rectangle's corners and then replace that matrix
 * with one built from the mode or the angle. Blend, InterpolationColors, WrapMode and
 * GammaCorrection store values, the transform methods edit the matrix in place, and Clone copies
 * every field into new arrays and a new matrix.
 */
namespace Aspose.Drawing.Drawing2D
{
    using System;

    public sealed class LinearGradientBrush : Brush
    {
        /// <summary>
        /// Set only through InterpolationColors; null means no color blend, and then the getter
        /// throws.
        /// </summary>
        private ColorBlend colorBlend;

        /// <summary>
        /// Start and end colors; the array itself never changes, only its two entries through
        /// LinearColors.
        /// </summary>
        private readonly Color[] colorBounds = new Color[2];

        /// <summary>
        /// Box spanned by the two defining points, so one side is zero when the points share an x
        /// or a y.
        /// </summary>
        private readonly RectangleF rectangle;

        /// <summary>
        /// Owned by the brush: Transform hands out and takes in clones, and each replacement
        /// disposes the previous matrix.
        /// </summary>
        private Matrix matrix = new Matrix();
        
        private bool gammaCorrection;
        
        private Blend blend;
        
        private WrapMode wrapMode;
        
        public LinearGradientBrush(PointF point1, PointF point2, Color color1, Color color2)
        {
            // Points within a small relative tolerance of each other on both axes count as equal
            // and are rejected.
            if (IsVector(point1, point2))
            {
                throw new ArgumentException("Start point cannot equal end point");
            }

            this.colorBounds[0] = color1;
            this.colorBounds[1] = color2;
            // For (10, 0) and (0, 10) this gives left 0, top 0, width 10 and height 10.
            this.rectangle = RectangleF.FromLTRB(Math.Min(point1.X, point2.X), Math.Min(point1.Y, point2.Y), Math.Max(point1.X, point2.X), Math.Max(point1.Y, point2.Y));
            this.SetVectorMatrix(point1, point2);
        }

        public LinearGradientBrush(Point point1, Point point2, Color color1, Color color2): this((PointF)point1, (PointF)point2, color1, color2)
        {
        }

        public LinearGradientBrush(RectangleF rect, Color color1, Color color2, LinearGradientMode linearGradientMode)
            : this(rect.Location, PointF.Add(rect.Location, rect.Size), color1, color2)
        {
            // The chained constructor has already run and built a vector matrix, which
            // SetModeMatrix replaces. That constructor only rejects the case where both sides are
            // zero, so this check catches a single zero side.
            if (rect.Width == 0 || rect.Height == 0)
            {
                throw new ArgumentException("Either width or height is 0.");
            }
            
            this.SetModeMatrix(linearGradientMode);
        }

        public LinearGradientBrush(Rectangle rect, Color color1, Color color2, LinearGradientMode linearGradientMode) : this((RectangleF)rect, color1, color2, linearGradientMode)
        {
        }

        public LinearGradientBrush(RectangleF rect, Color color1, Color color2, float angle) : this(rect, color1, color2, angle, false)
        {
        }

        public LinearGradientBrush(RectangleF rect, Color color1, Color color2, float angle, bool isAngleScaleable)
            : this(rect.Location, PointF.Add(rect.Location, rect.Size), color1, color2)
        {
            if (rect.Width == 0 || rect.Height == 0)
            {
                throw new ArgumentException("Either width or height is 0.");
            }

            // Replaces the matrix the chained constructor built from the diagonal with one built
            // from the angle.
            this.SetGradientMatrix(angle);
        }

        public LinearGradientBrush(Rectangle rect, Color color1, Color color2, float angle) : this(rect, color1, color2, angle, false)
        {
        }

        public LinearGradientBrush(Rectangle rect, Color color1, Color color2, float angle, bool isAngleScaleable) : this((RectangleF)rect, color1, color2, angle, isAngleScaleable)
        {
        }
        
        private LinearGradientBrush()
        {
        }

        private LinearGradientBrush(LinearGradientBrush other)
        {
            // The field initializer has already created a matrix, so it is disposed before the
            // source's matrix is cloned. Blend and color-blend arrays are cloned too, so later
            // edits to one brush's arrays do not reach the other.
            matrix.Dispose();
            matrix = other.matrix?.Clone();
            colorBounds = (Color[])other.colorBounds.Clone();
            
            rectangle = other.Rectangle;
            if (other.Blend != null)
            {
                this.Blend = new Blend
                             {
                                 Factors = (float[])other.Blend.Factors?.Clone(),
                                 Positions = (float[])other.Blend.Positions?.Clone()
                             };
            }

            // HasInterpolationColors is tested because the getter throws when no ColorBlend is
            // set.
            if (other.HasInterpolationColors())
            {
                this.InterpolationColors = new ColorBlend
                                           {
                                               Colors = (Color[])other.InterpolationColors.Colors?.Clone(),
                                               Positions = (float[])other.InterpolationColors.Positions?.Clone()
                                           };
            }

            this.WrapMode = other.WrapMode;
            this.GammaCorrection = other.GammaCorrection;
        }

        /// <summary>
        /// The getter returns a new two-element array on each read, so editing it leaves the brush
        /// unchanged; the setter reads only the first two elements of value.
        /// </summary>
        public Color[] LinearColors
        {
            get
            {
                return new Color[] { colorBounds[0], colorBounds[1] };
            }

            set
            {
                colorBounds[0] = value[0];
                colorBounds[1] = value[1];
            }
        }

        public RectangleF Rectangle
        {
            get { return this.rectangle; }
        }
        
        public bool GammaCorrection
        {
            get { return this.gammaCorrection; }
            set { this.gammaCorrection = value; }
        }
        
        public Blend Blend
        {
            get { return this.blend; }
            set { this.blend = value; }
        }
        
        public ColorBlend InterpolationColors
        {
            get
            {
                if (this.colorBlend == null)
                {
                    throw new ArgumentException("There is no ColorBlend.");
                }

                return this.colorBlend;
            }

            set
            {
                this.colorBlend = value;
            }
        }

        public WrapMode WrapMode
{
            get { return this.wrapMode; }
            set { this.wrapMode = value; }
        }

        /// <summary>
        /// Both directions clone, so the caller's Matrix and the brush's never alias; the setter
        /// disposes the old matrix before storing the copy.
        /// </summary>
        public Matrix Transform
        {
            get { return matrix.Clone(); }
            set
            {
                matrix.Dispose();
                matrix = value.Clone();
            }
        }

        internal bool HasInterpolationColors()
        {
            return this.colorBlend != null;
        }
  
        /// <summary>
        /// With a positive width the gradient line runs along the top edge from its left end. With
        /// zero width, as for two points one above the other, it is a horizontal segment of length
        /// Height centred on the rectangle: for a box at (5, 0) with height 10 the start is (0, 5)
        /// and GetEndPoint gives (10, 5).
        /// </summary>
        internal PointF GetStartPoint()
        {
            if (this.Rectangle.Width > 0)
            {
                return this.Rectangle.Location;
            }

            return GetCenter(this.Rectangle) - new SizeF(this.Rectangle.Height / 2, 0);
        }

        internal PointF GetEndPoint()
        {
            if (this.Rectangle.Width > 0)
            {
                return this.Rectangle.Location + new SizeF(this.Rectangle.Width, 0);
            }

            return GetCenter(this.Rectangle) + new SizeF(this.Rectangle.Height / 2, 0);
        }
    
        public override object Clone()
        {
            return new LinearGradientBrush(this);
        }

        public void SetSigmaBellShape(float focus)
        {
            SetSigmaBellShape(focus, 1);
        }

        /// <summary>
        /// Replaces any existing Blend with the bell curve from CreateSigmaBlend.
        /// </summary>
        public void SetSigmaBellShape(float focus, float scale)
        {
            this.Blend = CreateSigmaBlend(focus, scale);
        }

        public void SetBlendTriangularShape(float focus)
        {
            SetBlendTriangularShape(focus, 1.0f);
        }

        public void SetBlendTriangularShape(float focus, float scale)
        {
            this.Blend = CreateTriangularBlend(focus, scale);
        }

        public void ResetTransform()
        {
            matrix.Reset();
        }

        public void MultiplyTransform(Matrix matrix)
        {
            // The one-argument transform methods all use Prepend order.
            MultiplyTransform(matrix, MatrixOrder.Prepend);
        }

        public void MultiplyTransform(Matrix matrix, MatrixOrder order)
        {
            this.matrix.Multiply(matrix, order);
        }

        public void TranslateTransform(float dx, float dy)
        {
            TranslateTransform(dx, dy, MatrixOrder.Prepend);
        }

        public void TranslateTransform(float dx, float dy, MatrixOrder order)
        {
            matrix.Translate(dx, dy, order);
        }

        public void ScaleTransform(float sx, float sy)
        {
            ScaleTransform(sx, sy, MatrixOrder.Prepend);
        }

        public void ScaleTransform(float sx, float sy, MatrixOrder order)
        {
            matrix.Scale(sx, sy, order);
        }

        public void RotateTransform(float angle)
        {
            RotateTransform(angle, MatrixOrder.Prepend);
        }

        public void RotateTransform(float angle, MatrixOrder order)
        {
            matrix.Rotate(angle, order);
        }

        /// <summary>
        /// Mixes every channel, alpha included, linearly; ratio 0 gives col1 and ratio 1 gives
        /// col2.
        /// </summary>
        internal static Color BlendColors(Color col1, Color col2, float ratio)
        {
            return Color.FromArgb(Interpolate(col1.A, col2.A, ratio), Interpolate(col1.R, col2.R, ratio), Interpolate(col1.G, col2.G, ratio), Interpolate(col1.B, col2.B, ratio));
        }

        /// <summary>
        /// Three stops rising linearly from 0 at the start to scale at focus and falling back to 0
        /// at the end; focus 0.3 with scale 1 peaks three tenths of the way along.
        /// </summary>
        internal static Blend CreateTriangularBlend(float focus, float scale)
        {
            Blend result = new Blend();
            result.Factors = new[] { 0.0f, scale, 0.0f };
            result.Positions = new[] { 0.0f, focus, 1.0f };
            return result;
        }

       /// <summary>
       /// Builds a 511-entry bell-shaped blend from two cubic Bézier curves joined at (focus,
       /// scale): one rises from (0, 0) to that peak, the other falls from it to (1, 0). Positions
       /// take each curve point's x and Factors its y. With middle 255, the left curve fills
       /// entries 0 to 255 and the right one 256 to 510, starting at i = 1 so the peak is not
       /// written twice.
       /// </summary>
       internal static Blend CreateSigmaBlend(float focus, float scale)
        {
            Blend result = new Blend(511);
            int middle = result.Positions.Length / 2;
            float bezierControlPointScale = 0.37f;
            float curvePointScaling;

            // calc left curve
            curvePointScaling = focus;
            PointF lStart = new PointF(0.0f, 0.0f);
            PointF lEnd = new PointF(focus, scale);
            // Control points sit level with each end and are pulled inward by 0.37 of the curve's
            // width, giving flat tangents at the ends and at the peak; with focus 0.5 the left
            // controls are (0.185, 0) and (0.315, scale).
            PointF lFirstControl = new PointF(lStart.X + curvePointScaling * bezierControlPointScale, lStart.Y);
            PointF lSecondControl = new PointF(lEnd.X - curvePointScaling * bezierControlPointScale, lEnd.Y);
            for (int i = 0; i <= middle; i++)
            {
                PointF curvePoint = CalculateCurvePoint((float)i / middle, lStart, lFirstControl, lSecondControl, lEnd);
                result.Positions[i] = curvePoint.X;
                result.Factors[i] = curvePoint.Y;
            }

            // calc right curve
            curvePointScaling = 1.0f - focus;
            lStart = new PointF(focus, scale);
            lEnd = new PointF(1.0f, 0.0f);
            lFirstControl = new PointF(lStart.X + curvePointScaling * bezierControlPointScale, lStart.Y);
            lSecondControl = new PointF(lEnd.X - curvePointScaling * bezierControlPointScale, lEnd.Y);
            for (int i = 1; i <= middle; i++)
            {
                PointF p = CalculateCurvePoint((float)i / middle, lStart, lFirstControl, lSecondControl, lEnd);
                result.Positions[i + middle] = p.X;
                result.Factors[i + middle] = p.Y;
            }

            return result;
        }

        private static byte Interpolate(byte c1, byte c2, float ratio)
        {
            // The cast truncates: from 0 to 255 at ratio 0.5 the value 127.5 is stored as 127.
            return (byte)(c1 + (c2 - c1) * ratio);
        }

        /// <summary>
        /// Cubic Bézier in Bernstein form; the four weights sum to 1, so t 0 gives start and t 1
        /// gives end.
        /// </summary>
        private static PointF CalculateCurvePoint(float t, PointF start, PointF startControl, PointF endControl, PointF end)
        {
            PointF p0 = Mul(start, (float)Math.Pow(1 - t, 3));
            PointF p1 = Mul(startControl, (float)(3 * Math.Pow(1 - t, 2) * t));
            PointF p2 = Mul(endControl, (float)(3 * (1 - t) * Math.Pow(t, 2)));
            PointF p3 = Mul(end, (float)Math.Pow(t, 3));

            return Sum(Sum(Sum(p0, p1), p2), p3);
        }

        private static PointF Mul(PointF p, float v)
        {
            return new PointF(p.X * v, p.Y * v);
        }

        private static PointF Sum(PointF p1, PointF p2)
        {
            return new PointF(p1.X + p2.X, p1.Y + p2.Y);
        }

        private static bool IsVector(PointF points1, PointF points2)
        {
            return AreClose(points1.X, points2.X) && AreClose(points1.Y, points2.Y);
        }

        private static bool AreClose(float p1, float p2)
        {
            // Relative difference measured against p2, or absolute difference when p2 is 0 so
            // nothing is divided by zero.
            return Math.Abs((p1 - p2) / (p2 == 0.0f ? 1.0f : p2)) < 1.1920929e-06f;
        }

        private static PointF GetCenter(RectangleF r)
        {
            return r.Location + new SizeF(r.Width / 2, r.Height / 2);
        }

        /// <summary>
        /// Builds the matrix by moving the rectangle's centre to the origin, scaling, rotating by
        /// the angle of the source-to-dest vector and moving back. The x scale is 1/|cos|, and the
        /// y scale is (Height·|cos| + W·|sin|)/Height, where W is Width or, when that is zero,
        /// Height; a zero Width or Height uses 1 for that axis instead. For (0, 0) to (10, 10) the
        /// angle is 45° and both scales are about 1.414; for (0, 0) to (10, 0) both are 1 with no
        /// rotation, an identity.
        /// </summary>
        private void SetVectorMatrix(PointF source, PointF dest)
        {
            var angle = Math.Atan2(dest.Y - source.Y, dest.X - source.X);
            var multWidth = this.Rectangle.Width > 0 ? 1 / Math.Abs(Math.Cos(angle)) : 1;
            var a = this.Rectangle.Height * Math.Abs(Math.Cos(angle));
            var b = (this.Rectangle.Width > 0 ? this.Rectangle.Width : this.Rectangle.Height) * Math.Abs(Math.Sin(angle));
            var translateY = (this.Rectangle.Height > 0 ? (a + b) / this.Rectangle.Height : 1);
            var centroid = GetCenter(this.Rectangle);
            Matrix resultMatrix = new Matrix();
            resultMatrix.Translate(-centroid.X, -centroid.Y);
            resultMatrix.Scale((float)multWidth, (float)translateY, MatrixOrder.Append);
            resultMatrix.Rotate((float)AngleConverter2.RadianToDegree(angle), MatrixOrder.Append);
            resultMatrix.Translate(centroid.X, centroid.Y, MatrixOrder.Append);
            // Disposes the matrix it replaces, the field initializer's one on first use.
            this.matrix?.Dispose();
            this.matrix = resultMatrix;
        }

        /// <summary>
        /// Same centre, scale, rotate, centre-back sequence for an angle in degrees, with x scale
        /// (Width·|cos| + Height·|sin|)/Width and y scale (Height·|cos| + Width·|sin|)/Height.
        /// Angle 0 gives scales of 1; angle 90 on a 10 by 20 rectangle gives 2 and 0.5. Its callers
        /// reject a zero side first, so neither division is by zero.
        /// </summary>
        private void SetGradientMatrix(float angle)
        {
            double radian = AngleConverter2.DegreeToRadian(angle);

            var rectangleValue = this.Rectangle;
            var a = rectangleValue.Width * Math.Abs(Math.Cos(radian));
            var b = rectangleValue.Height * Math.Abs(Math.Sin(radian));
            double translateX = (a + b) / rectangleValue.Width;

            rectangleValue = this.Rectangle;
            var result = (rectangleValue.Height * Math.Abs(Math.Cos(radian)));
            rectangleValue = this.Rectangle;
            var s = (result + rectangleValue.Width * Math.Abs(Math.Sin(radian)));
            rectangleValue = this.Rectangle;
            var translateY = s / rectangleValue.Height;
            var centroid = GetCenter(this.Rectangle);
            Matrix resultMatrix = new Matrix();
            resultMatrix.Translate(-centroid.X, -centroid.Y);
            resultMatrix.Scale((float)translateX, (float)translateY, MatrixOrder.Append);
            resultMatrix.Rotate((float)AngleConverter2.RadianToDegree(radian), MatrixOrder.Append);
            resultMatrix.Translate(centroid.X, centroid.Y, MatrixOrder.Append);
            this.matrix?.Dispose();
            this.matrix = resultMatrix;
        }

        private void SetModeMatrix(LinearGradientMode mode)
        {
            // Modes without a case here, Horizontal among them, keep angle 0.
            double angle = 0.0;
            switch (mode)
            {
                case LinearGradientMode.ForwardDiagonal:
                    angle = 45;
                    break;
                case LinearGradientMode.Vertical:
                    angle = 90;
                    break;
                case LinearGradientMode.BackwardDiagonal:
                    angle = 135;
                    break;
            }

            // Both diagonals get b = 2·sin 45°, about 1.414, since sin 135° equals sin 45°; the
            // other modes keep 1.
            double b = 1.0;
            if (mode == LinearGradientMode.ForwardDiagonal || mode == LinearGradientMode.BackwardDiagonal)
            {
                b = 2.0 * Math.Sin(AngleConverter2.DegreeToRadian(angle));
            }

            var rectangleValue = this.Rectangle;
            var a = rectangleValue.Width;
            rectangleValue = this.Rectangle;
            var translateX = a / rectangleValue.Height;
            var centroid = GetCenter(this.Rectangle);
            Matrix resultMatrix = new Matrix();
            // Scales y by Width/Height, rotates, scales by (b, b·Height/Width) and moves back. For
            // Horizontal on a 10 by 20 rectangle the y factors are 0.5 and 2 with no rotation, so
            // the result is the identity.
            resultMatrix.Translate(-centroid.X, -centroid.Y);
            resultMatrix.Scale(1.0f, (float)translateX, MatrixOrder.Append);
            resultMatrix.Rotate((float)angle, MatrixOrder.Append);
            resultMatrix.Scale((float)b, (float)(b / translateX), MatrixOrder.Append);
            resultMatrix.Translate(centroid.X, centroid.Y, MatrixOrder.Append);
            this.matrix?.Dispose();
            this.matrix = resultMatrix;
        }
    }
}
