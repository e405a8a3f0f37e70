using System;
using System.Drawing;

internal sealed class BitmapVectorizer
{
	public BitmapVectorizer()
	{
	}

    /// <summary>
    /// JPEG data is not traced; the whole destination rectangle is returned as one contour.
    /// </summary>
    internal static ContourList Load(byte[] data, RectangleF dstSize)
    {
        if (ImageCodecHelper.IsJpegFormatBytes(data))
            return new ContourList(new Contour2(dstSize));

        BitmapVectorizer wmfReader = new BitmapVectorizer();
        var paths = wmfReader.ReadContours(data);
        if (paths.dpcq() == 0)
            return new ContourList();

        float wmfWidth = wmfReader.sourceWidth;
        float wmfHeight = wmfReader.sourceHeight;
        // Contours keep their source pixel size when it already matches the destination or when
        // either source dimension is zero, which would make the scale factors divide by zero.
        if ((dstSize.Width == wmfWidth && dstSize.Height == wmfHeight) || wmfWidth == 0 || wmfHeight == 0)
            return paths; //keep wmf size

        //scale
        if (dstSize != RectangleF.Empty)
        {
            TransformMatrix scaling = new TransformMatrix();
            // Appended order means points are scaled first and then offset to the destination
            // origin, so the offset is not scaled.
            scaling.elfq(dstSize.Width / wmfWidth, dstSize.Height / wmfHeight, System.Drawing.Drawing2D.MatrixOrder.Append);
            scaling.elfp(dstSize.X, dstSize.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
            for (int i = 0; i < paths.dpcq(); i++)
                paths[i].dtik(scaling);
        }

        return paths; //Use dstRect
    }

    private ContourList ReadContours(byte[] data)
	{
		Bitmap2 reader = new Bitmap2(data);
		try
		{
			// The source size is read before the reader is disposed in the finally block.
			var paths = TraceContours(reader.cvgh(), reader.cbow(), reader.cbox());
			sourceWidth = reader.cbow();
			sourceHeight = reader.cbox();
			return paths;
		}
		finally
		{
			((IDisposable)reader).Dispose();
		}
	}

	/// <summary>
	/// Without the flag checked here the whole bitmap rectangle is one contour; otherwise each run
	/// of consecutive rows holding set pixels becomes one contour, outlined down the right edges
	/// and back up the left edges.
	/// </summary>
	private static ContourList TraceContours(BitmapData2 palette, int width, int height)
	{
		if (!palette.cxyc())
			return new ContourList(new Contour2(
				new[] {
						  new PointF(0, 0), new PointF(width, 0), new PointF(width, height),
						  new PointF(0, height)
					  }));

		int[] transMin = new int[height];
		int[] transMax = new int[height];
		FindBounds(palette, width, height, transMin, transMax);

		ContourList paths = new ContourList();
		Contour2 path = new Contour2();
		int pathStartLine = height;
		bool inRangle = false;
		// Rows are walked bottom to top adding right-edge points; when an empty row ends a run,
		// the left-edge points of that run are added top-down to close it.
		for (int y = height - 1; y >= 0; y--)
		{
			if (transMax[y] != -1)
			{
				AddPoint(path, new PointF(transMax[y], y));
				if (!inRangle)
					pathStartLine = y + 1;
				inRangle = true;

				// close the last path
				if (y == 0)
					AddPoints(path, transMin, y, pathStartLine);
				continue;
			}

			if (inRangle) // we stepped out of the range, close the path
			{
				inRangle = false;
				AddPoints(path, transMin, y, pathStartLine);
				paths.dpcp(path);
				path = new Contour2();
			}
		}

        // A path still open after the loop holds points and is added here.
        if (path.dtio() > 0)
			paths.dpcp(path);
		return paths;
	}

	private static void AddPoints(Contour2 path, int[] transMin, int fromY, int toY)
	{
		for (int y = fromY; y < toY; y++)
		{
		    if (transMin[y] == -1)
		        continue;

		    AddPoint(path, new PointF(transMin[y], y));
		}
	}

    private static void FindBounds(BitmapData2 palette, int width, int height, int[] transMin, int[] transMax)
    {
        for (int y = 0; y < height; y++)
        {
            transMin[y] = FindMinX(y, width, palette);
            if (transMin[y] != -1)
            {
                transMax[y] = FindMaxX(y, width, palette);
                continue;
            }
            transMax[y] = -1;
        }
    }

    /// <summary>
    /// Returns x min
    /// </summary>
    private static int FindMinX(int y, int width, BitmapData2 palette)
    {
        // search from left to right through the line
        for (int x = 0; x < width; x++)
            if (palette.cxyb()[y * width + x] != 0)
                return x; // there was "true", so we found the first left index
        // -1 marks a row with no set pixel; callers treat it as an empty row.
        return -1; // there is no ture
    }

    /// <summary>
    /// Returns x max
    /// </summary>
	private static int FindMaxX(int y, int width, BitmapData2 palette)
	{
		for (int x = width - 1; x > -1; x--)
			if (palette.cxyb()[y * width + x] != 0)
				return x; // there was true, so found the the last right index
		return -1; // there was not true
	}

	private static void AddPoint(Contour2 path, PointF point)
	{
		int pathpoints = path.dtio();
		// When the last two points and the new one share an X, the last point is replaced instead
		// of adding a collinear point on a vertical edge.
		if (pathpoints < 2)
			path.dtik(point);
		else
		{
			PointF temp1 = path[pathpoints - 2].cffp();
			PointF temp2 = path[pathpoints - 1].cffp();
			// Compares if the point can be placed with multi line
			if (temp1.X == temp2.X && temp2.X == point.X)
				path[pathpoints - 1] = new PointSegment(point);
			else
				path.dtik(point);
		}
	}

	private float sourceWidth;
	private float sourceHeight;
}
