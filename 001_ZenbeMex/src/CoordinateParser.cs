/*
 * Lower-cases the input and hands it to Parse, which fills the two lists. The constructor then
 * copies the segments into an array and joins the border lines, in order, into coordinate pairs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

internal sealed partial class CoordinateParser
{
    private readonly PathSegment3[] segments;

    private readonly CoordinatePair[] pairs;

    private int position;

    private bool pending;

    private int start;

    private int end;

    private readonly StringBuilder buffer = new StringBuilder();

    private readonly List<PathSegment3> segmentList = new List<PathSegment3>();

    private readonly List<BorderLine2> lineList = new List<BorderLine2>();

    internal CoordinateParser(string text)
    {
        this.Parse(text.ToLower());
        segments = new PathSegment3[segmentList.Count];
        for (int i = 0; i < segmentList.Count; i++)
        {
            segments[i] = segmentList[i];
        }

        pairs = new CoordinatePair[lineList.Count / 2];
        for (int j = 0; j < lineList.Count / 2; j++)
        {
            pairs[j] = new CoordinatePair(lineList[2 * j], lineList[2 * j + 1]);
        }
    }

    /// <summary>
    /// The pattern is static, so it is compiled once and shared by every instance.
    /// </summary>
    private static readonly Regex TokenPattern = new Regex(StringTable2.Lookup(-2076670330), RegexOptions.Compiled);
}
