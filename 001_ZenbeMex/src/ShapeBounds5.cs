/*
 * Estimates the two-dimensional rectangle covered by an extruded shape. Each public method gathers
 * extrusion settings into a ShapeInfo from one of two shape models. ComputeBounds then combines a
 * rotation matrix with a projection matrix, maps the eight corners of the extruded box through the
 * result and returns their extent. The Flat variants pass withBounds false, which leaves Bounds
 * empty.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapeBounds5
{
    internal static RectangleF GetExtrudedBounds(EscherShapeBase d)
    {
        return ComputeBounds(CreateInfo(d, withBounds: true));
    }

    internal static RectangleF GetFlatBounds(EscherShapeBase d)
    {
        return ComputeBounds(CreateInfo(d, withBounds: false));
    }

    internal static RectangleF GetExtrudedBounds(ZenbeMex.Drawing.Shape d)
    {
        return ComputeBounds(CreateInfo(d, withBounds: true));
    }

    internal static RectangleF GetFlatBounds(ZenbeMex.Drawing.Shape d)
    {
        return ComputeBounds(CreateInfo(d, withBounds: false));
    }

    private static ShapeInfo CreateInfo(EscherShapeBase d, bool withBounds)
    {
        ShapeInfo info = new ShapeInfo();
        // Image() and Shape() must both be present. Otherwise only IsExtruded is set, to false,
        // and ComputeBounds returns an empty rectangle.
        info.IsExtruded = d.Image() != null && d.Shape() != null;
        if (!info.IsExtruded)
        {
          return info;
        }
        info.Lighting = ChoiceSetNineteen.Default;
        info.Depth = (float)d.Shape().cupb();
        info.BackOffset = 0f;
        // When cawx() has no dzyt() value, djgv derives an angle set from dzyr(), and that set
        // supplies the rotations and the perspective instead.
        var angles = d.Image().cawx().dzyt() != null ? d.Image().cawx() : GeometryHelper.djgv(d.Image().cawx().dzyr());
        info.RotationX = 0f - (float)angles.dzyt().dlzc().eteo();
        info.RotationY = 0f - (float)angles.dzyt().dlzd().eteo();
        info.RotationZ = 0f - (float)angles.dzyt().dlze().eteo();
        WrapType2 projection = GeometryHelper.djgu(d.Image().cawx().dzyr());
        info.IsOrthographic = projection == WrapType2.Orthographic || projection == WrapType2.Isometric;
        info.Rotation = GeometryHelper.djgx(d.Image().cawx().dzyr());
        info.OriginX = UnitConverter.dpsi((float)d.dqgz().Width / 2f);
        info.OriginY = UnitConverter.dpsi((float)d.dqgz().Height / 2f);
        // The 0.01 keeps the divisor nonzero: eten() of 0 gives 800,000,000, and 100 gives about
        // 79,992.
        info.Perspective = (float)(8000000.0 / ((double)angles.dzyq().eten() + 0.01));
        info.Bounds = withBounds ? new RectangleF(0f, 0f, d.dqgz().Width, d.dqgz().Height) : RectangleF.Empty;
        return info;
    }

    private static ShapeInfo CreateInfo(ZenbeMex.Drawing.Shape d, bool withBounds)
    {
        // RotationZ is not set on this path and stays 0. Rectangle.Empty converts implicitly to
        // RectangleF.
        ShapeInfo result = new ShapeInfo
        {
          IsExtruded = d.ExtrusionEnabled,
          Lighting = d.feit(),
          Depth = (float)UnitConverter.dpsa(d.fehv()),
          BackOffset = (float)UnitConverter.dpsa(d.fehu()),
          RotationX = (float)UnitConverter.dpsh(d.feid()),
          RotationY = (float)UnitConverter.dpsh(d.feie()),
          IsOrthographic = d.fehs(),
          Rotation = (float)UnitConverter.dpsh(d.feht()),
          OriginX = d.feib(),
          OriginY = d.feic(),
          ViewX = (float)UnitConverter.dpsa(d.fehy()),
          ViewY = (float)UnitConverter.dpsa(d.fehz()),
          Perspective = (float)UnitConverter.dpsa(d.feia()),
          Bounds = (withBounds ? d.BoundsInPoints : Rectangle.Empty)
        };
        return result;
    }

    private static RectangleF ComputeBounds(ShapeInfo d)
    {
        // Hidden lighting is treated like no extrusion, and no box is projected.
        if (!d.IsExtruded || d.Lighting == ChoiceSetNineteen.Hidden)
        {
            return RectangleF.Empty;
        }
        AffineMatrix2 matrix = CreateProjectionMatrix(d);
        AffineMatrix2 transform = CreateRotationMatrix(d);
        transform.dvsp(matrix);
        ChangeSet[] array = new ChangeSet[8];
        float width = d.Bounds.Width;
        float height = d.Bounds.Height;
        // The four front corners sit at z = BackOffset and the four back corners at z = -Depth.
        // With Bounds empty, as from the Flat methods, width and height are 0 and the eight
        // corners differ only in z.
        array[0] = new ChangeSet(0.0, 0.0, d.BackOffset);
        array[1] = new ChangeSet(width, 0.0, d.BackOffset);
        array[2] = new ChangeSet(width, height, d.BackOffset);
        array[3] = new ChangeSet(0.0, height, d.BackOffset);
        array[4] = new ChangeSet(0.0, 0.0, 0.0 - d.Depth);
        array[5] = new ChangeSet(width, 0.0, 0.0 - d.Depth);
        array[6] = new ChangeSet(width, height, 0.0 - d.Depth);
        array[7] = new ChangeSet(0.0, height, 0.0 - d.Depth);
        // Starting from the opposite extremes means the first corner sets all four values, and
        // eight corners always follow.
        float num = float.MaxValue;
        float num2 = float.MaxValue;
        float num3 = float.MinValue;
        float num4 = float.MinValue;
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = transform.dvsp(array[i]);
            if (array[i].anxm() < (double)num)
            {
                num = (float)array[i].anxm();
            }
            if (array[i].anxn() < (double)num2)
            {
                num2 = (float)array[i].anxn();
            }
            if (array[i].anxm() > (double)num3)
            {
                num3 = (float)array[i].anxm();
            }
            if (array[i].anxn() > (double)num4)
            {
                num4 = (float)array[i].anxn();
            }
        }
        return RectangleF.FromLTRB(num, num2, num3, num4);
    }

    private static AffineMatrix2 CreateRotationMatrix(ShapeInfo d)
    {
        AffineMatrix2 result = new AffineMatrix2();
        // The calls shift by minus half the width and height, apply dvsq with the three angles
        // (RotationY negated), then shift back by the same half sizes.
        result.dvsp(-(d.Bounds.Width / 2f), -(d.Bounds.Height / 2f), 0.0);
        result.dvsq(d.RotationX, 0f - d.RotationY, d.RotationZ);
        result.dvsp(d.Bounds.Width / 2f, d.Bounds.Height / 2f, 0.0);
        return result;
    }

    private static AffineMatrix2 CreateProjectionMatrix(ShapeInfo d)
    {
        AffineMatrix2 result;
        if (d.IsOrthographic)
        {
            // When IsOrthographic is set, only Rotation feeds the matrix, and ViewX, ViewY and
            // Perspective are ignored.
            result = AffineMatrix2.dvsp(d.Rotation);
        }
        else
        {
            // The centre is offset by a fraction of the size. With width 200 and dpsh(OriginX)
            // giving 0.25, point.X is 100 + 50 = 150.
            PointF point = new PointF(d.Bounds.Width / 2f + d.Bounds.Width * (float)UnitConverter.dpsh(d.OriginX), d.Bounds.Height / 2f + d.Bounds.Height * (float)UnitConverter.dpsh(d.OriginY));
            result = AffineMatrix2.dvsp(new ChangeSet(d.ViewX, d.ViewY, d.Perspective), point);
        }
        return result;
    }

    private sealed class ShapeInfo
    {
        public float Depth;
        public float BackOffset;
        public bool IsExtruded;
        public ChoiceSetNineteen Lighting;
        public float RotationX;
        public float RotationY;
        public float RotationZ;
        public bool IsOrthographic;
        public float Rotation;
        public int OriginX;
        public int OriginY;
        public float ViewX;
        public float ViewY;
        public float Perspective;
        public RectangleF Bounds;
    }
}
