/*
 * Describes a rectangle in 3D space with a flat float array, and turns it into quantized corner
 * points and a closed four-point shape. The array holds a reference point at indices 0-2, the
 * rectangle centre at 3-5, an up vector at 6-8, the width at 9 and the height at 10. Callers fill
 * the array in place through GetCoordinates. Each geometric method rebuilds the same local frame
 * from these values: a facing direction from the reference point to the centre, and two in-plane
 * axes from cross products with the up vector. BuildTransform packs that frame into a matrix, and
 * every corner is quantized against it.
 */
using System;
using ZenviNor;
using ZenviNor.Primitives;

/// <summary>
/// Defines the <see cref="PlaneRectangle" />
/// </summary>
internal class PlaneRectangle : StyledElement
{
    /// <summary>
    /// Defines the alignment
    /// </summary>
    private byte alignment;

    /// <summary>
    /// Defines the coordinates
    /// </summary>
    private readonly float[] coordinates;

    /// <summary>
    /// Defines the coordinateCount
    /// </summary>
    private int coordinateCount = 14;

    /// <summary>
    /// Initializes a new instance of the <see cref="PlaneRectangle"/> class.
    /// </summary>
    internal PlaneRectangle()
    {
        // The size comes from coordinateCount, which is 14. The field is readonly, so every caller
        // of GetCoordinates reads and writes this one instance.
        coordinates = new float[coordinateCount];
    }

    /// <summary>
    /// The GetAlignment
    /// </summary>
    /// <returns>The <see cref="byte"/></returns>
    internal byte GetAlignment()
    {
        return alignment;
    }

    /// <summary>
    /// The SetAlignment
    /// </summary>
    /// <param name="value">The <see cref="byte"/></param>
    internal void SetAlignment(byte value)
    {
        alignment = value;
    }

    /// <summary>
    /// The GetCoordinates
    /// </summary>
    /// <returns>The <see cref="float[]"/></returns>
    internal float[] GetCoordinates() => coordinates;

    /// <summary>
    /// Returns the kind code of the element.
    /// </summary>
    /// <returns>The <see cref="byte"/></returns>
    internal override byte GetKind()
    {
        // The kind code is the byte value of the '>' character.
        return Convert.ToByte('>');
    }

    /// <summary>
    /// The GetCornerA
    /// </summary>
    /// <returns>The <see cref="Point3D"/></returns>
    internal Point3D GetCornerA()
    {
        Point3D point2 = new Point3D(GetCoordinates()[0], GetCoordinates()[1], GetCoordinates()[2], 1d);
        Point3D point3 = new Point3D(GetCoordinates()[3], GetCoordinates()[4], GetCoordinates()[5], 1d);
        Point3D point4 = new Point3D(GetCoordinates()[6], GetCoordinates()[7], GetCoordinates()[8], 1d);
        // The facing direction runs from the reference point to the centre. If the two points
        // coincide, the difference is the zero vector.
        Point3D point = (point3 - point2).Normalize();
        // The up vector crossed with the direction gives an in-plane axis, and a second cross
        // product completes the frame. For example, reference (0,0,0), centre (0,0,1) and up
        // (0,1,0) give direction (0,0,1), axisX (1,0,0) and axisY (0,1,0).
        Point3D axisX = Point3D.CrossProduct(point4, point).Normalize();
        Point3D axisY = Point3D.CrossProduct(point, axisX).Normalize();
        // Offsets the centre by plus half the width along axisX and minus half the height along
        // axisY. With the frame above, width 4 and height 2 give (2,-1,1) before quantizing.
        return new Point3D(PointQuantizer2.Quantize(point3 + axisX * (double)(GetCoordinates()[9] / 2f) + axisY * -1.0 * (double)(GetCoordinates()[10] / 2f), BuildTransform(), null, ImageOptions.RasterizationQualityValue.High));
    }

