/*
 * Serializes a drawing model as a sequence of text records, where each record gets a positive
 * integer id and refers to other records by their ids. WriteModel writes a header, then
 * BuildGraphicsAndGeometries walks the model in a fixed order: vertices from nodes, curve and
 * surface geometry from edges and faces, loops, segments, regions, the region list and its owner,
 * and the closing document records. Later stages find earlier records through index-to-id
 * dictionaries, so the stages must run in that order. Points, vectors, vertices, circles and some
 * faces are deduplicated by keys built from coordinates rounded to six decimals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Writes the nodes, edges, faces, loops, segments and regions of a drawing model as text records.
/// </summary>
internal sealed partial class ModelWriter : ExportBase
{
    /// <summary>
    /// Owned by this instance and never disposed here, so WriteModel must flush it before the
    /// caller closes the stream.
    /// </summary>
    private readonly StreamWriter m_writer;
    private readonly DrawingModel2 m_doc;
    private readonly string m_groupName;
    /// <summary>
    /// The last id handed out by GetNextId; 0 means no id has been issued yet.
    /// </summary>
    private int m_idCounter;

    /// <summary>
    /// Edge index to the id of its geometry record, filled by CollectPointAndLine and read by
    /// WriteLoops.
    /// </summary>
    private readonly Dictionary<int, int> m_handleToGeometryId = new Dictionary<int, int>();
    /// <summary>
    /// Face index to surface record id; a duplicate face maps to the id of the first matching face.
    /// </summary>
    private readonly Dictionary<int, int> m_handleToEntityId = new Dictionary<int, int>();
    /// <summary>
    /// Node index to vertex record id, filled by CollectNodes and read when loops look up their
    /// start and end vertices.
    /// </summary>
    private readonly Dictionary<int, int> m_pointToId = new Dictionary<int, int>();
    /// <summary>
    /// Loop index to loop record id; every loop in a merged group maps to the same id.
    /// </summary>
    private readonly Dictionary<int, int> m_vectorToId = new Dictionary<int, int>();
    private readonly Dictionary<int, int> m_intToId = new Dictionary<int, int>();
    /// <summary>
    /// Segment index to segment record id, read by WriteRegion for outer and inner boundaries.
    /// </summary>
    private readonly Dictionary<int, int> m_doubleToId = new Dictionary<int, int>();
    /// <summary>
    /// Region index to region record id; WriteRegion removes entries that write nothing, so
    /// WriteRegionList skips them.
    /// </summary>
    private readonly Dictionary<int, int> m_stringToId = new Dictionary<int, int>();
    /// <summary>
    /// Uses only key 0, which holds the id of the single region list record when one is written.
    /// </summary>
    private readonly Dictionary<int, int> m_doubleArrayToId = new Dictionary<int, int>();
    private readonly Dictionary<string, int> m_intArrayToId = new Dictionary<string, int>();
    /// <summary>
    /// Maps a key built from a segment's limit and an index to a record id; WriteSegment only reads
    /// it.
    /// </summary>
    private readonly Dictionary<string, int> m_segmentKeyToId = new Dictionary<string, int>();
    /// <summary>
    /// Loop index to sense flag, set to true for every loop by ResetLoopSenses before WriteLoops
    /// reads it.
    /// </summary>
    private readonly Dictionary<int, bool> m_arcClockWiseMap = new Dictionary<int, bool>();
    /// <summary>
    /// Ids of surface records written for periodic EllipseSurface faces; WriteRegion uses it to
    /// flip the sense of regions on those faces.
    /// </summary>
    private readonly HashSet<int> m_arcClockWiseIds = new HashSet<int>();
    /// <summary>
    /// Face key from GetFaceKey to the id of the face record first written for that key.
    /// </summary>
    private readonly Dictionary<string, int> m_pointValueToId = new Dictionary<string, int>();
    /// <summary>
    /// Vector key to the id of a direction record, so equal vectors after rounding share one
    /// record.
    /// </summary>
    private readonly Dictionary<string, int> m_vectorValueToId = new Dictionary<string, int>();
    /// <summary>
    /// Point key to point record id for GetOrWritePoint; it is separate from the vector cache, so a
    /// point and a vector with the same coordinates get two records.
    /// </summary>
    private readonly Dictionary<string, int> m_intValueToId = new Dictionary<string, int>();
    private readonly Dictionary<string, int> m_dblValueToId = new Dictionary<string, int>();
    /// <summary>
    /// Circle key from GetCircleKey to an edge geometry id; only circle records are registered
    /// here.
    /// </summary>
    private readonly Dictionary<string, int> m_strValueToId = new Dictionary<string, int>();

    /// <summary>
    /// Initializes a new instance of the <see cref="ModelWriter"/> class.
    /// </summary>
    /// <param name="doc">The drawing model to serialize.</param>
    /// <param name="stream">The output stream to write text data to.</param>
    /// <param name="groupName">The model name written to the output. Defaults to "Model".</param>
    public ModelWriter(DrawingModel2 doc, Stream stream, string groupName = "Model")
    {
        // Only this model is serialized by WriteModel; the doc arguments of SaveToFile and
        // WriteToStream are handled by separate instances.
        m_doc = doc;
        // The single-argument StreamWriter encodes UTF-8 without a byte order mark and buffers its
        // output until flushed.
        m_writer = new StreamWriter(stream);
        m_groupName = groupName;
        // Starting at 0 makes the first id 1, which leaves 0 free to mean "no record" in
        // WriteRegion and FormatReference.
        m_idCounter = 0;
    }

    /// <summary>
    /// Serializes the provided drawing model directly into a text file on the file system.
    /// </summary>
    /// <param name="doc">The drawing model.</param>
    /// <param name="filePath">The file path to save the text representation.</param>
    public void SaveToFile(DrawingModel2 doc, string filePath)
    {
        // File.Create replaces any existing file, and the using block closes it after the whole
        // model is written.
        using (var fs = System.IO.File.Create(filePath))
        {
            WriteToStream(doc, fs);
        }
    }

    /// <summary>
    /// Serializes the provided drawing model into the output stream.
    /// </summary>
    /// <param name="doc">The drawing model.</param>
    /// <param name="stream">The output stream to write to.</param>
    public void WriteToStream(DrawingModel2 doc, Stream stream)
    {
        using (var writer = new StreamWriter(stream, new System.Text.UTF8Encoding(false), 1024, true))
        {
            // A new ModelWriter with its own counter and caches does the work, so ids start again
            // from 1 for doc and this instance's state stays as it was. Its group name comes from
            // a resource string, not from m_groupName.
            var serializer = new ModelWriter(doc, stream, ResourceStrings2.GetString(-923325973));
            serializer.WriteModel();
        }
    }

    /// <summary>
    /// Writes the header, the model body and the footer, then flushes the output.
    /// </summary>
    public void WriteModel()
    {
        WriteHeader();
        BuildGraphicsAndGeometries();
        WriteFooter();
        // The body never disposes m_writer, so without this call text still in its buffer would
        // not reach the stream.
        m_writer.Flush();
    }

    private void WriteHeader()
    {
        m_writer.WriteLine(ResourceStrings2.GetString(-923325953));
        m_writer.WriteLine(ResourceStrings2.GetString(-923326005));
        m_writer.WriteLine(ResourceStrings2.GetString(-923325987));
        // The header line carries the group name and the current UTC time, so two runs on the same
        // model give different output.
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923326068), m_groupName, DateTime.UtcNow));
        m_writer.WriteLine(ResourceStrings2.GetString(-923326150));
        m_writer.WriteLine(ResourceStrings2.GetString(-923325755));
        m_writer.WriteLine();
        m_writer.WriteLine(ResourceStrings2.GetString(-923325737));
    }

    private void BuildGraphicsAndGeometries()
    {
        // Vertices come first because loops look up node ids in m_pointToId, and edges and faces
        // come before loops and regions for the same reason.
        CollectNodes();
        CollectPointAndLine();
        WriteLoops();
        WriteLoopGroups();
        WriteSegments();
        WriteRegions();
        WriteRegionList();
        WriteRegionListOwner();
        // Document records run last because they capture the highest id used by the model records
        // before allocating their own.
        WriteDocumentRecords();
    }

    /// <summary>
    /// Pre-increments the shared counter, so ids rise strictly and are never reused within one
    /// writer; three calls on a fresh writer return 1, 2, 3.
    /// </summary>
    private int GetNextId()
    {
        int id = 0;
        m_idCounter++;
        id = m_idCounter;
        return id;
    }

    /// <summary>
    /// Each edge is mapped by its index to a geometry id. An edge whose circle key already has a
    /// record reuses that id and writes nothing. Faces then get ids the same way, keyed by
    /// GetFaceKey.
    /// </summary>
    private void CollectPointAndLine()
    {
        for (int i = 0; i < m_doc.GetEdges().Count; i++)
        {
            var edge = m_doc.GetEdges()[i];
            string key = GetPointAndLineKey(edge);

            // A null key comes from edges that are not circles or circular arcs, so they always
            // get a new record.
            if (key != null && m_strValueToId.TryGetValue(key, out int existingId))
            {
                m_handleToGeometryId[i] = existingId;
                continue;
            }

            int id = GetNextId();
            m_handleToGeometryId[i] = id;
            WritePointAndLine(edge, id, key);
        }

        for (int i = 0; i < m_doc.GetFaces().Count; i++)
        {
            var face = m_doc.GetFaces()[i];
            // The id is taken before the duplicate check, so a duplicate face still uses up one id
            // even though it is mapped to the earlier one.
            int id = GetNextId();
            m_handleToEntityId[i] = id;
            string key = GetFaceKey(face, i);

            if (m_pointValueToId.TryGetValue(key, out int existingId))
            {
                m_handleToEntityId[i] = existingId;
            }
            else
            {
                WriteFace(face, id);
                m_pointValueToId[key] = id;
            }
        }
    }

    private static string Rounded(double value)
    {
        // Six-decimal rounding in the invariant culture makes keys independent of locale and of
        // tiny float noise; for example 1.0000004 and 0.9999996 both become "1".
        return Math.Round(value, 6).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Joins the three rounded coordinates with a resource separator, giving one string per
    /// position for the dedup dictionaries.
    /// </summary>
    private static string GetCoordinatesKey(Vector3D2 vector)
    {
        string separator = ResourceStrings2.GetString(-923330500);
        return Rounded(vector.GetX()) + separator + Rounded(vector.GetY()) + separator + Rounded(vector.GetZ());
    }

    private static string GetVectorKey(Vector3D2 vector)
    {
        // The same delimiters also wrap the rows of the B-spline control point matrix.
        return ResourceStrings2.GetString(-923333573) + GetCoordinatesKey(vector) + ResourceStrings2.GetString(-923333629);
    }

    /// <summary>
    /// Keys a face by its origin, one size value and a direction, all rounded, so faces that agree
    /// on these after rounding share a record.
    /// </summary>
    private static string BuildFaceKey(Vector3D2 origin, double size, Vector3D2 direction)
    {
        return ResourceStrings2.GetString(-923325733) + GetCoordinatesKey(origin)
            + ResourceStrings2.GetString(-923325781) + Rounded(size)
            + ResourceStrings2.GetString(-923325774) + GetCoordinatesKey(direction)
            + ResourceStrings2.GetString(-923333629);
    }

    /// <summary>
    /// Only waves and ellipse faces whose major radius is below 0.001 get geometric keys. Every
    /// other face is keyed by its index, so it is never merged with another face.
    /// </summary>
    private string GetFaceKey(SizedBase face, int index)
    {
        if (face is SinusoidalCurve wave)
        {
            return BuildFaceKey(wave.GetFirstPoint(), wave.GetAmplitude(), wave.GetSecondPoint());
        }

        // A degenerate ellipse is keyed with the same BuildFaceKey as a wave, using its minor
        // radius as the size. WriteFace also writes it in the wave's record format, so such an
        // ellipse and a wave with matching values share one record.
        if (face is EllipseCurve2 ellipse && Math.Abs(ellipse.MajorRadius()) < 0.001)
        {
            return BuildFaceKey(ellipse.GetFirstPoint(), ellipse.MinorRadius(), ellipse.GetSecondPoint());
        }

        return string.Format(ResourceStrings2.GetString(-923325767), index);
    }

    private static string GetCircleKey(Vector3D2 center, Vector3D2 axis, double radius)
    {
        // Rounds center, axis and radius to six places before formatting, so circles that differ
        // only by float noise give the same key.
        return string.Format(ResourceStrings2.GetString(-923325481), new object[]
        {
            Math.Round(center.GetX(), 6), Math.Round(center.GetY(), 6), Math.Round(center.GetZ(), 6),
            Math.Round(axis.GetX(), 6), Math.Round(axis.GetY(), 6), Math.Round(axis.GetZ(), 6),
            Math.Round(radius, 6)
        });
    }

    /// <summary>
    /// Full circles and elliptical arcs whose two radii differ by less than 1e-6 share the circle
    /// key format, so a circular arc can reuse the record of a circle with the same center, U axis
    /// and radius. The V axis is not part of the key.
    /// </summary>
    private string GetPointAndLineKey(ShapeFactoryBase edge)
    {
        if (edge is EllipseCurve circle)
        {
            return GetCircleKey(circle.GetCenter(), circle.GetAxisU(), circle.GetRadius());
        }

        if (edge is EllipticalArc arc && Math.Abs(arc.GetRadiusU() - arc.GetRadiusV()) < 1e-06)
        {
            return GetCircleKey(arc.GetCenter(), arc.GetAxisU(), arc.GetRadiusU());
        }

        return null;
    }

    /// <summary>
    /// Writes a placement record from an origin and two axes and returns its id. The origin always
    /// gets a fresh point record, while the axes go through the vector cache. On a fresh writer
    /// with new axes: origin 1, axisU 2, axisV 3, frame 4.
    /// </summary>
    private int WriteFrame(Vector3D2 origin, Vector3D2 axisU, Vector3D2 axisV)
    {
        int originId = GetNextId();
        int axisUId = GetOrWriteVector(axisU);
        int axisVId = GetOrWriteVector(axisV);
        int frameId = GetNextId();
        // The origin is written after the axes, but its id was taken first, so ids and file order
        // differ here.
        WritePoint(originId, origin);
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325868), frameId, originId, axisUId, axisVId));
        return frameId;
    }

    /// <summary>
    /// Writes the geometry record for one edge under an id already chosen by the caller, which may
    /// be lower than the ids of the records it refers to. Circular records are registered in
    /// m_strValueToId under key so later equal edges reuse them.
    /// </summary>
    private void WritePointAndLine(ShapeFactoryBase g, int id, string key)
    {
        if (g is LinearFunction line)
        {
            // A line becomes a direction vector (deduplicated), a curve record that refers to it,
            // a point for the origin, and a line record under id that joins point and curve.
            int directionId = GetOrWriteVector(line.Delta());
            int curveId = GetNextId();
            int pointId = GetNextId();
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325801), curveId, directionId));
            WritePoint(pointId, line.Origin());
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325835), id, pointId, curveId));
            return;
        }

        if (g is EllipseCurve circle)
        {
            int frameId = WriteFrame(circle.GetCenter(), circle.GetAxisU(), circle.GetAxisV());
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325952), id, frameId, FormatDouble(circle.GetRadius())));
            if (key != null)
            {
                m_strValueToId[key] = id;
            }
            return;
        }

        if (g is EllipticalArc arc)
        {
            int frameId = WriteFrame(arc.GetCenter(), arc.GetAxisU(), arc.GetAxisV());
            // The same tolerance as GetPointAndLineKey, so an arc that got a circle key is also
            // written in the circle's record format.
            if (Math.Abs(arc.GetRadiusU() - arc.GetRadiusV()) < 1e-06)
            {
                m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325952), id, frameId, FormatDouble(arc.GetRadiusU())));
                if (key != null)
                {
                    m_strValueToId[key] = id;
                }
                return;
            }

            // An arc with unequal radii is written with both radii, U then V, and is not
            // registered for reuse.
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325458), id, frameId, FormatDouble(arc.GetRadiusU()), FormatDouble(arc.GetRadiusV())));
            return;
        }

        if (g is NurbsCurve nurb)
        {
            WriteNurb(nurb, id);
        }
    }

    /// <summary>
    /// Writes each control point as its own record without dedup, then one curve record that lists
    /// references to those points, the degree, flags, the knot multiplicities and the knot values,
    /// joined with the shared separator.
    /// </summary>
    private void WriteNurb(NurbsCurve nurb, int id)
    {
        string separator = ResourceStrings2.GetString(-923330500);

        var pointIds = new List<int>();
        for (int i = 0; i < nurb.GetControlPoints().Length; i++)
        {
            int ptId = GetNextId();
            WritePoint(ptId, nurb.GetControlPoints()[i]);
            pointIds.Add(ptId);
        }

        var pointRefs = new List<string>();
        for (int j = 0; j < pointIds.Count; j++)
        {
            pointRefs.Add(string.Format(ResourceStrings2.GetString(-923325517), pointIds[j]));
        }
        string points = string.Join(separator, pointRefs);

        // The rational field always takes the fixed string that WriteBSplineSurface also uses for
        // surfaces without weights.
        string isRational = ResourceStrings2.GetString(-923325512);
        string closedStr = nurb.IsClosed() ? ResourceStrings2.GetString(-923325542) : ResourceStrings2.GetString(-923325548);
        // The periodic field always takes the same string that the closed field uses for an open
        // curve.
        string periodicStr = ResourceStrings2.GetString(-923325548);
        string multiplicities = string.Join<int>(separator, nurb.GetMultiplicities());

        var knotTexts = new List<string>();
        for (int k = 0; k < nurb.GetKnots().Length; k++)
        {
            knotTexts.Add(FormatDouble(nurb.GetKnots()[k]));
        }
        string knots = string.Join(separator, knotTexts);

        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325600), new object[]
        {
            id, nurb.GetDegree(), points, isRational, closedStr, periodicStr, multiplicities, knots
        }));
    }

    /// <summary>
    /// Turns a knot vector into the number of times each distinct value repeats, treating values
    /// within 1e-10 of the first value of a run as equal; for example [0, 0, 0, 0.5, 1, 1] gives
    /// [3, 1, 2]. An empty input gives an empty array.
    /// </summary>
    private static int[] CalculateRunLengths(double[] doubles)
    {
        if (doubles.Length == 0)
        {
            return Array.Empty<int>();
        }

        var lengths = new List<int>();
        double current = doubles[0];
        int count = 1;
        for (int i = 1; i < doubles.Length; i++)
        {
            if (Math.Abs(doubles[i] - current) < 1e-10)
            {
                count++;
            }
            else
            {
                lengths.Add(count);
                current = doubles[i];
                count = 1;
            }
        }
        lengths.Add(count);
        return lengths.ToArray();
    }

    /// <summary>
    /// Chooses the record format by the face's runtime type, writing a frame first and then the
    /// surface record that refers to it under id.
    /// </summary>
    private void WriteFace(SizedBase face, int id)
    {
        if (face is GeodesicPlane plane)
        {
            // A plane's frame uses its normal as the first axis and a fixed X direction as the
            // second.
            int frameId = WriteFrame(plane.GetFirstPoint(), plane.Normal(), new Vector3D2(1d, 0d, 0d));
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325692), id, frameId));
            return;
        }

        if (face is SinusoidalCurve wave)
        {
            int frameId = WriteFrame(wave.GetFirstPoint(), wave.GetSecondPoint(), wave.GetThirdPoint());
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325209), id, frameId, FormatDouble(wave.GetAmplitude())));
            return;
        }

        if (face is SphericalSurface2 sphere)
        {
            // A sphere gets a fixed Z axis and a fixed negative Y axis; only its center and radius
            // come from the face.
            int frameId = WriteFrame(sphere.GetCenter(), new Vector3D2(0d, 0d, 1d), new Vector3D2(0d, -1d, 0d));
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325240), id, frameId, FormatDouble(sphere.GetRadius())));
            return;
        }

        if (face is EllipseCurve2 ellipse)
        {
            int frameId = WriteFrame(ellipse.GetFirstPoint(), ellipse.GetSecondPoint(), ellipse.GetThirdPoint());
            // The same 0.001 threshold as GetFaceKey: a near-zero major radius is written in the
            // wave's format with the minor radius as the size.
            if (Math.Abs(ellipse.MajorRadius()) < 0.001)
            {
                m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325209), id, frameId, FormatDouble(ellipse.MinorRadius())));
                return;
            }

            // A regular ellipse lists the minor radius before the major radius.
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325253), id, frameId, FormatDouble(ellipse.MinorRadius()), FormatDouble(ellipse.MajorRadius())));
            return;
        }

        if (face is EllipseSurface surface)
        {
            int frameId = WriteFrame(surface.GetCenter(), surface.GetSecondPoint(), surface.GetThirdPoint());
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325332), id, frameId, FormatDouble(surface.GetMajorRadius()), FormatDouble(surface.GetMinorRadius())));
            // Periodic surfaces are remembered by record id so WriteRegion can invert the sense of
            // regions on them.
            if (surface.IsPeriodic())
            {
                m_arcClockWiseIds.Add(id);
            }
            return;
        }

        if (face is BSplineSurface2 spline)
        {
            WriteBSplineSurface(spline, id);
        }
    }

    /// <summary>
    /// Writes every control point as its own record in row-major order and keeps a reference string
    /// for each. It then builds the point matrix, multiplicities and knot lists. A surface with
    /// weights gets one compound record with several parts; any other surface gets a single flat
    /// record.
    /// </summary>
    private void WriteBSplineSurface(BSplineSurface2 surface, int id)
    {
        string separator = ResourceStrings2.GetString(-923330500);
        string open = ResourceStrings2.GetString(-923333573);
        string close = ResourceStrings2.GetString(-923333629);
        int rowCount = surface.GetControlPoints().GetLength(0);
        int columnCount = surface.GetControlPoints().GetLength(1);

        string[,] handles = new string[rowCount, columnCount];
        for (int i = 0; i < rowCount; i++)
        {
            for (int j = 0; j < columnCount; j++)
            {
                int ptId = GetNextId();
                WritePoint(ptId, surface.GetControlPoints()[i, j]);
                handles[i, j] = string.Format(ResourceStrings2.GetString(-923325517), ptId);
            }
        }

        var rows = new List<string>();
        for (int i = 0; i < rowCount; i++)
        {
            var pointsRow = new List<string>();
            // Each row is wrapped in the vector key delimiters, so the matrix text is a list of
            // bracketed rows.
            for (int j = 0; j < columnCount; j++) pointsRow.Add(handles[i, j]);
            rows.Add(open + string.Join(separator, pointsRow) + close);
        }
        string pointsMatrix = string.Join(separator, rows);

        string isRational = surface.GetHasWeights() ? ResourceStrings2.GetString(-923325348) : ResourceStrings2.GetString(-923325512);
        // Given multiplicities are used when present; otherwise they are derived from the knot
        // vector by CalculateRunLengths.
        int[] uCounts = surface.GetUMultiplicities().Length != 0 ? surface.GetUMultiplicities() : CalculateRunLengths(surface.GetUKnots());
        int[] vCounts = surface.GetVMultiplicities().Length != 0 ? surface.GetVMultiplicities() : CalculateRunLengths(surface.GetVKnots());

        var uKnotTexts = new List<string>();
        for (int u = 0; u < surface.GetUKnots().Length; u++) uKnotTexts.Add(FormatDouble(surface.GetUKnots()[u]));
        string uKnots = string.Join(separator, uKnotTexts);

        var vKnotTexts = new List<string>();
        for (int v = 0; v < surface.GetVKnots().Length; v++) vKnotTexts.Add(FormatDouble(surface.GetVKnots()[v]));
        string vKnots = string.Join(separator, vKnotTexts);

        string uCountsText = string.Join<int>(separator, uCounts);
        string vCountsText = string.Join<int>(separator, vCounts);

        if (surface.GetHasWeights())
        {
            // Weights are laid out row by row like the control point matrix, so the two grids line
            // up position by position.
            var weightRows = new List<string>();
            for (int i = 0; i < rowCount; i++)
            {
                var weightRow = new List<string>();
                for (int j = 0; j < columnCount; j++) weightRow.Add(FormatDouble(surface.GetWeights()[i, j]));
                weightRows.Add(open + string.Join(separator, weightRow) + close);
            }
            string weights = string.Join(separator, weightRows);

            string periodicStr = surface.GetForceVPeriodic() ? ResourceStrings2.GetString(-923325542) : ResourceStrings2.GetString(-923325548);
            string form = string.Format(ResourceStrings2.GetString(-923325422), new object[]
            {
                surface.GetUDegree(), surface.GetVDegree(), pointsMatrix,
                ResourceStrings2.GetString(-923325512), ResourceStrings2.GetString(-923325548), periodicStr
            });
            // The two leading values are fixed at 3, whatever the surface's degrees are.
            string knotInfo = string.Format(ResourceStrings2.GetString(-923324980), new object[] { 3, 3, uCountsText, uKnots, vKnots });
            string weightInfo = ResourceStrings2.GetString(-923325063) + weights + ResourceStrings2.GetString(-923325145);
            string lineBreak = ResourceStrings2.GetString(-923334665);
            // The weighted record body is the form, knot and weight parts plus fixed resource
            // parts, joined by the line break string and wrapped in the outer delimiters.
            string body = open + ResourceStrings2.GetString(-923325382)
                + lineBreak + form
                + lineBreak + knotInfo
                + lineBreak + ResourceStrings2.GetString(-923325025)
                + lineBreak + weightInfo
                + lineBreak + ResourceStrings2.GetString(-923325138)
                + lineBreak + ResourceStrings2.GetString(-923325184)
                + close;
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923325168), id, body));
            return;
        }

        // A surface without weights takes this single record, with U and V data listed side by
        // side.
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923324690), new object[]
        {
            id, surface.GetUDegree(), surface.GetVDegree(), pointsMatrix, isRational, uCountsText, vCountsText, uKnots, vKnots
        }));
    }

    /// <summary>
    /// Writes one vertex record for each distinct node position, rounded to six places. A node at
    /// an already seen position maps to that first vertex. Nodes without a literal position get no
    /// entry in m_pointToId, so loops that refer to them find no vertex.
    /// </summary>
    private void CollectNodes()
    {
        var vertexByKey = new Dictionary<string, int>();
        for (int i = 0; i < m_doc.GetNodes().Count; i++)
        {
            ValueReference node = m_doc.GetNodes()[i];
            if (node.GetLiteral() != null)
            {
                Vector3D2 position = node.GetLiteral();
                // The key uses the invariant culture, so the same position always gives the same
                // key whatever the current locale.
                string key = string.Format(CultureInfo.InvariantCulture, ResourceStrings2.GetString(-923324794),
                    Math.Round(position.GetX(), 6), Math.Round(position.GetY(), 6), Math.Round(position.GetZ(), 6));

                if (vertexByKey.TryGetValue(key, out int existingId))
                {
                    m_pointToId[i] = existingId;
                }
                else
                {
                    // The point itself also goes through the point cache, so a position shared
                    // with a frame-free point record reuses that record.
                    int ptId = GetOrWritePoint(position);
                    int vertexId = GetNextId();
                    m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923324782), vertexId, ptId));
                    m_pointToId[i] = vertexId;
                    vertexByKey[key] = vertexId;
                }
            }
        }
    }

    private void WriteVertex(ValueReference node, int id)
    {
        if (node.GetLiteral() != null)
        {
            int ptId = GetOrWritePoint(node.GetLiteral());
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923324782), id, ptId));
        }
    }

    /// <summary>
    /// True only for a value that indexes into the node list; null, negative and too-large values
    /// give false.
    /// </summary>
    private bool IsNodeReference(int? reference)
    {
        return reference.HasValue && reference.Value >= 0 && reference.Value < m_doc.GetNodes().Count;
    }

    /// <summary>
    /// Same range check as IsNodeReference, returning the node or null.
    /// </summary>
    private ValueReference GetNode(int? reference)
    {
        return reference.HasValue && reference.Value >= 0 && reference.Value < m_doc.GetNodes().Count ? m_doc.GetNodes()[reference.Value] : null;
    }

    /// <summary>
    /// Uses the coordinates unrounded, unlike the vertex keys. A node that is null or has no
    /// literal gets one fixed key, so all such endpoints count as equal when loops are grouped.
    /// </summary>
    private static string GetNodeKey(ValueReference node)
    {
        if (node?.GetLiteral() != null)
        {
            Vector3D2 position = node.GetLiteral();
            return string.Format(ResourceStrings2.GetString(-923324862), position.GetX(), position.GetY(), position.GetZ());
        }
        return ResourceStrings2.GetString(-923324802);
    }

    /// <summary>
    /// Groups loops by edge index and the keys of their two end nodes, then writes one loop record
    /// per group and maps every member loop to it. Loops whose edge has no geometry id, or with
    /// neither end a valid node, are left out and get no entry in m_vectorToId.
    /// </summary>
    private void WriteLoops()
    {
        // Must run first, since the sense lookup below reads the flags it sets.
        ResetLoopSenses();

        var groups = new Dictionary<(int, string, string), List<int>>();
        for (int i = 0; i < m_doc.GetLoops().Count; i++)
        {
            AxisRangeOptions loop = m_doc.GetLoops()[i];
            if (!m_handleToGeometryId.ContainsKey(loop.GetEndIndex()))
            {
                continue;
            }

            bool hasStart = IsNodeReference(loop.GetStartRef());
            bool hasEnd = IsNodeReference(loop.GetEndRef());
            if (hasStart || hasEnd)
            {
                string startKey = GetNodeKey(GetNode(loop.GetStartRef()));
                string endKey = GetNodeKey(GetNode(loop.GetEndRef()));
                // Two loops that use the same edge between the same end positions fall into one
                // group and share a single record.
                var key = (loop.GetEndIndex(), startKey, endKey);
                if (!groups.ContainsKey(key))
                {
                    groups[key] = new List<int>();
                }
                groups[key].Add(i);
            }
        }

        var loopIds = new Dictionary<int, int>();
        foreach (KeyValuePair<(int, string, string), List<int>> group in groups)
        {
            List<int> members = group.Value;
            // The first member stands in for the group; the others have the same edge and end keys
            // by construction.
            AxisRangeOptions loop = m_doc.GetLoops()[members[0]];
            if (!m_handleToGeometryId.ContainsKey(loop.GetEndIndex()))
            {
                continue;
            }

            ValueReference start = GetNode(loop.GetStartRef());
            ValueReference end = GetNode(loop.GetEndRef());
            int startId = start != null && m_pointToId.ContainsKey(start.GetIndex()) ? m_pointToId[start.GetIndex()] : 0;
            int endId = end != null && m_pointToId.ContainsKey(end.GetIndex()) ? m_pointToId[end.GetIndex()] : 0;
            // A missing end vertex falls back to the start, giving a closed loop on one vertex;
            // for example start vertex 5 with no end gives both references 5. With both missing,
            // both are 0 and FormatReference writes the empty form.
            if (endId == 0)
            {
                endId = startId;
            }

            int edgeId = m_handleToGeometryId[loop.GetEndIndex()];
            // After ResetLoopSenses every loop index maps to true, and an index not in the map
            // also defaults to true.
            bool forward = m_arcClockWiseMap.TryGetValue(loop.GetStartIndex(), out bool sense) ? sense : true;
            string senseText = forward ? ResourceStrings2.GetString(-923325542) : ResourceStrings2.GetString(-923325548);
            int loopId = GetNextId();
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923324889), new object[]
            {
                loopId, FormatReference(startId), FormatReference(endId), edgeId, senseText
            }));

            foreach (int member in members)
            {
                loopIds[member] = loopId;
            }
        }

        foreach (KeyValuePair<int, int> pair in loopIds)
        {
            // Published only after all groups are written, so the map holds loop record ids for
            // every grouped loop.
            m_vectorToId[pair.Key] = pair.Value;
        }
    }

    private void ResetLoopSenses()
    {
        for (int i = 0; i < m_doc.GetLoops().Count; i++)
        {
            m_arcClockWiseMap[i] = true;
        }
    }

    /// <summary>
    /// Gives every segment an id in index order, even one whose member list ends up empty, so
    /// regions can always find a segment that exists.
    /// </summary>
    private void WriteSegments()
    {
        for (int i = 0; i < m_doc.GetSegments().Count; i++)
        {
            IndexedPath segment = m_doc.GetSegments()[i];
            int id = GetNextId();
            m_doubleToId[i] = id;
            WriteSegment(segment, id);
        }
    }

    private void WriteSegment(IndexedPath segment, int id)
    {
        var references = new List<string>();
        // A null limit becomes -1 in the lookup key, so such segments only match keys stored with
        // -1.
        int limit = segment.GetLimit() ?? -1;
        for (int i = 0; i < segment.GetIndices().Length; i++)
        {
            int index = segment.GetIndices()[i];
            string key = string.Format(ResourceStrings2.GetString(-923324538), limit, index);
            // Indices without a stored key are skipped, not written as empty references.
            if (m_segmentKeyToId.ContainsKey(key))
            {
                references.Add(ResourceStrings2.GetString(-923331296) + m_segmentKeyToId[key].ToString());
            }
        }

        // A segment with no resolved members is still written, with an empty member list.
        string members = references.Count > 0 ? string.Join(ResourceStrings2.GetString(-923330500), references) : string.Empty;
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923324536), id, members));
    }

    /// <summary>
    /// Allocates a region id before WriteRegion checks its face and outer segment, so a skipped
    /// region still uses up an id.
    /// </summary>
    private void WriteRegions()
    {
        for (int i = 0; i < m_doc.GetColors().Count; i++)
        {
            RegionSampler region = m_doc.GetColors()[i];
            int id = GetNextId();
            m_stringToId[i] = id;
            WriteRegion(region, id, i);
        }
    }

    /// <summary>
    /// Writes one reference record for the outer segment and one for each inner segment that has an
    /// id, then the region record that lists those references together with the face id and a sense
    /// flag.
    /// </summary>
    private void WriteRegion(RegionSampler region, int id, int index)
    {
        int faceId = m_handleToEntityId.ContainsKey(region.GetFaceIndex()) ? m_handleToEntityId[region.GetFaceIndex()] : 0;
        int outerId = m_doubleToId.ContainsKey(region.GetOuterIndex()) ? m_doubleToId[region.GetOuterIndex()] : 0;
        // A region whose face or outer segment has no id writes nothing. The id its caller
        // allocated is removed from m_stringToId, so the region list does not refer to it.
        if (faceId <= 0 || outerId <= 0)
        {
            m_stringToId.Remove(index);
            return;
        }

        var references = new List<string>();
        int outerRefId = GetNextId();
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923324554), outerRefId, outerId));
        references.Add(string.Format(ResourceStrings2.GetString(-923325517), outerRefId));

        foreach (int inner in region.GetInnerIndices())
        {
            // Inner boundaries whose segment index has no id are dropped without a reference.
            if (m_doubleToId.ContainsKey(inner))
            {
                int segmentId = m_doubleToId[inner];
                int refId = GetNextId();
                m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923324554), refId, segmentId));
                references.Add(string.Format(ResourceStrings2.GetString(-923325517), refId));
            }
        }

        bool isDefaultKind = region.GetKind() == GroupKind2.Default;
        bool isPeriodic = m_arcClockWiseIds.Contains(faceId);
        // The sense is the XOR of the region kind and the face's periodic flag: a default region
        // on a normal face and a non-default region on a periodic face get the first string, and
        // the other two cases get the second.
        string senseText = isDefaultKind != isPeriodic ? ResourceStrings2.GetString(-923325542) : ResourceStrings2.GetString(-923325548);
        string members = string.Join(ResourceStrings2.GetString(-923330500), references);
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923324592), new object[] { id, members, faceId, senseText }));
    }

    /// <summary>
    /// Lists the regions that were written, in region index order, and writes nothing when there
    /// are none, so WriteRegionListOwner can test m_doubleArrayToId for key 0.
    /// </summary>
    private void WriteRegionList()
    {
        var references = new List<string>();
        for (int i = 0; i < m_doc.GetColors().Count; i++)
        {
            if (m_stringToId.ContainsKey(i))
            {
                references.Add(ResourceStrings2.GetString(-923331296) + m_stringToId[i].ToString());
            }
        }

        if (references.Count > 0)
        {
            int id = GetNextId();
            m_doubleArrayToId[0] = id;
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923324671), id, string.Join(ResourceStrings2.GetString(-923330500), references)));
        }
    }

    /// <summary>
    /// Writes the owner only when a region list exists, referring to it by the stored id.
    /// </summary>
    private void WriteRegionListOwner()
    {
        if (m_doubleArrayToId.ContainsKey(0))
        {
            int listId = m_doubleArrayToId[0];
            int id = GetNextId();
            m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923328274), id, listId));
        }
    }

    /// <summary>
    /// Writes the fixed chain of document records that tie the model together under m_groupName.
    /// All ids of the first block are allocated before any of those records is written, so records
    /// can refer forward to ids not yet written.
    /// </summary>
    private void WriteDocumentRecords()
    {
        // Captured before any id is allocated here, so it is the highest id used by the model
        // records and is passed to the content record.
        int lastEntityId = m_idCounter;
        int recordId = GetNextId();
        int listId = GetNextId();
        int itemId = GetNextId();
        int groupId = GetNextId();
        int firstMemberId = GetNextId();
        int secondMemberId = GetNextId();
        int combinedId = GetNextId();
        int modelRecordId = GetNextId();
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923328293), recordId, listId));
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923328443), listId));
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923328483), itemId, listId));
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923328055), new object[] { groupId, m_groupName, m_groupName, itemId }));
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923328068), firstMemberId, m_groupName, groupId));
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923328134), secondMemberId, m_groupName, listId));
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923328252), new object[] { combinedId, m_groupName, firstMemberId, secondMemberId }));
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923327745), modelRecordId, m_groupName, combinedId));

        int firstSettingId = GetNextId();
        int secondSettingId = GetNextId();
        int thirdSettingId = GetNextId();
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923327809), firstSettingId));
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923327878), secondSettingId));
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923327995), thirdSettingId));

        int settingsListId = GetNextId();
        // The settings list refers only to the first setting, while the settings record below
        // refers to all three.
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923327539), settingsListId, firstSettingId));
        int settingsId = GetNextId();
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923327738), new object[] { settingsId, settingsListId, firstSettingId, secondSettingId, thirdSettingId }));
        int contentId = GetNextId();
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923327369), contentId, lastEntityId, settingsId));
        int rootId = GetNextId();
        // The root record refers to the model record and the content record, which closes the
        // chain.
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923327452), rootId, modelRecordId, contentId));
    }

    /// <summary>
    /// Writes a point under a given id with no dedup; GetOrWritePoint uses the same record format
    /// through its cache.
    /// </summary>
    private void WritePoint(int id, Vector3D2 point)
    {
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923327461), new object[]
        {
            id, FormatDouble(point.GetX()), FormatDouble(point.GetY()), FormatDouble(point.GetZ())
        }));
    }

    /// <summary>
    /// Returns the id of an existing direction record with the same rounded key, or writes a new
    /// one and caches it. The record holds the exact coordinates of the first vector seen with that
    /// key.
    /// </summary>
    private int GetOrWriteVector(Vector3D2 vector)
    {
        string key = GetVectorKey(vector);
        if (m_vectorValueToId.TryGetValue(key, out int id)) return id;

        id = GetNextId();
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923327029), new object[]
        {
            id, FormatDouble(vector.GetX()), FormatDouble(vector.GetY()), FormatDouble(vector.GetZ())
        }));
        m_vectorValueToId[key] = id;
        return id;
    }

    /// <summary>
    /// Point counterpart of GetOrWriteVector, with its own cache, so points and vectors never share
    /// records.
    /// </summary>
    private int GetOrWritePoint(Vector3D2 point)
    {
        string key = GetVectorKey(point);
        if (m_intValueToId.TryGetValue(key, out int id)) return id;

        id = GetNextId();
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923327461), new object[]
        {
            id, FormatDouble(point.GetX()), FormatDouble(point.GetY()), FormatDouble(point.GetZ())
        }));
        m_intValueToId[key] = id;
        return id;
    }

    /// <summary>
    /// Returns a cached vertex for the rounded position, or writes a vertex record over a cached or
    /// new point.
    /// </summary>
    private int GetOrWriteVertex(Vector3D2 point)
    {
        string key = GetVectorKey(point);
        if (m_dblValueToId.TryGetValue(key, out int existingId)) return existingId;

        int ptId = GetOrWritePoint(point);
        int id = GetNextId();
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923324782), id, ptId));
        m_dblValueToId[key] = id;
        return id;
    }

    private void WriteVector(int id, Vector3D2 vector)
    {
        m_writer.WriteLine(string.Format(ResourceStrings2.GetString(-923327029), new object[]
        {
            id, FormatDouble(vector.GetX()), FormatDouble(vector.GetY()), FormatDouble(vector.GetZ())
        }));
    }

    /// <summary>
    /// Positive ids become a reference; 0 or below gives a fixed resource form for a missing
    /// record.
    /// </summary>
    private static string FormatReference(int id)
    {
        if (id > 0)
        {
            return string.Format(ResourceStrings2.GetString(-923325517), id);
        }
        return ResourceStrings2.GetString(-923336345);
    }

    /// <summary>
    /// Formats with a resource format string in the invariant culture and appends a suffix when the
    /// text has neither a decimal point nor an exponent, so whole numbers are never written as bare
    /// integers.
    /// </summary>
    private static string FormatDouble(double value)
    {
        string text = value.ToString(ResourceStrings2.GetString(-923327055), CultureInfo.InvariantCulture);
        if (text.IndexOf('.') < 0 && text.IndexOf('E') < 0 && text.IndexOf('e') < 0)
        {
            text += ResourceStrings2.GetString(-923327097);
        }
        return text;
    }

    /// <summary>
    /// Mirrors the header's section marker, then writes the final line; WriteModel flushes after
    /// this.
    /// </summary>
    private void WriteFooter()
    {
        m_writer.WriteLine(ResourceStrings2.GetString(-923325755));
        m_writer.WriteLine(ResourceStrings2.GetString(-923327090));
    }
}
