using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Represents a class that holds data for polyline.
/// </summary>
[Serializable]
internal sealed class PolylineShape : SceneNode, IRenderSink, IFactory
{
    /// <summary>
    /// Polyline line color
    /// </summary>
    private readonly ArgbColor lineColor = ArgbColor.Black;

    /// <summary>
    /// The points
    /// </summary>
    private readonly List<PointF> points = new List<PointF>();

    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineShape" /> class.
    /// </summary>
    public PolylineShape() : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineShape" /> class.
    /// </summary>
    /// <param name="lineColor">Color of the line.</param>
    public PolylineShape(ArgbColor lineColor) : this()
    {
        // lineColor is readonly but can still be assigned in a constructor. The black default from
        // the field initializer stays only when no color is passed.
        this.lineColor = lineColor;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineShape" /> class.
    /// </summary>
    /// <param name="start">The start.</param>
    /// <param name="end">The end.</param>
    public PolylineShape(PointF start, PointF end) : this()
    {
        this.points.Add(start);
        this.points.Add(end);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineShape" /> class.
    /// </summary>
    /// <param name="start">The start.</param>
    /// <param name="end">The end.</param>
    /// <param name="lineColor">Color of the line.</param>
    public PolylineShape(PointF start, PointF end, ArgbColor lineColor) : this(start, end)
    {
        this.lineColor = lineColor;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineShape" /> class.
    /// </summary>
    /// <param name="array">The array.</param>
    public PolylineShape(System.Collections.Generic.IList<float> array) : this()
    {
        // Values are read as x,y pairs, and an odd trailing value is dropped, so 5 floats give 2
        // points.
        int pointCount = array.Count / 2;

        for (int i = 0; i < pointCount; i++)
        {
            points.Add(new PointF(array[i * 2], array[i * 2 + 1]));
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineShape" /> class.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="lineColor">Color of the line.</param>
    public PolylineShape(System.Collections.Generic.IList<float> array, ArgbColor lineColor) : this(array)
    {
        this.lineColor = lineColor;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineShape" /> class.
    /// </summary>
    /// <param name="pointArray">The point array.</param>
    public PolylineShape(PointF[] pointArray) : this()
    {
        foreach (var item in pointArray)
        {
            points.Add(item);
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineShape" /> class.
    /// </summary>
    /// <param name="points">The points.</param>
    public PolylineShape(System.Collections.Generic.List<PointF> points) : this()
    {
        // The caller's list is kept, not copied. Later changes by the caller show up here, and
        // Render writes transformed points into that same list.
        this.points = points;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineShape" /> class.
    /// </summary>
    /// <param name="pointArray">The point array.</param>
    /// <param name="lineColor">Color of the line.</param>
    public PolylineShape(PointF[] pointArray, ArgbColor lineColor) : this(pointArray)
    {
        this.lineColor = lineColor;
    }

    /// <summary>
    /// Gets the points.
    /// </summary>
    public List<PointF> Points => points;

    /// <summary>
    /// Applies the visitor to this instance when it is displayed.
    /// </summary>
    /// <param name="t">The visitor.</param>
    public override void __nd0648ff5de115ffec6462e08(ElementVisitor t)
    {
        // Hidden shapes are not passed to the visitor.
        if (this.IsDisplayed())
        {
            t.ApplyOperation(this);
        }
    }

    /// <summary>
    /// Transforms the specified m.
    /// </summary>
    /// <param name="m">The matrix.</param>
    public void Render(TransformMatrix m)
    {
        // bonm takes an array, so the points are copied out and the results written back. Render
        // therefore changes the shape's own coordinates.
        PointF[] array = new PointF[this.points.Count];
        for (int a = 0; a < this.points.Count; a++)
        {
            array[a] = this.points[a];
        }

        m.bonm(array);

        for (int i = 0; i < array.Length; i++)
        {
            this.points[i] = array[i];
        }
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>Cloned SceneNode instance</returns>
    public SceneNode Clone()
    {
        // Points are copied into a new list so the clone can be rendered without moving this
        // shape.
        var lineInstance = new PolylineShape(lineColor);

        for (int a = 0; a < points.Count; a++)
        {
            var l = points[a];
            lineInstance.points.Add(new PointF(l.X, l.Y));
        }

        return lineInstance;
    }

    /// <summary>
    /// Gets the color of the line.
    /// </summary>
    public ArgbColor LineColor => lineColor;

    /// <summary>
    /// Determines the bounds of the element
    /// </summary>
    /// <param name="topLeft">The top left.</param>
    /// <param name="bottomRight">The bottom right.</param>
    /// <param name="matrix">The matrix.</param>
    public override void __ne456776b0aceee722e944f52(ref PointF topLeft, ref PointF bottomRight, TransformMatrix matrix)
    {
        // Starts from the base bounds and widens them by each transformed point. A null matrix is
        // replaced with a new TransformMatrix.
        base.__ne456776b0aceee722e944f52(ref topLeft, ref bottomRight, matrix);
        if (matrix == null)
        {
            matrix = new TransformMatrix();
        }

        foreach (var p in this.Points)
        {
            topLeft.X = Math.Min(topLeft.X, matrix.bonn(p).X);
            topLeft.Y = Math.Min(topLeft.Y, matrix.bonn(p).Y);
            bottomRight.X = Math.Max(bottomRight.X, matrix.bonn(p).X);
            bottomRight.Y = Math.Max(bottomRight.Y, matrix.bonn(p).Y);
        }
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // Doubled braces are string.Format escapes for literal braces.
        string pattern = "{{ LineColor={0}, Point={1} }}";
        return string.Format(pattern, this.LineColor, getPointsString(this.Points.ToArray()));
    }

    /// <summary>
    /// Gets the points string.
    /// </summary>
    /// <param name="pointarray">The pointarray.</param>
    /// <returns>Inner points represented as a string</returns>
    private static string getPointsString(PointF[] pointarray)
    {
        // A null array or an array with no points gives an empty string.
        if (pointarray == null)
        {
            return string.Empty;
        }

        string points = string.Empty;
        foreach (PointF element in pointarray)
        {
            // Each point is followed by ", ", and the check below removes the final separator.
            points += element.ToString() + ", ";
        }

        if (points.Length > 1)
        {
            points = points.Remove(points.Length - 2);
        }

        return points;
    }
}
