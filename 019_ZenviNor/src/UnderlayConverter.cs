/*
 * Base for converters that turn a CAD underlay entity into a drawable node tree. LoadUnderlayImage
 * first resolves the underlay file: a relative path is resolved against the drawing's directory,
 * and the file must exist. It then loads the file rasterized and lets a subclass turn the image
 * into nodes through PrepareImage. Next it builds a transformation matrix from the renderer
 * transform, the insertion point, the scale and the rotation, and projects every point in the
 * first resulting node in place. Convert returns that node, and GetPoints flattens its points into
 * a list. Subclasses choose their file type through GetUnderlayExtension. With the base defaults,
 * no path ever matches and both methods produce nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.ImageOptions;

internal abstract class UnderlayConverter : EntityRendererBase
{
    /// <summary>
    /// Path.GetExtension returns a non-null string for any non-empty path, so comparing it with
    /// null never matches and ResolveUnderlayPath returns null. Overrides must return the lowercase
    /// extension with its leading dot.
    /// </summary>
    protected virtual string GetUnderlayExtension()
    {
        return null;
    }

    public override NodeBase5 Convert(CadEntityBase cadEntity, CadRenderer renderer, TransformEntry transformEntry)
    {
        Matrix4 transformationMatrix;
        // The matrix is computed but not needed here, so it is discarded.
        return LoadUnderlayImage(cadEntity, renderer, transformEntry, out transformationMatrix);
    }

    public override List<Vector3D2> GetPoints(CadEntityBase cadEntity, CadRenderer renderer)
    {
        Matrix4 transformationMatrix;
        // No transform entry is passed when only points are wanted. If loading yields null,
        // CollectPoints returns an empty list, because a null node matches none of the type
        // patterns.
        VisitableNode2 node = LoadUnderlayImage(cadEntity, renderer, null, out transformationMatrix);

        return CollectPoints(node);
    }

    private static List<Vector3D2> CollectPoints(NodeBase5 node)
    {
        List<Vector3D2> points = new List<Vector3D2>();
        // Visits children first and then the clip content. A node that is both a container and a
        // point sequence contributes points from both branches.
        if (node is ContainerElement container)
        {
            for (var index = 0; index < container.ChildCount(); index++)
            {
                points.AddRange(CollectPoints(container[index]));
            }

            if (node is ClippedDrawable clipped)
            {
                points.AddRange(CollectPoints(clipped.GetClipContent()));
            }
        }

        if (node is PointSequence3 sequence)
        {
            points.AddRange(sequence.GetPoints());
        }

        return points;
    }

    protected virtual float GetScale(Image image)
    {
        return 1f;
    }

    protected virtual ToleranceValue PrepareImage(Image image, ImageOptionsBase options)
    {
        return null;
    }

    protected virtual string ResolveUnderlayPath(CadEntityBase cadEntity, EldeTix eldeTix)
    {
        var underlayPath = ((CadUnderlay) cadEntity).UnderlayPath;
        if (!string.IsNullOrEmpty(underlayPath))
        {
            // Only the file's extension is lowercased, so a file named with an uppercase extension
            // still matches a lowercase extension.
            if (string.Equals(Path.GetExtension(underlayPath).ToLower(), GetUnderlayExtension()))
            {
                return ResolveFilePath(underlayPath, eldeTix);
            }
        }

        return null;
    }

    /// <summary>
    /// Получает полный путь к файлу.
    /// </summary>
    /// <param name="filePath">Путь к файлу.</param>
    /// <param name="eldeTix">CAD файл, хранящий данный файл.</param>
    /// <returns>Полный путь к файлу.</returns>
    protected string ResolveFilePath(string filePath, EldeTix eldeTix)
    {
        var resolvedPath = filePath;
        // A relative path is joined to the drawing's directory. For example, img\a.png next to a
        // drawing at C:\d\plan.dwg becomes C:\d\img\a.png. If the drawing has no source path, the
        // relative path is left as is, and File.Exists then resolves it against the current
        // directory.
        if (!Path.IsPathRooted(resolvedPath))
        {
            if (eldeTix.SourceFilePath != null)
            {
                resolvedPath = Path.GetDirectoryName(eldeTix.SourceFilePath) + Path.DirectorySeparatorChar + resolvedPath;
            }
        }

        // A path that does not point to an existing file yields null, which LoadUnderlayImage
        // treats as nothing to load.
        if (!File.Exists(resolvedPath))
        {
            return null;
        }

        return resolvedPath;
    }

    /// <summary>
    /// Walks the tree in the same order as CollectPoints and rewrites each point in place, so the
    /// tree must not be shared with anything that expects the original coordinates.
    /// </summary>
    protected void ConvertNested(NodeBase5 node, Matrix4 transformationMatrix, RasterizationQualityValue quality)
    {
        if (node is ContainerElement container)
        {
            for (var index = 0; index < container.ChildCount(); index++)
            {
                ConvertNested(container[index], transformationMatrix, quality);
            }

            if (node is ClippedDrawable clipped)
            {
                ConvertNested(clipped.GetClipContent(), transformationMatrix, quality);
            }
        }

        if (node is PointSequence3 sequence)
        {
            for (var index = 0; index < sequence.GetPoints().Count; index++)
            {
                var projected = EntityRendererBase.ProjectPoint(sequence.GetPoints()[index], transformationMatrix, quality);

                // Writing back through the indexer replaces the element in the same list that
                // GetPoints returns.
                sequence.GetPoints()[index] = projected;
            }
        }
    }

    protected VisitableNode2 LoadUnderlayImage(CadEntityBase cadEntity, CadRenderer renderer, TransformEntry transformEntry, out Matrix4 transformationMatrix)
    {
        float scaleFactor;
        // An out parameter must be assigned before any return, including the early return when no
        // path is found.
        transformationMatrix = null;
        var underlay = (CadUnderlay) cadEntity;

        var underlayPath = ResolveUnderlayPath(cadEntity, renderer.GetEldeTix());
        if (string.IsNullOrEmpty(underlayPath))
        {
            return null;
        }

        var loadOptions = new LoadOptions();
        loadOptions.SetRasterizeImage(true);
        // The image is disposed when the using block ends, so everything built from it must be
        // finished inside the block.
        using (var image = Image.Load(underlayPath, loadOptions))
        {
            var prepared = PrepareImage(image, renderer.GetOptions2());

            // The entity's X scale is multiplied by the subclass factor. For example, an X scale
            // of 2 with the default factor 1 gives 2.
            scaleFactor = (float) underlay.ScaleX * GetScale(image);

            var insertionPoint = underlay.InsertionPoint;
            ZenviNor.Primitives.Point3D point = new ZenviNor.Primitives.Point3D(insertionPoint.X, insertionPoint.Y, insertionPoint.Z);

            transformationMatrix = renderer.GetTransform() * Matrix4.Scaling(point.X, point.Y, point.Z) *
                                   Matrix4.Translation(scaleFactor, scaleFactor, scaleFactor) *
                                   Matrix4.RotationZ((float) underlay.RotationAngle);

            // The base PrepareImage returns null, so without an override the method returns null
            // even after loading the image.
            if (prepared != null)
            {
                // Only the first prepared element is used, and it must be a VisitableNode2 or the
                // cast throws.
                var node = (VisitableNode2) prepared[0];

                // The node's current transform is reset before its points are projected with the
                // matrix built above.
                node.SetCurrent(new Transform2());
                this.ConvertNested(node, transformationMatrix, renderer.GetRasterizationQuality());

                return node;
            }
        }

        return null;
    }
}
