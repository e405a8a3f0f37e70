/*
 * A single plotted point whose constructors store the location after RotatePoint; all four
 * bounding points report that same location.
 */
namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems
{
    /// <summary>
    /// Plot Point item
    /// </summary>
    public class PltPlotPoint : PltPlotObject
    {
        private float m_x;
        private float m_y;

        /// <summary>
        /// Initializes a new instance of the <see cref="PltPlotPoint"/> class.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        internal PltPlotPoint(PltPlotProperties properties, float x, float y)
            : base(properties)
        {
            // The properties' line value is rotated and written back before the coordinates are
            // stored, so the cloned properties also hold the rotated value.
            this.Properties.GetLineProperties().SetValue(this.RotatePoint(this.Properties.GetLineProperties().GetValue()));
            var point = this.RotatePoint(new Offset2D(x, y));

            this.SetX(point.GetX());
            this.SetY(point.GetY());
        }

        internal PltPlotPoint(PltPlotProperties properties, PltPlotPoint point)
            : base(properties)
        {
            this.Properties.GetLineProperties().SetValue(this.RotatePoint(this.Properties.GetLineProperties().GetValue()));
            // The source point's stored coordinates, which its own constructor already sent
            // through RotatePoint, go through RotatePoint again with these properties.
            var point1 = this.RotatePoint(new Offset2D(point.GetX(), point.GetY()));

            this.SetX(point1.GetX());
            this.SetY(point1.GetY());
        }

        internal float GetX()
        {
            return this.m_x;
        }

        private void SetX(float value)
        {
            this.m_x = value;
        }

        internal float GetY()
        {
            return this.m_y;
        }

        private void SetY(float value)
        {
            this.m_y = value;
        }

        /// <summary>
        /// Start, End, Min and Max each build a new Offset2D from the stored x and y, so a point's
        /// bounding box has zero size.
        /// </summary>
        internal override Offset2D Start()
        {
            return new Offset2D(this.GetX(), this.GetY());
        }

        internal override Offset2D End()
        {
            return new Offset2D(this.GetX(), this.GetY());
        }

        internal override Offset2D Min()
        {
            return new Offset2D(this.GetX(), this.GetY());
        }

        internal override Offset2D Max()
        {
            return new Offset2D(this.GetX(), this.GetY());
        }
    }
}
