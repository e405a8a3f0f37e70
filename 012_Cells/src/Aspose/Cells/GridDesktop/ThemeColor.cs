using System.Drawing;

namespace Aspose.Cells.GridDesktop
{
    /// <summary>
    /// Represents the theme color.
    /// </summary>
    public class ThemeColor
    {
        private ThemeColorType fieldcolorType;
        private double fieldtint;

        /// <summary>
        /// ThemeColor constructor
        /// </summary>
        /// <param name="type">Color type</param>
        /// <param name="tint">Tint double value</param>
        public ThemeColor(ThemeColorType type, double tint)
        {
            // The tint is stored exactly as given; neither this constructor nor the Tint setter
            // checks its range.
            fieldcolorType = type;
            fieldtint = tint;
        }

        /// <summary>
        /// Color type
        /// </summary>
        public ThemeColorType ColorType
        {
            get { return fieldcolorType; }
            set { fieldcolorType = value; }
        }

        /// <summary>
        /// tint data
        /// </summary>
        public double Tint
        {
            get { return fieldtint; }
            set { fieldtint = value; }
        }
    }
}
