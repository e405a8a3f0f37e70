/// <summary>
/// Collects points between Begin and Finish and fits two curve segments from two triples of points
/// through CurveFitter.dijs. The first point is an origin. The second point is shifted by that
/// origin, the third and fourth complete the first triple as given, and points five to seven form
/// the second triple. Begin must run before AddPoint, because it allocates the arrays and resets
/// the index.
/// </summary>
internal sealed class CurveBuilder
{

    private bool isBuilding;

    private ExtentValues[] segments;

    private IDocumentComponents components;

    private int pointIndex;

    private double[] firstYs;

    private double[] firstXs;

    private double[] secondYs;

    private double[] secondXs;

    private double originX;

    private double originY;

    public CurveBuilder(IDocumentComponents components)
    {
        isBuilding = false;
        this.components = components;
    }

    public bool IsBuilding()
    {
        return isBuilding;
    }

    public ExtentValues[] GetSegments()
    {
        return segments;
    }

    public void Begin()
    {
        isBuilding = true;
        pointIndex = 0;
        segments = new ExtentValues[2];
        firstYs = new double[3];
        firstXs = new double[3];
        secondYs = new double[3];
        secondXs = new double[3];
    }

    public void Finish()
    {
        // Slots for points that were never added still hold the default 0 from Begin's allocation,
        // and those zeros are passed to the fitter.
        segments[0] = CurveFitter.dijs(components, firstXs[0], firstYs[0], firstXs[1], firstYs[1], firstXs[2], firstYs[2]);
        segments[1] = CurveFitter.dijs(components, secondXs[0], secondYs[0], secondXs[1], secondYs[1], secondXs[2], secondYs[2]);
        isBuilding = false;
    }

    public void AddPoint(double x, double y)
    {
        double px = x;
        double py = y;
        // Points past the seventh match no case and only advance the index.
        switch (pointIndex)
        {
            case 0:
                originX = px;
                originY = py;
                break;
            case 1:
                // Only this point is made relative to the origin. Example: origin (10, 20) then
                // (1, 2) stores (11, 22) as the first point of the first triple.
                firstXs[pointIndex - 1] = px + originX;
                firstYs[pointIndex - 1] = py + originY;
                break;
            case 2:
            case 3:
                firstXs[pointIndex - 1] = px;
                firstYs[pointIndex - 1] = py;
                break;
            case 4:
            case 5:
            case 6:
                secondXs[pointIndex - 4] = px;
                secondYs[pointIndex - 4] = py;
                break;
        }

        pointIndex++;
    }

}
