using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Drawers.Helpers;
using Aspose.OMR.Generation.MovementVectors;

/// <summary>
/// Class for extending maths capabilities of <see cref="Rectangle"/>
/// </summary>
internal static class RectangleExtensions
{
    /// <summary>
    /// Extends a Rectangle to contain the provided Point, without resizing it.
    /// </summary>
    internal static Rectangle AssertIncluded(this Rectangle a, Point o)
    {
        // Four corners plus the point, so the result is the smallest box covering both. Example:
        // (0,0,10,10) with point (15,5) gives (0,0,15,10).
        Point[] x = new Point[5];
        Point[] y = a.ToCorners();
        Array.ConstrainedCopy(y, 0, x, 0, 4);
        x[4] = o;
        return x.BoundingBox();
    }

    /// <summary>
    /// Returns the bounds that contain all the provided coordinate rectangles. Returns an empty rectangle if there are none
    /// </summary>
    internal static Rectangle AssertIncluded(this List<CoordinateRectangle> o)
    {
        if (o == null || o.Count == 0)
        {
            return Rectangle.Empty;
        }

        Point[] x = new Point[o.Count * 4];

        for (int i = 0; i < o.Count; i++)
        {
            Point[] y = o[i].GetMaxSize().ToCorners();

            // Each rectangle fills its own block of four slots in the flat corner array.
            int ci2_28 = i * 4;
            Array.ConstrainedCopy(y, 0, x, ci2_28, 4);
        }

        return x.BoundingBox();
    }

    /// <summary>
    /// Returns the bounds that contain all the provided rectangles
    /// </summary>
    internal static Rectangle AssertIncluded(this List<Rectangle> l)
    {
        // An empty list gives an empty array, so BoundingBox returns Rectangle.Empty.
        Point[] y = new Point[l.Count * 4];
        for (int i = 0; i < l.Count; i++)
        {
            Point[] x = l[i].ToCorners();
            int ci29 = i * 4;
            Array.ConstrainedCopy(x, 0, y, ci29, 4);
        }
        return y.BoundingBox();
    }

    /// <summary>
    /// Extends a Rectangle to contain the provided Rectangle, without resizing it.
    /// </summary>
    internal static Rectangle AssertIncluded(this Rectangle a, Rectangle o)
    {
        Point[] x = new Point[8];

        Point[] y = a.ToCorners();
        Array.ConstrainedCopy(y, 0, x, 0, 4);

        Point[] z = o.ToCorners();
        Array.ConstrainedCopy(z, 0, x, 4, 4);

        return x.BoundingBox();
    }

    /// <summary>
    /// Returns the first rectangle if it is lower than the second one. Returns the second one if both of them are equally low
    /// </summary>
    internal static Rectangle GetBottommost(this Rectangle a, Rectangle o)
    {
        // On equal bottoms the second argument wins.
        if (a.Bottom > o.Bottom)
        {
            return a;
        }
        else
        {
            return o;
        }
    }

    /// <summary>
    /// Creates a given number of <see cref="RectangleStart.TopLeft"/> <see cref="Rectangle"/>s that fit inside the current
    /// <see cref="RectangleStart.TopLeft"/> <see cref="Rectangle"/>, they have a padding between each other and each of them have
    /// a proportional width. Because they need to fit the current rectangle it means that the padding is included at the beginning at
    /// the end of the current rectangle
    /// </summary>
    internal static List<Rectangle> SplitByPercent(this Rectangle bounds, int childrenNumber
        , int padding, List<int> percentages)
    {
        List<Rectangle> result = new(childrenNumber);
        float left = bounds.Left + padding;
        for (int i = 0; i < childrenNumber; ++i)
        {
            // Each child loses one padding from its share, and a padding is also left before the
            // first child. Percentages must hold at least childrenNumber entries. Example: width
            // 200, padding 10, 50/50 gives children of width 90 at x=10 and x=110.
            float width = (bounds.Width / 100f * percentages[i]) - padding;
            Rectangle rectangle = PrecisionHelper.CeilRectangle(left, bounds.Top, width, bounds.Height);
            result.Add(rectangle);
            left += width + padding;
        }
        return result;
    }

    /// <summary>
    /// Splits a rectangle into ammout * rectangle
    /// </summary>
    internal static List<Rectangle> SplitRows(this Rectangle rectangle, int ammout)
    {
        List<Rectangle> result = new(ammout);

        // Integer division: the remainder is lost at the bottom. Height 10 in 3 rows gives 3 rows
        // of height 3, so 1 pixel is unused. ammout 0 throws DivideByZeroException.
        int height = rectangle.Height / ammout;
        var top = rectangle.Top;

        for (int i = 0; i < ammout; i++)
        {
            var rect = PrecisionHelper.CeilRectangle(rectangle.Left, top, rectangle.Width, height);
            result.Add(rect);
            top += height;
        }

        return result;
    }

