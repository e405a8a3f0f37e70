/*
 * Finds the convex hull of the pixels in a row-major buffer that differ from a background color. A
 * start pixel is taken from the lowest non-background row, and PolarGeometry gathers candidate
 * points from it. The candidates are sorted by element X and then Y, and thinned so that no two
 * neighbours share an X. A stack sweep then drops every point that forms a non-negative signed
 * area with its neighbours, and the returned stack has the last kept vertex on top.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal static class ConvexHull
{
    public static Stack<ElementPosition> ComputeHull(RasterImage image, Rectangle rectangle, int[] rawData, int backgroundColor)
    {
      ElementPosition firstVertex;
      List<ElementPosition> sortedOuterVertices;
      FindSortedOuterVertices(image, rawData, backgroundColor, out firstVertex, out sortedOuterVertices);
      Stack<ElementPosition> hulPointsStack = new Stack<ElementPosition>();
      // At least two vertices must survive thinning; with fewer, the list indexer throws.
      hulPointsStack.Push(sortedOuterVertices[0]);
      hulPointsStack.Push(sortedOuterVertices[1]);
      for (int counter = 2; counter < sortedOuterVertices.Count; ++counter)
      {
        ElementPosition popedPoint = hulPointsStack.Pop();
        ElementPosition peek = hulPointsStack.Peek();
        Point aPoint1 = peek.GetPosition();
        Point bPoint1 = popedPoint.GetPosition();
        ElementPosition vertex1 = sortedOuterVertices[counter];
        Point cPoint1 = vertex1.GetPosition();
        // A non-negative area, including zero for collinear points, marks the popped point for
        // removal.
        int num1 = PolarGeometry.SignedTriangleArea(aPoint1, bPoint1, cPoint1) >= 0.0 ? 1 : 0;
        while (hulPointsStack.Count > 1 & num1 != 0)
        {
          popedPoint = hulPointsStack.Pop();
          if (hulPointsStack.Count > 0)
          {
            peek = hulPointsStack.Peek();
            Point aPoint2 = peek.GetPosition();
            Point bPoint2 = popedPoint.GetPosition();
            vertex1 = sortedOuterVertices[counter];
            Point cPoint2 = vertex1.GetPosition();
            num1 = PolarGeometry.SignedTriangleArea(aPoint2, bPoint2, cPoint2) >= 0.0 ? 1 : 0;
          }
        }
        // The stack is never emptied. When only one point lies beneath, the popped point is kept
        // even if the test still asks for removal, and it goes back on before the new vertex.
        hulPointsStack.Push(popedPoint);
        hulPointsStack.Push(sortedOuterVertices[counter]);
      }
      return hulPointsStack;
    }

    private static void FindSortedOuterVertices(
      RasterImage image,
      int[] rawData,
      int backgroundColor,
      out ElementPosition firstVertex,
      out List<ElementPosition> sortedOuterVertices)
    {
      firstVertex = FindFirstVertex(image, rawData, backgroundColor);
      sortedOuterVertices = PolarGeometry.CollectPolarPoints(image, rawData, backgroundColor, firstVertex);
      sortedOuterVertices.Sort((n, m) =>
      {
        int num2 = n.GetElement().GetX().CompareTo(m.GetElement().GetX());
        return num2 != 0 ? num2 : n.GetElement().GetY().CompareTo(m.GetElement().GetY());
      });
      sortedOuterVertices = RemoveSameAngleVertices(sortedOuterVertices);
    }

    private static ElementPosition FindFirstVertex(RasterImage image, int[] rawData, int backgroundColor)
    {
      // Scans rows from the bottom up, each from left to right, at index y * width + x. For
      // example, x 3 and y 7 in a 10-wide image read index 73. An all-background image yields (0,
      // 0).
      for (int index1 = image.Height - 1; index1 >= 0; --index1)
      {
        int width = image.Width;
        for (int index2 = 0; index2 < width; ++index2)
        {
          if (rawData[index1 * width + index2] != backgroundColor)
            return new ElementPosition(new DoublePoint2(0.0, 0.0), new Point(index2, index1));
        }
      }
      return new ElementPosition(new DoublePoint2(0.0, 0.0), new Point(0, 0));
    }

    private static List<ElementPosition> RemoveSameAngleVertices(List<ElementPosition> sortedPoints)
    {
      List<ElementPosition> positionList = new List<ElementPosition>();
      positionList.Add(sortedPoints[0]);
      positionList.Add(sortedPoints[1]);
      for (int index = 2; index < sortedPoints.Count; ++index)
      {
        // From the third point on, a point whose X is within 0.0001 of the last kept point
        // replaces it. Among equal X the point sorted last, with the largest Y, therefore
        // survives. The first two points are kept without comparison.
        if (IsSameX(sortedPoints[index], positionList[positionList.Count - 1], 0.0001))
          positionList[positionList.Count - 1] = sortedPoints[index];
        else
          positionList.Add(sortedPoints[index]);
      }
      return positionList;
    }

    private static bool IsSameX(ElementPosition a, ElementPosition b, double deltaEps)
    {
      return Math.Abs(a.GetElement().GetX() - b.GetElement().GetX()) < deltaEps;
    }
}
