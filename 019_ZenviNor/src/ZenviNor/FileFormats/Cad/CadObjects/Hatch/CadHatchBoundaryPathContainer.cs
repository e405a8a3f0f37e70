/*
 * Parses one hatch boundary path from a stream of code/value pairs and keeps it together with its
 * bit-coded path type, the count of associated boundary objects and their handle strings.
 * ReadBoundaryPaths receives the pair carrying the path type, hands off to ReadBoundaryPolyline or
 * ReadBoundaryEdge depending on bit 0x2, and then collects an optional Cad097 count and any Cad330
 * handles. Every reader pulls pairs one at a time through reader.GetVersion() and returns the pair
 * it fetched but did not consume, so the caller resumes from there. The edge reader can also write
 * boundaryObjectCount itself when a code 97 after a spline turns out not to be a fit point count.
 */
using HatchBoundaryType = ZenviNor.FileFormats.Cad.CadConsts.CadHatchBoundaryType;

namespace ZenviNor.FileFormats.Cad.CadObjects.Hatch
{
    using System.Collections.Generic;

    using ZenviNor.Primitives;
    /// <summary>
    /// Cad Hatch Boundary Path Container
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadHatchBoundaryPathContainer
    {

        /// <summary>
        /// Count of source boundary objects; ReadBoundaryPaths and the spline branch of
        /// ReadBoundaryEdge write this field directly, which skips the capacity adjustment done by
        /// the property setter.
        /// </summary>
        private int boundaryObjectCount;
        /// <summary>
        /// Null until ReadBoundaryPaths runs; after one read it holds exactly one path, polyline or
        /// edge-based, because each call starts a fresh list and each sub-reader adds one entry.
        /// </summary>
        private List<ICadBoundaryPath> boundaryPath;
        private List<string> sourceBoundaryObjects;
        /// <summary>
        /// Raw bit flags from the pair passed to ReadBoundaryPaths; only bit 0x2 is tested here, to
        /// choose the polyline layout.
        /// </summary>
        private int pathType;
        public CadHatchBoundaryPathContainer()
        {
            // Created up front so the BoundaryObjectCount setter and the Cad330 loop in
            // ReadBoundaryPaths can use the list without a null check.
            SourceBoundaryObjects = new List<string>();
        }
        /// <summary>
        /// Boundary paths.
        /// </summary>
        public List<ICadBoundaryPath> BoundaryPath
        {
            get { return boundaryPath; }
            set { boundaryPath = value; }
        }

        /// <summary>
        /// Number of boundary objects..
        /// </summary>
        /// <value>
        ///     The boundary object count.
        /// </value>
        public int BoundaryObjectCount
        {
            get { return boundaryObjectCount; }
            // Capacity is set to the larger of the new count and the current number of items,
            // since List rejects a capacity below Count; a count of 2 on a list holding 5 handles
            // sets capacity to 5, while a count of 10 on an empty list sets it to 10.
            set { this.boundaryObjectCount = value; SourceBoundaryObjects.Capacity = System.Math.Max(value, SourceBoundaryObjects.Count); }
        }
        /// <summary>
        /// (DXF 97 ="1" ) Soft-pointer ID/handle to associated boundary objects
        /// </summary>
        /// <value>
        /// The source boundary objects link.
        /// </value>
        public List<string> SourceBoundaryObjects
        {
            get { return sourceBoundaryObjects; }
            set { sourceBoundaryObjects = value; }
        }
        /// <summary>
        /// Path type flag (bit coded). 
        /// </summary>
        public int PathType
        {
            get { return pathType; }
            set { pathType = value; }
        }
        /// <summary>
        /// Expects cs to be the pair carrying the path type flag. Bit 0x2 set (for example PathType
        /// 3) reads the polyline layout; otherwise (for example PathType 1) the next pair is taken
        /// as the edge count and the edges are read. Afterwards an optional Cad097 pair gives the
        /// number of source objects and any run of Cad330 pairs supplies their handles. Returns the
        /// first pair that none of these steps consumed.
        /// </summary>
        internal CadCodeValue ReadBoundaryPaths(ICadFileFormatInfo reader, CadCodeValue cs)
        {

            PathType = cs.GetIntValue();
            // Both branches replace BoundaryPath with a new empty list, so any path read earlier
            // into this container is dropped before the sub-reader adds its single entry.
            if ((PathType & 0x2) == 0x2)
            {
                BoundaryPath = new System.Collections.Generic.List<ICadBoundaryPath>();
                cs = ReadBoundaryPolyline(reader);
            }
            else
            {
                BoundaryPath = new System.Collections.Generic.List<ICadBoundaryPath>();
                // In the edge layout the pair after the path type is fetched unconditionally and
                // its integer value used as the number of edges, whatever its attribute.
                cs = reader.GetVersion();
                cs = ReadBoundaryEdge(cs.GetIntValue(), reader);
            }
            // The sub-readers return an unconsumed pair, so this checks whether the object count
            // follows the path data; the field is set directly rather than through the property
            // setter.
            if (cs.Attribute == CadEntityAttribute.Cad097)
            {
                this.boundaryObjectCount = cs.GetIntValue();
                cs = reader.GetVersion();
            }

            // Collects every consecutive Cad330 pair as a handle string; the pair that ends the
            // run is returned to the caller.
            while (cs.Attribute == CadEntityAttribute.Cad330)
            {
                SourceBoundaryObjects.Add(cs.GetStringValue());
                cs = reader.GetVersion();
            }
            return cs;
        }

        /// <summary>
        /// Builds one CadEdgeBoundaryPath holding up to count edges. Each edge starts with a Cad072
        /// pair giving its type, followed by that type's fields in a fixed order; a field is taken
        /// only when the current pair has the expected attribute and is otherwise left at its
        /// initial value without consuming anything. Reading stops once count objects exist or the
        /// current pair is not Cad072.
        /// </summary>
        private CadCodeValue ReadBoundaryEdge(int count, ICadFileFormatInfo reader)
        {
            var edgeBoundaryPath = new CadEdgeBoundaryPath() { NumberOfEdges = count };
            var codeValue = reader.GetVersion();
            // The limit is checked against Objects, not EdgeTypes, so skipped type-0 pairs do not
            // count toward it.
            while (edgeBoundaryPath.Objects.Count < count)
            {
                if (codeValue.Attribute != CadEntityAttribute.Cad072) break;
                short edgeType = codeValue.GetShortValue();
                // An edge type of 0 is consumed and ignored: nothing is added to EdgeTypes or
                // Objects.
                if (edgeType == 0)
                {
                    codeValue = reader.GetVersion();
                    continue;
                }
                // The type is recorded before the switch, so an unrecognised type is already in
                // EdgeTypes when the default branch throws.
                edgeBoundaryPath.EdgeTypes.Add(edgeType);
                codeValue = reader.GetVersion();
                switch ((HatchBoundaryType)edgeType)
                {
                    case HatchBoundaryType.Line:
                        {
                            var startPoint = new Point2D();
                            var endPoint = new Point2D();
                            // Fields are checked strictly in the order 10, 20, 11, 21; a pair
                            // arriving out of this order fails its check and is left for the later
                            // checks or for the next edge.
                            if (codeValue.Attribute == CadEntityAttribute.Cad010)
                            {
                                startPoint.X = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad020)
                            {
                                startPoint.Y = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad011)
                            {
                                endPoint.X = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad021)
                            {
                                endPoint.Y = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            edgeBoundaryPath.Objects.Add(new CadBoundaryPathLine() { FirstPoint = startPoint, SecondPoint = endPoint });
                            break;
                        }
                    // Arc layout: centre 10/20, radius 40, start angle 50, end angle 51, direction
                    // flag 73; the centre is assigned even if neither coordinate was present.
                    case HatchBoundaryType.Circle:
                        {
                            var centralArc = new CadBoundaryPathCircularArc();
                            var center = new Point2D();
                            if (codeValue.Attribute == CadEntityAttribute.Cad010)
                            {
                                center.X = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad020)
                            {
                                center.Y = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            centralArc.CenterPoint = center;
                            if (codeValue.Attribute == CadEntityAttribute.Cad040)
                            {
                                centralArc.Radius = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad050)
                            {
                                centralArc.StartAngle = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad051)
                            {
                                centralArc.EndAngle = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }

                            if (codeValue.Attribute == CadEntityAttribute.Cad073)
                            {
                                centralArc.CounterClockwize = codeValue.GetShortValue();
                                codeValue = reader.GetVersion();
                            }
                            edgeBoundaryPath.Objects.Add(centralArc);
                            break;
                        }
                    // Elliptic arc layout: centre 10/20, major axis end point 11/21, axis ratio
                    // 40, angles 50/51 and flag 73, each optional in that sequence.
                    case HatchBoundaryType.Ellipse:
                        {
                            var ellipse = new CadBoundaryPathCircularEllipse();
                            var center = new Point2D();
                            var endPoint = new Point2D();
                            if (codeValue.Attribute == CadEntityAttribute.Cad010)
                            {
                                center.X = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad020)
                            {
                                center.Y = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            ellipse.CenterPoint = center;
                            if (codeValue.Attribute == CadEntityAttribute.Cad011)
                            {
                                endPoint.X = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad021)
                            {
                                endPoint.Y = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            ellipse.MajorEndPoint = endPoint;
                            if (codeValue.Attribute == CadEntityAttribute.Cad040)
                            {
                                ellipse.AxisRatio = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad050)
                            {
                                ellipse.StartAngle = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad051)
                            {
                                ellipse.EndAngle = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad073)
                            {
                                var param = codeValue.GetShortValue();
                                ellipse.CounterclockwiseFlag = param;
                                codeValue = reader.GetVersion();
                            }
                            edgeBoundaryPath.Objects.Add(ellipse);
                            break;
                        }
                    // Header fields 94, 73, 74, 95 and 96 are read first; the counts from 95 and
                    // 96 then bound the knot and control point loops.
                    case HatchBoundaryType.Spline:
                        {
                            var spline = new CadBoundaryPathSpline() { FitPoints = new List<Point2D>() };
                            if (codeValue.Attribute == CadEntityAttribute.Cad094)
                            {
                                spline.Degree = codeValue.GetIntValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad073)
                            {
                                spline.Rational = codeValue.GetShortValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad074)
                            {
                                spline.Periodirc = codeValue.GetShortValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad095)
                            {
                                spline.KnotsNumber = codeValue.GetShortValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad096)
                            {
                                spline.ControlPointsNumber = codeValue.GetShortValue();
                                codeValue = reader.GetVersion();
                            }
                            spline.KnotValues = new List<double>();
                            // Consumes exactly KnotsNumber pairs and keeps only those tagged
                            // Cad040; with KnotsNumber 4, four pairs are read even if one of them
                            // is something else, so KnotValues can end up shorter than
                            // KnotsNumber.
                            for (int i = 0; i < spline.KnotsNumber; i++)
                            {
                                if (codeValue.Attribute == CadEntityAttribute.Cad040)
                                {
                                    spline.KnotValues.Add(codeValue.GetDoubleValue());
                                }
                                codeValue = reader.GetVersion();
                            }
                            spline.ControlPoints = new List<Point2D>();
                            spline.WeightParams = new List<double>();
                            // Stops at the next edge (Cad072), at a Cad097 pair, or once
                            // ControlPointsNumber points exist. Each pass takes an optional 10/20
                            // coordinate pair and then an optional 42 weight, so WeightParams only
                            // gets entries for points that carry a weight.
                            while (codeValue.Attribute != CadEntityAttribute.Cad072 && codeValue.Attribute != CadEntityAttribute.Cad097 && spline.ControlPoints.Count < spline.ControlPointsNumber)
                            {

                                var pt2d = new Point2D();
                                if (codeValue.Attribute == CadEntityAttribute.Cad010)
                                {
                                    pt2d.X = codeValue.GetDoubleValue();
                                    codeValue = reader.GetVersion();
                                }
                                if (codeValue.Attribute == CadEntityAttribute.Cad020)
                                {
                                    pt2d.Y = codeValue.GetDoubleValue();
                                    codeValue = reader.GetVersion();
                                }
                                spline.ControlPoints.Add(pt2d);

                                if (codeValue.Attribute == CadEntityAttribute.Cad042)
                                {
                                    spline.WeightParams.Add(codeValue.GetDoubleValue());
                                    codeValue = reader.GetVersion();
                                }
                            }
                            // A Cad072 here means the next edge begins, so this spline has no fit
                            // data and is stored as it is.
                            if (codeValue.Attribute == CadEntityAttribute.Cad072)
                            {
                                edgeBoundaryPath.Objects.Add(spline);
                                break;
                            }
                            // Code 97 is ambiguous at this point: it may be this spline's fit
                            // point count or the container's source object count, and the pair
                            // that follows decides which.
                            if (codeValue.Attribute == CadEntityAttribute.Cad097)
                            {
                                var num = codeValue.GetIntValue();
                                codeValue = reader.GetVersion();
                                // A positive value followed by Cad011 is a fit point count (4 then
                                // an 11 pair gives four fit points); a positive value followed by
                                // anything else goes to boundaryObjectCount, and that following
                                // pair flows back to ReadBoundaryPaths, where its Cad330 loop can
                                // collect handles. Zero or a negative value is kept as the fit
                                // point count.
                                if (num > 0)
                                {
                                    if (codeValue.Attribute == CadEntityAttribute.Cad011)
                                        spline.FitPointsNumber = (short)num;
                                    else
                                        boundaryObjectCount = num;
                                }
                                else
                                    spline.FitPointsNumber = (short)num;

                            }
                            // Each fit point takes an optional 11/21 pair; a missing coordinate
                            // keeps its initial value, and a count of zero or less skips the loop.
                            for (int i = 0; i < spline.FitPointsNumber; i++)
                            {
                                var point = new Point2D();
                                if (codeValue.Attribute == CadEntityAttribute.Cad011)
                                {
                                    point.X = codeValue.GetDoubleValue();
                                    codeValue = reader.GetVersion();
                                }
                                if (codeValue.Attribute == CadEntityAttribute.Cad021)
                                {
                                    point.Y = codeValue.GetDoubleValue();
                                    codeValue = reader.GetVersion();
                                }
                                spline.FitPoints.Add(point);
                            }
                            // With no fit points the tangents are not read and the spline is
                            // finished here.
                            if (spline.FitPointsNumber == 0)
                            {
                                edgeBoundaryPath.Objects.Add(spline);
                                break;
                            }

                            // Start tangent 12/22 and end tangent 13/23 follow the fit points;
                            // both are assigned to the spline even when their pairs are absent.
                            var startTangent = new Point2D();
                            var endTangent = new Point2D();
                            if (codeValue.Attribute == CadEntityAttribute.Cad012)
                            {
                                startTangent.X = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad022)
                            {
                                startTangent.Y = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad013)
                            {
                                endTangent.X = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            if (codeValue.Attribute == CadEntityAttribute.Cad023)
                            {
                                endTangent.Y = codeValue.GetDoubleValue();
                                codeValue = reader.GetVersion();
                            }
                            spline.StartTangent = startTangent;
                            spline.EndTangent = endTangent;
                            edgeBoundaryPath.Objects.Add(spline);
                            break;
                        }
                    // Edge types other than line, arc, ellipse and spline throw
                    // ArgumentOutOfRangeException, which ends the whole boundary read.
                    default: throw new System.ArgumentOutOfRangeException();
                }
            }
            // The path is added even when fewer than count edges were read, because the loop may
            // have stopped early at a non-Cad072 pair.
            BoundaryPath.Add(edgeBoundaryPath);
            return codeValue;
        }

        /// <summary>
        /// Reads the polyline layout: Cad072 (bulge flag), Cad073 (closed flag) and Cad093 (vertex
        /// count followed by the vertices) are handled in any order and as often as they appear,
        /// and the first pair with another attribute ends the path. The resulting
        /// CadPolylineBoundaryPath is appended to BoundaryPath and that first foreign pair is
        /// returned unconsumed.
        /// </summary>
        private CadCodeValue ReadBoundaryPolyline(ICadFileFormatInfo reader)
        {
            var readCodeValue = reader.GetVersion();
            var polyline = new CadPolylineBoundaryPath();
            while (true)
            {
                switch (readCodeValue.Attribute)
                {
                    case CadEntityAttribute.Cad072:
                        {
                            // Any non-zero value sets the flag, and a zero leaves it as it is, so
                            // a later zero does not clear an earlier setting.
                            if (readCodeValue.GetShortValue() != 0)
                                polyline.HasBugle = true;
                            readCodeValue = reader.GetVersion();
                            continue;
                        }
                    case CadEntityAttribute.Cad073:
                        {
                            if (readCodeValue.GetShortValue() != 0)
                                polyline.IsClosed = true;
                            readCodeValue = reader.GetVersion();
                            continue;
                        }
                    case CadEntityAttribute.Cad093:
                        {
                            polyline.MaxArrayLen = readCodeValue.GetIntValue();
                            polyline.Vertices = new List<Point2D>();
                            // The bulge flag has to appear before the Cad093 pair, because the
                            // Bugles list is only created and filled when HasBugle is already true
                            // at this point.
                            if (polyline.HasBugle)
                                polyline.Bugles = new List<double>();

                            // Vertices are read by position: each one consumes exactly two pairs,
                            // three when HasBugle is set, and a coordinate whose pair has the
                            // wrong attribute becomes 0 instead of stopping the loop. For example
                            // MaxArrayLen 3 with bulges consumes nine pairs. A bulge is stored
                            // only when its pair is Cad042, so Bugles can be shorter than
                            // Vertices.
                            for (int i = 0; i < polyline.MaxArrayLen; i++)
                            {
                                double x = 0d, y = 0d;

                                readCodeValue = reader.GetVersion();
                                if (readCodeValue.Attribute == CadEntityAttribute.Cad010)
                                {
                                    x = readCodeValue.GetDoubleValue();
                                }
                                readCodeValue = reader.GetVersion();
                                if (readCodeValue.Attribute == CadEntityAttribute.Cad020)
                                {
                                    y = readCodeValue.GetDoubleValue();
                                }
                                if (polyline.HasBugle)
                                {
                                    readCodeValue = reader.GetVersion();
                                    if (readCodeValue.Attribute == CadEntityAttribute.Cad042)
                                        polyline.Bugles.Add(readCodeValue.GetDoubleValue());
                                }
                                polyline.Vertices.Add(new Point2D(x, y));
                            }
                            // Fetches the pair after the last vertex so the switch can examine it
                            // on the next pass.
                            readCodeValue = reader.GetVersion();
                            continue;
                        }
                    default:
                        break;
                }
                // Reached only from the default case, since every handled case ends with continue;
                // it exits the loop with readCodeValue still unconsumed.
                break;
            }
            BoundaryPath.Add(polyline);
            return readCodeValue;
        }
    }
}
