/*
 * Base for operations that paint a brush onto a path. Apply takes dpud() of the state's path, or
 * of the current path when qov() returns zero, and asks CreatePath for a brush. Only a non-null
 * brush is attached with ayjh; the path's figures are then closed and the path is appended to the
 * state.
 */
using Aspose.Rendering;

internal abstract class PathDrawOperation : EffectBase
{
    protected readonly float[] values;
    protected readonly float[] positions;
    protected readonly PixelFilter fill;
    protected readonly bool[] flags;

    internal PathDrawOperation(float[] values, PixelFilter fill, float[] positions, bool[] flags, PropertyDictionary properties)
        : base(properties)
    {
        this.values = values;
        this.fill = fill;
        this.positions = positions;
        this.flags = flags;
    }

    public override void Apply(GraphicsState state)
    {
        GarmenixPath path = state.GetPath().qov() == 0 ? state.CurrentPath.dpud() : state.GetPath().dpud();
        BrushBase brush = this.CreatePath(state, path);
        if (brush != null)
        {
            path.ayjh(brush);
            GarmenixPathHelper.CloseAllFigures(path);
            state.AppendNode(path);
        }
    }
}
