/*
 * Merges the outlines of a tree of nodes into one GraphicsPath and wraps it in a GDI+ Region. The
 * merged path is cached and rebuilt only when it is missing or isDirty is set. isDirty starts
 * true, so the first call always builds it.
 */
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Graphics;
using SelneNo.FileFormats.Wmf.Records;
using System.Drawing;
using ony = System.Drawing.Drawing2D;

using Point = SelneNo.Point;

#nullable enable

[Configuration(FormatKind.Windows)]
internal sealed class CompositeRegion : ConfigNode
{
    private ony.GraphicsPath? combinedPath;

    [Serialized]
    private FillMode2 fillMode;

    [Serialized]
    private bool isDirty = true;

    private ony.GraphicsPath outline = new ony.GraphicsPath();

    [DefaultConstructor]
    public CompositeRegion()
    {
    }

    
    public Region BuildRegion(ConfigNode path)
    {
        // A rebuild clears isDirty, so later calls reuse the cached path until something sets the
        // flag again.
        if (combinedPath == null || isDirty)
        {
            combinedPath = new ony.GraphicsPath();
            foreach (ConfigNode childPath in GetChildren().Values)
            {
                AppendPath(childPath, combinedPath);
            }
            isDirty = false;
        }
        // Each call creates a new Region, which the caller owns and should dispose.
        return new Region(combinedPath);
    }

    private void AppendPath(ConfigNode path, ony.GraphicsPath graphicsPath)
    {
        if (path != null)
        {
            if (path.GetOutline() != null)
            {
                // A GraphicsPath has a single fill mode, so the last node with an outline in the
                // depth-first walk decides it: Nonzero gives Winding, anything else gives
                // Alternate.
                graphicsPath.FillMode = path.GetContentInfo() == FillMode2.Nonzero ? ony.FillMode.Winding : ony.FillMode.Alternate;
                var pathClone = path.GetOutline()!;
                if (path.transforms != null)
                {
                    foreach (var entry in path.transforms)
                    {
                        pathClone.Transform(entry.Value);
                    }
                }
                // Transforms are applied in enumeration order before the outline is added, and
                // passing false keeps each figure separate from the one before.
                graphicsPath.AddPath(pathClone, false);
            }
            foreach (var childPath in path.GetChildren().Values)
            {
                AppendPath(childPath, graphicsPath);
            }
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override FillMode2 GetContentInfo()
    {
        return fillMode;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ony::GraphicsPath GetOutline()
    {
        return outline;
    }

    [Serialized]
    private SerializablePath OutlineData
    {
        get
        {
            return new SerializablePath(outline);
        }
        set
        {
            ony.GraphicsPath oldOutline = outline;
            outline = value.ToGraphicsPath();
            // The old path is released only after the new one is stored.
            oldOutline?.Dispose();
        }
    }

    [Serialized]
    private SerializablePath CombinedPathData
    {
        get
        {
            return new SerializablePath(combinedPath);
        }
        set
        {
            combinedPath = value.ToGraphicsPath();
        }
    }
}
