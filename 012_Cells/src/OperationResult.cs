using System;
using System.Diagnostics;

/// <summary>
/// Display-unit label settings for a chart; the fill is set to none when built, and it owns the
/// wrapped format, which is disposed with it.
/// </summary>
internal sealed class OperationResult : IStyleSettings, IDisposable
{
    internal OperationResult(ChartContext context, object owner, CellKind4 kind)
    {
        this.format = new CellFormat3(context, owner, kind);
        this.opacity = 0;
        this.format.GetArea().SetFillStyle(FillStyle4.None);
        this.font = TextAlignment2.Automatic;
        this.background = TextAlignment2.Automatic;
        this.enabled = true;
    }

    internal bool IsEnabled()
    {
        return this.enabled;
    }

    internal void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    internal CellFormat3 GetInner()
    {
        return this.format;
    }

    public GridCell2 GetStyle()
    {
        return this.format;
    }

    public CellValueType GetColor()
    {
        return this.valueType;
    }

    public void SetStyle(CellValueType value)
    {
        this.valueType = value;
    }

    public int GetWidth()
    {
        return this.width;
    }

    /// <summary>
    /// Setting a width switches the unit kind to custom, so the width becomes the divisor used by
    /// GetLogValue.
    /// </summary>
    public void SetWidth(int value)
    {
        this.SetStyle(CellValueType.Custom);
        this.width = value;
    }

    /// <summary>
    /// For a custom unit this is minus log10 of the width, for example a width of 1000 gives -3;
    /// other kinds return their enum value as a number.
    /// </summary>
    public double GetLogValue()
    {
        if (this.GetColor() != CellValueType.Custom)
        {
            return (double)this.GetColor();
        }
        return -System.Math.Log10((double)this.GetWidth());
    }

    /// <summary>
    /// An explicit name wins; only an empty name falls back to the text chosen by unit kind, and a
    /// custom unit appends its width.
    /// </summary>
    public string GetName()
    {
        if (this.name != string.Empty)
        {
            return this.name;
        }
        switch (this.valueType)
        {
            case CellValueType.Custom:
                {
                    int num = this.GetWidth();
                    string text = StringPool.Lookup(-188071735);
                    string text2 = num.ToString();
                    string text3 = text + text2;
                    return text3;
                }
            case CellValueType.Hundreds:
                return StringPool.Lookup(-188071687);
            case CellValueType.HundredMillions:
                return StringPool.Lookup(-187723619);
            case CellValueType.HundredThousands:
                return StringPool.Lookup(-187723604);
            case CellValueType.TenMillions:
                return StringPool.Lookup(-187723646);
            case CellValueType.TenThousands:
                return StringPool.Lookup(-187723554);
            case CellValueType.Thousands:
                return StringPool.Lookup(-187723570);
            case CellValueType.Millions:
                return StringPool.Lookup(-187723587);
            case CellValueType.Billions:
                return StringPool.Lookup(-187722897);
            case CellValueType.Trillions:
                return StringPool.Lookup(-187722884);
            default:
                return StringPool.Lookup(-187702067);
        }
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    public int GetOpacity()
    {
        return this.opacity;
    }

    /// <summary>
    /// Setting an opacity turns the enabled flag off.
    /// </summary>
    public void SetOpacity(int value)
    {
        this.opacity = value;
        this.SetEnabled(false);
    }

    public TextAlignment2 GetFont()
    {
        return this.font;
    }

    public void SetFont(TextAlignment2 value)
    {
        this.font = value;
    }

    public TextAlignment2 GetBackground()
    {
        return this.background;
    }

    public void SetBackground(TextAlignment2 value)
    {
        this.background = value;
    }

    public bool IsBold()
    {
        return this.bold;
    }

    public void SetBold(bool value)
    {
        this.bold = value;
    }

    public bool IsItalic()
    {
        return this.italic;
    }

    public void SetItalic(bool value)
    {
        this.italic = value;
    }

    /// <summary>
    /// Bold takes precedence: 1 for bold, 2 for italic only, 0 otherwise.
    /// </summary>
    internal int GetStatusCode()
    {
        if (this.IsBold())
        {
            return 1;
        }
        if (this.IsItalic())
        {
            return 2;
        }
        return 0;
    }

    public TextDirection2 GetMargin()
    {
        return this.margin;
    }

    public void SetMargin(TextDirection2 value)
    {
        this.margin = value;
    }

    public bool IsVisible()
    {
        return this.visible;
    }

    public void SetVisible(bool value)
    {
        this.visible = value;
    }

    public void Dispose()
    {
        this.ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Runs once; later calls return early. The wrapped format is disposed only when called from
    /// Dispose, not from a finalizer path.
    /// </summary>
    protected void ReleaseResources(bool disposing)
    {
        if (this.disposed)
        {
            return;
        }
        if (disposing && this.format != null)
        {
            this.format.Dispose();
        }
        this.disposed = true;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CellFormat3 format;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CellValueType valueType;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int opacity;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TextAlignment2 font;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TextAlignment2 background;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool visible;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool enabled;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool bold;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool italic;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TextDirection2 margin;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string name = string.Empty;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool disposed;
}
