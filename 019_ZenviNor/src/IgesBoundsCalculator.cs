using System;

using ZenviNor.FileFormats.Iges;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

/// <summary> 
/// Computes the bounds of the drawing parts and of the whole drawing.
/// </summary> 
internal sealed class IgesBoundsCalculator : IPointProvider3D
{
    /// <summary>
    /// Overall bounds across every part; they stay at the sentinel values below when there are no
    /// points at all.
    /// </summary>
    private double minX;
    private double minY;
    private double minZ;
    private double maxX;
    private double maxY;
    private double maxZ;
    /// <summary>
    /// Per-part bounds, indexed by part in the order the drawable groups are returned.
    /// </summary>
    private double[] partMinX;
    private double[] partMinY;
    private double[] partMinZ;
    private double[] partMaxX;
    private double[] partMaxY;
    private double[] partMaxZ;
    /// <summary>
    /// Initializes a new instance of the <see cref="IgesBoundsCalculator"/> class.
    /// </summary>
    /// <param name="image">The IGES image.</param>
    public IgesBoundsCalculator(IgesImage image)
    {
        // Start inverted (min at MaxValue, max at MinValue) so the first point compared always
        // replaces them.
        this.minX = this.minY = this.minZ = double.MaxValue;
        this.maxX = this.maxY = this.maxZ = double.MinValue;
        // Seeds for each part, inverted the same way; a part with no points keeps them unchanged.
        double initialMaxX = double.MinValue;
        double initialMaxY = double.MinValue;
        double initialMaxZ = double.MinValue;
        double initialMinX = double.MaxValue;
        double initialMinY = double.MaxValue;
        double initialMinZ = double.MaxValue;

        IIgesDrawable[][] drawables;

        // Each inner array is one part; the outer length fixes the size of every per-part array.
        drawables = image.gfqv();
        this.partMinX = new double[drawables.Length];
        this.partMinY = new double[drawables.Length];
        this.partMinZ = new double[drawables.Length];
        this.partMaxX = new double[drawables.Length];
        this.partMaxY = new double[drawables.Length];
        this.partMaxZ = new double[drawables.Length];


        // Every part slot is seeded before any point is read, so a comparison never sees the
        // default zero.
        for (int i = 0; i < drawables.Length; i++)
        {
            this.partMinX[i] = initialMinX;
            this.partMinY[i] = initialMinY;
            this.partMinZ[i] = initialMinZ;
            this.partMaxX[i] = initialMaxX;
            this.partMaxY[i] = initialMaxY;
            this.partMaxZ[i] = initialMaxZ;
        }

        int partIndex;
        for (partIndex = 0; partIndex < drawables.Length; partIndex++)
        {
            // Only this part's points widen its box, so parts stay independent of each other.
            foreach (IIgesDrawable drawable in drawables[partIndex])
            {
                foreach (Point3D point3D in drawable.AllPoints)
                {
                    if (this.partMaxX[partIndex] < point3D.X)
                    {
                        this.partMaxX[partIndex] = point3D.X;
                    }
                    if (this.partMaxY[partIndex] < point3D.Y)
                    {
                        this.partMaxY[partIndex] = point3D.Y;
                    }
                    if (this.partMaxZ[partIndex] < point3D.Z)
                    {
                        this.partMaxZ[partIndex] = point3D.Z;
                    }
                    if (this.partMinX[partIndex] > point3D.X)
                    {
                        this.partMinX[partIndex] = point3D.X;
                    }
                    if (this.partMinY[partIndex] > point3D.Y)
                    {
                        this.partMinY[partIndex] = point3D.Y;
                    }
                    if (this.partMinZ[partIndex] > point3D.Z)
                    {
                        this.partMinZ[partIndex] = point3D.Z;
                    }
                }
            }
            // Merge the finished part into the overall bounds; an empty part keeps its inverted
            // seeds and so never widens them.
            if (this.maxX < this.partMaxX[partIndex])
            {
                this.maxX = this.partMaxX[partIndex];
            }
            if (this.maxY < this.partMaxY[partIndex])
            {
                this.maxY = this.partMaxY[partIndex];
            }
            if (this.maxZ < this.partMaxZ[partIndex])
            {
                this.maxZ = this.partMaxZ[partIndex];
            }
            if (this.minX > this.partMinX[partIndex])
            {
                this.minX = this.partMinX[partIndex];
            }
            if (this.minY > this.partMinY[partIndex])
            {
                this.minY = this.partMinY[partIndex];
            }
            if (this.minZ > this.partMinZ[partIndex])
            {
                this.minZ = this.partMinZ[partIndex];
            }
        }
    }
    /// <summary>
    /// Gets the x min.
    /// </summary>
    public double GetMinX()
    {
        return this.minX;
    }
    /// <summary>
    /// Gets the x max.
    /// </summary>
    public double GetMaxX()
    {
        return this.maxX;
    }
    /// <summary>
    /// Gets the ymin.
    /// </summary>
    public double GetMinY()
    {
        return this.minY;
    }
    /// <summary>
    /// Gets the ymax.
    /// </summary>
    public double GetMaxY()
    {
        return this.maxY;
    }
    /// <summary>
    /// Gets the zmin.
    /// </summary>
    public double GetMinZ()
    {
        return this.minZ;
    }
    /// <summary>
    /// Gets the zmax.
    /// </summary>
    public double GetMaxZ()
    {
        return this.maxZ;
    }
    /// <summary>
    /// Returns the extent of the bounds along the Y axis, rounded up.
    /// </summary>
    public int GetVertexCount()
    {
        // With no points the difference is MinValue minus MaxValue, far outside the int range, so
        // the cast result is not a real extent.
        return (int)Math.Ceiling((this.GetMaxY() - this.GetMinY()));
    }
    /// <summary>
    /// Returns the extent of the bounds along the X axis, rounded up.
    /// </summary>
    public int GetFacetCount()
    {
        // Example: X bounds 1.2 to 4.5 give a width of 3.3, which rounds up to 4.
        return (int)Math.Ceiling((double)(this.GetMaxX() - this.GetMinX()));
    }
    /// <summary>
    /// Returns the extent of the bounds along the Z axis, rounded up.
    /// </summary>
    public int GetEdgeCount()
    {
        return (int)Math.Ceiling((this.GetMaxZ() - this.GetMinZ()));
    }
    /// <summary>
    /// Returns the maximum x and y and z coordinates of the part.
    /// </summary>
    /// <param name="index">The part index.</param>
    public Point3D GetVertex(int index)
    {
        // Throws IndexOutOfRangeException when the index is not a valid part.
        return new Point3D(this.partMaxX[index], this.partMaxY[index], this.partMaxZ[index]);
    }
    /// <summary>
    /// Returns the minimum x and y and z coordinates of the part.
    /// </summary>
    /// <param name="index">The part index.</param>
    public Point3D GetNormal(int index)
    {
        // Returns the minimum corner of the part, the counterpart of GetVertex.
        return new Point3D(this.partMinX[index], this.partMinY[index], this.partMinZ[index]);
    }
}
