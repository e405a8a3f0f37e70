/*
 * Draws error bars for every series of a chart group, but only when the scale's apqj() is
 * Horizontal. Each series is wrapped in its own GroupShape4 and shifted sideways in clustered bar
 * charts. For each point with usable x and y values, up to two error-bar sources (feea and feeb)
 * each draw up to two bars. Bar ends come from ComputeEndPoint, which replaces one coordinate of
 * the data point with an error value before mapping it through the scale. Each bar is drawn either
 * as a plain line or as a line with a cap at its end.
 */
using System.Linq.Expressions;

namespace ZenbeMex
{
    internal sealed class ErrorBarsRenderer
    {
        [ZenbeMex.XAttr.xzi]
        private readonly ChartGroupBase chartGroup;
        internal ErrorBarsRenderer(ChartGroupBase chartGroup)
        {
            this.chartGroup = chartGroup;
        }
        internal void RenderErrorBars(ChartScale scale, ChartContext context)
        {
            // Any other orientation draws no error bars at all.
            if (scale.apqj() != ChartOrientation.Horizontal)
            {
                return;
            }
            // The whole series pass runs between bmej(ErrorBars) and a parameterless bmej(), just
            // as each series' points run between its own bmej(GroupShape4) and bmej() below.
            context.bmek(context.bmej(ChartElementKind.ErrorBars));
            this.RenderSeriesErrorBars(scale, context);
            context.bmej();
        }
        private void RenderSeriesErrorBars(ChartScale scale, ChartContext context)
        {
            {
                ZenbeMex.Drawing.Charts.ChartSeries series;
                for (int seriesIndex = 0; seriesIndex < this.chartGroup.GetSeries2().buot(); seriesIndex++)
                {
                    series = this.chartGroup.GetSeries2()[seriesIndex];
                    System.Drawing.PointF offset = this.GetSeriesOffset(scale, seriesIndex);
                    context.bmej(new GroupShape4(null));
                    // A transform is set only for a non-empty offset, so unshifted series get no
                    // transform at all.
                    if (!offset.IsEmpty)
                    {
                        context.bmel().Transform(new AffineMatrix());
                        context.bmel().GetFirst().Translate(offset.X, offset.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                    }
                    for (int pointIndex = 0; pointIndex < series.fedn(); pointIndex++)
                    {
                        DataPoint xValue = series.fedw().cfli(pointIndex);
                        DataPoint yValue = series.fedx().cfli(pointIndex);
                        // A point is skipped when DataPoint.aamj is true for either value, so
                        // neither source draws anything for it.
                        if (!DataPoint.aamj(xValue) && !DataPoint.aamj(yValue))
                        {
                            if (series.feea() != null)
                            {
                                this.RenderErrorBar(scale, series.feea(), context, xValue, yValue);
                            }
                            if (series.feeb() != null)
                            {
                                this.RenderErrorBar(scale, series.feeb(), context, xValue, yValue);
                            }
                        }
                    }
                    context.bmej();
                }
            }
        }
        private void RenderErrorBar(ChartScale scale, SeriesSource errorBars, ChartContext context, DataPoint xValue, DataPoint yValue)
        {
            // When bpdg() is true, the bars start from an end point built from bpdd(); otherwise
            // they start at the data point mapped through the scale.
            System.Drawing.PointF origin = errorBars.bpdg() ? this.ComputeEndPoint(scale, errorBars.bpcu(), errorBars.bpdd(), xValue, yValue) : scale.appy(xValue.aamt(), yValue.aamt());
            if (errorBars.bpde())
            {
                // The two optional bars (bpde with bpdb, and bpdf with bpdc) share one origin, and
                // each reads its error value at the x value's aamm() index.
                this.DrawErrorBar(scale, errorBars, context, origin, xValue, yValue, errorBars.bpdb().cfli(xValue.aamm()));
            }
            if (errorBars.bpdf())
            {
                this.DrawErrorBar(scale, errorBars, context, origin, xValue, yValue, errorBars.bpdc().cfli(xValue.aamm()));
            }
        }
        private System.Drawing.PointF ComputeEndPoint(ChartScale scale, jrr direction, DataPoint errorValue, DataPoint xValue, DataPoint yValue)
        {
            double xCoordinate = xValue.aamt();
            double yCoordinate = yValue.aamt();
            // The zero test compares the error value with 0 through MathUtil.adyg, using a
            // tolerance from adyu of that same value; the non-short-circuit & below evaluates both
            // operands.
            bool isZero = MathUtil.adyg(errorValue.aamt(), 0.0d, MathUtil.adyu(errorValue.aamt()));
            ChartWorkbookContext workbook = (object)this.chartGroup as ChartWorkbookContext;
            if (direction == jrr.X)
            {
                // Example: direction X, data point (3, 5) and error value 4.5 give scale.appy(4.5,
                // 5). If boje().fdpl() is set and the error value tests as zero, x stays 3
                // instead.
                xCoordinate = workbook.boje().fdpl() & isZero ? xValue.aamt() : errorValue.aamt();
            }
            else
            {
                // The Y case does the same using bojf(): it keeps x and replaces y.
                yCoordinate = workbook.bojf().fdpl() & isZero ? yValue.aamt() : errorValue.aamt();
            }
            return scale.appy(xCoordinate, yCoordinate);
        }
        private System.Drawing.PointF GetSeriesOffset(ChartScale scale, int seriesIndex)
        {
            // Only clustered bar-type groups get an offset. Non-bar groups and stacked or percent
            // groups draw at the mapped point.
            if (!this.chartGroup.IsBarType())
            {
                return System.Drawing.PointF.Empty;
            }
            if (this.chartGroup.IsStackedOrPercent())
            {
                return System.Drawing.PointF.Empty;
            }
            ChartBuilder builder = (ChartBuilder)this.chartGroup;
            float offset;
            int seriesCount = builder.GetSeries2().buot();
            // Example: 3 series with a per-bar width of 10 give a total of 30 and a base offset of
            // (10 - 30)/2 = -10, to which lka.cosi adds that series' own share.
            float barWidth = scale.appy(seriesCount, builder.emou(), builder.emow());
            float totalWidth = barWidth*seriesCount;
            offset = (barWidth-totalWidth)/2f;
            offset += lka.cosi(barWidth, seriesCount, seriesIndex, builder.emow(), builder.boje().ReverseOrder);
            // For any type other than jmo.Bar the shift runs along x; for jmo.Bar it runs along y
            // with its sign flipped.
            if (builder.emot() != jmo.Bar)
            {
                return new System.Drawing.PointF(offset, 0f);
            }
            return new System.Drawing.PointF(0f, -offset);
        }
        private void DrawErrorBar(ChartScale scale, SeriesSource errorBars, ChartContext context, System.Drawing.PointF origin, DataPoint xValue, DataPoint yValue, DataPoint errorValue)
        {
            System.Drawing.PointF end = this.ComputeEndPoint(scale, errorBars.bpcu(), errorValue, xValue, yValue);
            DrawingShape shape;
            // bpcy() selects a plain line from DrawingShape.ciot. Otherwise a cap figure centred
            // on the end is added first, followed by the line figure.
            if (errorBars.bpcy())
            {
                shape = DrawingShape.ciot(origin, end);
            }
            else
            {
                bool horizontalCap = this.IsHorizontalCap(origin, end, errorBars.bpcu());
                // The cap length comes from bmem().dcbr. Example: 6 gives halfCap 3, so a
                // horizontal cap at end (20, 40) runs from (17, 40) to (23, 40).
                float halfCap = context.bmem().dcbr/2f;
                shape = new DrawingShape();
                System.Drawing.PointF capStart = horizontalCap ? new System.Drawing.PointF(end.X - halfCap, end.Y) : new System.Drawing.PointF(end.X, end.Y - halfCap);
                System.Drawing.PointF capEnd = horizontalCap ? new System.Drawing.PointF(end.X + halfCap, end.Y) : new System.Drawing.PointF(end.X, end.Y + halfCap);
                PathFigure cap = PathFigure.eqjr(capStart, capEnd);
                PathFigure line = PathFigure.eqjr(origin, end);
                shape.GetPath().cmct().Add(cap);
                shape.GetPath().cmct().Add(line);
            }
            // Formatting is applied before the shape is handed to bmel().bwow.
            ChartRenderHelper.ApplyCategoryFormat(shape, errorBars.bpcz(), null, (ColorFormat)context.bmem().dcdg(), 0);
            context.bmel().bwow((LayoutNode2)shape);
        }
        private bool IsHorizontalCap(System.Drawing.PointF start, System.Drawing.PointF end, jrr direction)
        {
            // A bar whose ends share x is vertical, so its cap is horizontal. For a zero-length
            // bar, the choice depends on whether (direction is Y) equals bojf().fdov().
            bool sameX = MathUtil.adye(start.X, end.X);
            if (sameX && MathUtil.adye(start.Y, end.Y))
            {
                ChartWorkbookContext workbook = (object)this.chartGroup as ChartWorkbookContext;
                return direction == jrr.Y == workbook.bojf().fdov();
            }
            return sameX;
        }
    }
}
