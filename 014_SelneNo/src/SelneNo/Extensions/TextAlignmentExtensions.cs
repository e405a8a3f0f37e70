using System.Windows;

namespace SelneNo.Extensions
{
    /// <summary>
    /// Provides extended functionality for <see cref="StringAlignment"/>.
    /// </summary>
    public static class TextAlignmentExtensions
    {
        /// <summary>
        /// Converts <see cref="StringAlignment"/> to <see cref="TextAlignment"/>.
        /// </summary>
        /// <param name="textAlignment">The text alignment.</param>
        /// <returns>Text alignment.</returns>
        public static TextAlignment ToSilverlightTextAlignment(this StringAlignment textAlignment)
        {
            // Center maps to Center and Far to Right; Near and any unlisted value fall through to
            // Left.
            switch (textAlignment)
            {
                case StringAlignment.Center:
                    return TextAlignment.Center;

                case StringAlignment.Far:
                    return TextAlignment.Right;
            }

            return TextAlignment.Left;
        }

        /// <summary>
        /// Converts <see cref="StringAlignment"/> to <see cref="VerticalAlignment"/>.
        /// </summary>
        /// <param name="textAlignment">The text alignment.</param>
        /// <returns>Vertical alignment.</returns>
        public static VerticalAlignment ToSilverlightVerticalTextAlignment(this StringAlignment textAlignment)
        {
            // This is the same mapping on the vertical axis: Center maps to Center and Far to
            // Bottom, while Near or any unlisted value gives Top.
            switch (textAlignment)
            {
                case StringAlignment.Center:
                    return VerticalAlignment.Center;

                case StringAlignment.Far:
                    return VerticalAlignment.Bottom;
            }

            return VerticalAlignment.Top;
        }
    }
}
