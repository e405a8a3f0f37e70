/*
 * Computes the 3D extent of a DGN image by merging the min and max points of its entities. Deleted
 * entities are skipped, as are those missing either point. An image with no entities gets a
 * default min point and a max of (1, 1, 1, 1). Each axis is merged on its own, so a corner can
 * combine coordinates from different entities.
 */
using ZenviNor;

using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Dgn;
using ZenviNor.FileFormats.Dgn.DgnElements;
using ZenviNor.Primitives;

internal sealed class BoundsCalculator3
{
    private readonly Point3D minCorner;
    private readonly Point3D maxCorner;

    public BoundsCalculator3(DgnImage image)
    {
        if (image.fuih.Count == 0)
        {
            this.minCorner = new Point3D();
            this.maxCorner = new Point3D(1, 1, 1, 1);
            return;
        }

        // The corners start at extreme opposite values so that the first kept entity overwrites
        // every axis. If every entity is skipped, the corners stay inverted, with min above max.
        this.minCorner = new Point3D(3.4028234663852886E+38, 3.4028234663852886E+38, 3.4028234663852886E+38, 1);
        this.maxCorner = new Point3D(-3.4028234663852886E+38, -3.4028234663852886E+38, -3.4028234663852886E+38, 1);

        foreach (DgnDrawableEntityBase dgnDrawableEntityBase in image.fuih)
        {
            if (dgnDrawableEntityBase.Metadata.IsDeleted)
            {
                continue;
            }

            Cad3DPoint minPoint = dgnDrawableEntityBase.MinPoint;
            Cad3DPoint maxPoint = dgnDrawableEntityBase.MaxPoint;
            // An entity with only one of its two points set contributes nothing, not even the
            // point it has.
            if (minPoint == null || maxPoint == null)
            {
                continue;
            }

            Point3D min = new Point3D(minPoint.X, minPoint.Y, minPoint.Z, 1);
            Point3D max = new Point3D(maxPoint.X, maxPoint.Y, maxPoint.Z, 1);
            if (min.X < this.minCorner.X)
            {
                this.minCorner.X = min.X;
            }

            if (min.Y < this.minCorner.Y)
            {
                this.minCorner.Y = min.Y;
            }

            if (min.Z < this.minCorner.Z)
            {
                this.minCorner.Z = min.Z;
            }

            if (max.X > this.maxCorner.X)
            {
                this.maxCorner.X = max.X;
            }

            if (max.Y > this.maxCorner.Y)
            {
                this.maxCorner.Y = max.Y;
            }

            if (max.Z > this.maxCorner.Z)
            {
                this.maxCorner.Z = max.Z;
            }
        }
    }

    public Point3D GetMinCorner()
    {
        return this.minCorner;
    }

    public Point3D GetMaxCorner()
    {
        return this.maxCorner;
    }
}
