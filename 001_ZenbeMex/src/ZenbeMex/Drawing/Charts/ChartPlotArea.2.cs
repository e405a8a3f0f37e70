/*
 * Wraps a ChartModel and answers IPlotArea calls by reading and writing fill and border formats on
 * plot area data held by that model. Each fill or border call goes through GetPlotAreaData, which
 * picks the backing store anew on every call, so results follow the current context options. The
 * constructor must set the model before any member runs.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace ZenbeMex.Drawing.Charts
{
    ///<summary>
    ///Represents a Chart plotting region.
    ///</summary>
    public class ChartPlotArea : IPlotArea
    {
        ///<summary>
        ///Constructor for factory
        ///</summary>
        internal ChartPlotArea(ChartModel d)
        {
            SetChartModel(d);
        }

        /// <internalonly/>
        void IPlotArea.ClearFill()
        {
        }

        /// <internalonly/>
        bool IPlotArea.IsFilled()
        {
            return true;
        }

        /// <internalonly/>
        ChartFillFormat IPlotArea.GetFillType()
        {
            return GetPlotAreaData().GetFill();
        }

        /// <internalonly/>
        void IPlotArea.SetFillType(ChartFillFormat d)
        {
            GetPlotAreaData().SetFormat(d);
        }

        /// <internalonly/>
        ChartBorderFormat IPlotArea.GetFillSource()
        {
            return GetPlotAreaData().GetBorder();
        }

        /// <internalonly/>
        void IPlotArea.SetFillSourceValue(ChartBorderFormat d)
        {
            GetPlotAreaData().SetFormat(d);
        }

        /// <internalonly/>
        ChartShapeType IPlotArea.GetChartType()
        {
            return ChartShapeType.Default;
        }

        /// <internalonly/>
        void IPlotArea.SetChartType(ChartShapeType d)
        {
        }

        /// <internalonly/>
        ChartLineStyle IPlotArea.GetLinkedFormat()
        {
            // The line style comes from the chart space of the model's context, not from the plot
            // area data.
            return GetChartModel().GetContext().GetChartSpace().GetLineStyle();
        }

        /// <internalonly/>
        bool IPlotArea.IsShaped()
        {
            // Counts as shaped whenever the plot area data is no longer in its default state.
            return !GetPlotAreaData().IsDefault();
        }

        ///<summary>
        ///Specifies the border and fill for the shape of the plot area.
        ///</summary>
        public ChartFormat Format
        {
            get
            {
                // The wrapper is built once on first read and the same instance is returned
                // afterwards.
                if (format == null)
                {
                    format = new ChartFormat(this);
                }

                return format;
            }
        }

        internal ChartModel GetChartModel()
        {
            return chartModel;
        }

        private void SetChartModel(ChartModel d)
        {
            chartModel = d;
        }

        private PlotAreaData GetPlotAreaData()
        {
            // When layout is enabled in the context options, formats live on the model's
            // PlotAreaLayout; otherwise the model's own formatting object is used.
            if (GetChartModel().GetContext().GetOptions().IsLayoutEnabled())
            {
                // A missing layout is created and stored on the model, so even a read such as
                // GetFillType can change the model.
                if (GetChartModel().GetLayout() == null)
                {
                    GetChartModel().SetLayout(new PlotAreaLayout());
                }

                return GetChartModel().GetLayout().GetData();
            }

            return GetChartModel().GetFormatting();
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ChartModel chartModel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ChartFormat format;
    }
}
