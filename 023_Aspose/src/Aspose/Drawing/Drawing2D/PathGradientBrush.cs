namespace Aspose.Drawing.Drawing2D
{
    /// <summary>
    /// Paints the interior of a <see cref="GraphicsPath"/> with a color gradient.
    /// </summary>
    public sealed class PathGradientBrush :
        Brush
    {
        /// <summary>
        /// Owned by this brush: the Transform setter disposes it and stores a clone, and the getter
        /// hands out a clone, so outside matrices never alias it.
        /// </summary>
        private Matrix transform = new Matrix();

        Color centerColor;
        Color[] surroundColors;
        PointF centerPoint = new PointF();
        Blend blend;
        ColorBlend colorBlend;
        PointF focusScales;
        WrapMode wrapMode;

        /// <summary>
        /// The path is kept by reference, not copied, so later changes to the caller's path show
        /// through Rectangle and the computed bounds.
        /// </summary>
        readonly GraphicsPath graphNativeObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="PathGradientBrush"/> class with the specified array of points.
        /// </summary>
        /// <param name="points">An array of <see cref="PointF"/> structures that represent the points that make up the curve. At least two points are required.</param>
        public PathGradientBrush(PointF[] points)
            : this(points, Aspose.Drawing.Drawing2D.WrapMode.Clamp)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathGradientBrush"/> class using the specified points and wrap mode.
        /// </summary>
        /// <param name="points">An array of <see cref="PointF"/> structures that represent the points that make up the curve. At least two points are required.</param>
        /// <param name="wrapMode">A <see cref="WrapMode"/> that specifies how fills drawn beyond the bounds of the path are wrapped.</param>
        public PathGradientBrush(PointF[] points, WrapMode wrapMode)
            : this(GetPath(points))
        {
            // Set after the chained constructor, which first sets Clamp and computes the center
            // point, so the caller's mode wins.
            WrapMode = wrapMode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathGradientBrush"/> class with the specified array of points.
        /// </summary>
        /// <param name="points">An array of <see cref="Point"/> structures that represent the points that make up the curve. At least two points are required.</param>
        public PathGradientBrush(Point[] points)
            : this(points, Aspose.Drawing.Drawing2D.WrapMode.Clamp)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathGradientBrush"/> class using the specified points and wrap mode.
        /// </summary>
        /// <param name="points">An array of <see cref="Point"/> structures that represent the points that make up the curve. At least two points are required.</param>
        /// <param name="wrapMode">A <see cref="WrapMode"/> that specifies how fills drawn beyond the bounds of the path are wrapped.</param>
        public PathGradientBrush(Point[] points, WrapMode wrapMode)
            : this(System.Array.ConvertAll(points, p => new PointF(p.X, p.Y)), wrapMode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathGradientBrush"/> class based on a specified graphics path.
        /// </summary>
        /// <param name="path">A <see cref="GraphicsPath"/> object that defines a path.</param>
        public PathGradientBrush(GraphicsPath path)
        {
            this.graphNativeObject = path;
            WrapMode = Aspose.Drawing.Drawing2D.WrapMode.Clamp;

            InitProperties();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathGradientBrush"/> class based on the specified instance.
        /// </summary>
        /// <param name="brush">The instance to copy from.</param>
        private PathGradientBrush(PathGradientBrush brush)
        {
            // Deep copy: the matrix, the path and every array are cloned, so changing the copy's
            // blends or colors leaves the source brush untouched.
            this.transform = brush.transform?.Clone();
            this.graphNativeObject = (GraphicsPath)brush.GetGraphicsPath().Clone();
            this.centerColor = brush.centerColor;
            this.surroundColors = (Color[])brush.surroundColors?.Clone();
            this.centerPoint = brush.centerPoint;

            // A null blend stays null in the copy rather than becoming an empty Blend.
            if (brush.blend != null)
            {
                this.blend = new Blend
                {
                    Factors = (float[])brush.blend.Factors?.Clone(),
                    Positions = (float[])brush.blend.Positions?.Clone()
                };
            }

            if (brush.colorBlend != null)
            {
                this.colorBlend = new ColorBlend
                {
                    Colors = (Color[])brush.colorBlend.Colors?.Clone(),
                    Positions = (float[])brush.colorBlend.Positions?.Clone()
                };
            }

            focusScales = brush.focusScales;
            wrapMode = brush.wrapMode;
        }

        /// <summary>
        /// Gets or sets the center <see cref="Color"/> of this <see cref="PathGradientBrush"/>.
        /// </summary>
        public Color CenterColor
        {
            get { return centerColor; }
            set { centerColor = value; }
        }

        /// <summary>
        /// Gets or sets an array of colors that correspond to the points in the path this <see cref="PathGradientBrush"/> fills.
        /// </summary>
        public Color[] SurroundColors
        {
            get { return surroundColors; }
            set { surroundColors = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="PointF"/> that specifies the focus point for the gradient falloff.
        /// </summary>
        public PointF CenterPoint
        {
            get { return centerPoint; }
            set { centerPoint = value; }
        }

        /// <summary>
        /// Gets a <see cref="RectangleF"/> structure that bounds this <see cref="PathGradientBrush"/> object.
        /// </summary>
        public RectangleF Rectangle
        {
            // Bounds are taken from the path on each call, so they track edits to the shared path
            // rather than a stored value.
            get { return GetGraphicsPath().GetBounds(); }
        }

        /// <summary>
        /// Stored by reference; the setter does not copy, so editing the assigned Blend's arrays
        /// later changes this brush.
        /// </summary>
        public Blend Blend
        {
            get { return blend; }
            set { blend = value; }
        }

        public ColorBlend InterpolationColors
        {
            get { return colorBlend; }
            set { colorBlend = value; }
        }

        /// <summary>
        /// Both directions clone, so a caller must dispose the returned matrix and may reuse the
        /// one it passed in.
        /// </summary>
        public Matrix Transform
        {
            get { return transform.Clone(); }
            // The old matrix is disposed before being replaced; a null value throws at the Clone
            // call after that disposal.
            set { transform.Dispose(); transform = value.Clone(); }
        }

        public PointF FocusScales
        {
            get { return focusScales; }
            set { focusScales = value; }
        }

        public WrapMode WrapMode
        {
            get { return wrapMode; }
            set { wrapMode = value; }
        }

        internal GraphicsPath GetGraphicsPath()
        {
            return graphNativeObject;
        }

        public override object Clone()
        {
            return new PathGradientBrush(this);
        }

        public void SetSigmaBellShape(float focus)
        {
            // A scale of 1 gives the full bell height at the focus.
            SetSigmaBellShape(focus, 1);
        }

        public void SetSigmaBellShape(float focus, float scale)
        {
            // Replaces any Blend set earlier, including one from the triangular shape.
            Blend = LinearGradientBrush.CalculateBellShape(focus, scale);
        }

        public void SetBlendTriangularShape(float focus)
        {
            SetBlendTriangularShape(focus, 1);
        }

        public void SetBlendTriangularShape(float focus, float scale)
        {
            Blend = LinearGradientBrush.CalculateBlendTriangularShape(focus, scale);
        }

        public void ResetTransform()
        {
            transform.Reset();
        }

        public void MultiplyTransform(Matrix matrix)
        {
            // Prepend is the default order for this and the other one-argument transform
            // overloads.
            MultiplyTransform(matrix, MatrixOrder.Prepend);
        }

        public void MultiplyTransform(Matrix matrix, MatrixOrder order)
        {
            transform.Multiply(matrix, order);
        }

        public void TranslateTransform(float dx, float dy)
        {
            TranslateTransform(dx, dy, MatrixOrder.Prepend);
        }

        public void TranslateTransform(float dx, float dy, MatrixOrder order)
        {
            transform.Translate(dx, dy, order);
        }

        public void ScaleTransform(float sx, float sy)
        {
            ScaleTransform(sx, sy, MatrixOrder.Prepend);
        }

        public void ScaleTransform(float sx, float sy, MatrixOrder order)
        {
            transform.Scale(sx, sy, order);
        }

        public void RotateTransform(float angle)
        {
            RotateTransform(angle, MatrixOrder.Prepend);
        }

        public void RotateTransform(float angle, MatrixOrder order)
        {
            transform.Rotate(angle, order);
        }

        /// <summary>
        /// Points are joined by straight lines; with fewer than two the path may hold no segments.
        /// </summary>
        static GraphicsPath GetPath(PointF[] points)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddLines(points);
            return path;
        }

        /// <summary>
        /// The default center is the plain mean of all path points, not the area centroid, so
        /// repeated points pull it toward them. For points (0,0), (4,0), (4,4) it is (2.67, 1.33).
        /// </summary>
        void InitProperties()
        {
            // An empty path would divide by zero, so the center is left at (0,0).
            if (GetGraphicsPath().PointCount == 0)
                return;

            float averageX = 0;
            float averageY = 0;
            foreach (PointF p in GetGraphicsPath().PathPoints)
            {
                averageX += p.X;
                averageY += p.Y;
            }
            this.CenterPoint = new PointF(averageX / GetGraphicsPath().PointCount, averageY / GetGraphicsPath().PointCount);
        }
    }
}
