internal sealed class ConvexHullScanner
{
    private PathData path;
    private int contourIndex;
    public int StartIndex, EndIndex;

    // Specify initial polygon
    public ConvexHullScanner(PathData pointer, int p)
    {
        path = pointer;
        contourIndex = p;
        DetectBounds();
    }

    public bool IsConvex()
    {
        int val = FindExtremeVertex(StartIndex, EndIndex);

        // Neighbours wrap around within the contour, so the first vertex's left neighbour is the
        // last one.
        int leftIndex = val != StartIndex ? val - 1 : EndIndex;
        int rightIndex = val != EndIndex ? val + 1 : StartIndex;

        double area = CrossProduct(path.XCoords[val], path.YCoords[val],
            path.XCoords[leftIndex], path.YCoords[leftIndex],
            path.XCoords[rightIndex], path.YCoords[rightIndex]);

        // Collinear neighbours give zero and so return false.
        if (area > 0)
        {
            return true;
        }
        return false;
    }

    // Finding index of vertex with lowest x-coordinate
    private int FindExtremeVertex(int left, int right)
    {
        double minX = path.XCoords[left];
        int curMin = left;

        // The strict comparison keeps the first of several vertices sharing the lowest x.
        for (int i = left + 1; i < right + 1; i++)
        {
            if (minX > path.XCoords[i])
            {
                minX = path.XCoords[i];
                curMin = i;
            }
        }
        return curMin;
    }

    // We can get z-coordinate of cross product of two vectors but since all points lie in
    // x0y plane we simply calculate cross product this way
    private double CrossProduct(double pax, double pay, double pbx, double pby, double pcx, double pcy)
    {
        // Example: a (0,0), b (1,0), c (0,1) give 1 * 1 - 0 * 0 = 1.
        return (pbx - pax) * (pcy - pay) - (pby - pay) * (pcx - pax);
    }

    // Detect polygon's parameters
    private void DetectBounds()
    {
        // ContourEnds holds the inclusive last index of each contour. Example: ends {3, 7} make
        // contour 1 span indices 4 to 7.
        EndIndex = path.ContourEnds[contourIndex];
        if (contourIndex != 0)
        {
            StartIndex = path.ContourEnds[contourIndex - 1] + 1;
        }
        else
            StartIndex = 0;
    }
}
