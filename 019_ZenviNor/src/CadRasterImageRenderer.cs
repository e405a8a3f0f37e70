/*
 * Overrides EntityRasterizer hooks for CAD raster image entities. It reports the IMAGE entity type
 * and derives orientation and drawn size from the entity's U and V vectors. It also supplies an
 * optional closed clip polygon and finds the image file through the matching image definition
 * object. When the image is rotated, it shifts the placement corner. ComputeBoundsCorner reuses
 * CreateRasterInfo and GetEntityTransform, so changes to either affect placement too.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Primitives;

internal class CadRasterImageRenderer : EntityRasterizer
{
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.IMAGE;
    }

    /// <summary>
    /// Only the X and Y parts of each vector are used, and each is scaled to unit length. For
    /// example, a U vector of (3, 4) has length 5 and becomes (0.6, 0.8). LookAt then builds the
    /// orientation from the two unit directions.
    /// </summary>
    protected override Matrix4 GetEntityTransform(CadEntityBase cadEntity)
    {
        var cadRaterImage = (CadRasterImage)cadEntity;
        var length = System.Math.Sqrt(cadRaterImage.UVector.X * cadRaterImage.UVector.X + cadRaterImage.UVector.Y * cadRaterImage.UVector.Y);
        Point3D uVector = new Point3D(cadRaterImage.UVector.X / length, cadRaterImage.UVector.Y / length, 0);
        length = System.Math.Sqrt(cadRaterImage.VVector.X * cadRaterImage.VVector.X + cadRaterImage.VVector.Y * cadRaterImage.VVector.Y);
        Point3D vVector = new Point3D(cadRaterImage.VVector.X / length, cadRaterImage.VVector.Y / length, 0);
        return Matrix4.LookAt(uVector, vVector);
    }

    /// <summary>
    /// The pixel counts are multiplied by the lengths of U and V, so each length acts as the
    /// drawing size of one pixel step. A width of 200 with |U| = 0.5 gives 100. The rotation,
    /// renderer, scale and depth arguments are not used.
    /// </summary>
    protected override FloatPoint CreateRasterInfo(CadEntityBase cadBaseEntity, Matrix4 imageRotation, CadRenderer renderer, int width, int height, int scale, int depth)
    {
        CadRasterImage cadRasterImage = (CadRasterImage)cadBaseEntity;
        var uLength = System.Math.Sqrt(cadRasterImage.UVector.X * cadRasterImage.UVector.X + cadRasterImage.UVector.Y * cadRasterImage.UVector.Y);
        var vLength = System.Math.Sqrt(cadRasterImage.VVector.X * cadRasterImage.VVector.X + cadRasterImage.VVector.Y * cadRasterImage.VVector.Y);
        return new FloatPoint((float)(width * uLength), (float)(height * vLength));
    }

    /// <summary>
    /// A clip polygon is returned only when ClippingState is 1 and at least one vertex exists.
    /// Otherwise the result is null.
    /// </summary>
    protected override List<Vector3D2> GetBoundaryEdges(CadEntityBase cadEntity)
    {
        CadRasterImage eldeTix = (CadRasterImage)cadEntity;
        if (eldeTix.ClippingState == 1)
        {
            if (eldeTix.ClipBoundaryVertexList.Count > 0)
            {
                var points = new List<Vector3D2>();
                foreach (Cad2DPoint item in eldeTix.ClipBoundaryVertexList)
                {
                    points.Add(new Vector3D2(item.X, item.Y));
                }
                // The first vertex is appended again to close the outline, so three vertices yield
                // four points.
                points.Add(new Vector3D2(eldeTix.ClipBoundaryVertexList[0].X, eldeTix.ClipBoundaryVertexList[0].Y));
                return points;
            }
        }
        return null;
    }

    protected override RasterImage3 LoadBitmap(string imageFile, CadEntityBase entity, CadRenderer renderer)
    {
        // The path string alone decides what is loaded; entity and renderer are ignored.
        return (RasterImage3)Canvas2.OpenFromString(imageFile);
    }

    /// <summary>
    /// Resolves the file path of the image definition that this entity points to.
    /// </summary>
    protected override string ResolveUnderlayPath(CadEntityBase cadEntity, EldeTix cadBaseImagae)
    {
        CadRasterImage cadRasterImage = (CadRasterImage)cadEntity;
        // Bit 0 of DisplayFlags must be set and a definition reference must exist, or no file is
        // looked up. The scan then takes the first IMAGEDEF whose handle exactly matches the
        // reference, using a case-sensitive comparison. It returns null if none matches.
        if ((cadRasterImage.DisplayFlags & 1) != 1
            || string.IsNullOrEmpty(cadRasterImage.ImageDefReference))
            return null;
        foreach (CadBaseObject item in cadBaseImagae.Objects)
        {
            if (item.TypeName == CadObjectTypeName.IMAGEDEF)
            {
                var cadRasterImageDef = (CadRasterImageDef)item;
                if (string.Equals(cadRasterImageDef.ObjectHandle, cadRasterImage.ImageDefReference))
                    return ResolveFilePath(cadRasterImageDef.FileName, cadBaseImagae);
            }
        }
        return null;
    }

    /// <summary>
    /// The insertion point is moved to a corner using the image size scaled by the U and V lengths.
    /// The original width and height are also passed as the scale and depth arguments, which
    /// CreateRasterInfo ignores.
    /// </summary>
    protected override Point3D ComputeBoundsCorner(CadEntityBase cadBaseEntity, CadRenderer renderer, FloatPoint originalImageSize, FloatPoint resultImageSize, int resultImageWidht, int resultImageHeight, Matrix4 matrix, Matrix4 imagePattern, float normalizedMatrixData, float imagePatternData)
    {
        var item = (CadRasterImage)cadBaseEntity;
        FloatPoint resultImagePatternSize = CreateRasterInfo(cadBaseEntity, imagePattern, renderer, (int)originalImageSize.GetX(), (int)originalImageSize.GetY(), (int)originalImageSize.GetX(), (int)originalImageSize.GetY());
        Point3D point = EntityRasterizer.ComputeBoundsCorner(item.InsertionPoint, resultImagePatternSize.GetX(), resultImagePatternSize.GetY(), imagePattern);
        Matrix4 rotation = GetEntityTransform(cadBaseEntity);
        rotation.GetElements()[2, 2] = 1d;
        // This runs when either of the first two diagonal entries differs from 1, that is, when
        // the image is not axis aligned. The corner is then shifted back by the position that
        // pixel (0, height − 1) takes under the flipped-Y scaling combined with matrix. That
        // offset is converted from output pixels to result units through resultImageSize divided
        // by resultImageWidht and resultImageHeight.
        if (rotation.GetElements()[0, 0] != 1d || rotation.GetElements()[1, 1] != 1d)
        {
            Point3D transformedImageTopLeftPoint = EntityRasterizer.MakeTransformedPoint(0d, (int)(originalImageSize.GetY() - 1f), Matrix4.Scaling(normalizedMatrixData, -imagePatternData, 0d) * matrix);
            point.X = point.X - (transformedImageTopLeftPoint.X) * resultImageSize.GetX() / resultImageWidht;
            point.Y = point.Y - (transformedImageTopLeftPoint.Y) * resultImageSize.GetY() / resultImageHeight;
        }

        return point;
    }
}
