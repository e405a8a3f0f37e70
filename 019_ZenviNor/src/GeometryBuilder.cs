/*
 * Collects a vertex list with no duplicates, plus edges, arcs and curves, and grows a bounding box
 * over each newly added vertex. Vertices come first, and each add returns an index that later
 * AddEdge calls refer to. Arcs and curves have no add methods; callers fill the returned
 * collections directly. Every accessor returns the live field, not a copy.
 */
using System.Collections.Generic;

internal sealed class GeometryBuilder
{
    private readonly List<RoundedPoint2D> vertices;
    private readonly List<Dimensions32> edges;
    private readonly List<PointKey2> arcs;
    private readonly List<IndexedPoint2> curves;
    private readonly BoundingBox7 bounds;

    internal GeometryBuilder(int capacity)
    {
        this.vertices = new List<RoundedPoint2D>(capacity);
        this.edges = new List<Dimensions32>();
        this.arcs = new List<PointKey2>();
        this.curves = new List<IndexedPoint2>();
        this.bounds = new BoundingBox7();
    }

    internal BoundingBox7 Bounds()
    {
        return this.bounds;
    }

    internal IList<RoundedPoint2D> Vertices()
    {
        return this.vertices;
    }

    internal bool HasEdges()
    {
        return this.edges.Count > 0;
    }

    internal ICollection<Dimensions32> Edges()
    {
        return this.edges;
    }

    internal ICollection<PointKey2> Arcs()
    {
        return this.arcs;
    }

    internal ICollection<IndexedPoint2> Curves()
    {
        return this.curves;
    }

    internal int AddVertex(double x, double y, int index)
    {
        return this.AddVertexWithIndex(x, y, 0, index);
    }

    internal int AddVertexWithIndex(double x, double y, int group, int index)
    {
        RoundedPoint2D vertex = new RoundedPoint2D(x, y, group, index);
        // Contains and IndexOf rely on RoundedPoint2D equality, so each add is a linear scan. When
        // an equal vertex already exists, the bounds stay unchanged and the stored vertex's index
        // is returned, not the index passed in.
        if (!this.vertices.Contains(vertex))
        {
            this.vertices.Add(vertex);
            this.bounds.IncludePoint(x, y);
        }

        return this.vertices[this.vertices.IndexOf(vertex)].GetIndex2();
    }

    internal void AddEdge(int start, int end)
    {
        this.AddEdgeWithWeight(start, end, 0);
    }

    internal void AddEdgeWithWeight(int start, int end, int weight)
    {
        // Self-loops and negative endpoints are rejected; duplicate edges and indices beyond the
        // vertex count are not checked.
        if (start == end || start < 0 || end < 0)
        {
            throw new System.NotSupportedException(ResourceStrings2.GetString(-923463536));
        }

        this.edges.Add(new Dimensions32(start, end, weight));
    }
}
