using System;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents a barcode template item.
    /// </summary>
    public sealed class TemplateBarcode : TemplateItem
    {
        private Data.Rectangle rectangle;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateBarcode"/> class.
        /// </summary>
        /// <param name="rectangle">The search rectangle area.</param>
        /// <param name="name">The name of the item.</param>
        /// <param name="pageWidth">The width of page that was used to create the item.</param>
        public TemplateBarcode(Data.Rectangle rectangle, string name, double? pageWidth) : this(rectangle, name, pageWidth, true)
        {
            if (rectangle == null)
                throw new ArgumentNullException(nameof(rectangle));

            SetRectangle(rectangle);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateBarcode"/> class.
        /// </summary>
        /// <param name="rectangle">The search rectangle area.</param>
        /// <param name="name">The name of the item.</param>
        /// <param name="pageWidth">The width of page that was used to create the item.</param>
        /// <param name="useUpperCaseName">True, if the name of the template provides area will be converted to upper case.</param>
        public TemplateBarcode(Data.Rectangle rectangle, string name, double? pageWidth, bool useUpperCaseName) : base(name, pageWidth, useUpperCaseName)
        {
            if (rectangle == null)
                throw new ArgumentNullException(nameof(rectangle));

            SetRectangle(rectangle);
        }

        /// <summary>
        /// Gets the rectangle of a barcode.
        /// </summary>
        public Data.Rectangle Rectangle => rectangle;

        private void SetRectangle(Data.Rectangle rectangle)
        {
            this.rectangle = rectangle;
        }

        /// <summary>
        /// Scales the position and size by the same factor; for example, a factor of 2 turns a
        /// rectangle at (10, 20) of size 30×40 into one at (20, 40) of size 60×80.
        /// </summary>
        public override TemplateItem Scale(double factor)
        {
            var newRectanglePosition = new Data.Point(this.Rectangle.Position.X * factor, this.Rectangle.Position.Y * factor);
            var newRectangleSize = new Data.Size(this.Rectangle.Size.Width * factor, this.Rectangle.Size.Height * factor);
            var newRectangle = new Data.Rectangle(newRectanglePosition, newRectangleSize);

            return new TemplateBarcode(
                newRectangle,
                this.Name,
                this.PageWidth != null ? this.PageWidth * factor : (double?)null,
                this.UseUpperCaseName);
        }
    }
}
