/*
 * Combines live access to a chart title's format, through the base class, with a snapshot of the
 * title's position, size and overlay flag taken at construction. The inherited format properties
 * read and write the title itself. X, Y, Height, Width, Right and Overlay are plain fields that
 * change only when assigned on this object.
 */
namespace GalnoRas.Comparison.Slides.Styles
{
    using Aspose.Slides.Charts;

    internal class ComparisonChartTitleStyle : ComparisonFormatStyle
    {
        private float x;
        private float y;
        private float height;
        private float width;
        private float right;
        private bool overlay;

        /// <summary>
        /// Passes chartTitle.Format to the base before the body runs. The IChartTitle values are
        /// then copied into floats and a bool with no conversion, so they do not follow later
        /// changes to the title.
        /// </summary>
        internal ComparisonChartTitleStyle(IChartTitle chartTitle) : base(chartTitle.Format)
        {
            this.X = chartTitle.X;
            this.Y = chartTitle.Y;
            this.Height = chartTitle.Height;
            this.Width = chartTitle.Width;
            this.Overlay = chartTitle.Overlay;
        }

        public float X
        {
            get
            {
                return this.x;
            }

            set
            {
                this.x = value;
            }
        }

        public float Y
        {
            get
            {
                return this.y;
            }

            set
            {
                this.y = value;
            }
        }

        public float Height
        {
            get
            {
                return this.height;
            }

            set
            {
                this.height = value;
            }
        }

        public float Width
        {
            get
            {
                return this.width;
            }

            set
            {
                this.width = value;
            }
        }

        public float Right
        {
            get
            {
                return this.right;
            }

            set
            {
                this.right = value;
            }
        }

        public bool Overlay
        {
            get
            {
                return this.overlay;
            }

            set
            {
                this.overlay = value;
            }
        }
    }
}
