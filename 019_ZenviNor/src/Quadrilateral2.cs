/*
 * Builds four vertex lengths from one coded value. A value with code 2 is enumerated as a NodeList
 * of points; any other value counts as a single point. The point list is padded or cut to four,
 * and each slot is converted with CssLength.FromAny. Instances are made only through Create,
 * because the constructor is private.
 */
using System.Collections.Generic;

internal sealed class Quadrilateral2 : TypedWrapper
{
    #region fields
    private readonly CssLength firstVertex;
    private readonly CssLength secondVertex;
    private readonly CssLength thirdVertex;
    private readonly CssLength fourthVertex;
    #endregion
    #region Constructor
    private Quadrilateral2(CodedValue typedPointCollection)
        : base(typedPointCollection)
    {
        IList<CodedValue> points = new List<CodedValue>();
        // Only code 2 is treated as a list; every other code makes the value itself the only
        // point.
        if (typedPointCollection.GetCode() == 2)
        {
            foreach (CodedValue pointElement in (NodeList)typedPointCollection)
            {
                points.Add(pointElement);
            }
        }
        else
        {
            points.Add(typedPointCollection);
        }

        // A list node with no elements leaves all four slots null, and FromAny then receives null
        // for each vertex.
        points = PadToFour(points);
        firstVertex = CssLength.FromAny(points[0]);
        secondVertex = CssLength.FromAny(points[1]);
        thirdVertex = CssLength.FromAny(points[2]);
        fourthVertex = CssLength.FromAny(points[3]);
    }
    #endregion
    #region Public Method
    internal static Quadrilateral2 Create(CodedValue typedPointCollection)
    {
        return new Quadrilateral2(typedPointCollection);
    }
    #endregion
    /// <summary>
    /// Pads to four points: one point fills all four; two points [a,b] give [a,b,a,b]; three points
    /// [a,b,c] give [a,b,c,b]. Four or more keep their first four.
    /// </summary>
    private IList<CodedValue> PadToFour(IList<CodedValue> typedPointList)
    {
        CodedValue[] array = new CodedValue[4];
        // Copies at most the first four points; any further points are ignored.
        for (int i = 0; i < typedPointList.Count && i < array.Length; i++)
        {
            array[i] = typedPointList[i];
        }
        // Counts of 0 and of four or more match no case and leave the array as copied.
        int count = typedPointList.Count;
        switch (count)
        {
            case 1:
                {
                    var firstPoint = typedPointList[0];
                    // One point is repeated into slots 1 to 3, e.g. [a] becomes [a,a,a,a].
                    array[1] = (array[2] = (array[3] = firstPoint));
                    break;
                }
            case 2:
                array[2] = typedPointList[0];
                array[3] = typedPointList[1];
                break;
            case 3:
                array[3] = typedPointList[1];
                break;
        }
        return array;
    }

    public CssLength GetFirstVertex()
    {
        return firstVertex;
    }

    public CssLength GetSecondVertex()
    {
        return secondVertex;
    }

    public CssLength GetThirdVertex()
    {
        return thirdVertex;
    }

    public CssLength GetFourthVertex()
    {
        return fourthVertex;
    }
}
