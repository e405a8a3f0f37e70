/*
 * Turns a sphere node into wireframe polylines: a 33 x 33 grid of points is sampled over the
 * sphere, moved by the combined transform and cut into horizontal bands. Both public entry points
 * share CollectTiles; BuildSurface wraps each band in a polyline, while BuildPointLists returns
 * the raw point arrays. GetOrientation derives a rotation from the node's direction vector, and
 * that rotation is the last factor of the transform.
 */
using System;
using System.Collections.Generic;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class SphereTileRasterizer : PathOrderOptimizer
{
    /// <summary>
    /// Each band spans four grid rows, and each step along a band covers four columns.
    /// </summary>
    private const int TileStep = 4;
    private const int GridSize = 33;
    private const int AnglePrecision = 5;

    public override ShapeGroup BuildSurface(ValueNode node, Dictionary<int, ValueNode> nodes, Matrix4 transform, Matrix4 viewTransform, ModelGraph graph, CadRenderer renderer, TransformEntry entry, RasterizationQualityValue quality)
    {
        ShapeGroup result = new ShapeGroup();
        foreach (Vector3D2[] tile in CollectTiles(node, transform, viewTransform, quality))
        {
            PathGeometry3 polyline = CreatePolyline(tile);
            result.AddChild(polyline);
        }

        return result;
    }

    public override List<Vector3D2[]> BuildPointLists(ValueNode node, Dictionary<int, ValueNode> nodes, Matrix4 transform, Matrix4 viewTransform, ModelGraph graph, CadRenderer renderer, TransformEntry entry, RasterizationQualityValue quality)
    {
        return CollectTiles(node, transform, viewTransform, quality);
    }

    /// <summary>
    /// The grid has 33 rows and columns, so the row loop visits 4, 8, up to 32 and yields 8 bands.
    /// In each band, every column step adds 12 points: down the left edge from row-4 to row-1,
    /// along the bottom row from column-4 to column-1, then up the right edge from row to row-3.
    /// That gives 8 steps of 12, or 96 points per band, as one zigzag path.
    /// </summary>
    private static List<Vector3D2[]> CollectTiles(ValueNode node, Matrix4 transform, Matrix4 viewTransform, RasterizationQualityValue quality)
    {
        WeightedPoint sphere = (WeightedPoint)node;
        Matrix4 orientation = GetOrientation(sphere);
        // The node position supplies the per-axis scale; the orientation comes last in the
        // product.
        Matrix4 fullTransform = transform
            * Matrix4.Scaling(sphere.GetPosition().X, sphere.GetPosition().Y, sphere.GetPosition().Z)
            * viewTransform
            * orientation;
        Vector3D2[,] grid = BuildGrid(sphere.GetWeight(), fullTransform, quality);

        List<Vector3D2[]> tiles = new List<Vector3D2[]>();
        for (int row = TileStep; row < grid.GetLength(0); row += TileStep)
        {
            List<Vector3D2> points = new List<Vector3D2>();
            for (int column = TileStep; column < grid.GetLength(1); column += TileStep)
            {
                for (int offset = 0; offset < TileStep; offset++)
                {
                    points.Add(grid[row - TileStep + offset, column - TileStep]);
                }

                for (int offset = 0; offset < TileStep; offset++)
                {
                    points.Add(grid[row, column - TileStep + offset]);
                }

                for (int offset = 0; offset < TileStep; offset++)
                {
                    points.Add(grid[row - offset, column]);
                }
            }

            tiles.Add(points.ToArray());
        }

        return tiles;
    }

    private static Vector3D2[,] BuildGrid(float radius, Matrix4 transform, RasterizationQualityValue quality)
    {
        Vector3D2[,] grid = new Vector3D2[GridSize, GridSize];
        int rows = grid.GetLength(0);
        int columns = grid.GetLength(1);
        for (int row = 0; row < rows; row++)
        {
            for (int column = 0; column < columns; column++)
            {
                // Dividing by 32 makes the first and last rows and columns land on 0 and 180
                // degrees and on 0 and 360 degrees: row 4 is 22.5 degrees and each column step is
                // 11.25 degrees.
                Point3D point = Point3D.Spherical(radius, row * 180d / (rows - 1), column * 360d / (columns - 1));
                grid[row, column] = PointQuantizer2.Quantize(point, transform, null, quality);
            }
        }

        return grid;
    }

    /// <summary>
    /// With the axis fixed at (0, 0, 1), lengthYZ is 1 and both base angles are pi/2. For a
    /// direction of (0, 0, 1), pitch and yaw are 0 and the result is a rotation about X by -90
    /// degrees. A negative Z flips the sign of both angles. When |Y| exceeds 1, the
    /// default-constructed matrix is returned.
    /// </summary>
    private static Matrix4 GetOrientation(WeightedPoint sphere)
    {
        const float axisX = 0f;
        const float axisY = 0f;
        const float axisZ = 1f;

        Matrix4 orientation = new Matrix4();
        double directionX = sphere.GetPosition3().X;
        double directionY = sphere.GetPosition3().Y;
        float lengthYZ = (float)Math.Sqrt(axisY * axisY + axisZ * axisZ);

        if (Math.Abs(directionY) <= lengthYZ && Math.Abs(lengthYZ) > 0.0001f)
        {
            float baseAngle = (float)(Math.Sign(axisZ) * Math.Acos(axisY / lengthYZ));
            float pitch = (float)(Math.Acos(directionY / lengthYZ) - baseAngle);
            float rotatedZ = (float)(axisY * Math.Sin(pitch) + axisZ * Math.Cos(pitch));
            double length = Math.Sqrt(axisX * axisX + rotatedZ * rotatedZ);
            // Rounding to five places before Acos trims ratios that land a hair above 1 through
            // float error.
            float baseYaw = (float)Math.Acos(Math.Round(axisX / length, AnglePrecision));
            float yaw = (float)Math.Acos(Math.Round(directionX / length, AnglePrecision)) - baseYaw;

            if (sphere.GetPosition3().Z < 0d)
            {
                pitch *= -1f;
                yaw *= -1f;
            }

            float angleX = -90f + GeometryMath.RadiansToDegrees(pitch);
            orientation = Matrix4.RotationY(-GeometryMath.RadiansToDegrees(yaw)) * Matrix4.RotationX(angleX);
        }

        return orientation;
    }
}