    /// <summary>
    /// Creates a given number of <see cref="RectangleStart.TopLeft"/> <see cref="Rectangle"/>s that fit inside the current
    /// <see cref="RectangleStart.TopLeft"/> <see cref="Rectangle"/>, they have a padding between between each other and each of them have
    /// a proportional width. Because they need to fit the current rectangle it means that the padding is included between the rectangles
    /// </summary>
    internal static List<Rectangle> SplitEvenly(this Rectangle rectangle, float rectangleElements
        , float distance)
    {
        var elements = PrecisionHelper.Int(rectangleElements);
        List<Rectangle> result = new(elements);
        float width;

        // Gaps fall only between elements: n elements have n-1 gaps. Example: width 100, 3
        // elements, distance 5 gives a width of 30 at x=0, 35, 70.
        float pads = rectangleElements - 1;
        float containerWidth = rectangle.Width - (distance * pads);

        width = containerWidth / rectangleElements;

        float left = rectangle.Left;

        // The loop compares against the float count, so a fractional count such as 2.5 gives 3
        // boxes while the capacity is rounded separately.
        for (int i = 0; i < rectangleElements; i++)
        {
            var box = PrecisionHelper.CeilRectangle(left, rectangle.Top, width, rectangle.Height);
            result.Add(box);
            left += width + distance;
        }
        return result;
    }

    /// <summary>
    /// Applies a padding to a rectangle always centered
    /// </summary>
    internal static Rectangle Inset(this Rectangle rectangle, int padX, int padY)
    {
        // Padding is taken from both sides, so the size shrinks by twice the pad. A large pad
        // gives a negative size.
        int height = rectangle.Height - (2 * padY);
        int width = rectangle.Width - (2 * padX);
        int left = rectangle.X + padX;
        int top = rectangle.Y + padY;
        return PrecisionHelper.CeilRectangle(left, top, width, height);
    }

    /// <summary>
    /// Aligns <paramref name="rectangleToAlign"/> with <paramref name="rectangle"/> based on the <paramref name="alignment"/>,
    /// horizontally by edges and vertically by center
    /// </summary>
    internal static void AlignTo(this Rectangle rectangle, ref Rectangle rectangleToAlign, AlignmentEnum alignment)
    {
        rectangle.AlignHorizontalByEdges(ref rectangleToAlign, alignment);
        rectangle.AlignVertical(ref rectangleToAlign, alignment);
    }

    /// <summary>
    /// Aligns <paramref name="rectangleToAlign"/> horizontally
    /// </summary>
    internal static void AlignHorizontal(this Rectangle rectangle, ref Rectangle rectangleToAlign, AlignmentEnum alignment)
    {
        int desplasamentX;
        if (alignment == AlignmentEnum.Left)
        {
            desplasamentX = rectangle.Left - rectangleToAlign.Left;
        }
        else if (alignment == AlignmentEnum.Center)
        {
            // These centers are the horizontal midpoints of each rectangle.
            int center = rectangleToAlign.Left + (rectangleToAlign.Width / 2);
            int centre = rectangle.Left + (rectangle.Width / 2);
            desplasamentX = centre - center;
        }
        else if (alignment == AlignmentEnum.Right)
        {
            // Aligns the right edges, like AlignHorizontalByEdges.
            desplasamentX = rectangle.Right - rectangleToAlign.Right;
        }
        else
        {
            throw new NotImplementedException($"{nameof(AlignHorizontal)} has {alignment} align is not supported");
        }

        int alignX = PrecisionHelper.Int(desplasamentX);

        rectangleToAlign.Offset(alignX, 0);
    }

    /// <summary>
    /// Aligns <paramref name="rectangleToAlign"/> horizontally
    /// </summary>
    internal static void AlignHorizontalByEdges(this Rectangle rectangle, ref Rectangle rectangleToAlign, AlignmentEnum alignment)
    {
        int desplasamentX;
        if (alignment == AlignmentEnum.Left)
        {
            desplasamentX = rectangle.Left - rectangleToAlign.Left;
        }
        else if (alignment == AlignmentEnum.Center)
        {
            int center = rectangleToAlign.Left + (rectangleToAlign.Width / 2);
            int centre = rectangle.Left + (rectangle.Width / 2);
            desplasamentX = centre - center;
        }
        else if (alignment == AlignmentEnum.Right)
        {
            desplasamentX = rectangle.Right - rectangleToAlign.Right;
        }
        else
        {
            throw new NotImplementedException($"{nameof(AlignHorizontalByEdges)} has {alignment} align is not supported");
        }

        int alignX = PrecisionHelper.Int(desplasamentX);

        rectangleToAlign.Offset(alignX, 0);
    }

