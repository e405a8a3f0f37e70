using System;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// Represents text element.
    /// </summary>
    /// <typeparam name="T">Type of the text element, for example Line.</typeparam>
    [Serializable]
    public class TextElement<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextElement{T}"/> class.
        /// </summary>
        public TextElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextElement{T}"/> class.
        /// </summary>
        /// <param name="value">Text element value, for example line.</param>
        /// <param name="x">X coordinate relative to top left corner of page.</param>
        /// <param name="y">Y coordinate relative to top left corner of page.</param>
        /// <param name="width">Element width.</param>
        /// <param name="height">Element height.</param>
        public TextElement(T value, double x, double y, double width, double height)
        {
            // For a value type such as char, this comparison is never true, so only reference
            // types such as string can be rejected.
            if (value == null) {
                throw new ArgumentNullException("value");
            }
            // Zero width or height is allowed and only negative sizes throw. X and Y are not
            // checked and may be negative.
            if (width < 0) {
                throw new ArgumentException(ErrorMessages.GetTitle(), "width"); 
            }
            if (height < 0) {
                throw new ArgumentException(ErrorMessages.GetTitle(), "height");
            }

            // Derived constructors run their own checks only after this assignment has finished.
            Value = value;
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Gets or sets the text element value.
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// Gets or sets the X coordinate relative to top left corner of page.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the Y coordinate relative to top left corner of page.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Gets or sets the element width.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the element height.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Gives, e.g., "Value: 'Hello', X: 72, Y: 100.5, Width: 30, Height: 12".
            return $"Value: '{Value}', X: {X}, Y: {Y}, Width: {Width}, Height: {Height}";
        }
    }
}
