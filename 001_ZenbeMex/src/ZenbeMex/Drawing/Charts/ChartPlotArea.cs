/*
 * Exposes a chart's plot area through IPlotAreaProperties by forwarding fill and line reads and
 * writes to a frame owned by the parent ChartAxesHolder. GetFrame chooses that frame from the
 * layout set's EMF/BIFF serialization flag. Shape type, reset and automatic state are fixed, and
 * the color context comes from the chart space theme.
 */
namespace ZenbeMex.Drawing.Charts
{
    /// <summary>
    /// Represents a plot area of the Chart.
    /// </summary>
    public class ChartPlotArea : IPlotAreaProperties
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ChartAxesHolder mParentChart;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ChartFormat mFormat;

        /// <summary>
        /// The parent must be non-null before any interface member runs, because every frame lookup
        /// and the color context go through it.
        /// </summary>
        internal ChartPlotArea(ChartAxesHolder chart)
        {
            SetParentChart(chart);
        }

        void IPlotAreaProperties.Reset()
        {
        }

        /// <summary>
        /// Reports automatic layout unconditionally; Reset and SetShapeType do nothing, so no call
        /// here can change it.
        /// </summary>
        bool IPlotAreaProperties.IsAutomatic()
        {
            return true;
        }

        FillFormat2 IPlotAreaProperties.GetFill()
        {
            return GetFrame().GetFill();
        }

        void IPlotAreaProperties.SetFill(FillFormat2 value)
        {
            GetFrame().SetFill(value);
        }

        ShapeLineFormat IPlotAreaProperties.GetLine()
        {
            return GetFrame().GetLine();
        }

        void IPlotAreaProperties.SetLine(ShapeLineFormat value)
        {
            GetFrame().SetLine(value);
        }

        /// <summary>
        /// Retrieves the shape type.
        /// </summary>
        ChartShapeType IPlotAreaProperties.GetShapeType()
        {
            return ChartShapeType.Default;
        }

        void IPlotAreaProperties.SetShapeType(ChartShapeType value)
        {
        }

        ColorContext IPlotAreaProperties.GetColorContext()
        {
            return GetParentChart().GetChartSpace().GetTheme().GetColorContext();
        }

        /// <summary>
        /// Returns whether this layout object exists.
        /// </summary>
        bool IPlotAreaProperties.Exists()
        {
            // The plot area counts as existing only when its frame holds its own settings rather
            // than inherited ones.
            return !GetFrame().HasInherited();
        }

        /// <summary>
        /// Returns the formatting of the plot area.
        /// </summary>
        public ChartFormat Format
        {
            get
            {
                // Created on first access and cached, so later reads return the same ChartFormat
                // instance.
                if (mFormat == null)
                {
                    mFormat = new ChartFormat(this);
                }
                return mFormat;
            }
        }

        /// <summary>
        /// Returns chart object that this plot area belongs to.
        /// </summary>
        internal ChartAxesHolder GetParentChart()
        {
            return mParentChart;
        }

        private void SetParentChart(ChartAxesHolder value)
        {
            mParentChart = value;
        }

        private ChartFrame GetFrame()
        {
            // When the layout set was EMF/BIFF serialized, the frame comes from the value axis
            // data instead of the parent's plot-area frame.
            if (GetParentChart().GetChartSpace().GetLayoutSet().GetWasEMFBiffSerialized())
            {
                // Value axis data is created on demand here, so merely reading fill or line can
                // attach new data to the parent.
                if (GetParentChart().GetValueAxisData() == null)
                    GetParentChart().SetValueAxisData(new ChartValueAxisData());

                return GetParentChart().GetValueAxisData().GetFrame();
            }
            else
            {
                return GetParentChart().GetPlotAreaFrame();
            }
        }
    }
}
