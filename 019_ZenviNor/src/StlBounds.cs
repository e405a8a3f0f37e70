using System;
using ZenviNor.FileFormats.Stl.StlObjects;
using ZenviNor.Primitives;

internal sealed class StlBounds
{  
    private readonly Point3D minimum;
    private readonly Point3D maximum;

    public StlBounds(ZenviNor.FileFormats.Stl.StlImage image)
    {           
        // Start values come from float range, so a mesh with no facets yields minimum
        // float.MaxValue and maximum float.MinValue on every axis.
        double minX = float.MaxValue, minY = float.MaxValue, minZ = float.MaxValue;
        double maxX = float.MinValue, maxY = float.MinValue, maxZ = float.MinValue;

        // Only Vertex1 of each facet is measured; the other two vertices do not widen the bounds.
        foreach (TriangularFacet facet in image.Entities)
        {
            minX = Math.Min(minX, facet.Vertex1.X);
            minY = Math.Min(minY, facet.Vertex1.Y);
            minZ = Math.Min(minZ, facet.Vertex1.Z);

            maxX = Math.Max(maxX, facet.Vertex1.X);
            maxY = Math.Max(maxY, facet.Vertex1.Y);
            maxZ = Math.Max(maxZ, facet.Vertex1.Z);
        }
       
        minimum = new Point3D(minX, minY, minZ);
        maximum = new Point3D(maxX, maxY, maxZ);
    }

    public Point3D GetMinimum () => minimum;

    public Point3D GetMaximum() => maximum;      
}
