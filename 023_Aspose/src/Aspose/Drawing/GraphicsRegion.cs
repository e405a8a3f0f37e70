/*
 * Keeps a region as a vector path alongside the native region held by the base class in dyb.
 * Combine, translate and transform operations work on the path and set dirty. UpdateNative pushes
 * the path into dyb only while dirty is set, and it runs just before native-based queries such as
 * GetScans, IsVisiblePoint, GetRegionData and CheckEmpty. Region operations go through paths when
 * both operands are GraphicsRegion; otherwise the base class handles them on the native region.
 * Combine uses RegionClipper, which may round coordinates and move paths near the origin before
 * combining, then moves the result back.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Aspose.Drawing
{
    internal sealed class GraphicsRegion : XUt
    {
        /// <summary>
        /// True when path has changed since the native region last received it; UpdateNative and
        /// SyncFromNative clear it.
        /// </summary>
        private bool dirty;
        private GraphicsPath2 path = new GraphicsPath2();

        public GraphicsRegion()
        {
            // A default region starts as the rectangle XUt.dya, which MakeInfinite also uses.
            path.v(XUt.dya.Left, XUt.dya.Top, XUt.dya.Right, XUt.dya.Bottom);
        }

        public GraphicsRegion(RectangleF rect): base(rect)
        {
            path.v((float) rect.Left, (float) rect.Top, (float) rect.Right, (float) rect.Bottom);
        }

        public GraphicsRegion(Rectangle rect): base(rect)
        {
            path.v((float) rect.Left, (float) rect.Top, (float) rect.Right, (float) rect.Bottom);
        }

        public GraphicsRegion(GraphicsPath source): base(source)
        {
            path = new GraphicsPath2(source.d());
        }

        public GraphicsRegion(RegionData data): base(data)
        {
            path = cUt.lbx(data);
        }

        internal GraphicsRegion(FUn native): base(native)
        {
            native.d(ref path);
        }

        /// <summary>
        /// Applies any pending path change before handing out the native region.
        /// </summary>
        internal override FUn GetNativeRegion()
        {
            UpdateNative();
            return dyb;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Two GraphicsRegion instances compare by path equality without touching the native
        /// regions. Against any other region, the native forms are compared after this one is
        /// brought up to date.
        /// </summary>
        public override bool EqualsRegion(XUt other, Graphics graphics)
        {
            GraphicsRegion region = other as GraphicsRegion;
            if (region == null)
            {
                UpdateNative();
                return dyb.Equals(other.GetNativeRegion());
            }

            return path.Equals(region.path);
        }

        /// <summary>
        /// Copies the native region, the path and the dirty flag, so a clone with a pending change
        /// still updates its own native region when it is first needed.
        /// </summary>
        public GraphicsRegion Clone()
        {
            return new GraphicsRegion(new FUn(dyb))
            {
                path = new GraphicsPath2(path),
                dirty = this.dirty
            };
        }

        /// <summary>
        /// Resets the path to the XUt.dya rectangle, applies any pending change, and then lets the
        /// base class update the native region.
        /// </summary>
        public override void MakeInfinite()
        {
            path = new GraphicsPath2();
            path.v(XUt.dya.Left, XUt.dya.Top, XUt.dya.Right, XUt.dya.Bottom);
            UpdateNative();
            base.MakeInfinite();
        }

        public override void SetEmpty()
        {
            path = new GraphicsPath2(); // Create the empty region
            base.SetEmpty();
        }

        /// <summary>
        /// Rectangle operations build a path from the rectangle's left, top, right and bottom edges
        /// and combine it with the current path.
        /// </summary>
        public override void IntersectRect(RectangleF rect)
        {
            GraphicsPath2 shape = new GraphicsPath2();
            shape.v(rect.Left, rect.Top, rect.Right, rect.Bottom);

            ApplyCombine(shape, GraphicsPath2.aax.Intersect);
        }

        public override void IntersectRect(Rectangle rect)
        {
            // Integer overloads convert to RectangleF and reuse the float version, so rectangle
            // shapes are built in one place.
            RectangleF converted = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
            IntersectRect(converted);
        }

        public override void IntersectPath(GraphicsPath source)
        {
            ApplyCombine(source.d(), GraphicsPath2.aax.Intersect);
        }

        public override void IntersectRegion(XUt other)
        {
            // A GraphicsRegion operand is combined through a copy of its path wrapped in a
            // GraphicsPath. Any other region falls back to the base operation after the native
            // region is made current. Union, xor, replace and exclude follow the same pattern.
            GraphicsRegion region = other as GraphicsRegion;
            if (region == null)
            {
                UpdateNative();
                base.IntersectRegion(other);
            }
            else
            {
                GraphicsPath otherPath = new GraphicsPath(region.path);
                IntersectPath(otherPath);
            }
        }

        public override void UnionRect(RectangleF rect)
        {
            GraphicsPath2 shape = new GraphicsPath2();
            shape.v(rect.Left, rect.Top, rect.Right, rect.Bottom);

            ApplyCombine(shape, GraphicsPath2.aax.Union);
        }

        public override void UnionRect(Rectangle rect)
        {
            RectangleF converted = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
            UnionRect(converted);
        }

        public override void UnionPath(GraphicsPath source)
        {
            ApplyCombine(source.d(), GraphicsPath2.aax.Union);
        }

        public override void UnionRegion(XUt other)
        {
            GraphicsRegion region = other as GraphicsRegion;
            if (region == null)
            {
                UpdateNative();
                base.UnionRegion(other);
            }
            else
            {
                GraphicsPath otherPath = new GraphicsPath(region.path);
                UnionPath(otherPath);
            }
        }

        public override void XorRect(RectangleF rect)
        {
            GraphicsPath2 shape = new GraphicsPath2();
            shape.v(rect.Left, rect.Top, rect.Right, rect.Bottom);

            ApplyCombine(shape, GraphicsPath2.aax.Xor);
        }

        public override void XorRect(Rectangle rect)
        {
            RectangleF converted = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
            XorRect(converted);
        }

        public override void XorPath(GraphicsPath source)
        {
            ApplyCombine(source.d(), GraphicsPath2.aax.Xor);
        }

        public override void XorRegion(XUt other)
        {
            GraphicsRegion region = other as GraphicsRegion;
            if (region == null)
            {
                UpdateNative();
                base.XorRegion(other);
            }
            else
            {
                GraphicsPath otherPath = new GraphicsPath(region.path);
                XorPath(otherPath);
            }
        }

        public override void ReplaceRect(RectangleF rect)
        {
            GraphicsPath2 shape = new GraphicsPath2();
            shape.v(rect.Left, rect.Top, rect.Right, rect.Bottom);

            ApplyCombine(shape, GraphicsPath2.aax.Replace);
        }

        public override void ReplaceRect(Rectangle rect)
        {
            RectangleF converted = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
            ReplaceRect(converted);
        }

        public override void ReplacePath(GraphicsPath source)
        {
            ApplyCombine(source.d(), GraphicsPath2.aax.Replace);
        }

        public override void ReplaceRegion(XUt other)
        {
            GraphicsRegion region = other as GraphicsRegion;
            if (region == null)
            {
                UpdateNative();
                base.ReplaceRegion(other);
            }
            else
            {
                GraphicsPath otherPath = new GraphicsPath(region.path);
                ReplacePath(otherPath);
            }
        }

        public override void ExcludeRect(RectangleF rect)
        {
            GraphicsPath2 shape = new GraphicsPath2();
            shape.v(rect.Left, rect.Top, rect.Right, rect.Bottom);

            ApplyCombine(shape, GraphicsPath2.aax.Exclude);
        }

        public override void ExcludeRect(Rectangle rect)
        {
            RectangleF converted = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
            ExcludeRect(converted);
        }

        public override void ExcludePath(GraphicsPath source)
        {
            ApplyCombine(source.d(), GraphicsPath2.aax.Exclude);
        }

        public override void ExcludeRegion(XUt other)
        {
            GraphicsRegion region = other as GraphicsRegion;
            if (region == null)
            {
                UpdateNative();
                base.ExcludeRegion(other);
            }
            else
            {
                GraphicsPath otherPath = new GraphicsPath(region.path);
                ExcludePath(otherPath);
            }
        }

        public override RegionData GetRegionData()
        {
            UpdateNative();
            // RegionData is built from the native region, so pending path changes are applied
            // first.
            return new RegionData(cUt.d(dyb));
        }

        /// <summary>
        /// Builds a shift matrix and writes the moved path into a new path that replaces the old
        /// one. Then marks the native region stale.
        /// </summary>
        public override void Translate(float dx, float dy)
        {
            Matrix2D shift = new Matrix2D();
            shift.d(dx, dy);

            GraphicsPath2 moved = new GraphicsPath2();
            path.d(shift, moved);
            path = moved;

            this.dirty = true;
        }

        public override void Translate(int dx, int dy)
        {
            Matrix2D shift = new Matrix2D();
            shift.d((float) dx, (float) dy);
            GraphicsPath2 moved = new GraphicsPath2();
            path.d(shift, moved);
            path = moved;
            this.dirty = true;
        }

        /// <summary>
        /// A null matrix throws. An identity matrix or an empty region returns without any change;
        /// CheckEmpty itself updates the native region.
        /// </summary>
        public override void Transform(Matrix matrix)
        {
            if (matrix == null)
            {
                throw new ArgumentNullException(ResourceCache.Lookup(596880339));
            }

            if (matrix.IsIdentity || CheckEmpty())
            {
                return;
            }

            GraphicsPath2 transformed = new GraphicsPath2();
            path.d(matrix.d(), transformed);
            path = transformed;
            this.dirty = true;
        }

        public override RectangleF GetBounds(Graphics graphics)
        {
            // Bounds come from the path rather than the native region, so they include pending
            // changes without an update.
            FloatRect bounds = path.idx();
            return new RectangleF(bounds.left, bounds.top, bounds.Width(), bounds.Height());
        }

        public override RectangleF[] GetScans(Matrix matrix)
        {
            UpdateNative();
            return base.GetScans(matrix);
        }

        public override bool IsVisiblePoint(Point point, Graphics graphics)
        {
            UpdateNative();
            return base.IsVisiblePoint(point, graphics);
        }

        public override bool IsVisibleRect(Rectangle rect, Graphics graphics)
        {
            UpdateNative();
            return base.IsVisibleRect(rect, graphics);
        }

        /// <summary>
        /// Returns the live path object itself, so changes made to it through this reference do not
        /// set dirty.
        /// </summary>
        internal override GraphicsPath2 GetPath()
        {
            return path;
        }

        /// <summary>
        /// Replaces the path with one read back from the native region and clears dirty, so the two
        /// match.
        /// </summary>
        internal override void SyncFromNative()
        {
            GraphicsPath2 synced = new GraphicsPath2();
            dyb.d(ref synced);
            path = synced;
            dirty = false;
        }

        /// <summary>
        /// The result starts as an empty path, and only when GraphicsPath2.d returns true is it
        /// shifted back by the clipper's offset.
        /// </summary>
        internal static GraphicsPath2 Combine(GraphicsPath2 first, GraphicsPath2 second, GraphicsPath2.aax mode)
        {
            RegionClipper clipper = new RegionClipper(first, second);
            GraphicsPath2 result = new GraphicsPath2();
            if (GraphicsPath2.d(clipper.GetFirst(), clipper.GetSecond(), mode, ref result))
            {
                clipper.ShiftBack(ref result);
            }

            return result;
        }

        protected override bool CheckEmpty()
        {
            UpdateNative();
            // Emptiness is judged on the native region, so pending path changes are applied first.
            return XUt.d(dyb);
        }

        private void UpdateNative()
        {
            if (dirty)
            {
                // The native region receives the path and an FUn built from the path's bounds;
                // nothing happens while dirty is false.
                dyb.d(path, new FUn(cUt.d(path.idx())));
                dirty = false;
            }
        }

        private void ApplyCombine(GraphicsPath2 other, GraphicsPath2.aax mode)
        {
            path = Combine(path, other, mode);
            this.dirty = true;
        }

        /// <summary>
        /// Prepares the two operands of a combine when both satisfy d(). Large pairs get rounded
        /// points, and both paths may be moved toward the origin; ShiftBack undoes that move on the
        /// result.
        /// </summary>
        private sealed class RegionClipper
        {
            private Matrix2D shiftBack;
            private readonly GraphicsPath2 firstPath;
            private readonly GraphicsPath2 secondPath;

            public RegionClipper(GraphicsPath2 first, GraphicsPath2 second)
            {
                if (first.d() && second.d())
                {
                    // Copies are rounded only when both paths are larger than 100 in both width
                    // and height, so the caller's paths stay untouched.
                    if (IsLarge(first) && IsLarge(second))
                    {
                        first = new GraphicsPath2(first);
                        second = new GraphicsPath2(second);
                        first.d(new Arc.auw(RoundPoint));
                        second.d(new Arc.auw(RoundPoint));
                    }

                    FloatRect bounds1 = first.idx();
                    FloatRect bounds2 = second.idx();
                    float minLeft = Math.Min(bounds1.left, bounds2.left);
                    float minTop = Math.Min(bounds1.top, bounds2.top);
                    // A shift is applied per axis only when the smaller of the two lefts or tops
                    // exceeds 100. For example, lefts 150 and 300 with tops 20 and 50 give shiftX
                    // 150 and shiftY 0, so both paths move left by 150 and ShiftBack moves the
                    // result right by 150.
                    float shiftX = minLeft > 100.0 ? minLeft : 0.0f;
                    float shiftY = minTop > 100.0 ? minTop : 0.0f;
                    if (shiftX > 0.0 || shiftY > 0.0)
                    {
                        Matrix2D toOrigin;
                        toOrigin = new Matrix2D();
                        toOrigin.d(-shiftX, -shiftY);
                        this.shiftBack = new Matrix2D();
                        this.shiftBack.d(shiftX, shiftY);
                        this.firstPath = new GraphicsPath2();
                        first.d(toOrigin, this.GetFirst());
                        this.secondPath = new GraphicsPath2();
                        second.d(toOrigin, this.GetSecond());
                        return;
                    }
                }

                // Without a shift, the possibly rounded inputs are used as they are and shiftBack
                // stays null.
                this.firstPath = first;
                this.secondPath = second;
            }

            public GraphicsPath2 GetFirst()
            {
                return this.firstPath;
            }

            public GraphicsPath2 GetSecond()
            {
                return this.secondPath;
            }

            public void ShiftBack(ref GraphicsPath2 result)
            {
                // A null shiftBack means no shift was made, so the result is left as it is.
                if (this.shiftBack == null)
                {
                    return;
                }

                GraphicsPath2 shifted = new GraphicsPath2();
                result.d(this.shiftBack, shifted);
                result = shifted;
            }

            private static bool IsLarge(GraphicsPath2 shape)
            {
                FloatRect bounds = shape.idx();
                // Both sides must exceed 100, so a 200 by 50 path does not count as large.
                return bounds.Width() > 100 && bounds.Height() > 100;
            }

            private static Arc RoundPoint(Arc point)
            {
                int count = 5;
                // Rounds each coordinate to 5 decimals with midpoints away from zero; for example,
                // 12.3456789 becomes 12.34568.
                return new Arc((float) Math.Round(point.hfo, count, MidpointRounding.AwayFromZero),
                    (float) Math.Round(point.hfp, count, MidpointRounding.AwayFromZero));
            }
        }
    }
}
