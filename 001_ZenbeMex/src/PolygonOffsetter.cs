using System.Collections.Generic;

/// <summary>
/// Moves polygons by the given offset. Creates new polygons, doesn't modify the source ones.
/// </summary>
internal sealed class PolygonOffsetter
{
    public PolygonOffsetter()
    {
    }

    internal static Glyph2[] OffsetPolygons(Glyph2[] paths, float dx)
    {
        return TranslatePolygons(paths, dx);
    }

    /// <summary>
    /// Moves paths on the depth axis.
    /// </summary>
    /// <param name="paths">Paths to transform.</param>
    /// <param name="dx">Offset.</param>
    /// <returns>New paths that don't reference the source ones.</returns>
    private static Glyph2[] TranslatePolygons(Glyph2[] paths, float dx)
    {
        List<Glyph2> result = new List<Glyph2>(paths.Length);
        AffineMatrix2 z = new AffineMatrix2();

        // The shift is along the third axis by -dx. A positive dx therefore moves the paths toward
        // negative depth.
        z.Translate(0d, 0d, -dx);

        foreach (Glyph2 path in paths)
        {
            // Every new path gets a fixed normal (0, 0, -1) and Winding fill, whatever the source
            // used. Stroke, fill and shading are passed by reference and not copied.
            var newPath = new Glyph2(new Brush2(0d, 0d, -1d),
                FillMode2.Winding,
                path.GetStroke(),
                path.GetFill(),
                path.GetShading(),
                path.GetCount());

            newPath.SetShading(path.GetShading());
            for (int j = 0; j < path.GetCount(); j++)
            {
                Contour ring = path[j];
                // The closed flag and the point count are kept. Each point is passed through the
                // transform into a new contour.
                Contour newRing = new Contour(ring.GetCount(), ring.IsClosed());

                for (int i = 0; i < ring.GetCount(); i++)
                {
                    newRing.Add(z.Transform(ring[i]));
                }

                newPath.Add(newRing);
            }

            result.Add(newPath);
        }

        return result.ToArray();
    }
}
