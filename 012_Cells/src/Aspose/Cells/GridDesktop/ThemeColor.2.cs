/*
 * Pairs a ThemeColorType with a double tint; both are set by the constructor and can be replaced
 * later through the properties.
 */
namespace Aspose.Cells.GridDesktop
{
    public class ThemeColor
    {
        private ThemeColorType colorType;
        private double tint;

        public ThemeColor(ThemeColorType type, double tint)
        {
            this.colorType = type;
            // No range is checked on the tint; any double is kept as given.
            this.tint = tint;
        }

        public ThemeColorType ColorType
        {
            get
            {
                return this.colorType;
            }
            set
            {
                this.colorType = value;
            }
        }

        public double Tint
        {
            get
            {
                return this.tint;
            }
            set
            {
                this.tint = value;
            }
        }
    }
}
