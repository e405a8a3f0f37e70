/*
 * Keeps a fixed-page Transform and builds its Transform2 matrix on first request through a
 * MatrixTransformAdapter, then caches the result for later calls.
 */
using ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO;
using System;

internal sealed class GlyphsTransformConverter : TreeNode8
{
    private Transform2 matrix;
    private Transform sourceTransform;
    internal GlyphsTransformConverter(Transform transform, TreeNode8 parent)
        : base(parent)
    {
        // The constructor rejects a null transform with ArgumentNullException.
        if (transform == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923398031));
        }
        sourceTransform = transform;
    }
    internal Transform2 GetMatrix()
    {
        // Without a MatrixTransform the result stays null, so the lookup is retried on every call.
        if (matrix == (Transform2)null)
        {
            if (sourceTransform != null)
            {
                if (sourceTransform.MatrixTransform != null)
                {
                    var mtVisitor = new MatrixTransformAdapter(sourceTransform.MatrixTransform, this);
                    matrix = mtVisitor.GetTransform();
                }
            }
        }
        return matrix;
    }
}
