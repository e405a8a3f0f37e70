/*
 * Holds two groups of parameter ranges, outlines and holes, where each group is an array of
 * ItemCollection6 lists of ValueRange2 built from flat pairs of doubles. ContainsParameter and
 * EvaluateParameter scan the groups the same way: every outline list in order, then every hole
 * list, stopping at the first range whose ContainsValue accepts the value.
 * GeometryRecorder.AddContours builds these from shifted arrays and adds them to its current
 * boundary collection.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using ZenviNor.Fonts.Ttf.ApplePlatform;
using ZenviNor.Fonts;
using ZenviNor.Fonts.Shx.Block;
using ZenviNor.Primitives;

internal sealed class ContourSet : RangeBase, CollectionItem
{
    private ItemCollection6[] _shapes;
    /// <exclude/>
    public ItemCollection6[] GetOutlines() { return _shapes; }
    private ItemCollection6[] _textBoundaries;
    /// <exclude/>
    public ItemCollection6[] GetHoles() { return _textBoundaries; }
    /// <exclude/>
    public ContourSet(double[][] outlines, double[][] holes)
    {
        // Both result arrays are sized from the inputs up front, so a null outlines or holes array
        // throws here.
        _shapes = new ItemCollection6[outlines.Length];
        _textBoundaries = new ItemCollection6[holes.Length];
        for (int i = 0; i < outlines.Length; i++)
        {
            _shapes[i] = new ItemCollection6();
            for (int j = 0; j < outlines[i].Length; j++)
            {
                // Each inner array is read as consecutive pairs: the first argument reads index j,
                // then j += 1 moves to its partner, and the loop's j++ steps past it, so [0, 1, 2,
                // 3] yields ranges (0, 1) and (2, 3). Inner arrays must have even length, since a
                // lone last element is paired with an index one past the end.
                _shapes[i].Add(new ValueRange2(outlines[i][j], outlines[i][j += 1]));
            }
        }
        for (int k = 0; k < holes.Length; k++)
        {
            _textBoundaries[k] = new ItemCollection6();
            for (int l = 0; l < holes[k].Length; l++)
            {
                // Holes are paired exactly as outlines are.
                _textBoundaries[k].Add(new ValueRange2(holes[k][l], holes[k][l += 1]));
            }
        }
    }

    public bool ContainsParameter(double value)
    {
        // True as soon as any range in any outline or hole list contains the value; false when
        // both groups are empty or nothing matches.
        ItemCollection6[] _ess = _shapes;
        for (int i = 0; i < _ess.Length; i++)
        {
            foreach (ValueRange2 arc in _ess[i])
            {
                if (arc.ContainsValue(value))
                {
                    return true;
                }
            }
        }
        _ess = _textBoundaries;
        for (int j = 0; j < _ess.Length; j++)
        {
            foreach (ValueRange2 line in _ess[j])
            {
                if (line.ContainsValue(value))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public double EvaluateParameter(double value)
    {
        // Returns ClampToRange from the first containing range; outlines are searched before
        // holes, so the outline range wins on overlap, and a value that no range contains comes
        // back unchanged.
        ItemCollection6[] _ess = _shapes;
        for (int i = 0; i < _ess.Length; i++)
        {
            foreach (ValueRange2 arc in _ess[i])
            {
                if (arc.ContainsValue(value))
                {
                    return arc.ClampToRange(value);
                }
            }
        }
        _ess = _textBoundaries;
        for (int j = 0; j < _ess.Length; j++)
        {
            foreach (ValueRange2 line in _ess[j])
            {
                if (line.ContainsValue(value))
                {
                    return line.ClampToRange(value);
                }
            }
        }
        return value;
    }
}
