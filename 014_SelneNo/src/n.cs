/*
 * Three separate helpers: DNG/TIFF header checks, arc and ellipse point generation, and a named
 * list that formats its items as text. The DNG helpers move through LoaderContext readers and
 * throw DngException in the cases they reject. ArcGeometry4 builds points by sampling angles in
 * degrees through ComputeArcPoint, and CreateArcFromPoints derives centre, radius and angles
 * before passing them to CreateArcPoints. TaggedItemList checks its inputs and builds its text
 * only in ToString.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelneNo.FileFormats.Dng;
using SelneNo.FileFormats.Dng.Decoder;

internal sealed class DngTiffReader
{
    public DngTiffReader()
    {
    }

    public static void ValidateTiffHeader(int a, long b, ref LoaderContext c, ref RawData g, ref DngDecoderOptions l)
    {
        // Moves the reader to a + 2 with pwf and then reads the version with pwi. A version of 6
        // moves the reader again, to 5 with an origin argument of 1.
        c.GetSection().bnan().pwf(a + 2, 0L);
        c.GetBlock().bndk(18761);
        int version = c.GetSection().bnan().pwi();
        if (version == 6)
        {
            c.GetSection().bnan().pwf(5L, 1L);
        }

        // Returns without further checks when the dgqs value differs from b. Versions above 6 then
        // pass a second dgqs result to bndu, and versions 6 and 9 always end in an exception.
        if (ReaderHelper.dgqs(ref c) != b)
        {
            return;
        }

        if (version > 6)
        {
            c.GetBlock().bndu(ReaderHelper.dgqs(ref c));
        }

        if (version == 6 || version == 9)
        {
            throw new DngException(StringTable.GetString(1522924452));
        }
    }

    public static int CheckJpegMarker(long a, ref LoaderContext b, ref RawData c, ref DngDecoderOptions g)
    {
        b.GetSection().bnan().pwf(a, 0L);
        // The second value is read only when the first is 255. The method returns 0 unless the
        // pair is 255 then 216, and that pair throws.
        if (b.GetSection().bnan().pwi() != 255 || b.GetSection().bnan().pwi() != 216)
        {
            return 0;
        }

        throw new DngException(StringTable.GetString(1522924128));
    }
}

[LabelAttribute]
internal sealed class ArcGeometry4
{
    public ArcGeometry4()
    {
    }

    public static Vector4[] CreateArcPoints(float a, float b, Vector4 c, float g, float l, float n, ArcDirection o)
    {
        // The default axes (1,0,0) and (0,0,1) are passed on as g and l.
        return CreateArcPoints(a, b, c, new Vector4(1d, 0d, 0d, 1d), new Vector4(0d, 0d, 1d, 1d), g, l, n, o);
    }

    public static Vector4[] CreateArcPoints(float a, float b, Vector4 c, Vector4 g, Vector4 l, float n, float o, float s, ArcDirection x)
    {
        // A sweep of 0 returns an empty array.
        if (n == 0f)
        {
            return new Vector4[0];
        }

        int extra = 0;
        if (n % 1f != 0f)
        {
            extra = 1;
        }

        int sign = n < 0f ? -1 : 1;
        float scale = GetStepScale(n, x);
        // A fractional sweep gets one extra point. Example: n = 90 with Normal gives a scale of
        // 0.25 and 22 points. Points 0–20 fall every 4 degrees from o, and the last point is
        // placed exactly at n + o.
        Vector4[] points = new Vector4[(int)(Math.Abs(n) * scale + extra)];
        TransformMatrix translation = TransformMatrix.CreateTranslation(c.afat(), c.afav(), c.afax());
        TransformMatrix rotation = TransformMatrix.CreateRotationZ(s);
        for (int i = 0; i < points.Length - 1; i++)
        {
            points[i] = ComputeArcPoint(a, b, translation, g, l, i / scale * sign + o, rotation);
        }

        points[points.Length - 1] = ComputeArcPoint(a, b, translation, g, l, n + o, rotation);
        return points;
    }

    public static float GetStepScale(float a, ArcDirection b)
    {
        // Small sweeps get denser steps, because the points per degree are at least 10/|a|. Normal
        // divides this by 4, Fast by 10, and other directions leave it unchanged. Example: 360
        // with Fast gives 0.1, or 36 points.
        float scale = Math.Max(1f, Math.Abs(10f / a));
        if (b == ArcDirection.Normal)
        {
            scale /= 4f;
        }
        else if (b == ArcDirection.Fast)
        {
            scale /= 10f;
        }

        return scale;
    }

    public static Vector4[] CreateLinearPoints(float a, float b, Vector4 c, Vector4 g, Vector4 l, float n, float o, int s)
    {
        int start = (int)Math.Round(AngleMath.cwhn(n), 0);
        int end = (int)Math.Round(AngleMath.cwhn(o), 0);
        // The step is the range divided into s − 1 parts, rounded, and at least 1. Example: start
        // 0, end 90 and s = 4 give points at 0, 30, 60 and 90. The last point can stop short of
        // end when the step does not divide the range.
        int step = (int)Math.Max(Math.Round((double)(end - start) / (double)(s - 1), 0), 1d);
        List<Vector4> points = new List<Vector4>();
        TransformMatrix translation = TransformMatrix.CreateTranslation(c.afat(), c.afav(), c.afax());
        int angle = start;
        while (angle <= end)
        {
            Vector4 point = ComputeArcPoint(a, a * b, translation, g, l, (float)angle);
            points.Add(point);
            angle += step;
        }

        return points.ToArray();
    }

    private static Vector4 ComputeArcPoint(float a, float b, TransformMatrix c, Vector4 g, Vector4 l, float n)
    {
        return ComputeArcPoint(a, b, c, g, l, n, TransformMatrix.CreateRotationZ(0d));
    }

    private static Vector4 ComputeArcPoint(float a, float b, TransformMatrix c, Vector4 g, Vector4 l, float n, TransformMatrix o)
    {
        Vector4 point = new Vector4();
        // The point is a·cos on axis g plus b·sin on the afbd(l, g) vector, with the angle n given
        // in degrees. The rotation o is applied before the translation c.
        Vector4 normal = Vector4.afbd(l, g);
        double sin = Math.Sin(n * Math.PI / 180d);
        double cos = Math.Cos(n * Math.PI / 180d);
        point.afau((float)(a * cos * g.afat() + b * sin * normal.afat()));
        point.afaw((float)(a * cos * g.afav() + b * sin * normal.afav()));
        point.afay((float)(a * cos * g.afax() + b * sin * normal.afax()));
        point.afba(1d);
        point.afbg(o);
        point.afbg(c);
        return point;
    }

    public static Vector4[] CreateArcFromPoints(Vector4 a, Vector4 b, double c, ArcDirection g)
    {
        // Returns null when the two points coincide within 1e-13. Otherwise the direction is
        // ascending by x, with y deciding when the x values are equal.
        double tolerance = 1e-13;
        bool ascending = a.afat() < b.afat();
        if (Math.Abs(a.afat() - b.afat()) < tolerance)
        {
            ascending = a.afav() < b.afav();
            if (Math.Abs(a.afav() - b.afav()) < tolerance)
            {
                return null;
            }
        }

        // The included angle is 4·atan(c), and the sagitta and radius follow from the chord.
        // Example: c = 1 with a chord of 2 gives an angle of π, a sagitta of 1, a radius of 1 and
        // an offset of 0, so the centre is the midpoint.
        double includedAngle = 4d * Math.Atan(c);
        double chord = Vector4.afbb(a, b);
        double sagitta = chord * Math.Tan(includedAngle / 4d) / 2d;
        double radius = (4d * sagitta * sagitta + chord * chord) / (8d * sagitta);
        int sign = 1;
        if (c < 0d)
        {
            sign = -1;
        }

        double directionX = (b.afat() - a.afat()) / chord;
        double directionY = (b.afav() - a.afav()) / chord;
        double offset = Math.Sqrt(radius * radius - chord * chord / 4d);
        // A NaN square root is treated as a zero offset from the midpoint.
        if (double.IsNaN(offset))
        {
            offset = 0d;
        }

        double centerX = (a.afat() + b.afat()) / 2d - sign * offset * directionY;
        double centerY = (a.afav() + b.afav()) / 2d + sign * offset * directionX;
        // When |radius| is less than |sagitta|, the centre is placed on the other side of the
        // chord.
        if (Math.Abs(radius) < Math.Abs(sagitta))
        {
            centerX = (a.afat() + b.afat()) / 2d + sign * offset * directionY;
            centerY = (a.afav() + b.afav()) / 2d - sign * offset * directionX;
        }

        double chordAngle = AngleMath.cwhy(new Point3D(a.afat(), a.afav()), new Point3D(b.afat(), b.afav()));
        Vector4 center = new Vector4(centerX, centerY, 0d, 1d);
        double sweepDegrees = AngleMath.cwhn(includedAngle);
        double complement = 180d - sweepDegrees;
        double startAngle = -chordAngle - sign * complement / 2d;
        double sweep = -sign * sweepDegrees;
        // The start angle and the sweep are adjusted so the arc runs from the proper end for the
        // point order. In several branches the start moves by the sweep and the sweep is negated.
        if (!ascending)
        {
            if (Math.Abs(startAngle) < 180d)
            {
                startAngle += 180d;
                if (startAngle < 0d)
                {
                    startAngle += sweep;
                    sweep *= -1d;
                }
                else if (sign > 0)
                {
                    startAngle += sweep;
                    sweep *= -1d;
                }
            }
            else
            {
                startAngle -= 180d;
            }
        }

        if (ascending && Math.Abs(startAngle) < 180d)
        {
            if (startAngle < 0d)
            {
                startAngle = 360d + startAngle + sweep;
                sweep *= -1d;
            }
            else if (sign > 0)
            {
                startAngle += sweep;
                sweep *= -1d;
            }
        }

        radius = Math.Abs(radius);
        // The sweep is passed as n and the start angle as o, with no rotation, and the radius is
        // made positive first.
        return CreateArcPoints((float)radius, (float)radius, center, (float)sweep, (float)startAngle, 0f, g);
    }
}

internal sealed class TaggedItemList : CommandContext
{
    private readonly string name;
    private readonly List<CommandContext> items;

    public TaggedItemList(string a)
    {
        // An empty or null name throws, so ToString always has a name to format.
        if (string.IsNullOrEmpty(a))
        {
            throw new ArgumentException(StringTable.GetString(1523034400));
        }

        this.name = a;
        this.items = new List<CommandContext>();
    }

    public void Add(CommandContext a)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522696437));
        }

        this.items.Add(a);
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        // Writes the formatted header, then each item followed by ';', then '}'.
        builder.Append(string.Format(StringTable.GetString(1522696446), this.name));
        foreach (CommandContext item in this.items)
        {
            builder.Append(item).Append(';');
        }

        builder.Append('}');
        return builder.ToString();
    }
}
