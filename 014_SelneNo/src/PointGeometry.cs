using System;
using System.Linq;
using System.Collections.Generic;
using SelneNo;

//**************************************
internal sealed class PointGeometry
{
    //****************************
    /// <summary> transform rectangle array to point array</summary>
    /// <param name="source"> rectangle array</param>
    /// <returns> point array</returns>
    public static Point[] ToPointsInRectangles(Rectangle[] source)
    {
        //*** calc size of point array ***
        int size = 0;
        // The array size is the sum of the areas; overlapping rectangles add their shared pixels
        // more than once.
        foreach (Rectangle r in source)
            size += r.Width * r.Height;
        //*** load all rectangles to the point array ***
        var resultPoints = new Point[size];
        {
            int i = 0;
            foreach (Rectangle r in source)
            {
                int right = r.Right, left = r.Left, top = r.Top, bottom = r.Bottom;
                // Columns run in the outer loop, so points come out column by column within each
                // rectangle.
                for (int x = left; x < right; x++)
                {
                    for (int y = top; y < bottom; y++)
                    {
                        resultPoints[i++] = new Point(x, y);
                    }
                }
            }
            return resultPoints;
        }
    }

    //****************
    /// <summary> return point inside rectangle a which dont exist in rectangle array b </summary>
    /// <param name="a"> rectangle </param>
    /// <param name="b"> rectangle array </param>
    /// <returns> point array</returns>
    public static Point[] GetPointsOutsideRectangles(Rectangle a, Rectangle[] b)
    {
        var result = new List<Point>();

        //*** define rectange parameter
        int left = a.X, top = a.Y, right = a.Width + left, bottom = a.Height + top;

        //*** load all point of a to the result array which dont exist in the b
        for (int x = left; x < right; x++)
        {
            for (int y = top; y < bottom; y++)
            {
                // A point is kept only if no rectangle in b contains it; an empty b keeps the
                // whole of a.
                bool blynema = false;
                foreach (Rectangle r in b)
                    if (r.Contains(x, y))
                    {
                        blynema = true;
                        break;
                    }
                if (!blynema)
                    result.Add(new Point(x, y));
            }
        }

        return result.ToArray();
    }

    //*****************************
    /// <summary> make start/end bounds around point a, clamped to the canvas </summary>
    /// <param name="a"> point </param>
    public static void GetClampedBoundsByRadius(Point a, int maxWidth, int maxHeight, int length, out int x1, out int x2, out int y1, out int y2)
    {
        int x = a.X, y = a.Y;

        // The upper edge is inclusive at maxWidth - 1; lower edges clamp to 0 when x - length is 0
        // or less. Example: x = 3, length 5, maxWidth 10 gives x1 = 0 and x2 = 8.
        if (x + length < maxWidth) x2 = x + length; else x2 = maxWidth - 1;
        if (x - length > 0) x1 = x - length; else x1 = 0;
        if (y + length < maxHeight) y2 = y + length; else y2 = maxHeight - 1;
        if (y - length > 0) y1 = y - length; else y1 = 0;
    }


    public static void GetClampedBoundsByRadiusXY(Point a, int maxWidth, int maxHeight, int lengthW, int lengthH, out int x1, out int x2, out int y1, out int y2)
    {

        int x = a.X, y = a.Y;

        // This is the same clamping with separate horizontal and vertical radii.
        if (x + lengthW < maxWidth) x2 = x + lengthW; else x2 = maxWidth - 1;      // xRight
        if (x - lengthW > 0) x1 = x - lengthW; else x1 = 0;                         // xLeft
        if (y + lengthH < maxHeight) y2 = y + lengthH; else y2 = maxHeight - 1;     // yBot
        if (y - lengthH > 0) y1 = y - lengthH; else y1 = 0;                         // yTop
    }

    //****************************
    /// <summary> który punkt z listy ma najbliższy x do punktu a? </summary>
    /// <param name="a"> punkt wejściowy </param>
    /// <param name="listA"> punkty referencyjne 1</param>
    /// <param name="listB"> punkty referencyjne 2. Jeśli są takie same jak z listy 1, to będą odrzucone </param>
    public static Point FindNearestUnexcludedByX(Point a, List<Point> listA, List<Point> listB)
    {
        //*** zdefiniuj punkt startowy do znalezienia najbliższego x ***
        var result = new Point(Int32.MaxValue, Int32.MaxValue);
        //*** znajdź punkt referencyjny który jest najbliższy od x ***
        var b = false;
        var ax = a.X;

        foreach (Point k in listA)
            if ((Math.Abs(ax - k.X) < Math.Abs(ax - result.X)) && (!listB.Contains(k)))
            {
                result = k;
                b = true;
            }
        //*** jeśli pomyślnie to zwróć ten punkt ***
        if (b)
            return result;
        //*** a jeśli nie, to zwróć ten sam punkt który był przekazany w funkcji ***
        return a;
    }

