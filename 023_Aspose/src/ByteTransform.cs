using System;
using System.Collections.Generic;
using System.Text;

internal static class ByteTransform
{
    /// <summary>
    /// Runs the inflate step, normalizes the font model in place, then serializes it again with the
    /// section writer.
    /// </summary>
    public static byte[] Process(byte[] data)
    {
        Deflater deflater = new Deflater();
        FileModel model = NormalizeModel(deflater.d(data));
        SectionFileWriter writer = new SectionFileWriter();
        return writer.Serialize(model);
    }

    private static FileModel NormalizeModel(FileModel model)
    {
        foreach (FieldEntry entry in model.hyh())
        {
            // Outlines are flattened before the bounds are computed, so the bounds describe the
            // converted points.
            entry.d(ConvertContours(entry.d()));
            Rect? bounds = BoundsCalculator.ComputeBounds(entry.d());
            if (bounds.HasValue)
            {
                Rect rect = bounds.Value;
                entry.d(Math.Round(rect.d(), 5));
                // The second bound is the origin plus the extent, rounded to 5 decimals; for
                // example 10 plus 2.5 gives 12.5.
                entry.v(Math.Round(bounds.Value.d() + bounds.Value.c(), 5));
                rect = bounds.Value;
                entry.c(Math.Round(rect.v(), 5));
                entry.t(Math.Round(bounds.Value.v() + bounds.Value.t(), 5));
                entry.n(entry.knu());
            }
            else
            {
                // A glyph with no bounds gets every bound and the value set through n reset to
                // zero.
                entry.d(0.0);
                entry.v(0.0);
                entry.c(0.0);
                entry.t(0.0);
                entry.n(0.0);
            }
        }

        model.d(1.0);
        model[ResourceStrings.GetString(-1405738193)][ResourceStrings.GetString(-1405731781)] = 1.0;
        // This field is set to 2 when the other field in the same group exceeds 1, and to 1
        // otherwise.
        model[ResourceStrings.GetString(-1405738193)][ResourceStrings.GetString(-1405746618)] = (ushort)model[ResourceStrings.GetString(-1405738193)][ResourceStrings.GetString(-1405746615)] > 1 ? (ushort)2 : (ushort)1;
        return model;
    }

    private static List<Contour> ConvertContours(List<Contour> contours)
    {
        List<Contour> result = new List<Contour>();
        for (int i = 0; i < contours.Count; i++)
        {
            // Contours with no points are dropped, which keeps the first-point access in
            // ConvertContour in range.
            if (contours[i].d() > 0)
            {
                result.Add(ConvertContour(contours[i]));
            }
        }

        return result;
    }

    private static Contour ConvertContour(Contour source)
    {
        Contour result = new Contour();
        ContourPoint previous = source.lqy()[0];
        result.d(previous);
        for (int i = 1; i < source.d(); i++)
        {
            ContourPoint point = source.lqy()[i];
            // A point flagged by lkp is kept as is and becomes the start of the next curve.
            if (point.lkp())
            {
                result.d(point);
                previous = point;
                continue;
            }

            ContourPoint end;
            ContourPoint control = source.lqy()[i + 1];
            // On the last pair of points the curve closes back to the first point of the contour.
            if (i == source.d() - 2)
            {
                end = source.lqy()[0];
            }
            else
            {
                end = source.lqy()[i + 2];
            }

            ContourPoint[][] segments = CurveFlattener.Subdivide(previous, point, control, end);
            // Only each segment's end point gets the flag; its middle point is appended unflagged.
            segments[0][2].d(true);
            result.d(segments[0][1]);
            result.d(segments[0][2]);
            if (segments.Length > 1)
            {
                segments[1][2].d(true);
                result.d(segments[1][1]);
                result.d(segments[1][2]);
            }

            previous = end;
            // Together with the loop increment this moves past the point, control and end that
            // were just consumed.
            i += 2;
        }

        foreach (ContourPoint item in result.lqy())
        {
            item.d();
        }
        return result;
    }
}
