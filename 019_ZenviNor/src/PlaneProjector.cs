using System;

/// <summary>
/// Projects points onto a plane.
/// </summary>
internal sealed class PlaneProjector : VectorRotationBase
{
    /// <summary>
    /// The plane normal.
    /// </summary>
    private readonly Vector3D2 normal;

    /// <summary>
    /// The first plane axis.
    /// </summary>
    private readonly Vector3D2 uAxis;

    /// <summary>
    /// The second plane axis.
    /// </summary>
    private readonly Vector3D2 vAxis;

    /// <summary>
    /// Initializes a new instance of the <see cref="PlaneProjector"/> class.
    /// </summary>
    /// <param name="origin">The origin<see cref="Vector3D2"/>.</param>
    /// <param name="normal">The normal<see cref="Vector3D2"/>.</param>
    internal PlaneProjector(Vector3D2 origin, Vector3D2 normal)
        : base(origin)
    {
        // The normal is normalised first so that DistanceTo returns a true distance and the axes
        // come out as unit vectors.
        this.normal = Vector3D2.Normalize(normal);
        // The helper axis is switched when the normal lies close to X, so the cross product never
        // degenerates toward a zero vector.
        this.uAxis = Vector3D2.NormalizedCross(this.normal, (Math.Abs(this.normal.GetX()) > 0.9)
            ? new Vector3D2(0.0, 1.0, 0.0)
            : new Vector3D2(1.0, 0.0, 0.0));
        // Because normal and uAxis are orthogonal unit vectors, vAxis completes a right-handed
        // orthonormal frame.
        this.vAxis = Vector3D2.NormalizedCross(this.normal, this.uAxis);
    }

    /// <summary>
    /// Projects a point to plane coordinates.
    /// </summary>
    /// <param name="x">The x<see cref="double"/>.</param>
    /// <param name="y">The y<see cref="double"/>.</param>
    /// <param name="z">The z<see cref="double"/>.</param>
    /// <returns>The <see cref="Vector3D2"/>.</returns>
    internal override Vector3D2 CreateVector(double x, double y, double z)
    {
        // Coordinates are taken relative to the origin, and the part along the normal is dropped.
        Vector3D2 point = new Vector3D2(x, y, z) - this.Origin;
        double u = Vector3D2.Dot(point, this.uAxis);
        double v = Vector3D2.Dot(point, this.vAxis);
        return new Vector3D2(u, v);
    }

    /// <summary>
    /// Gets the distance of a point from the plane.
    /// </summary>
    /// <param name="point">The point<see cref="Vector3D2"/>.</param>
    /// <returns>The <see cref="double"/>.</returns>
    internal override double DistanceTo(Vector3D2 point) => Math.Abs(Vector3D2.Dot(point - this.Origin, this.normal));

    /// <summary>
    /// Maps plane coordinates to a point.
    /// </summary>
    /// <param name="x">The x<see cref="double"/>.</param>
    /// <param name="y">The y<see cref="double"/>.</param>
    /// <returns>The <see cref="Vector3D2"/>.</returns>
    internal override Vector3D2 CreatePoint(double x, double y) => this.Origin + (this.uAxis * x) + (this.vAxis * y);
}
