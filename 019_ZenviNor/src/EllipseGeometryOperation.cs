/*
 * Turns a COLLADA ellipse node into a polyline. The two parameter angles give a sweep capped at a
 * full turn, sampled at one point per whole degree on an axis-aligned ellipse in the z = 0 plane,
 * with radii taken from the ellipse element. The points are moved by the controller matrix,
 * combined with the node's own transform when it has one. ReadNode adds the points to a path
 * geometry as a point sequence. TryReadInputs repeats the same sampling and returns only the
 * bounding box of the moved points.
 */
using System;
using ZenviNor.FileFormats.Collada.FileParser;
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class EllipseGeometryOperation : ColladaReaderBase
{
    internal override void ReadNode(ElementHolder underlyingElement, ContainerElement supplementElement, ColladaGeometryBuilder geometryBuilder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada)
    {
        // Output can only go into a path geometry; any other container, or a missing document,
        // ends the call with nothing added.
        if (collada == null || collada.Items == null || underlyingElement == null || !(supplementElement is PathGeometry3))
        {
            return;
        }
        IStringListProperties tctGeometry = underlyingElement as IStringListProperties;
        IOrientationSource tctOrientation = underlyingElement as IOrientationSource;
        Ellipse tctEllipse = underlyingElement.Element() as Ellipse;
        // The controller matrix comes first; BuildNodeMatrix then folds the node's own transform
        // into it.
        Matrix4 matrix = GetControllerOf(underlyingElement);
        IColladaTransform transform = underlyingElement as IColladaTransform;
        if (transform != null)
        {
            matrix = ColladaHelper.BuildNodeMatrix(transform, matrix);
        }
        // Every list, the ellipse and its radius text must exist, otherwise the node is skipped
        // without output.
        if (tctGeometry == null || tctGeometry.GetAliases() == null || tctGeometry.GetFamilyNames() == null || tctGeometry.GetFallbackNames() == null || tctEllipse == null || string.IsNullOrEmpty(tctEllipse.Radius))
        {
            return;
        }
        if (tctGeometry.GetFamilyNames().Length < 3 || tctGeometry.GetAliases().Length < 3 || tctGeometry.GetFallbackNames().Length < 2)
        {
            return;
        }
        // Each group of strings is joined through a resource format string and parsed as numbers;
        // the vectors must yield three values and the angles two.
        double[] startVector = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), tctGeometry.GetFamilyNames()[0], tctGeometry.GetFamilyNames()[1], tctGeometry.GetFamilyNames()[2]));
        double[] center = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), tctGeometry.GetAliases()[0], tctGeometry.GetAliases()[1], tctGeometry.GetAliases()[2]));
        double[] angles = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923333542), tctGeometry.GetFallbackNames()[0], tctGeometry.GetFallbackNames()[1]));
        // At least two radius values are needed: the first scales x, the second y.
        double[] radius = ColladaSourceReader.ParseDoubles(tctEllipse.Radius);
        if (startVector.Length < 3 || center.Length < 3 || angles.Length < 2 || radius.Length < 2)
        {
            return;
        }
        // The absolute difference makes the order of the angles irrelevant; the direction comes
        // from the orientation instead.
        double sweep = Math.Abs(angles[0] - angles[1]);
        // NaN or infinite angles stop here, before any point count is derived from them.
        if (double.IsNaN(sweep) || double.IsInfinity(sweep))
        {
            return;
        }
        // With the cap at 2π the sampling yields at most 361 points.
        sweep = Math.Min(sweep, 2 * Math.PI);
        OrientationTypes orient = OrientationTypes.FORWARD;
        if (tctOrientation != null)
        {
            orient = tctOrientation.GetOrientation();
        }
        // The sweep in radians becomes whole degrees plus one: a sweep of π gives 181 points, one
        // degree apart, and a zero sweep gives a single point with no step.
        int pointsCount = (int)(sweep * 180 / Math.PI) + 1;
        // The step divides by count - 1, so with 91 points the last one sits on the end of the
        // sweep.
        double angleStep = pointsCount > 1 ? sweep / (pointsCount - 1) : 0;
        double startingAngle;
        // A reversed orientation starts from the larger angle and walks with a negative step.
        if (orient == OrientationTypes.FORWARD)
        {
            startingAngle = Math.Min(angles[0], angles[1]);
        }
        else
        {
            startingAngle = Math.Max(angles[0], angles[1]);
            angleStep *= -1;
        }
        Vector3D2[] coordinates = new Vector3D2[pointsCount];
        // The centre is not added to these points, so any offset has to come from the matrix.
        for (int q = 0; q < pointsCount; q++)
        {
            double x = radius[0] * Math.Cos(startingAngle);
            double y = radius[1] * Math.Sin(startingAngle);
            coordinates[q] = new Vector3D2(x, y, 0);
            startingAngle += angleStep;
        }
        // Without a matrix the points stay in the ellipse's local plane.
        if (matrix != null)
        {
            for (int k = 0; k < coordinates.Length; k++)
            {
                // Multiply lives on Point3D, so each point is converted, moved and converted back.
                ZenviNor.Primitives.Point3D pt = new ZenviNor.Primitives.Point3D(coordinates[k]);
                pt.Multiply(matrix);
                coordinates[k] = new Vector3D2(pt.X, pt.Y, pt.Z);
            }
        }
        supplementElement.AddChild(new PointSequence3(coordinates));
    }

    /// <summary>
    /// Returns false, with both outputs null, for any input that ReadNode would skip or when no
    /// bounds come back; no container is needed because nothing is added.
    /// </summary>
    internal override bool TryReadInputs(ElementHolder underlyingElement, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 minimumWorldPoint, out Vector3D2 maximumWorldPoint)
    {
        minimumWorldPoint = null;
        maximumWorldPoint = null;
        if (collada == null || collada.Items == null || underlyingElement == null)
        {
            return false;
        }
        IStringListProperties tctGeometry = underlyingElement as IStringListProperties;
        IOrientationSource tctOrientation = underlyingElement as IOrientationSource;
        Ellipse tctEllipse = underlyingElement.Element() as Ellipse;
        Matrix4 matrix = GetControllerOf(underlyingElement);
        IColladaTransform transform = underlyingElement as IColladaTransform;
        if (transform != null)
        {
            matrix = ColladaHelper.BuildNodeMatrix(transform, matrix);
        }
        if (tctGeometry == null || tctGeometry.GetAliases() == null || tctGeometry.GetFamilyNames() == null || tctGeometry.GetFallbackNames() == null || tctEllipse == null || string.IsNullOrEmpty(tctEllipse.Radius))
        {
            return false;
        }
        if (tctGeometry.GetFamilyNames().Length < 3 || tctGeometry.GetAliases().Length < 3 || tctGeometry.GetFallbackNames().Length < 2)
        {
            return false;
        }
        double[] startVector = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), tctGeometry.GetFamilyNames()[0], tctGeometry.GetFamilyNames()[1], tctGeometry.GetFamilyNames()[2]));
        double[] endVector = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923304730), tctGeometry.GetAliases()[0], tctGeometry.GetAliases()[1], tctGeometry.GetAliases()[2]));
        double[] angles = ColladaSourceReader.ParseDoubles(string.Format(ResourceStrings2.GetString(-923333542), tctGeometry.GetFallbackNames()[0], tctGeometry.GetFallbackNames()[1]));
        double[] radius = ColladaSourceReader.ParseDoubles(tctEllipse.Radius);
        if (startVector.Length < 3 || endVector.Length < 3 || angles.Length < 2 || radius.Length < 2)
        {
            return false;
        }
        double sweep = Math.Abs(angles[0] - angles[1]);
        if (double.IsNaN(sweep) || double.IsInfinity(sweep))
        {
            return false;
        }
        sweep = Math.Min(sweep, 2 * Math.PI);
        OrientationTypes orient = OrientationTypes.FORWARD;
        if (tctOrientation != null)
        {
            orient = tctOrientation.GetOrientation();
        }
        int pointsCount = (int)(sweep * 180 / Math.PI) + 1;
        double angleStep = pointsCount > 1 ? sweep / (pointsCount - 1) : 0;
        double startingAngle;
        if (orient == OrientationTypes.FORWARD)
        {
            startingAngle = Math.Min(angles[0], angles[1]);
        }
        else
        {
            startingAngle = Math.Max(angles[0], angles[1]);
            angleStep *= -1;
        }
        // Points stay as Point3D because only their moved extremes are needed.
        ZenviNor.Primitives.Point3D[] points = new ZenviNor.Primitives.Point3D[pointsCount];
        for (int k = 0; k < pointsCount; k++)
        {
            double x = radius[0] * Math.Cos(startingAngle);
            double y = radius[1] * Math.Sin(startingAngle);
            points[k] = new ZenviNor.Primitives.Point3D(x, y, 0);
            startingAngle += angleStep;
        }
        if (matrix != null)
        {
            for (int i = 0; i < points.Length; i++)
            {
                points[i].Multiply(matrix);
            }
        }
        ZenviNor.Primitives.Point3D minimumPoint;
        ZenviNor.Primitives.Point3D maximumPoint;
        // A null minimum or maximum from ComputeBounds turns into false.
        ColladaHelper.ComputeBounds(points, out minimumPoint, out maximumPoint);
        if (minimumPoint is null || maximumPoint is null)
        {
            return false;
        }
        minimumWorldPoint = new Vector3D2(minimumPoint.X, minimumPoint.Y, minimumPoint.Z);
        maximumWorldPoint = new Vector3D2(maximumPoint.X, maximumPoint.Y, maximumPoint.Z);
        return true;
    }
}
