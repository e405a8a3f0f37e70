/// <summary>
/// Builds a clip region from nested paths. BeginPath saves any current path on a stack before the
/// base class starts the new one. EndPath applies the finished path's matrix if it has one, adds
/// the path to the region, then restores the saved outer path.
/// </summary>
internal sealed class RegionClipper : GraphicsPathBuilder
{

    private readonly System.Collections.Generic.Stack<SelneNo.GraphicsPath> pathStack;

    private SelneNo.Region region;

    public RegionClipper()
    {
        pathStack = new System.Collections.Generic.Stack<SelneNo.GraphicsPath>();
    }

    public SelneNo.Region GetRegion()
    {
        return region;
    }

    public override void BeginPath(Aspose.Rendering.GarmenixPath path)
    {
        if (GetPath() != null)
        {
            pathStack.Push(GetPath());
        }

        base.BeginPath(path);
    }

    public override void EndPath(Aspose.Rendering.GarmenixPath path)
    {
        if (path.akwu() != null)
        {
            SelneNo.Matrix matrix = DrawingTypeConverter.ToImagingMatrix(path.akwu());
            GetPath().Transform(matrix);
        }

        if (region == null)
        {
            // The first finished path creates the region. Every later path, nested or not, is
            // unioned into it rather than intersected.
            region = new SelneNo.Region(GetPath());
        }
        else
        {
            region.Union(GetPath());
        }

        if (pathStack.Count != 0)
        {
            SetPath(pathStack.Pop());
        }
    }

}
