/// <summary>
/// Collects seven points through AddPoint and turns them into two curves with
/// CanvasPathHelper.AddCurve on the scene context. Begin must run first, because it allocates the
/// point arrays and resets the counter. The first point is only an origin, and the second is offset
/// by it: origin (10,20) and point (1,2) give (11,22). The third and fourth points are stored as
/// given. Points five to seven form the second curve, and any later points are ignored.
/// BuildSegments uses whatever has been stored, with unset points left at 0, and then clears the
/// building flag.
/// </summary>
internal sealed class CurveSegmentBuilder
{
    private bool building;

    private AffineTransform2[] segments;

    private ISceneContext sceneContext;

    private int pointIndex;

    private double[] firstYs;

    private double[] firstXs;

    private double[] secondYs;

    private double[] secondXs;

    private double originX;

    private double originY;

    public CurveSegmentBuilder(ISceneContext context)
    {
        building = false;
        sceneContext = context;
    }

    public bool IsBuilding()
    {
        return building;
    }

    public AffineTransform2[] GetSegments()
    {
        return segments;
    }

    public void Begin()
    {
        building = true;
        pointIndex = 0;
        segments = new AffineTransform2[2];
        firstYs = new double[3];
        firstXs = new double[3];
        secondYs = new double[3];
        secondXs = new double[3];
    }

    public void BuildSegments()
    {
        segments[0] = CanvasPathHelper.AddCurve(sceneContext, firstXs[0], firstYs[0], firstXs[1], firstYs[1], firstXs[2], firstYs[2]);
        segments[1] = CanvasPathHelper.AddCurve(sceneContext, secondXs[0], secondYs[0], secondXs[1], secondYs[1], secondXs[2], secondYs[2]);
        building = false;
    }

    public void AddPoint(double x, double y)
    {
        switch (pointIndex)
        {
            case 0:
                originX = x;
                originY = y;
                break;
            case 1:
                firstXs[pointIndex - 1] = x + originX;
                firstYs[pointIndex - 1] = y + originY;
                break;
            case 2:
            case 3:
                firstXs[pointIndex - 1] = x;
                firstYs[pointIndex - 1] = y;
                break;
            case 4:
            case 5:
            case 6:
                secondXs[pointIndex - 4] = x;
                secondYs[pointIndex - 4] = y;
                break;
        }
        pointIndex++;
    }
}