    //*********************************
    /// <summary> Oblicz środek punktów </summary>
    public static Point GetBoundingCenter(List<Point> list)
    {
        // The names are reversed: maxx and maxy hold the minimums and minx and miny hold the
        // maximums.
        int maxx = Int32.MaxValue, minx = Int32.MinValue, maxy = Int32.MaxValue, miny = Int32.MinValue;

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].X < maxx)
                maxx = list[i].X;
            if (list[i].X > minx)
                minx = list[i].X;
            if (list[i].Y < maxy)
                maxy = list[i].Y;
            if (list[i].Y > miny)
                miny = list[i].Y;
        }
        // An empty list leaves the sentinels, so (MaxValue + MinValue) / 2 gives a centre of (0,
        // 0); the integer midpoint rounds toward zero, so (1 + 4) / 2 is 2.
        var x = (maxx + minx) / 2;
        var y = (maxy + miny) / 2;
        var result = new Point(x, y);
        return result;
    }

    //***************************
    /// <summary> Podziel punkty </summary>
    public static void SplitByXThreshold(List<Point> source, int x0, out List<Point> left, out List<Point> right)
    {
        Point p;
        bool b;

        left = new List<Point>(); right = new List<Point>();

        foreach (Point px in source)
        {
            p = px;
            // Points exactly at x0 go to the right list.
            b = p.X < x0;
            if (b) left.Add(p);   // np. 10<150
            else right.Add(p);
        }
    }

    //********************
    /// <summary> Zwraca punkt o najbliższym y do referencyjnego y </summary>
    /// <param name="a"> punkt referencyjny y</param>
    /// <param name="list"> lista punktów wejściowych</param>
    public static Point FindNearestByY(Point a, List<Point> list)
    {
        // An empty list throws here. On ties the first point seen wins, because only strictly
        // smaller distances replace it.
        Point result = list[0];
        int lastdY = Int32.MaxValue, dY;

        foreach (Point px in list)
        {
            dY = Math.Abs(a.Y - px.Y);
            if (dY < lastdY)
            {
                lastdY = dY;
                result = px;
            }
        }
        return result;
    }

    //****************************
    /// <summary> Zwraca prostokąt ogarniający wszystkie prostokąty </summary>
    /// <param name="listrect">Tablica prostokątów </param>
    public static Rectangle GetUnionBounds(Rectangle[] listrect)
    {
        // Right and Bottom are exclusive edges, so the union width is maxx - minx with no +1.
        if (listrect == null || listrect.Length == 0) return Rectangle.Empty;

        int minx = int.MaxValue, miny = int.MaxValue, maxx = int.MinValue, maxy = int.MinValue;

        foreach (Rectangle r in listrect)
        {
            minx = Math.Min(minx, r.X);
            miny = Math.Min(miny, r.Y);
            maxx = Math.Max(maxx, r.Right);
            maxy = Math.Max(maxy, r.Bottom);
        }

        var result = new Rectangle(minx, miny, maxx - minx, maxy - miny);
        return result;
    }

    /// <summary> Zwraca prostokąt ogarniający wszystkie punkty</summary>
    /// <param name="listpoints">Tablica punktów </param>
    public static Rectangle GetBoundsOfPoints(Point[] listpoints)
    {
        if (listpoints == null || listpoints.Length == 0) return Rectangle.Empty;

        int minx = int.MaxValue, miny = int.MaxValue, maxx = int.MinValue, maxy = int.MinValue;

        foreach (Point r in listpoints)
        {
            minx = Math.Min(minx, r.X);
            miny = Math.Min(miny, r.Y);
            maxx = Math.Max(maxx, r.X);
            maxy = Math.Max(maxy, r.Y);
        }

        // Points are inclusive, so a single point gives a zero-sized rectangle, and two points 5
        // apart give width 5, not 6.
        var result = new Rectangle(minx, miny, maxx - minx, maxy - miny);
        return result;
    }

    //*******************************
    /// <summary> Generowanie linii, która poszerza się w drugiej połowie</summary>
    /// <param name="startX"> x początku linii</param>
    /// <param name="startY"> y początku linii</param>
    /// <param name="endX"> x końca linii</param>
    /// <param name="endY"> y końca linii</param>
    /// <param name="thickness"> grubość linii</param>
    /// <param name="maxWidth"> maksymalna szerokość poszerzenia</param>
    public static IEnumerable<Point> GenerateLinePoints(int startX, int startY, int endX, int endY, int thickness, int maxWidth)
    {
        //*** początkowa inicjacja ***
        int x0 = startX, y0 = startY, x1 = endX, y1 = endY;

        //*** wykorzystanie algorytmu Bresenhama ***
        bool steep = Math.Abs(y1 - y0) > Math.Abs(x1 - x0);
        //*** zamień x i y jeśli kąt jest większy niż 45 stopni ***
        if (steep)
        {
            // For steep lines x and y swap so the loop always runs along the longer axis; px/py
            // swap them back on output.
            int z = x0;
            x0 = y0; y0 = z;
            z = x1; x1 = y1; y1 = z;
        }
        //*** zamień wartości początkowe i końcowe jeśli początkowe są większe ***
        if (x0 > x1)
        {
            // Walking from the smaller x keeps the loop counting upward; the y ends swap too so
            // ystep still points the right way.
            int z = x0;
            x0 = x1; x1 = z;
            z = y0;
            y0 = y1; y1 = z;
        }

        int deltax = x1 - x0, deltay = Math.Abs(y1 - y0);
        //*** przydziel wartość typu estimatedError ***
        int error = deltax / 2;
        int ystep = (y0 < y1) ? 1 : -1;
        int y = y0;
        // With maxWidth 1 or less, maxExtra is 0 or negative, so once widening starts any extra is
        // capped down to it.
        int maxExtra = maxWidth / 2 - 1;
        int growth = thickness * 6;

        //*** budowa linii ***
        for (int x = x0; x <= x1; x++)
        {
            // odwróć wartości x i y jeśli kąt jest większy niż 45
            int px = steep ? y : x;
            int py = steep ? x : y;
            yield return new Point(px, py);

            //*** poszerzenie linii w drugiej połowie ***
            int extra = 0;
            // Widening starts only after the midpoint of the major axis; deltax > 0 also guards
            // the division, so a single-point line never widens.
            if (deltax > 0 && x - x0 > deltax / 2)
            {
                double percent = (double)(x - x0) / deltax * 100d;
                // Extra half-width grows linearly with progress: with thickness 2, growth is 12,
                // so at 75% of the way extra is 9, then capped at maxExtra.
                extra = (int)(percent * growth / 100d);
                if (extra > maxExtra)
                    extra = maxExtra;
            }
            // Each side gets thickness/2 + extra - 1 pixels, offset across the major axis;
            // duplicates are not filtered.
            for (int i = 1; i < thickness / 2 + extra; i++)
            {
                yield return steep ? new Point(px + i, py) : new Point(px, py + i);
                yield return steep ? new Point(px - i, py) : new Point(px, py - i);
            }

            //*** oblicz blędy ***
            error = error - deltay;
            //*** ustawienie punktu ***
            if (error < 0)
            {
                y = y + ystep;
                error = error + deltax;
            }
        }
    }

    //*******************
    /// <summary> zwraca punkty narożników prostokąta dookoła punktu </summary>
    /// <param name="center">środek prostokąta (x,y)</param>
    /// <param name="width">szerokość obszaru</param>
    /// <param name="heightOr0">wysokość obszaru</param>
    /// <param name="canvasWidth">mnożnik przesunięcia lub 0, jeśli ma być zwrócony tylko środek</param>
    /// <param name="percentHeight">procent rozmiaru użyty do przesunięcia</param>
    public static List<Point> GetCornerCandidates(Point center, int width, int heightOr0, int canvasWidth, int percentHeight)
    {
        var result = new List<Point>();

        // Integer truncation happens before multiplying by canvasWidth: width 100, percentHeight
        // 10 gives 10/4 = 2, then 2 * canvasWidth.
        int a = (int)(width * percentHeight / 100.0) / 4 * canvasWidth, b = (int)(heightOr0 * percentHeight / 100.0) / 4 * canvasWidth;

        // An offset of a quarter of the area or more yields an empty list, and this is checked
        // before the canvasWidth == 0 shortcut.
        if (a >= width / 4 || b >= heightOr0 / 4)
            return result;

        //*** ustaw zmienne graniczne
        if (canvasWidth == 0)
        {
            result.Add(center); //*** jeśli mnożnik = 0 to zwróć przetwarzany punkt. ***
        }
        else
        {
            // przekaż punkt center do funkcji która wygeneruje na podstawie przekazanego punktu center i zmiennych 
            // result zbiór punktów tworzących narożniki prostokąta dokoła przetwarzanego punktu
            AddCornerPoints(center, maxWidthHeight: a, maxHeightOr0: b, canvasWidth: width - 1, canvasHeight: heightOr0 - 1, points: result);
            // The three calls add the four diagonal corners, then the two vertical and the two
            // horizontal neighbours; AddClampedPoint drops duplicates.
            AddCornerPoints(center, maxWidthHeight: 0, maxHeightOr0: b, canvasWidth: width - 1, canvasHeight: heightOr0 - 1, points: result);
            AddCornerPoints(center, maxWidthHeight: a, maxHeightOr0: 0, canvasWidth: width - 1, canvasHeight: heightOr0 - 1, points: result);

            //*** sprawdz czy rezultat jest poprawny ***
            bool isin = false;
            // The list is kept only if at least one point lies strictly inside the area, off every
            // edge row and column.
            foreach (Point p in result)
                if (p.X > 0 && p.X < width - 1 && p.Y > 0 && p.Y < heightOr0 - 1)
                    isin = true;
            if (!isin)
                result.Clear();
        }
        //*** zwróć rezultat generacji punktów ***
        return result;
    }

    // *********************
    /// <summary> Generowanie narożników prostokąta </summary>
    /// <param name="center"> środek w prostokącie </param>
    /// <param name="maxWidthHeight"> przesunięcie w poziomie </param>
    /// <param name="maxHeightOr0"> przesunięcie w pionie </param>
    /// <param name="canvasWidth"> maksymalny x w px </param>
    /// <param name="canvasHeight"> maksymalny y w px </param>
    /// <param name="points"> lista punktów </param>
    private static void AddCornerPoints(Point center, int maxWidthHeight, int maxHeightOr0, int canvasWidth, int canvasHeight, List<Point> points)
    {
        // określ promień
        int right = center.X + maxWidthHeight, left = center.X - maxWidthHeight, bottom = center.Y + maxHeightOr0, top = center.Y - maxHeightOr0;

        // generuj 4 ćwiartki wychodzące z punktu piwiotowego center o promieniu maxWidthHeight, maxHeightOr0
        // stwórz ćwiartki promiernia względem punktu
        AddClampedPoint(right, bottom, canvasWidth, canvasHeight, points);
        // Skipping mirrored corners when an offset is zero keeps a degenerate cross from adding
        // the same point twice.
        if (right != left) AddClampedPoint(left, bottom, canvasWidth, canvasHeight, points);
        if (bottom != top) AddClampedPoint(right, top, canvasWidth, canvasHeight, points);
        if (right != left && bottom != top) AddClampedPoint(left, top, canvasWidth, canvasHeight, points);
    }

    // ********************
    /// <summary> dodawanie do list punktów nowego punktu </summary>
    /// <param name="x"> x nowego punktu </param>
    /// <param name="y"> y nowego punktu</param>
    /// <param name="canvasWidth"> maksymalny x w px </param>
    /// <param name="canvasHeight"> maksymalny y w px </param>
    /// <param name="points"> lista procesora</param>
    private static void AddClampedPoint(int x, int y, int canvasWidth, int canvasHeight, List<Point> points)
    {
        //*** Upewnij się pozostajesz w obrębie panela obrazu ***
        if (x < 0) x = 0;
        if (y < 0) y = 0;
        // Clamping happens after the offsets are applied, so corners past an edge collapse onto it
        // and may then match an earlier point.
        if (x > canvasWidth) x = canvasWidth;
        if (y > canvasHeight) y = canvasHeight;

        //*** ustaw nowy punktu tymczasowego ***
        var tempPoint = new Point(x, y);

        //*** dodaj punkt tymczasowy do listy ***
        if (!points.Contains(tempPoint))
            points.Add(tempPoint);
    }
}
