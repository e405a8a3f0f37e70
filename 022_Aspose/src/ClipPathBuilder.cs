/*
 * Builds a GDI+ clip Region as the union of every path it finishes visiting. hhj saves the current
 * wuu() path on a stack before the base visit. hhk must follow its matching hhj: it transforms the
 * current path, merges it into the region and then restores the saved outer path, so nested paths
 * do not lose the enclosing one.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Rendering;

/// <summary>
/// Defines renderer for <see cref="Aspose.Rendering.GarmenixPath"/> instances.
/// </summary>
internal sealed class ClipPathBuilder : PathGeometry
{
    #region Fields

    // paths and regions
    private readonly Stack<GraphicsPath> _pathSavingStack;
    private Region _resultingRegion;

    #endregion Fields

    /// <summary>
    /// Initializes a new instance of the <see cref="ClipPathBuilder"/> class.
    /// </summary>
    public ClipPathBuilder()
    {
        _pathSavingStack = new Stack<GraphicsPath>();
    }

    /// <summary>
    /// Returns null until hhk has merged at least one path.
    /// </summary>
    public Region GetClipRegion()
    {
        return _resultingRegion;
    }

    public override void hhj(GarmenixPath path)
    {
        if (wuu() != null)
        {
            _pathSavingStack.Push(wuu());
        }
        base.hhj(path);
    }

    public override void hhk(GarmenixPath path)
    {
        if (((CompositeNodeBase)path).nuh() != null)
        {
            using (Matrix matrix = TransformSerializer.ToGdiMatrix(((CompositeNodeBase)path).nuh()))
                wuu().Transform(matrix);
        }

        if (_resultingRegion == null)
        {
            _resultingRegion = new Region(wuu());
        }
        else
        {
            _resultingRegion.Union(wuu());
        }
        if (_pathSavingStack.Count != 0)
        {
            wuu(_pathSavingStack.Pop());
        }
    }
}
