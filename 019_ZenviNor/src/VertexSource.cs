/*
 * Presents a polygon's vertices as four kinds of vertex value through explicit interface
 * implementations. A polygon with more than two indices is triangulated around its centroid, and
 * the resulting index list drives every lookup. Each GetVertex maps a position in that list back
 * to the original item. It pairs the item with its note, its per-vertex link vector, or the
 * centroid, depending on the form requested.
 */
using System.Collections.Generic;

internal sealed class VertexSource : IVertexSource<ObjectHandle3>, IVertexSource<Mapping>, IVertexSource<EndpointPair>, IVertexSource<TripleEntry>
{
    private readonly List<int> referVertexIndices;
    private readonly Vector33 offsetRef;
    private readonly ObjectRecord8 triGeomVertTrait;

    public VertexSource(IndexBucket idxGeomVert, ObjectRecord8 triGeomVertTrait)
    {
        // With two or fewer indices there is nothing to triangulate, so offsetRef stays null.
        if (idxGeomVert.indices.Count > 2)
        {
            offsetRef = Vector33.Centroid(triGeomVertTrait.Items, idxGeomVert.indices);
            referVertexIndices = PolygonTriangulator3.Triangulate(triGeomVertTrait.Items, idxGeomVert.indices, offsetRef);
        }
        else
        {
            // This shares the caller's index list rather than copying it.
            referVertexIndices = idxGeomVert.indices;
        }

        this.triGeomVertTrait = triGeomVertTrait;
    }

    /// <summary>
    /// After triangulation the count is the number of triangulated indices, not the original
    /// polygon size.
    /// </summary>
    public int GetVertexCount() => referVertexIndices.Count;

    ObjectHandle3 IVertexSource<ObjectHandle3>.GetVertex(int index)
    {
        var idx = referVertexIndices[index];

        ObjectHandle3 point = new ObjectHandle3(this.triGeomVertTrait.Items[idx]);

        return point;
    }

    EndpointPair IVertexSource<EndpointPair>.GetVertex(int index)
    {
        var idx = referVertexIndices[index];

        EndpointPair point = new EndpointPair(this.triGeomVertTrait.Items[idx],
            GetPositionTransform(idx));

        return point;
    }

    TripleEntry IVertexSource<TripleEntry>.GetVertex(int index)
    {
        var idx = referVertexIndices[index];

        TripleEntry point = new TripleEntry(this.triGeomVertTrait.Items[idx],
            this.triGeomVertTrait.Notes[idx],
            GetPositionTransform(idx));

        return point;
    }

    Mapping IVertexSource<Mapping>.GetVertex(int index)
    {
        var idx = referVertexIndices[index];

        Mapping point = new Mapping(this.triGeomVertTrait.Items[idx],
            this.triGeomVertTrait.Notes[idx]);

        return point;
    }

    /// <summary>
    /// Links are indexed by original item index. When there are no links, every vertex gets the
    /// centroid, which is null for polygons with two or fewer indices.
    /// </summary>
    private Vector33 GetPositionTransform(int index)
    {
        if (this.triGeomVertTrait.HasLinks())
        {
            return this.triGeomVertTrait.Links[index];
        }

        return offsetRef;
    }
}
