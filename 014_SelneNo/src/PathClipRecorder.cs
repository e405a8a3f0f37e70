/*
 * Collects the union of all completed paths as a Region. BeginPath saves any path in progress on a
 * stack before the base class starts the new one. EndPath transforms the current path, merges it
 * into clipRegion and restores the saved path, so nested paths each add their own area.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Rendering;
internal sealed class PathClipRecorder : GraphicsPathBuilder2 {
    private readonly System.Collections.Generic.Stack<System.Drawing.Drawing2D.GraphicsPath> savedPaths;
    private System.Drawing.Region clipRegion;

    public System.Drawing.Region GetClipRegion() {
        return clipRegion;
    }

    public PathClipRecorder() {
        savedPaths = new System.Collections.Generic.Stack<System.Drawing.Drawing2D.GraphicsPath>();
    }

    public override void BeginPath(Aspose.Rendering.GarmenixPath path) {
        if (GetPath() != null) {
            savedPaths.Push(GetPath());
        }

        base.BeginPath(path);
    }

    public override void EndPath(Aspose.Rendering.GarmenixPath path) {
        // The path's own transform, if it has one, is applied before merging, and the temporary
        // Matrix is disposed by the using block.
        if (path.akwu() != (Transform2D)null) {
            using (System.Drawing.Drawing2D.Matrix matrix = MatrixConverter.ToMatrix(path.akwu())) {
                GetPath().Transform(matrix);
            }
        }

        // GetClipRegion returns null until the first EndPath.
        if (clipRegion == null) {
            clipRegion = new Region(GetPath());
        } else {
            clipRegion.Union(GetPath());
        }

        if (savedPaths.Count != 0) {
            SetPath(savedPaths.Pop());
        }
    }
}
