/*
 * Holds a start and end colour spread across a bounding rectangle, in the manner of a two-colour
 * gradient. The constructors take two points, a rectangle with a direction mode, or a rectangle
 * with an angle. Each builds an affine transform that moves the rectangle's centre to the origin,
 * scales, rotates to the requested direction and moves back. Blend data (positions and factors),
 * clip buffers (colours and weights), a wrap style and a closed flag are stored as given. GetValue
 * returns a deep copy, and the transform accessors clone, so callers never share the internal
 * matrix. Static helpers interpolate colours and build triangular or Bezier-shaped blend profiles.
 */
using System;
using ZenviNor.Fonts.TrueType.Cache;

namespace ZenviNor.Logic.Orcad
{
    internal sealed class ShapePath : DisposableResource
    {
        private SampleBuffers clip;

        private readonly FloatRect bounds;

        private bool closed;

        private FloatPairBuffer matrix;

        private WrapMode2 style;

        /// <summary>
        /// Holds exactly the start and end colour; GetPoints and SetPoints copy values into and out
        /// of it rather than exposing the array.
        /// </summary>
        private readonly Color2[] colors = new Color2[2];

        private AffineMatrix8 transform = new AffineMatrix8();

        public ShapePath(Offset2D start, Offset2D end, Color2 startColor, Color2 endColor)
        {
            // Points are compared with a relative tolerance, so nearly coincident points throw as
            // well as identical ones.
            if (PointsEqual(start, end))
            {
                throw new ArgumentException(ResourceStrings2.GetString(-923577617));
            }
            colors[0] = startColor;
            colors[1] = endColor;
            // Bounds are normalised with min and max, so passing the end before the start gives
            // the same rectangle.
            bounds = FloatRect.FromLTRB(Math.Min(start.GetX(), end.GetX()), Math.Min(start.GetY(), end.GetY()), Math.Max(start.GetX(), end.GetX()), Math.Max(start.GetY(), end.GetY()));
            InitFromPoints(start, end);
        }