/// <summary>
/// Gives each distinct settings string a dense index, starting at 0 in insertion order, and maps it
/// both ways. All access goes through one lock.
/// </summary>
internal sealed class ObjectIndexTable : IDisposable
{
    private readonly Dictionary<int, string> _keysByIndex;
    private readonly Dictionary<string, int> _indicesByKey;
    private readonly Dictionary<string, PixelSettings> _settingsByKey;
    private bool _disposed;
    private readonly object _syncRoot = new object();

    internal ObjectIndexTable()
    {
        _keysByIndex = new Dictionary<int, string>();
        _indicesByKey = new Dictionary<string, int>();
        _settingsByKey = new Dictionary<string, PixelSettings>();
    }

    /// <summary>
    /// An index outside 0..Count-1 returns null instead of throwing.
    /// </summary>
    internal PixelSettings this[int index]
    {
        get
        {
            lock (_syncRoot)
            {
                if (index < 0 || index >= _keysByIndex.Count)
                {
                    return null;
                }

                PixelSettings settings;
                _settingsByKey.TryGetValue(_keysByIndex[index], out settings);
                return settings;
            }
        }
    }

    public void Dispose()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Settings are matched by ToString, so two objects with the same text share one index and only
    /// the first object is kept. Null returns -1.
    /// </summary>
    internal int GetOrAddIndex(PixelSettings settings)
    {
        if (settings == null)
        {
            return -1;
        }

        lock (_syncRoot)
        {
            string key = settings.ToString();
            int index;
            if (_indicesByKey.TryGetValue(key, out index))
            {
                return index;
            }

            index = _keysByIndex.Count;
            _keysByIndex.Add(index, key);
            _indicesByKey.Add(key, index);
            _settingsByKey.Add(key, settings);
            return index;
        }
    }

    /// <summary>
    /// After a clear, the next added settings get index 0 again.
    /// </summary>
    internal void ClearAll()
    {
        lock (_syncRoot)
        {
            _keysByIndex.Clear();
            _indicesByKey.Clear();
            _settingsByKey.Clear();
        }
    }

    /// <summary>
    /// Runs only once; later calls return at the _disposed check.
    /// </summary>
    private void ReleaseResources(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            ClearAll();
        }

        _disposed = true;
    }
}
