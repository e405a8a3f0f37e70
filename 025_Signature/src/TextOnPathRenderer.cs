/*
 * Lays text out one glyph at a time along a closed outline. GetPathOutline flattens a
 * GraphicsPath, expands each edge into unit-step integer points through InterpolateLine, and
 * rotates the result to start at its largest-Y point. RasterizeOutline instead draws the path on a
 * bitmap and orders the black pixels with ComputeHull. DrawTextAlongPath treats each point index
 * as one step of distance, optionally repeats the text, aligns the run and draws each character as
 * a rotated glyph outline centred in its span. Alignment, Anchor, TextColor and charSpacing are
 * the settings read while drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;

using GalnoRas.Signature.Domain;

internal sealed class TextOnPathRenderer
{
    public TextOnPathRenderer() { }
    public enum TextAlignment2
    {
        Left,
        Centered,
        Right
    }
    public enum VerticalAnchor
    {
        Above,
        Center,
        Below
    }
    public TextOnPathRenderer.TextAlignment2 Alignment = TextOnPathRenderer.TextAlignment2.Centered;
    public TextOnPathRenderer.VerticalAnchor Anchor;
    public Color TextColor = Color.Black;
    /// <summary>
    /// Gap, in path steps, added after each character's width, both when placing glyphs and when
    /// estimating repeat counts.
    /// </summary>
    private readonly int charSpacing = 2;
    /// <summary>
    /// Flatten replaces the path's curves with line segments in place, so the caller's path and its
    /// FillMode are changed. The resulting vertices then become a closed unit-step outline.
    /// </summary>
    public PointF[] GetPathOutline(GraphicsPath path)
    {
        path.FillMode = FillMode.Winding;
        path.Flatten(null, 1f);
        PointF[] outline = this.GetClosedOutline(path.PathPoints);
        return this.RotateToTopPoint(outline);
    }
    /// <summary>
    /// Returns a rotated copy that starts at the largest-Y point nearest the middle of that row's
    /// leftmost-to-rightmost span, keeping loop order. Example: (0,5),(2,5),(4,5),(3,0) gives maxY
    /// 5, span 0 to 4, centre 2 and start index 1, so the result is (2,5),(4,5),(3,0),(0,5). An
    /// empty array is returned unchanged.
    /// </summary>
    public PointF[] RotateToTopPoint(PointF[] points)
    {
        if (points.Length < 1)
        {
            return points;
        }
        float maxY = points[0].Y;
        PointF left = points[0];
        PointF right = points[0];
        foreach (PointF point in points)
        {
            if (point.Y > maxY)
            {
                maxY = point.Y;
                left = point;
                right = point;
                continue;
            }

            if (point.Y.Equals(maxY))
            {
                if (point.X < left.X)
                {
                    left = point;
                }

                if (point.X > right.X)
                {
                    right = point;
                }
            }
        }

        float centerX = left.X + (right.X - left.X) / 2f;

        float minDistance = float.MaxValue;
        int startIndex = 0;
        for (int j = 0; j < points.Length; j++)
        {
            PointF pointF = points[j];
            if (pointF.Y.Equals(maxY))
            {
                float distance = System.Math.Abs(pointF.X - centerX);
                // Strict less-than keeps the earlier of two equally near points.
                if (distance < minDistance)
                {
                    minDistance = distance;
                    startIndex = j;
                }
            }
        }
        PointF[] array = new PointF[points.Length];
        System.Array.Copy(points, startIndex, array, 0, points.Length - startIndex);
        System.Array.Copy(points, 0, array, points.Length - startIndex, startIndex);
        return array;
    }
    /// <summary>
    /// Draws the path in black on a white width-by-height bitmap and returns the opaque black
    /// pixels, scanned column by column and ordered by ComputeHull. Anything drawn outside the
    /// bitmap is lost.
    /// </summary>
    public PointF[] RasterizeOutline(GraphicsPath path, int width, int height)
    {
        Bitmap bmp = new Bitmap(width, height);
        try
        {
            Graphics graphics = Graphics.FromImage(bmp);
            try
            {
                graphics.Clear(Color.White);
                using (Pen pen = new Pen(Color.Black))
                {
                    graphics.DrawPath(pen, path);
                }
                graphics.Save();
            }
            finally
            {
                if (graphics != null)
                {
                    ((IDisposable)graphics).Dispose();
                }
            }
            List<Point> list = new List<Point>();
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    Color pixel = bmp.GetPixel(i, j);
                    if (pixel.A == Color.Black.A && pixel.R == Color.Black.R && pixel.G == Color.Black.G && pixel.B == Color.Black.B)
                    {
                        list.Add(new Point(i, j));
                    }
                }
            }
            // With no black pixel the list is empty, and ComputeHull's read of points[0] throws
            // ArgumentOutOfRangeException.
            return this.ComputeHull(list).ToArray();
        }
        finally
        {
            bmp.Dispose();
        }
    }
    /// <summary>
    /// Orders an integer point set into four arcs. The first pass records the extremes maxY, minX,
    /// maxX and minY, with the first and last point of each extreme run. The second pass picks, on
    /// each extreme, the point nearest that run's midpoint as the bottom, left, right or top
    /// anchor. Points are split into groups by comparison with the anchors, each group is sorted,
    /// and the groups are joined as bottom-left, top-left, top-right, bottom-right.
    /// </summary>
    public List<PointF> ComputeHull(List<Point> points)
    {
        int maxY = points[0].Y;
        Point bottomPoint = points[0];
        Point bottomLeft = points[0];
        Point bottomRight = points[0];
        int minX = points[0].X;
        Point leftPoint = points[0];
        Point leftTop = points[0];
        Point leftBottom = points[0];
        int maxX = points[0].X;
        Point rightPoint = points[0];
        Point rightTop = points[0];
        Point rightBottom = points[0];
        int minY = points[0].Y;
        Point topPoint = points[0];
        Point topLeft = points[0];
        Point topRight = points[0];
        foreach (Point point in points)
        {
            if (point.Y > maxY)
            {
                maxY = point.Y;
                bottomLeft = point;
                bottomRight = point;
            }
            else if (point.Y == maxY)
            {
                if (point.X < bottomLeft.X)
                {
                    bottomLeft = point;
                }
                if (point.X > bottomRight.X)
                {
                    bottomRight = point;
                }
            }
            if (point.X < minX)
            {
                minX = point.X;
                leftTop = point;
                leftBottom = point;
            }
            else if (point.X == minX)
            {
                if (point.Y < leftTop.Y)
                {
                    leftTop = point;
                }
                if (point.Y > leftBottom.Y)
                {
                    leftBottom = point;
                }
            }
            if (point.X > maxX)
            {
                maxX = point.X;
                rightTop = point;
                rightBottom = point;
            }
            else if (point.X == maxX)
            {
                if (point.Y < rightTop.Y)
                {
                    rightTop = point;
                }
                if (point.Y > rightBottom.Y)
                {
                    rightBottom = point;
                }
            }
            if (point.Y < minY)
            {
                minY = point.Y;
                topLeft = point;
                topRight = point;
            }
            else if (point.Y == minY)
            {
                if (point.X < topLeft.X)
                {
                    topLeft = point;
                }
                if (point.X > topRight.X)
                {
                    topRight = point;
                }
            }
        }
        // Point coordinates are int, so the halving is integer division before conversion: a run
        // from X 3 to X 6 gives 3 + 3/2 = 4, not 4.5.
        float bottomCenterX = bottomLeft.X + (bottomRight.X - bottomLeft.X) / 2;
        float leftCenterY = leftTop.Y + (leftBottom.Y - leftTop.Y) / 2;
        float rightCenterY = rightTop.Y + (rightBottom.Y - rightTop.Y) / 2;
        float topCenterX = topLeft.X + (topRight.X - topLeft.X) / 2;
        float bottomDistance = float.MaxValue;
        float leftDistance = float.MaxValue;
        float rightDistance = float.MaxValue;
        float topDistance = float.MaxValue;
        for (int j = 0; j < points.Count; j++)
        {
            Point candidate = points[j];
            if (candidate.Y == maxY)
            {
                float distance = Math.Abs(candidate.X - bottomCenterX);
                if (distance < bottomDistance)
                {
                    bottomDistance = distance;
                    bottomPoint = candidate;
                }
            }
            if (candidate.X == minX)
            {
                float distance = Math.Abs(candidate.Y - leftCenterY);
                if (distance < leftDistance)
                {
                    leftDistance = distance;
                    leftPoint = candidate;
                }
            }
            if (candidate.X == maxX)
            {
                float distance = Math.Abs(candidate.Y - rightCenterY);
                if (distance < rightDistance)
                {
                    rightDistance = distance;
                    rightPoint = candidate;
                }
            }
            if (candidate.Y == minY)
            {
                float distance = Math.Abs(candidate.X - topCenterX);
                if (distance < topDistance)
                {
                    topDistance = distance;
                    topPoint = candidate;
                }
            }
        }
        List<PointF> bottomLeftPoints = new List<System.Drawing.PointF>();
        List<PointF> topLeftPoints = new List<System.Drawing.PointF>();
        List<PointF> topRightPoints = new List<System.Drawing.PointF>();
        List<PointF> bottomRightPoints = new List<System.Drawing.PointF>();
        // The X tests against bottomPoint and topPoint pair <= with > and < with >=, so no point
        // lands in both bottom groups or in both top groups.
        foreach (Point point in points)
        {
            if (point.Y > leftPoint.Y && point.X <= bottomPoint.X)
            {
                bottomLeftPoints.Add(new PointF((float)point.X, (float)point.Y));
            }
            if (point.Y <= leftPoint.Y && point.X < topPoint.X)
            {
                topLeftPoints.Add(new PointF((float)point.X, (float)point.Y));
            }
            if (point.Y < rightPoint.Y && point.X >= topPoint.X)
            {
                topRightPoints.Add(new PointF((float)point.X, (float)point.Y));
            }
            if (point.Y >= rightPoint.Y && point.X > bottomPoint.X)
            {
                bottomRightPoints.Add(new PointF((float)point.X, (float)point.Y));
            }
        }
        // Sort keys: bottom-left by Y ascending, top-left by X descending, top-right by Y
        // descending. List.Sort is not stable, so points with equal keys may come out in any
        // order.
        bottomLeftPoints.Sort((PointF p1, PointF p2) => p1.Y.CompareTo(p2.Y));
        topLeftPoints.Sort((PointF p1, PointF p2) => p2.X.CompareTo(p1.X));
        topRightPoints.Sort((PointF p1, PointF p2) => p2.Y.CompareTo(p1.Y));
        // The lambda names its parameters in swapped order, so this compares the second argument's
        // X with the first's and sorts bottom-right by X descending.
        bottomRightPoints.Sort((PointF p2, PointF p1) => p1.X.CompareTo(p2.X));
        List<PointF> result = new List<PointF>();
        result.AddRange(bottomLeftPoints);
        result.AddRange(topLeftPoints);
        result.AddRange(topRightPoints);
        result.AddRange(bottomRightPoints);
        return result;
    }
    /// <summary>
    /// Expands polygon vertices into unit-step points along every edge, including the closing edge
    /// from the last vertex back to the first. An empty array throws at points[0].
    /// </summary>
    public PointF[] GetClosedOutline(PointF[] points)
    {
        List<PointF> list = new List<PointF>();
        PointF b = points[0];
        for (int i = 0; i < points.Length; i++)
        {
            if (i != points.Length - 1)
            {
                b = points[i + 1];
            }
            else
            {
                b = points[0];
            }
            // Each edge starts where the previous one ended, so each join appears twice until
            // RemoveConsecutiveDuplicates drops the repeat. The last point still equals the first,
            // since only adjacent repeats are removed.
            list.AddRange(this.InterpolateLine(points[i], b, 1));
        }
        list = this.RemoveConsecutiveDuplicates(list);
        return list.ToArray();
    }
    /// <summary>
    /// Walks from a to b one unit at a time along the longer axis, Bresenham style, and returns
    /// every visited point with both ends included. Example: a=(0,0), b=(4,2) gives
    /// (0,0),(1,0),(2,1),(3,1),(4,2).
    /// </summary>
    public PointF[] InterpolateLine(PointF a, PointF b, int thickness)
    {
        List<PointF> list = new List<PointF>();
        int num = thickness;
        // Truncation toward zero makes the coordinates whole numbers, e.g. (2.9,-1.5) becomes
        // (2,-1), so unit steps along the major axis reach b's coordinate exactly and the
        // loop-ending test is met.
        a.X = (float)((int)a.X);
        a.Y = (float)((int)a.Y);
        b.X = (float)((int)b.X);
        b.Y = (float)((int)b.Y);
        float dx = b.X - a.X;
        float dy = b.Y - a.Y;
        float error = 0f;
        float stepX;
        if (dx < 0f)
        {
            dx = -dx;
            stepX = -1f;
        }
        else
        {
            stepX = 1f;
        }
        float stepY;
        if (dy < 0f)
        {
            dy = -dy;
            stepY = -1f;
        }
        else
        {
            stepY = 1f;
        }
        // X is the major axis only when its span is strictly larger. Equal spans, including a
        // equal to b, take the Y branch; when a equals b that branch adds one point and stops.
        if (dx > dy)
        {
            float twoDx = dx + dx;
            float twoDy = dy + dy;
            for (; ; )
            {
                if (num == thickness)
                {
                    list.Add(new PointF(a.X, a.Y));
                }
                else
                {
                    num += thickness;
                }
                if ((int)a.X == (int)b.X)
                {
                    break;
                }
                a.X += stepX;
                // The error grows by twice the minor span per step. Once it passes the major span,
                // the minor coordinate moves one unit and twice the major span is subtracted.
                error += twoDy;
                if (error > dx)
                {
                    a.Y += stepY;
                    error -= twoDx;
                }
            }
        }
        else
        {
            float twoDy = dy + dy;
            float twoDx = dx + dx;
            for (; ; )
            {
                if (num == thickness)
                {
                    list.Add(new PointF(a.X, a.Y));
                }
                else
                {
                    num += thickness;
                }
                if ((int)a.Y == (int)b.Y)
                {
                    break;
                }
                a.Y += stepY;
                error += twoDx;
                if (error > dy)
                {
                    a.X += stepX;
                    error -= twoDy;
                }
            }
        }
        return list.ToArray();
    }
    /// <summary>
    /// Keeps each point that differs from the one before it and returns an array of exactly the
    /// kept length. Index 0 is always kept, so the (0,0) seed never drops a leading origin.
    /// </summary>
    public PointF[] RemoveConsecutiveDuplicates(PointF[] points)
    {
        PointF[] array = new PointF[points.Length];
        PointF pointF = new PointF(0f, 0f);
        int num = 0;
        for (int i = 0; i < points.Length; i++)
        {
            if (i == 0 || !object.Equals(points[i].X, pointF.X) || !object.Equals(points[i].Y, pointF.Y))
            {
                array[num] = points[i];
                num++;
            }
            pointF = points[i];
        }
        PointF[] array2 = new PointF[num];
        Array.Copy(array, array2, num);
        return array2;
    }
    public List<PointF> RemoveConsecutiveDuplicates(List<PointF> points)
    {
        List<PointF> list = new List<PointF>();
        PointF pointF = new PointF(0f, 0f);
        for (int i = 0; i < points.Count; i++)
        {
            if (i == 0 || !points[i].Equals(pointF))
            {
                list.Add(points[i]);
            }
            pointF = points[i];
        }
        return list;
    }
    /// <summary>
    /// Draws text along circlePoints, with each index counting as one step of distance, so
    /// layoutWidth is measured in points. Each character advances by its truncated width plus
    /// charSpacing and is drawn only when its whole advance ends before layoutWidth. A skipped
    /// character still advances, which cuts off the tail of repeated text. The repeat count is
    /// taken against circlePoints.Length.
    /// </summary>
    public void DrawTextAlongPath(string a, Font font, PointF[] circlePoints, int layoutWidth, Graphics graphics, StampTextRepeatType textRepeatType)
    {
        string text = this.RepeatText(a, graphics, font, textRepeatType, circlePoints.Length);
        int num = 0;
        PointF pointF = circlePoints[0];
        int num2 = 0;
        RectangleF[] array = this.MeasureCharacters(text, graphics, font);
        for (int i = 0; i < text.Length; i++)
        {
            num2 += (int)array[i].Width;
        }
        // The run length is the truncated widths plus 2*length-1: widths 10.6 and 8.2 give 10 + 8
        // + 3 = 21.
        num2 += 2 * text.Length - 1;
        switch (this.Alignment)
        {
            case TextOnPathRenderer.TextAlignment2.Left:
                num = 0;
                pointF = circlePoints[0];
                break;
            case TextOnPathRenderer.TextAlignment2.Centered:
                // Example: layoutWidth 100 and a run of 21 give a start of (100-21)/2 = 39 by
                // integer division; a run of layoutWidth-1 or more starts at 0.
                num = (layoutWidth - num2) / 2;
                if (num > 0)
                {
                    pointF = circlePoints[num];
                }
                else
                {
                    pointF = circlePoints[0];
                    num = 0;
                }
                break;
            case TextOnPathRenderer.TextAlignment2.Right:
                // Offsets not strictly between 0 and layoutWidth, such as a run at least as long
                // as layoutWidth, fall back to index 0.
                num = layoutWidth - num2;
                if (num > 0 && num < layoutWidth)
                {
                    pointF = circlePoints[num];
                }
                else
                {
                    pointF = circlePoints[0];
                    num = 0;
                }
                break;
        }
        PointF b = new PointF(pointF.X, pointF.Y);
        for (int j = 0; j < text.Length; j++)
        {
            int num3 = (int)array[j].Width + this.charSpacing;
            if (num + num3 / 2 >= 0 && num + num3 < layoutWidth)
            {
                num += num3;
                // Example: num 39 and a 10-wide character give num3 12, so the span ends at index
                // 51, the glyph centres at 45, and its angle runs from the previous end point to
                // 51.
                PointF pointF2 = circlePoints[num];
                PointF pointF3 = circlePoints[num - num3 / 2];
                double num4 = this.GetAngle(b, pointF2);
                this.DrawRotatedText(graphics, text.Substring(j, 1), font, num4, pointF3);
                b = circlePoints[num];
            }
            else
            {
                num += num3;
            }
        }
    }
    /// <summary>
    /// Returns the direction from a to b in degrees, from the arcsine of the Y change over the
    /// distance. Rightward or vertical moves give -90 to 90, e.g. (0,0) to (1,1) is 45. Leftward
    /// moves subtract 180, e.g. (10,0) to (0,0) is -180. Equal points give 0.
    /// </summary>
    public double GetAngle(PointF a, PointF b)
    {
        double result = 0.0;
        double num = Math.Sqrt(Math.Pow((double)(b.X - a.X), 2.0) + Math.Pow((double)(b.Y - a.Y), 2.0));
        if (num.Equals(0.0))
        {
            result = 0.0;
        }
        else if (a.X > b.X)
        {
            result = Math.Asin((a.Y - b.Y) / num) * 180.0 / 3.1415926535897931 - 180.0;
        }
        else
        {
            result = Math.Asin((b.Y - a.Y) / num) * 180.0 / 3.1415926535897931;
        }
        return result;
    }
    public void DrawRotatedText(Graphics graphics, string text, Font font, double angle, PointF location)
    {
        StringFormat stringFormat = new StringFormat();
        stringFormat.Alignment = StringAlignment.Center;
        // These settings remain on the caller's Graphics after this method returns.
        graphics.SmoothingMode = SmoothingMode.HighQuality;
        graphics.CompositingQuality = CompositingQuality.HighQuality;
        graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
        GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding);
        int num = (int)location.X;
        int num2 = (int)location.Y;
        Point point = new Point(0, 0);
        // Above lifts the origin by the full font size, Center by half, and Below not at all: size
        // 12 at Y 100 gives 88, 94 or 100. The centred StringFormat places X at the glyph's
        // horizontal middle.
        switch (this.Anchor)
        {
            case TextOnPathRenderer.VerticalAnchor.Above:
                point = new Point(num, (int)((float)num2 - font.Size));
                break;
            case TextOnPathRenderer.VerticalAnchor.Center:
                point = new Point(num, (int)((float)num2 - font.Size / 2f));
                break;
            case TextOnPathRenderer.VerticalAnchor.Below:
                point = new Point(num, num2);
                break;
        }
        graphicsPath.AddString(text, font.FontFamily, (int)font.Style, font.Size, point, stringFormat);
        Matrix matrix = new Matrix();
        // Rotating about location rather than the shifted origin turns the Anchor offset with the
        // glyph, keeping it perpendicular to the path direction.
        matrix.RotateAt((float)angle, new PointF((float)num, (float)num2));
        graphicsPath.Transform(matrix);
        Pen pen = new Pen(this.TextColor);
        Brush brush = new SolidBrush(this.TextColor);
        graphics.DrawPath(pen, graphicsPath);
        graphics.FillPath(brush, graphicsPath);
        graphicsPath.Dispose();
        matrix.Dispose();
        pen.Dispose();
        brush.Dispose();
        stringFormat.Dispose();
    }
    /// <summary>
    /// Returns one bounding rectangle per character, and callers use only the widths. Empty text
    /// gives an empty array.
    /// </summary>
    public RectangleF[] MeasureCharacters(string text, Graphics graphics, Font font)
    {
        List<RectangleF> list = new List<RectangleF>();
        int i = 0;
        // GDI+ accepts at most 32 measurable character ranges per StringFormat, so text is
        // measured 10 characters at a time: 23 characters become chunks of 10, 10 and 3.
        int num = 10;
        while (i < text.Length)
        {
            int num2 = text.Length - i >= num ? num : text.Length - i;
            string chunk = text.Substring(i, num2);
            RectangleF[] array = new RectangleF[chunk.Length];
            CharacterRange[] array2 = new CharacterRange[chunk.Length];
            for (int j = 0; j < chunk.Length; j++)
            {
                array2[j] = new CharacterRange(j, 1);
            }
            SizeF size = graphics.MeasureString(chunk, font);
            RectangleF layoutRect = new RectangleF(0f, 0f, size.Width, size.Height);
            StringFormat stringFormat = new StringFormat();
            stringFormat.Trimming = StringTrimming.None;
            stringFormat.FormatFlags = StringFormatFlags.NoClip;
            stringFormat.SetMeasurableCharacterRanges(array2);
            stringFormat.Alignment = StringAlignment.Near;
            Region[] array3 = graphics.MeasureCharacterRanges(chunk, font, layoutRect, stringFormat);
            for (int k = 0; k < array3.Length; k++)
            {
                // Bounds are relative to each chunk's origin, so X restarts with every chunk while
                // the widths are unaffected.
                array[k] = array3[k].GetBounds(graphics);
                array3[k].Dispose();
            }
            stringFormat.Dispose();
            list.AddRange(array);
            i += num2;
        }
        return list.ToArray();
    }
    /// <summary>
    /// Repeats text to cover width, with the run measured as the character widths plus charSpacing
    /// between them. FullTextRepeat uses the floor of width over the run truncated to int,
    /// RepeatWithTruncation uses the ceiling, and other types use one copy. A count of 1 or less
    /// returns text unchanged.
    /// </summary>
    private string RepeatText(string text, Graphics graphics, Font font, StampTextRepeatType repeatType, int width)
    {
        string result = text;
        if (repeatType != StampTextRepeatType.NoTextRepeat)
        {
            float num = 0f;
            RectangleF[] array = this.MeasureCharacters(text, graphics, font);
            for (int i = 0; i < array.Length; i++)
            {
                RectangleF rectangleF = array[i];
                num += rectangleF.Width + (float)this.charSpacing;
            }
            num -= (float)this.charSpacing;
            int num2 = 1;
            switch (repeatType)
            {
                case StampTextRepeatType.FullTextRepeat:
                    // Example: width 300 and a run of 70.4, truncated to 70, give 4 copies here
                    // and 5 under RepeatWithTruncation.
                    num2 = (int)Math.Floor((double)width / (int)num);
                    break;
                case StampTextRepeatType.RepeatWithTruncation:
                    num2 = (int)Math.Ceiling((double)width / (int)num);
                    break;
                default:
                    num2 = 1;
                    break;
            }
            if (num2 > 1)
            {
                for (int j = 1; j < num2; j++)
                {
                    result += text;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Uses the same repeat rules, but the size comes from one MeasureString of the whole text with
    /// no charSpacing or int truncation, so the count can differ from RepeatText's.
    /// </summary>
    public static string RepeatTextToWidth(string text, Graphics graphics, Font font, StampTextRepeatType repeatType, int width)
    {
        string result = text;
        if (repeatType != StampTextRepeatType.NoTextRepeat)
        {
            SizeF sizeF = graphics.MeasureString(text, font);
            int num = 1;
            switch (repeatType)
            {
                case StampTextRepeatType.FullTextRepeat:
                    num = (int)Math.Floor((double)width / sizeF.Width);
                    break;
                case StampTextRepeatType.RepeatWithTruncation:
                    num = (int)Math.Ceiling((double)width / sizeF.Width);
                    break;
                default:
                    num = 1;
                    break;
            }
            if (num > 1)
            {
                for (int i = 1; i < num; i++)
                {
                    result += text;
                }
            }
        }
        return result;
    }
}