        public ShapePath(FloatRect rect, Color2 startColor, Color2 endColor, ArrowKind2 mode)
            : this(rect.GetLocation(), Offset2D.Add(rect.GetLocation(), rect.GetSize()), startColor, endColor)
        {
            // This runs after the chained constructor. A rectangle with both sides zero already
            // fails there on equal points, while one with a single zero side passes that check and
            // is rejected here. The transform built from the corner points is then replaced by the
            // mode-based one.
            if (rect.GetWidth() == 0L || rect.GetHeight() == 0L)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-923577641));
            }
            InitFromMode(mode);
        }

        public ShapePath(FloatRect rect, Color2 startColor, Color2 endColor, float angle, bool isAngleScalable)
            : this(rect.GetLocation(), Offset2D.Add(rect.GetLocation(), rect.GetSize()), startColor, endColor)
        {
            if (rect.GetWidth() == 0L || rect.GetHeight() == 0L)
            {
                // Same check as the mode constructor; afterwards the angle-based transform
                // replaces the one built from the corner points.
                throw new ArgumentException(ResourceStrings2.GetString(-923577641));
            }
            InitFromAngle(angle);
        }

        private ShapePath()
        {
        }

        private ShapePath(ShapePath source)
        {
            // Field initialisers have already run, so transform and colors are overwritten here
            // with copies of the source's. Every array is cloned, so the copy shares no buffer
            // with the source.
            transform = source.transform?.Clone();
            colors = (Color2[])source.colors.Clone();
            closed = source.closed;
            bounds = source.Bounds();
            if (source.Matrix() != null)
            {
                FloatPairBuffer buffer = new FloatPairBuffer();
                buffer.SetPrimary((float[])source.Matrix().GetPrimary()?.Clone());
                buffer.SetSecondary((float[])source.Matrix().GetSecondary()?.Clone());
                SetMatrix(buffer);
            }
            // Tests HasClip instead of calling Clip, because Clip throws when no clip is set.
            if (source.HasClip())
            {
                SampleBuffers clipCopy = new SampleBuffers();
                clipCopy.SetNodeArray((Color2[])source.Clip().GetNodeArray()?.Clone());
                clipCopy.SetWeightArray((float[])source.Clip().GetWeightArray()?.Clone());
                SetClip(clipCopy);
            }
            SetStyle(source.Style());
        }

        public Color2[] GetPoints()
        {
            return new Color2[2] { colors[0], colors[1] };
        }

        public void SetPoints(Color2[] value)
        {
            // Only the first two entries are read, so value must hold at least two.
            colors[0] = value[0];
            colors[1] = value[1];
        }

        public FloatRect Bounds()
        {
            return bounds;
        }

        public bool IsClosed()
        {
            return closed;
        }

        public void SetClosed(bool value)
        {
            closed = value;
        }

        public FloatPairBuffer Matrix()
        {
            return matrix;
        }

        public void SetMatrix(FloatPairBuffer value)
        {
            matrix = value;
        }

        public SampleBuffers Clip()
        {
            // An unset clip is reported by an exception rather than null; callers test HasClip
            // first.
            if (clip == null)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-923577726));
            }
            return clip;
        }

        public void SetClip(SampleBuffers value)
        {
            clip = value;
        }

        public WrapMode2 Style()
        {
            return style;
        }

        public void SetStyle(WrapMode2 value)
        {
            style = value;
        }

        public AffineMatrix8 Transform()
        {
            // Returns a clone, so changes made by the caller do not reach the stored matrix.
            return transform.Clone();
        }

        public void SetTransform(AffineMatrix8 value)
        {
            // The old matrix is disposed and a clone of value is stored, so the caller keeps
            // ownership of value.
            transform.Dispose();
            transform = value.Clone();
        }

        internal bool HasClip()
        {
            return clip != null;
        }

        internal Offset2D StartPoint()
        {
            // With zero width, the start point lies half the height to the left of the centre. For
            // example, bounds at (10,0) with width 0 and height 20 have centre (10,10) and start
            // (0,10), and EndPoint mirrors this to (20,10).
            if (Bounds().GetWidth() > 0L)
            {
                return Bounds().GetLocation();
            }
            return Center(Bounds()) - new FloatPoint(Bounds().GetHeight() / 2f, 0f);
        }

        internal Offset2D EndPoint()
        {
            if (Bounds().GetWidth() > 0L)
            {
                return Bounds().GetLocation() + new FloatPoint(Bounds().GetWidth(), 0f);
            }
            return Center(Bounds()) + new FloatPoint(Bounds().GetHeight() / 2f, 0f);
        }

        public override object GetValue()
        {
            return new ShapePath(this);
        }

        public void SetCurve(float focus)
        {
            SetCurve(focus, 1f);
        }

        public void SetCurve(float focus, float scale)
        {
            SetMatrix(MakeCurve(focus, scale));
        }

        public void SetRotation(float focus)
        {
            SetRotation(focus, 1f);
        }

        public void SetRotation(float focus, float scale)
        {
            SetMatrix(MakeRotation(focus, scale));
        }

        public void Reset()
        {
            transform.Reset();
        }

        public void MultiplyTransform(AffineMatrix8 other)
        {
            // The short overloads default to MatrixOrder.Prepend.
            MultiplyTransform(other, MatrixOrder.Prepend);
        }

        public void MultiplyTransform(AffineMatrix8 other, MatrixOrder order)
        {
            transform.Multiply(other, order);
        }

        public void TranslateTransform(float dx, float dy)
        {
            TranslateTransform(dx, dy, MatrixOrder.Prepend);
        }

        public void TranslateTransform(float dx, float dy, MatrixOrder order)
        {
            transform.Translate(dx, dy, order);
        }

        public void ScaleTransform(float sx, float sy)
        {
            ScaleTransform(sx, sy, MatrixOrder.Prepend);
        }

        public void ScaleTransform(float sx, float sy, MatrixOrder order)
        {
            transform.Scale(sx, sy, order);
        }

        public void RotateTransform(float angle)
        {
            RotateTransform(angle, MatrixOrder.Prepend);
        }

        public void RotateTransform(float angle, MatrixOrder order)
        {
            transform.Rotate(angle, order);
        }

        /// <summary>
        /// Each channel is interpolated separately. For example, blending R from 0 towards 255 at
        /// 0.5 gives 127.5, which is truncated to 127.
        /// </summary>
        internal static Color2 Blend(Color2 start, Color2 end, float percent)
        {
            byte startA = start.GetA();
            byte endA = end.GetA();
            float amount = percent;
            byte blendedA = Lerp(startA, endA, amount);
            byte startR = start.GetR();
            byte endR = end.GetR();
            amount = percent;
            byte blendedR = Lerp(startR, endR, amount);
            byte startG = start.GetG();
            byte endG = end.GetG();
            amount = percent;
            return Color2.FromArgb(blendedA, blendedR, Lerp(startG, endG, amount), Lerp(start.GetB(), end.GetB(), percent));
        }

        internal static FloatPairBuffer MakeRotation(float focus, float scale)
        {
            FloatPairBuffer buffer = new FloatPairBuffer();
            // Three stops at positions 0, focus and 1 carry factors 0, scale and 0. The profile
            // peaks at the focus and falls back to zero at both ends.
            buffer.SetPrimary(new float[3] { 0f, scale, 0f });
            buffer.SetSecondary(new float[3] { 0f, focus, 1f });
            return buffer;
        }

        internal static FloatPairBuffer MakeCurve(float focus, float scale)
        {
            FloatPairBuffer buffer = new FloatPairBuffer(511);
            // The arrays are filled in two halves. The first loop fills indices 0 to count with a
            // curve from (0,0) up to (focus, scale). The second fills count+1 to 2·count with a
            // curve down to (1,0).
            int count = buffer.GetSecondary().Length / 2;
            float factor = 0.37f;
            float distance = focus;
            Offset2D start = new Offset2D(0f, 0f);
            Offset2D end = new Offset2D(focus, scale);
            // Control points sit 0.37 of the segment width inward from each end, at that end's
            // height, so each curve leaves and meets its ends flat. For focus 0.5 and scale 1, the
            // first segment uses controls (0.185,0) and (0.315,1).
            Offset2D control1 = new Offset2D(start.GetX() + distance * factor, start.GetY());
            Offset2D control2 = new Offset2D(end.GetX() - distance * factor, end.GetY());
            for (int i = 0; i <= count; i++)
            {
                Offset2D point = Bezier((float)i / (float)count, start, control1, control2, end);
                buffer.GetSecondary()[i] = point.GetX();
                buffer.GetPrimary()[i] = point.GetY();
            }
            distance = 1f - focus;
            start = new Offset2D(focus, scale);
            end = new Offset2D(1f, 0f);
            control1 = new Offset2D(start.GetX() + distance * factor, start.GetY());
            control2 = new Offset2D(end.GetX() - distance * factor, end.GetY());
            // Starts at 1 because the point at t=0 equals the one already stored at index count.
            for (int j = 1; j <= count; j++)
            {
                Offset2D point = Bezier((float)j / (float)count, start, control1, control2, end);
                buffer.GetSecondary()[j + count] = point.GetX();
                buffer.GetPrimary()[j + count] = point.GetY();
            }
            return buffer;
        }

        private static byte Lerp(byte from, byte to, float percent)
        {
            // The difference is computed as an int, so a falling channel (to below from) gives a
            // negative step instead of wrapping.
            return (byte)((float)from + (float)(to - from) * percent);
        }

        private static Offset2D Bezier(float t, Offset2D p0, Offset2D p1, Offset2D p2, Offset2D p3)
        {
            // Applies the cubic Bernstein weights (1-t)^3, 3(1-t)^2·t, 3(1-t)·t^2 and t^3 to the
            // four points and sums them.
            Offset2D xCubeP = ScalePoint(p0, (float)Math.Pow((double)(1f - t), 3.0));
            Offset2D yCubeP = ScalePoint(p1, (float)(3.0 * Math.Pow((double)(1f - t), 2.0) * (double)t));
            Offset2D xCubeP2 = ScalePoint(p2, (float)(3f * (1f - t) * Math.Pow(t, 2.0)));
            Offset2D yCubeP2 = ScalePoint(p3, (float)Math.Pow(t, 3.0));
            return AddPoints(AddPoints(AddPoints(xCubeP, yCubeP), xCubeP2), yCubeP2);
        }

        private static Offset2D ScalePoint(Offset2D point, float factor)
        {
            return new Offset2D(point.GetX() * factor, point.GetY() * factor);
        }

        private static Offset2D AddPoints(Offset2D first, Offset2D second)
        {
            return new Offset2D(first.GetX() + second.GetX(), first.GetY() + second.GetY());
        }

        private static bool PointsEqual(Offset2D first, Offset2D second)
        {
            return NearlyEqual(first.GetX(), second.GetX()) && NearlyEqual(first.GetY(), second.GetY());
        }

        private static bool NearlyEqual(float first, float second)
        {
            // The comparison is relative: the difference is divided by the second value, or by 1
            // when that is zero. So 100 and 100.00001 count as equal, while 0 and 0.00001 do not.
            return Math.Abs((first - second) / ((second != 0f) ? second : 1f)) < 1.1920929E-06f;
        }

        private static Offset2D Center(FloatRect rect)
        {
            return rect.GetLocation() + new FloatPoint(rect.GetWidth() / 2f, rect.GetHeight() / 2f);
        }

        private void InitFromPoints(Offset2D start, Offset2D end)
        {
            // Example: start (0,0) and end (100,100) give a 45-degree angle over a 100 by 100
            // rectangle. scaleX is then 1/cos 45°, about 1.414, and scaleY is (100·0.707 +
            // 100·0.707)/100, also about 1.414.
            double angle = Math.Atan2(end.GetY() - start.GetY(), end.GetX() - start.GetX());
            double scaleX = ((Bounds().GetWidth() > 0L) ? (1.0 / Math.Abs(Math.Cos(angle))) : 1.0);
            // When the width is zero, the height stands in for it in the sine term; a zero height
            // leaves scaleY at 1.
            double scaleY = ((Bounds().GetHeight() > 0L) ? ((Bounds().GetHeight() * Math.Abs(Math.Cos(angle)) + ((Bounds().GetWidth() > 0L) ? Bounds().GetWidth() : Bounds().GetHeight()) * Math.Abs(Math.Sin(angle))) / Bounds().GetHeight()) : 1.0);
            Offset2D center = Center(Bounds());
            AffineMatrix8 pathTransform = new AffineMatrix8();
            // Appended steps apply in the order written: move the rectangle centre to the origin,
            // scale, rotate by the line's angle in degrees, then move back.
            pathTransform.Translate(0f - center.GetX(), 0f - center.GetY());
            pathTransform.Scale((float)scaleX, (float)scaleY, MatrixOrder.Append);
            pathTransform.Rotate((float)AngleMath.ToDegrees(angle), MatrixOrder.Append);
            pathTransform.Translate(center.GetX(), center.GetY(), MatrixOrder.Append);
            // The previous transform is disposed before it is replaced.
            transform?.Dispose();
            transform = pathTransform;
        }

        private void InitFromAngle(float angle)
        {
            double radians = AngleMath.ToRadians(angle);
            // Each side's scale is the rotated rectangle's extent along that axis divided by the
            // side. For a 200 by 100 rectangle at 90 degrees, scaleX is 100/200 = 0.5 and scaleY
            // is 200/100 = 2.
            double scaleX = (Bounds().GetWidth() * Math.Abs(Math.Cos(radians)) + Bounds().GetHeight() * Math.Abs(Math.Sin(radians))) / Bounds().GetWidth();
            double scaleY = (Bounds().GetHeight() * Math.Abs(Math.Cos(radians)) + Bounds().GetWidth() * Math.Abs(Math.Sin(radians))) / Bounds().GetHeight();
            Offset2D center = Center(Bounds());
            AffineMatrix8 pathTransform = new AffineMatrix8();
            pathTransform.Translate(0f - center.GetX(), 0f - center.GetY());
            pathTransform.Scale((float)scaleX, (float)scaleY, MatrixOrder.Append);
            pathTransform.Rotate((float)AngleMath.ToDegrees(radians), MatrixOrder.Append);
            pathTransform.Translate(center.GetX(), center.GetY(), MatrixOrder.Append);
            transform?.Dispose();
            transform = pathTransform;
        }

        private void InitFromMode(ArrowKind2 mode)
        {
            // Modes not listed here keep an angle of 0.
            double angle = 0.0;
            switch (mode)
            {
                case ArrowKind2.ForwardDiagonal:
                    angle = 45.0;
                    break;
                case ArrowKind2.Vertical:
                    angle = 90.0;
                    break;
                case ArrowKind2.BackwardDiagonal:
                    angle = 135.0;
                    break;
            }
            double scale = 1.0;
            if (mode == ArrowKind2.ForwardDiagonal || mode == ArrowKind2.BackwardDiagonal)
            {
                // Diagonal modes scale by 2·sin 45° or 2·sin 135°, both about 1.414; other modes
                // keep a scale of 1.
                scale = 2.0 * Math.Sin(AngleMath.ToRadians(angle));
            }
            // Example: a 200 by 100 rectangle gives an aspect of 2. The y axis is stretched by the
            // aspect before rotating, and the final scale divides y by it again.
            double aspect = Bounds().GetWidth() / Bounds().GetHeight();
            Offset2D center = Center(Bounds());
            AffineMatrix8 pathTransform = new AffineMatrix8();
            pathTransform.Translate(0f - center.GetX(), 0f - center.GetY());
            pathTransform.Scale(1f, (float)aspect, MatrixOrder.Append);
            pathTransform.Rotate((float)angle, MatrixOrder.Append);
            pathTransform.Scale((float)scale, (float)(scale / aspect), MatrixOrder.Append);
            pathTransform.Translate(center.GetX(), center.GetY(), MatrixOrder.Append);
            transform?.Dispose();
            transform = pathTransform;
        }
    }
}
