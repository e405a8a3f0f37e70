using ZenbeMex;

internal sealed class PathShapeRenderer : NMa
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PathShapeRenderer" /> class.
    /// </summary>
    public PathShapeRenderer()
    {
    }

    /// <summary>
    /// Draws by passing graphics one fixed CLa built from an iEb.i value and MIa.w; the shape is
    /// not read.
    /// </summary>
    protected override void NMa1RIa(yOa shape, hJa graphics)
    {
        graphics.g(new CLa(iEb.i(-612903103), MIa.w));
    }
}
