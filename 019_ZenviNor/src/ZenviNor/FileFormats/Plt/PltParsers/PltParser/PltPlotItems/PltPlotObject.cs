/*
 * Geometry items of a parsed plot share this base class. Each item keeps its own cloned properties
 * and exposes four raw points (start, end, minimum, maximum) through abstract methods. Subclass
 * constructors call RotatePoint on their input coordinates while building, so the stored points
 * have already passed through the mirror, rotation and handler steps. The conversion methods scale
 * those stored points using the resolution held in the properties. Accept hands the item to a
 * visitor.
 */
namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems
{
    using System;
    using ZenviNor.FileFormats.Cad.CadObjects;
    using ZenviNor.Primitives;

    /// <summary>
    /// Base class for PLT plot items
    /// </summary>
    public abstract class PltPlotObject
    {
        /// <summary>
        /// Stays at the enum's default value until SetFillMode is called, because nothing in this
        /// class assigns it otherwise.
        /// </summary>
        private PltFillMode m_fillMode;
        private PltPlotProperties m_Properties;

        /// <summary>
        /// These are raw points in the item's own plot coordinates; the ...InFormatSystem methods
        /// are their converted counterparts.
        /// </summary>
        internal abstract Offset2D Start();

        internal abstract Offset2D End();

        internal abstract Offset2D Min();

        internal abstract Offset2D Max();

        /// <summary>
        /// Initializes a new instance of the <see cref="PltPlotObject"/> class.
        /// </summary>
        /// <param name="properties"> The properties. </param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="properties"/> is <c>null</c>.</exception>
        protected PltPlotObject(PltPlotProperties properties)
        {
            if (properties == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923451442));
            }

            // The item keeps the result of Clone() rather than the caller's object. Subclass
            // constructors then replace the line-properties value on this kept instance.
            this.Properties = properties.Clone();
        }

        /// <summary>
        /// Each coordinate goes through ConvertToUnits first and then MillimetersToPixels with the
        /// resolution from Properties. The min, max, start and end variants differ only in which
        /// abstract point they feed in.
        /// </summary>
        internal virtual Cad3DPoint GetMinInFormatSystem()
        {
            var plotPoint = this.Min();
            var xPoint = UnitConverter.ConvertToUnits(plotPoint.GetX());
            var yPoint = UnitConverter.ConvertToUnits(plotPoint.GetY());
            return new Cad3DPoint(
                UnitConverter.MillimetersToPixels(xPoint, this.Properties.GetResolution()),
                UnitConverter.MillimetersToPixels(yPoint, this.Properties.GetResolution()));
        }

        internal virtual Cad3DPoint GetMaxInFormatSystem()
        {
            var plotPoint = this.Max();
            var xPoint = UnitConverter.ConvertToUnits(plotPoint.GetX());
            var yPoint = UnitConverter.ConvertToUnits(plotPoint.GetY());
            return new Cad3DPoint(
                UnitConverter.MillimetersToPixels(xPoint, this.Properties.GetResolution()),
                UnitConverter.MillimetersToPixels(yPoint, this.Properties.GetResolution()));
        }

        internal PltFillMode GetFillMode()
        {
            return this.m_fillMode;
        }

        internal void SetFillMode(PltFillMode value)
        {
            this.m_fillMode = value;
        }

        internal PltPlotProperties Properties
        {
            get
            {
                return this.m_Properties;
            }

            private set
            {
                this.m_Properties = value;
            }
        }

        /// <summary>
        /// Applies the same two-step scaling as the ...InFormatSystem methods but returns an
        /// Offset2D, for points other than the four abstract ones.
        /// </summary>
        internal Offset2D TransformPoint(Offset2D point)
        {
            var xPoint = UnitConverter.ConvertToUnits(point.GetX());
            var yPoint = UnitConverter.ConvertToUnits(point.GetY());
            return new Offset2D(UnitConverter.MillimetersToPixels(xPoint, this.Properties.GetResolution()), UnitConverter.MillimetersToPixels(yPoint, this.Properties.GetResolution()));
        }

        internal virtual Cad3DPoint GetStartInFormatSystem()
        {
            var plotPoint = this.Start();
            var xPoint = UnitConverter.ConvertToUnits(plotPoint.GetX());
            var yPoint = UnitConverter.ConvertToUnits(plotPoint.GetY());
            return new Cad3DPoint(
                UnitConverter.MillimetersToPixels(xPoint, this.Properties.GetResolution()),
                UnitConverter.MillimetersToPixels(yPoint, this.Properties.GetResolution()));
        }

        internal virtual Cad3DPoint GetEndInFormatSystem()
        {
            var plotPoint = this.End();
            var xPoint = UnitConverter.ConvertToUnits(plotPoint.GetX());
            var yPoint = UnitConverter.ConvertToUnits(plotPoint.GetY());
            return new Cad3DPoint(
                UnitConverter.MillimetersToPixels(xPoint, this.Properties.GetResolution()),
                UnitConverter.MillimetersToPixels(yPoint, this.Properties.GetResolution()));
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        internal virtual void Accept(PltPlotVisitor visitor)
        {
            // A null visitor is ignored without error. The call passes this with static type
            // PltPlotObject, so overload resolution picks the Visit for the base type unless a
            // subclass overrides Accept.
            if (visitor == null)
            {
                return;
            }

            visitor.Visit(this);
        }

        /// <summary>
        /// Rotates the point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>Rotated point.</returns>
        protected internal Offset2D RotatePoint(Offset2D point)
        {
            return this.RotatePoint(point, false);
        }

        /// <summary>
        /// Rotates the point.
        /// </summary>
        /// <param name="point"> The point. </param>
        /// <param name="matrixRotateOnly">Rotate only matrix, M instruction</param>
        /// <returns>
        /// Rotated point.
        /// </returns>
        protected internal Offset2D RotatePoint(Offset2D point, bool matrixRotateOnly)
        {
            // Mirroring combined with a 180 rotation skips both the Y flip and the matrix, though
            // the handler step still runs unless matrixRotateOnly is set. Example: mirrored at 90,
            // point (2, 3) becomes (2, -3) before rotating.
            var allowRotate = true;

            var reflected = this.Properties.GetPointSettings().IsMirrored();
            if (this.Properties.GetPointSettings().GetRotationAngle() == 180 && reflected)
            {
                allowRotate = false;
            }

            if (allowRotate)
            {
                if (reflected)
                {
                    point.SetY(point.GetY() * -1);
                }

                // Rotation is about the origin, not about any item point. The double results are
                // cast back to float and written through the point's setters.
                var rotation = Matrix4.RotationZ(this.Properties.GetPointSettings().GetRotationAngle());
                var convertedPoint = new Point3D(point.GetX(), point.GetY());
                convertedPoint.Transform(rotation);
                point.SetX((float)convertedPoint.X);
                point.SetY((float)convertedPoint.Y);
            }

            // With matrixRotateOnly the rotated coordinates come back as a new Offset2D and no
            // handler is used. Otherwise the handler found for the rotation angle produces the
            // result from the properties and the point.
            if (matrixRotateOnly)
            {
                return new Offset2D(point.GetX(), point.GetY());
            }

            return PltHandler.FindHandler(this.Properties.GetPointSettings().GetRotationAngle()).ApplyEnd(this.Properties, point);
        }
    }
}
