/*
 * Fills in a shape's path segment list (property 326) when vertices (325) exist but no segments
 * do. The list is built from the path type in property 324, or copied from the default Arc shape
 * for arcs. It also packs a segment into one integer and unpacks it again.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class ShapePathSegments
{
    internal static void EnsureSegments(rca properties)
    {
        // Closed lines are assumed when property 324 is absent.
        FAa pathType = FAa.LinesClosed;
        object pathTypeValue = properties.e(324);
        if (pathTypeValue != null)
        {
            pathType = (FAa)pathTypeValue;
            // 324 is removed as soon as it is read, so it is consumed even if the method returns
            // early below.
            properties.Df1RIo(324);
        }
        gca[] vertices = (gca[])properties.e(325);
        if (vertices == null || vertices.Length == 0)
        {
            return;
        }
        fca[] segments = (fca[])properties.e(326);
        // An existing non-empty segment list is kept untouched.
        if (segments != null && segments.Length != 0)
        {
            return;
        }
        ShapeType shapeType = (ShapeType)properties.e(4155);
        if (shapeType == ShapeType.Arc)
        {
            segments = GetArcSegments();
        }
        else
        {
            switch (pathType)
            {
                case FAa.Lines:
                    segments = CreateLineSegments(vertices);
                    break;
                case FAa.LinesClosed:
                    {
                        // Same layout as CreateLineSegments, with an extra ica.e entry of 1 before
                        // the final ica.f.
                        segments = new fca[4];
                        segments[0] = new fca(ica.d, 0);
                        segments[1] = new fca(ica.b, vertices.Length - 1);
                        segments[2] = new fca(ica.e, 1);
                        segments[3] = new fca(ica.f, 0);
                        break;
                    }
                case FAa.Curves:
                    {
                        segments = new fca[3];
                        segments[0] = new fca(ica.d, 0);
                        // Every three vertices after the first make one curve. For example, 7
                        // vertices give (7-1)/3 = 2, and integer division drops any leftover
                        // vertices.
                        int curveCount = (vertices.Length - 1) / 3;
                        segments[1] = new fca(ica.c, curveCount);
                        segments[2] = new fca(ica.f, 0);
                        break;
                    }
                case FAa.CurvesClosed:
                    {
                        segments = new fca[4];
                        segments[0] = new fca(ica.d, 0);
                        int closedCurveCount = (vertices.Length - 1) / 3;
                        segments[1] = new fca(ica.c, closedCurveCount);
                        segments[2] = new fca(ica.e, 1);
                        segments[3] = new fca(ica.f, 0);
                        break;
                    }
                // Unrecognised path types fall back to open lines.
                default:
                    segments = CreateLineSegments(vertices);
                    break;
            }
        }
        properties.h(326, segments);
    }

    private static fca[] GetArcSegments()
    {
        // Arc segments come from the Arc type's default properties, so this shape's own vertices
        // are not used.
        rca arcProperties = Jca.g(ShapeType.Arc);
        return (fca[])arcProperties.e(326);
    }

    private static fca[] CreateLineSegments(gca[] vertices)
    {
        fca[] segments = new fca[3];
        segments[0] = new fca(ica.d, 0);
        segments[1] = new fca(ica.b, vertices.Length - 1);
        segments[2] = new fca(ica.f, 0);
        return segments;
    }

    internal static fca DecodeSegment(int value)
    {
        // The top three bits give the kind. 5 and 6 mark an extended form where the high byte is
        // the kind and the low byte the number. For example, 0xA005 gives kind 0xA0 = 160 and
        // number 5, while 0x2003 gives kind 1 and number 3.
        int kind = (value & 0xE000) >> 13;
        if (kind == 5 || kind == 6)
        {
            kind = (value & 0xFF00) >> 8;
            return new fca((ica)kind, value & 0xFF);
        }
        return new fca((ica)kind, value & 0x1FFF);
    }

    internal static int EncodeSegment(fca segment)
    {
        int value;
        // Kinds of 160 or more use the byte layout, since 160 << 8 = 0xA000 puts 5 in the top
        // three bits. Smaller kinds go in bits 13 to 15, above the number.
        if ((int)segment.c() >= 160)
        {
            value = segment.d();
            value |= (int)segment.c() << 8;
        }
        else
        {
            value = segment.d();
            value |= (int)segment.c() << 13;
        }
        return value;
    }
}