    /// <summary>
    /// Aligns <paramref name="rectangleToAlign"/> vertically
    /// </summary>
    internal static void AlignVertical(this Rectangle rectangle, ref Rectangle rectangleToAlign, AlignmentEnum _)
    {
        int desplasamentY = 0;

        // Only Center moves the rectangle vertically; every other alignment leaves Y unchanged.
        if (_ == AlignmentEnum.Center)
        {
            int middle = rectangleToAlign.Top + (rectangleToAlign.Height / 2);
            int middle2 = rectangle.Top + (rectangle.Height / 2);
            desplasamentY = middle2 - middle;
        }
        int alignY = PrecisionHelper.Int(desplasamentY);
        rectangleToAlign.Offset(0, alignY);
    }

    /// <summary>
    /// Gets the center point of a <see cref="Rectangle"/>
    /// </summary>
    internal static Point GetCenter(this Rectangle rectangle)
    {
        int x = rectangle.X + (rectangle.Width / 2);
        int y = rectangle.Y + (rectangle.Height / 2);
        return new Point(x, y);
    }

    /// <summary>
    /// Converts a <see cref="Rectangle"/> into an <see cref="Point"/> array
    /// </summary>
    internal static Point[] ToCorners(this Rectangle rectangle)
    {
        Point[] result = new Point[]
        {
            new(rectangle.Left, rectangle.Top)
            , new(rectangle.Right, rectangle.Top)
            , new(rectangle.Right, rectangle.Bottom)
            , new(rectangle.Left, rectangle.Bottom),
        };
        return result;
    }

    /// <summary>
    /// Converts a <see cref="Rectangle"/> into a closed <see cref="GraphicsPath"/>
    /// </summary>
    internal static GraphicsPath ToGraphicsPath(this Rectangle rectangle)
    {
        // Each point type is 1, a line point. CloseAllFigures then joins the last corner back to
        // the first.
        byte[] byteArray1 = new byte[] { 1, 1, 1, 1 };

        Point[] pArray1 = new Point[]
        {
            new Point(rectangle.Left, rectangle.Top),
            new Point(rectangle.Right, rectangle.Top),
            new Point(rectangle.Right, rectangle.Bottom),
            new Point(rectangle.Left, rectangle.Bottom)
        };

        GraphicsPath path = new(pArray1, byteArray1);
        path.CloseAllFigures();
        return path;
    }

    /// <summary>
    /// Returns the maximum bounds given a list of points. If the list is empty it returns an empty rectangle
    /// </summary>
    internal static Rectangle BoundingBox(this IEnumerable<Point> a)
    {
        int rigth = int.MinValue;
        int left = int.MaxValue;

        int bottom = int.MinValue;
        int top = int.MaxValue;

        foreach (var item in a)
        {
            rigth = Math.Max(item.X, rigth);
            left = Math.Min(item.X, left);

            bottom = Math.Max(item.Y, bottom);
            top = Math.Min(item.Y, top);
        }

        // All sentinels are left untouched only when the sequence is empty.
        if (rigth == int.MinValue && left == int.MaxValue && bottom == int.MinValue && top == int.MaxValue)
        {
            return Rectangle.Empty;
        }

        int width = rigth - left;
        int height = bottom - top;
        Size s = new(width, height);
        Point p = new(left, top);
        return new Rectangle(p, s);
    }

    /// <summary>
    /// Allows you to validate if a point is contained inside a squared section using a vector that specifies the direcetion
    /// </summary>
    /// <param name="vector">Direcction used to understand the squared coordinates given</param>
    /// <param name="point">Point in question</param>
    /// <param name="start">Direction marked by start rectangle coordinates</param>
    /// <param name="end">Direction marked by end rectangle coordinates</param>
    /// <returns></returns>
    internal static bool IsWithinSpan(BaseMovementVector vector, Point point, Point start, Point end)
    {
        // The end points count as inside, even though the strict checks below would exclude the
        // end point.
        if (point.Equals(start) || point.Equals(end))
        {
            return true;
        }

        return vector.IsLaterPrimary(point, start) && !vector.IsLaterPrimary(point, end)
            && vector.IsLaterSecondary(point, start) && !vector.IsLaterSecondary(point, end);
    }

    /// <summary>
    /// Checks if <paramref name="contentRectangle"/> is included inside <paramref name="bounds"/>
    /// </summary>
    internal static bool Contains(this Rectangle bounds, Rectangle contentRectangle)
    {
        if (contentRectangle.X < bounds.X)
        {
            return false;
        }

        // Edges may touch: a rectangle equal to the bounds is contained.
        if (contentRectangle.X + contentRectangle.Width > bounds.X + bounds.Width)
        {
            return false;
        }

        if (contentRectangle.Y < bounds.Y)
        {
            return false;
        }

        if (contentRectangle.Y + contentRectangle.Height > bounds.Y + bounds.Height)
        {
            return false;
        }

        return true;
    }
}
