/*
 * Both readers follow the same input path. They require three family names and three aliases on
 * the surface, format each triple into one string, and parse it into doubles. They then order the
 * two resulting points by the surface's orientation. ReadNode appends the ordered pair to the
 * container as a two-point sequence. TryReadInputs instead reports the bounds of the pair as start
 * and end offsets. Any missing or short input ends the call quietly, with nothing added or false
 * returned.
 */
using ZenviNor.FileFormats.Collada.FileParser;
using ZenviNor.Primitives;

/// <summary>
/// Reads an element holding two coordinate triples into a two-point path, ordered by the element's orientation.
/// </summary>
internal sealed class ColladaLineBuilder : ColladaReaderBase
{
    /// <inheritdoc />
    internal override void ReadNode(ElementHolder surface, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada rootDoc)
    {
        #region Preconditions

        // Nothing is added unless the container is a PathGeometry3, even when the inputs are
        // valid.
        if (rootDoc == null || rootDoc.Items == null || surface == null || !(container is PathGeometry3))
        {
            return;
        }

        IStringListProperties properties = surface as IStringListProperties;
        // Orientation is optional: a surface without IOrientationSource is treated as FORWARD.
        IOrientationSource orientationSource = surface as IOrientationSource;
        if (properties == null || properties.GetAliases() == null || properties.GetFamilyNames() == null)
        {
            return;
        }

        // At least three names in each list are needed, because indices 0 to 2 are read below.
        if (properties.GetFamilyNames().Length < 3 || properties.GetAliases().Length < 3)
        {
            return;
        }

        #endregion
            
        // The three family names are joined by the resource format string into one text, which is
        // parsed as the first point.
        double[] pointCoordinates =
            ColladaSourceReader.ParseDoubleArray(
                string.Format(
                    ResourceStrings2.GetString(-923304730),
                    properties.GetFamilyNames()[0],
                    properties.GetFamilyNames()[1],
                    properties.GetFamilyNames()[2]));
        double[] vectorCoordinates =
            ColladaSourceReader.ParseDoubleArray(
                string.Format(
                    ResourceStrings2.GetString(-923304730),
                    properties.GetAliases()[0],
                    properties.GetAliases()[1],
                    properties.GetAliases()[2]));
        // Parsing may yield fewer numbers than names, so the lengths are checked again before
        // indexing.
        if (pointCoordinates.Length < 3 || vectorCoordinates.Length < 3)
        {
            return;
        }

        OrientationTypes upAxis = OrientationTypes.FORWARD;
        if (orientationSource != null)
        {
            upAxis = orientationSource.GetOrientation();
        }

        // FORWARD puts the family-name point first and the alias point second; any other
        // orientation swaps them.
        Vector3D2[] points = upAxis == OrientationTypes.FORWARD
            ? new[] { new Vector3D2(pointCoordinates[0], pointCoordinates[1], pointCoordinates[2]), new Vector3D2(vectorCoordinates[0], vectorCoordinates[1], vectorCoordinates[2]) }
            : new[] { new Vector3D2(vectorCoordinates[0], vectorCoordinates[1], vectorCoordinates[2]), new Vector3D2(pointCoordinates[0], pointCoordinates[1], pointCoordinates[2]) };

        container.AddChild(new PointSequence3(points));
    }

    /// <inheritdoc />
    internal override bool TryReadInputs(ElementHolder surface, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada rootDoc,
        out Vector3D2 startOffset, out Vector3D2 endOffset)
    {
        // Both outputs are null on every false return.
        startOffset = null;
        endOffset = null;
        #region Preconditions

        // Unlike ReadNode, no container is involved, so only the document and the surface are
        // checked.
        if (rootDoc == null || rootDoc.Items == null || surface == null)
        {
            return false;
        }

        IStringListProperties properties = surface as IStringListProperties;
        IOrientationSource orientationSource = surface as IOrientationSource;
        if (properties == null || properties.GetAliases() == null || properties.GetFamilyNames() == null)
        {
            return false;
        }

        if (properties.GetFamilyNames().Length < 3 || properties.GetAliases().Length < 3)
        {
            return false;
        }

        #endregion

        double[] pointP = ColladaSourceReader.ParseDoubleArray(
            string.Format(
                ResourceStrings2.GetString(-923304730),
                properties.GetFamilyNames()[0],
                properties.GetFamilyNames()[1],
                properties.GetFamilyNames()[2]));
        double[] pointD = ColladaSourceReader.ParseDoubleArray(
            string.Format(
                ResourceStrings2.GetString(-923304730),
                properties.GetAliases()[0],
                properties.GetAliases()[1],
                properties.GetAliases()[2]));
        if (pointP.Length < 3 || pointD.Length < 3)
        {
            return false;
        }

        Point3D minPoint;
        Point3D maxPoint;
        OrientationTypes upAxis = OrientationTypes.FORWARD;
        if (orientationSource != null)
        {
            upAxis = orientationSource.GetOrientation();
        }

        Point3D[] sourcePointsPair = upAxis == OrientationTypes.FORWARD
            ? new[] { new Point3D(pointP[0], pointP[1], pointP[2]), new Point3D(pointD[0], pointD[1], pointD[2]) }
            : new[] { new Point3D(pointD[0], pointD[1], pointD[2]), new Point3D(pointP[0], pointP[1], pointP[2]) };

        // The outputs are the bounds ComputeBounds yields for the ordered pair, not the parsed
        // points themselves.
        ColladaHelper.ComputeBounds(sourcePointsPair, out minPoint, out maxPoint);

        // A null bound from ComputeBounds counts as failure, so callers never get a partial
        // result.
        if (minPoint == null || maxPoint == null)
        {
            return false;
        }

        // The min bound becomes startOffset and the max bound becomes endOffset.
        startOffset = new Vector3D2(minPoint.X, minPoint.Y, minPoint.Z);
        endOffset = new Vector3D2(maxPoint.X, maxPoint.Y, maxPoint.Z);
        return true;
    }
}
