/*
 * Lays out the axes of a surface chart. For the 3D surface type it sizes the axis from plot width
 * over a depth factor and, without perspective, pads top and bottom when the plot is tall. For
 * other types it uses a top-down view and fits the category span within three quarters of the plot
 * width.
 */
using System;
using System.Drawing;

internal sealed class Surface3DLayout : AxisRenderer
{
    internal Surface3DLayout(ChartContext context, ChartPanel panel, PlotArea plotArea, RectangleF rect, bool isRotate)
        : base(context, panel, plotArea, rect, isRotate)
    {
    }

    /// <summary>
    /// Returns a quarter of the height beyond 0.42 of the width, e.g. f=100, p=50 gives (50-42)/4 =
    /// 2; otherwise 0.
    /// </summary>
    internal static float ComputeMargin(float f, float p)
    {
        if (p / f > 0.42)
            return (p - 0.42f * f) / 4f;

        return 0;
    }

    protected override void UpdateScale()
    {
        if (Is3DChart())
        {
            SetAxisExtent(GetPlotAreaWidth() / ChartHost.GetDepthFactor());
            if ((!IsPerspective()))
            {
                if (Is3DChart())
                {
                    RectangleF plotArea = this.plotBounds;
                    float height = ComputeMargin(plotArea.Width, plotArea.Height);
                    // Adding the same padding to both edges keeps the plot vertically centred.
                    this.topMargin += height;
                    this.bottomMargin += height;
                }
            }
        }
        else
        {
            this.spacing = 0;
            // The category count here is the number of gaps between categories, so this is the
            // height per gap.
            this.scaleRatio = GetPlotAreaHeight() / GetCategoryCount();
        }
    }

    protected override void AdjustPlotMargins()
    {
        base.AdjustPlotMargins();
        if ((!Is3DChart()))
        {
            float v2 = scaleRatio * GetCategoryCount();
            // The span is capped at 0.75 of the plot width, e.g. 300 for a width of 400.
            if (v2 > GetPlotAreaWidth() * 0.75f)
            {
                v2 = GetPlotAreaWidth() * 0.75f;
                scaleRatio = v2 / GetCategoryCount();
                float top;
                // Bottom labels keep the larger of the current margin and the centring offset;
                // other positions keep the smaller.
                if ((this.labelEdge.GetPosition() == Edge.Bottom))
                {
                    top = Math.Max(this.bottomMargin, (GetPlotAreaRect().Height - v2) / 2);
                }
                else
                {
                    top = Math.Min(this.bottomMargin, (GetPlotAreaRect().Height - v2) / 2);
                }
                this.bottomMargin = top;
                this.topMargin = GetPlotAreaRect().Height - this.bottomMargin;
            }
            else
            {
                // Widens the span by 4/3 and splits the leftover width evenly, e.g. span 150,
                // width 400: v3=200, dif=100 per side.
                float v3 = v2 * 4f / 3f;
                float dif = (GetPlotAreaWidth() - v3) / 2;
                this.leftMargin += dif;
                this.rightMargin += dif;
            }
        }
    }

    protected override void LayoutTickLabels()
    {
    }

    protected override int GetElevation()
    {
        if (!Is3DChart())
            return 90;
        return base.GetElevation();
    }

    protected override int GetCategoryCount()
    {
        // Counts intervals rather than categories, so five categories give 4.
        return ChartHost.GetCategories().GetCount() - 1;
    }

    protected override bool ShouldOffsetLabels()
    {
        return true;
    }

    private bool Is3DChart()
    {
        return ChartHost.GetChartType() == ChartType.Surface3DChart;
    }
}
