using System.Collections.Generic;
using System.Drawing;

internal sealed class PathSplitter : PathBuilderBase
{
    public PathSplitter(TextFrameSplitter splitter)
        : base(splitter)
    {
    }

    public override LayoutElement[] BuildPoints(float y, LayoutElement src)
    {
        var srcPath = (DerivedStyleNode)src; // source path

        List<LayoutElement> p = new List<LayoutElement>();

        var splitPath = (DerivedStyleNode)srcPath.CloneBlock(); // top half of path
        bool newPath = false;

        // move the first points into the split path while it stays above y
        if (splitPath.GetHeight() < y)
        {
            while (srcPath.Count() > 0)
            {
                LayoutElement tpt = srcPath.GetAt(0);

                // store previous point
                PointF oldValue = tpt.GetLocation();

                splitPath.Add(tpt); // append to end of path

                // we gone past our knot so done
                if (splitPath.GetHeight() >= y)
                {
                    splitPath.RemoveAt(splitPath.Count() - 1);
                    // remove offending knot
                    tpt.SetLocation(oldValue); // fix up previous point

                    break;
                }
                else
                {
                    srcPath.RemoveAt(0);
                    newPath = true;
                }
            }
        }
        if (newPath) p.Add(splitPath);
        p.Add(srcPath);
        return p.ToArray();
    }
}
