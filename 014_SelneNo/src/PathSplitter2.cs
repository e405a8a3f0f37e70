/*
 * Splits a SpacedTextLine into up to two lines. The first is a clone grown with leading items of
 * the original while its length stays under flatness, and the second is the original holding what
 * is left.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class PathSplitter2 : ArrayBuilderBase
{
    public override PositionedElement[] SplitPathAtLength(float flatness, PositionedElement path)
    {
        var segmentList = new List<PositionedElement>();
        var longLine = (SpacedTextLine)path;
        PositionedElement splittedLine;
        var addFirstLine = false;
        var drawFirst = (SpacedTextLine)longLine.Clone();

        if (drawFirst.GetLength() < flatness)
        {
            while (longLine.GetCount() > 0)
            {
                splittedLine = longLine.GetItem(0);

                PointF sourceLocation = splittedLine.Location();
                drawFirst.LayoutItem(splittedLine);
                // The item that brings the length to flatness or beyond is taken back out and its
                // pre-layout location is restored, so it stays first in longLine unchanged.
                if (drawFirst.GetLength() >= flatness)
                {
                    drawFirst.RemoveItem(drawFirst.GetCount() - 1);
                    splittedLine.Location(sourceLocation);
                    break;
                }

                longLine.RemoveItem(0);
                addFirstLine = true;
            }
        }

        if (addFirstLine)
        {
            segmentList.Add(drawFirst);
        }

        segmentList.Add(longLine);

        return segmentList.ToArray();
    }
}
