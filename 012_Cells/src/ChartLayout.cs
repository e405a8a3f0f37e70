/*
 * Holds the layout of one chart element: a fill format and a border style bound to a ChartContext,
 * plus position, bar size and label spacing that callers set. The constructor gives each new
 * layout a solid white fill and a solid black border. ComputeScale and GetAdjustedHeight derive
 * sizes from these stored values and from two percentages read from the host.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ChartLayout : IScopeSource, System.IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private ChartContext host;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ColorFillFormat fillStyle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BrushStyle2 lineStyle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float positionX;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float positionY;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float barWidth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float barHeight;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float labelSpacing;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool disposed;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal System.Collections.ArrayList pendingItems = new System.Collections.ArrayList();

    internal ChartLayout(ChartContext context)
    {
        this.host = context;
        this.lineStyle = new BrushStyle2(context);
        this.fillStyle = new ColorFillFormat(context);
        // The defaults are set through GetContext and GetScope, which return the same fill and
        // border objects that GetFillStyle and GetLineStyle return, typed as CellFormat5 and
        // CellBorder.
        this.GetContext().bcgm(FillStyle4.Solid);
        this.GetContext().bcgl(System.Drawing.Color.White);
        this.GetScope().aede(FillStyle4.Solid);
        this.GetScope().aedh(System.Drawing.Color.Black);
    }

    internal ChartContext GetHost()
    {
        return this.host;
    }

    internal BrushStyle2 GetLineStyle()
    {
        return this.lineStyle;
    }

    [SpecialName]
    public CellBorder GetScope()
    {
        return this.lineStyle;
    }

    internal ColorFillFormat GetFillStyle()
    {
        return this.fillStyle;
    }

    [SpecialName]
    public CellFormat5 GetContext()
    {
        return this.fillStyle;
    }

    internal float GetPositionX()
    {
        return this.positionX;
    }

    internal void SetPositionX(float value)
    {
        this.positionX = value;
    }

    internal float GetPositionY()
    {
        return this.positionY;
    }

    internal void SetPositionY(float value)
    {
        this.positionY = value;
    }

    internal float GetBarWidth()
    {
        return this.barWidth;
    }

    internal void SetBarWidth(float value)
    {
        this.barWidth = value;
    }

    internal float GetBarHeight()
    {
        return this.barHeight;
    }

    internal void SetBarHeight(float value)
    {
        this.barHeight = value;
    }

    internal float GetLabelSpacing()
    {
        return this.labelSpacing;
    }

    internal void SetLabelSpacing(float value)
    {
        this.labelSpacing = value;
    }

    internal float GetCenterX()
    {
        // The horizontal midpoint of the bar: a position of 10 with a width of 40 gives 30.
        return this.GetPositionX() + this.GetBarWidth() / 2f;
    }

    internal float ComputeScale(bool useLabelSpacing, int divisor, int count)
    {
        // The host's adcv() is a percentage, turned into a fraction and added to count. With bar
        // width 120, divisor 2, count 2 and adcv() 50, size is 60, gap is 0.5 and the result is 60
        // / 2.5 = 24. A divisor of 0 gives infinity instead of throwing, because this is float
        // division.
        float gap = (float)this.host.adcv() / 100f;
        float size = 0f;
        if (useLabelSpacing)
        {
            size = this.GetLabelSpacing() / (float)divisor;
        }
        else
        {
            size = this.GetBarWidth() / (float)divisor;
        }
        return size / ((float)count + gap);
    }

    internal float GetAdjustedHeight()
    {
        // The bar height is divided by 1 plus the host's adcu() percentage as a fraction. A height
        // of 90 with adcu() 50 gives 60, and adcu() 0 leaves the height unchanged.
        float overlap = (float)this.host.adcu() / 100f;
        return this.GetBarHeight() / (1f + overlap);
    }

    public void Dispose()
    {
        this.ReleaseResources(true);
        System.GC.SuppressFinalize(this);
    }

    protected void ReleaseResources(bool disposing)
    {
        // Only the fill format is disposed, and the flag turns later calls into no-ops. A call
        // with disposing false only sets the flag.
        if (!this.disposed)
        {
            if (disposing && this.fillStyle != null)
            {
                this.fillStyle.Dispose();
            }
            this.disposed = true;
        }
    }
}
