/*
 * Holds the four edges of a rectangle as unparsed length strings and turns them into a RectangleF
 * on demand. Each edge is read as a length in points if possible, and otherwise through the given
 * UnitResolver.
 */
using System.Drawing;

internal sealed class RectangleSpec
{
    private readonly string _left;
    private readonly string _top;
    private readonly string _right;
    private readonly string _bottom;

    internal RectangleSpec(string left, string top, string right, string bottom)
    {
        _left = left;
        _top = top;
        _right = right;
        _bottom = bottom;
    }

    internal RectangleSpec Clone()
    {
        // All fields are readonly strings, so the shallow copy shares nothing that can change.
        return (RectangleSpec)MemberwiseClone();
    }

    private static float ParseCoordinate(string value, UnitResolver resolver)
    {
        double points = WordsFieldReader.ParsePointsLength(value, null);
        // NaN from the points parser means the string is not a length in points, so the resolver
        // is tried instead.
        if (!double.IsNaN(points))
        {
            return (float)points;
        }
        return (float)resolver.Resolve(value);
    }

    internal string GetLeft()
    {
        return _left;
    }

    internal string GetTop()
    {
        return _top;
    }

    internal string GetRight()
    {
        return _right;
    }

    internal string GetBottom()
    {
        return _bottom;
    }

    internal RectangleF ToRectangle(UnitResolver resolver, bool useExtent)
    {
        RectangleF result;
        try
        {
            float left = ParseCoordinate(_left, resolver);
            float top = ParseCoordinate(_top, resolver);
            float right = ParseCoordinate(_right, resolver);
            float bottom = ParseCoordinate(_bottom, resolver);
            RectangleF rect = RectangleF.FromLTRB(left, top, right, bottom);
            // Example: edges 10, 20, 110 and 70 give a width of 100 and a height of 50; with
            // useExtent and a resolved extent E, the result has X 10, Y 50, width 100 and height E
            // minus 50.
            if (useExtent)
            {
                float extent = ParseCoordinate(StringTable.Get(1247024233), resolver);
                rect = new RectangleF(rect.X, rect.Height, rect.Width, extent - rect.Height);
            }
            result = rect;
        }
        catch
        {
            // Any failure in parsing or resolving yields RectangleF.Empty instead of an exception.
            result = RectangleF.Empty;
        }
        return result;
    }
}
