/*
 * Takes a one-time snapshot of whether a chart shows a data table, a legend and a title, on top of
 * the shape style that the base class builds from the same chart.
 */
namespace GalnoRas.Comparison.Slides.Styles
{
    using Aspose.Slides.Charts;

    internal class ComparisonChartStyle : ComparisonShapeStyle
    {
        private bool hasDataTable;
        private bool hasLegend;
        private bool hasTitle;

        /// <summary>
        /// The base constructor runs first with the chart, then the three flags are copied. Later
        /// chart changes are not seen here, and setting a flag here does not change the chart.
        /// </summary>
        internal ComparisonChartStyle(IChart chart) : base(chart)
        {
            this.HasDataTable = chart.HasDataTable;
            this.HasLegend = chart.HasLegend;
            this.HasTitle = chart.HasTitle;
        }

        public bool HasDataTable
        {
            get
            {
                return this.hasDataTable;
            }

            set
            {
                this.hasDataTable = value;
            }
        }

        public bool HasLegend
        {
            get
            {
                return this.hasLegend;
            }

            set
            {
                this.hasLegend = value;
            }
        }

        public bool HasTitle
        {
            get
            {
                return this.hasTitle;
            }

            set
            {
                this.hasTitle = value;
            }
        }
    }
}
