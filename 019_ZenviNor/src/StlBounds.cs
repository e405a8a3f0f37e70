/*
 * Computes an axis-aligned bounding box over every vertex of every facet in an STL image. The work
 * is done once, in the constructor, which then exposes the two corners.
 */
using System;
using ZenviNor.FileFormats.Stl.StlObjects;
using ZenviNor.Primitives;

internal sealed class StlBounds
{  
    private readonly Point3D minimum;
    private readonly Point3D maximum;

    public StlBounds(ZenviNor.FileFormats.Stl.StlImage image)
    {           
        // Starts from float extremes so that the first facet sets the bounds. An image with no
        // facets leaves minimum at float.MaxValue and maximum at float.MinValue, so minimum
        // exceeds maximum.
        double minX = float.MaxValue, minY = float.MaxValue, minZ = float.MaxValue;
        double maxX = float.MinValue, maxY = float.MinValue, maxZ = float.MinValue;

        // All three vertices of each facet are measured and widen the bounds.
        foreach (TriangularFacet facet in image.Entities)
        {
            minX = Math.Min(minX, Math.Min(facet.Vertex1.X, Math.Min(facet.Vertex2.X, facet.Vertex3.X)));
            minY = Math.Min(minY, Math.Min(facet.Vertex1.Y, Math.Min(facet.Vertex2.Y, facet.Vertex3.Y)));
            minZ = Math.Min(minZ, Math.Min(facet.Vertex1.Z, Math.Min(facet.Vertex2.Z, facet.Vertex3.Z)));

            maxX = Math.Max(maxX, Math.Max(facet.Vertex1.X, Math.Max(facet.Vertex2.X, facet.Vertex3.X)));
            maxY = Math.Max(maxY, Math.Max(facet.Vertex1.Y, Math.Max(facet.Vertex2.Y, facet.Vertex3.Y)));
            maxZ = Math.Max(maxZ, Math.Max(facet.Vertex1.Z, Math.Max(facet.Vertex2.Z, facet.Vertex3.Z)));
        }
       
        // Example: vertex x values of 1, 4 and -2 give a minimum x of -2 and a maximum x of 4.
        minimum = new Point3D(minX, minY, minZ);
        maximum = new Point3D(maxX, maxY, maxZ);
    }

    public Point3D GetMinimum () => minimum;

    public Point3D GetMaximum() => maximum;      
}
