using System;
using GalnoRas.Parser.Data;

namespace GalnoRas.Parser.Templates
{
    using Rectangle = GalnoRas.Parser.Data.Rectangle;

    /// <summary>
    /// Represents a fixed position.
    /// </summary>
    public sealed class TemplateFixedPosition : TemplatePosition
    {
        private Rectangle rectangle;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateFixedPosition"/> class.
        /// </summary>
        /// <param name="rectangle">The rectangle with the field location.</param>
        public TemplateFixedPosition(Rectangle rectangle)
        {
            if (rectangle == null)
                throw new ArgumentNullException(nameof(rectangle));

            SetRectangle(rectangle);
        }

        /// <summary>
        /// Gets the field location.
        /// </summary>
        public Rectangle Rectangle => rectangle;

        private void SetRectangle(Rectangle value)
        {
            rectangle = value;
        }

        /// <summary>
        /// Scales the origin and the size together; for example, a factor of 0.5 turns a rectangle
        /// at (100, 50) of size 20×10 into one at (50, 25) of size 10×5.
        /// </summary>
        internal override TemplatePosition ScaleBy(double factor)
        {
            var newRectanglePosition = new Data.Point(this.Rectangle.Position.X * factor, this.Rectangle.Position.Y * factor);
            var newRectangleSize = new Data.Size(this.Rectangle.Size.Width * factor, this.Rectangle.Size.Height * factor);
            return new TemplateFixedPosition(new Rectangle(newRectanglePosition, newRectangleSize));
        }
    }
}