    /// <summary>
    /// The GetCornerB
    /// </summary>
    /// <returns>The <see cref="Point3D"/></returns>
    internal Point3D GetCornerB()
    {
        Point3D point2 = new Point3D(GetCoordinates()[0], GetCoordinates()[1], GetCoordinates()[2], 1d);
        Point3D point3 = new Point3D(GetCoordinates()[3], GetCoordinates()[4], GetCoordinates()[5], 1d);
        Point3D point4 = new Point3D(GetCoordinates()[6], GetCoordinates()[7], GetCoordinates()[8], 1d);
        Point3D point = (point3 - point2).Normalize();
        Point3D axisX = Point3D.CrossProduct(point4, point).Normalize();
        Point3D axisY = Point3D.CrossProduct(point, axisX).Normalize();
        // This is the opposite corner, at minus half the width and plus half the height. The same
        // inputs give (-2,1,1).
        return new Point3D(PointQuantizer2.Quantize(point3 + axisX * -1.0 * (double)(GetCoordinates()[9] / 2f) + axisY * (double)(GetCoordinates()[10] / 2f), BuildTransform(), null, ImageOptions.RasterizationQualityValue.High));
    }

    /// <summary>
    /// The BuildTransform
    /// </summary>
    /// <returns>The <see cref="Matrix4"/></returns>
    internal Matrix4 BuildTransform()
    {
        Point3D point2 = new Point3D(GetCoordinates()[0], GetCoordinates()[1], GetCoordinates()[2], 1d);
        Point3D point3 = new Point3D(GetCoordinates()[3], GetCoordinates()[4], GetCoordinates()[5], 1d);
        Point3D upVector = new Point3D(GetCoordinates()[6], GetCoordinates()[7], GetCoordinates()[8], 1d);
        Point3D point = (point3 - point2).Normalize();
        Point3D axisX = Point3D.CrossProduct(upVector, point).Normalize();
        Point3D axisY = Point3D.CrossProduct(point, axisX).Normalize();
        // Both in-plane axes are negated only inside the matrix. The corner offsets in the other
        // methods use the unnegated axes.
        axisX *= -1.0;
        axisY *= -1.0;

        // The rows go in order: negated axisX, negated axisY, then the facing direction, as nine
        // doubles.
        return new Matrix4(new double[]
        {
            axisX.X,
            axisX.Y,
            axisX.Z,
            axisY.X,
            axisY.Y,
            axisY.Z,
            point.X,
            point.Y,
            point.Z
        }, false);
    }

    /// <summary>
    /// The BuildShape
    /// </summary>
    /// <returns>The <see cref="ShapeGroup"/></returns>
    internal ShapeGroup BuildShape()
    {
        Point3D point2 = new Point3D(GetCoordinates()[0], GetCoordinates()[1], GetCoordinates()[2], 1d);
        Point3D point3 = new Point3D(GetCoordinates()[3], GetCoordinates()[4], GetCoordinates()[5], 1d);
        Point3D point4 = new Point3D(GetCoordinates()[6], GetCoordinates()[7], GetCoordinates()[8], 1d);
        Point3D point = (point3 - point2).Normalize();
        Point3D axisX = Point3D.CrossProduct(point4, point).Normalize();
        Point3D point5 = Point3D.CrossProduct(point, axisX).Normalize();
        var array = new Vector3D2[4];
        // The transform is built once here and shared by all four corners, while GetCornerA and
        // GetCornerB each build their own.
        Matrix4 transform = BuildTransform();
        // Corners go round the perimeter as (-w,-h), (+w,-h), (+w,+h), (-w,+h) in half-extents. So
        // array[1] matches GetCornerA and array[3] matches GetCornerB.
        Point3D point6 = point3 + axisX * -1.0 * (double)(GetCoordinates()[9] / 2f) + point5 * -1.0 * (double)(GetCoordinates()[10] / 2f);
        array[0] = PointQuantizer2.Quantize(point6, transform, null, ImageOptions.RasterizationQualityValue.High);
        point6 = point3 + axisX * (double)(GetCoordinates()[9] / 2f) + point5 * -1.0 * (double)(GetCoordinates()[10] / 2f);
        array[1] = PointQuantizer2.Quantize(point6, transform, null, ImageOptions.RasterizationQualityValue.High);
        point6 = point3 + axisX * (double)(GetCoordinates()[9] / 2f) + point5 * (double)(GetCoordinates()[10] / 2f);
        array[2] = PointQuantizer2.Quantize(point6, transform, null, ImageOptions.RasterizationQualityValue.High);
        point6 = point3 + axisX * -1.0 * (double)(GetCoordinates()[9] / 2f) + point5 * (double)(GetCoordinates()[10] / 2f);
        array[3] = PointQuantizer2.Quantize(point6, transform, null, ImageOptions.RasterizationQualityValue.High);
        return ShapeGroup.FromShapes(array, true);
    }
}
