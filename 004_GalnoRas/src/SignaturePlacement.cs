/*
 * Gathers placement settings from SignOptions once, at construction. It takes row and column when
 * a spreadsheet position is given. When the options implement IAlignment, it takes alignment, two
 * flags and four margins; when they implement IRectangle, it takes top and left. The rest is plain
 * get/set pairs over those fields, which callers may change afterwards.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;

internal sealed class SignaturePlacement
{
    public SignaturePlacement(SignOptions options)
    {
        // Row and column are copied only when the options carry a spreadsheet position; otherwise
        // both stay 0.
        GalnoRas.Signature.Domain.Extensions.SpreadsheetPosition spreadsheetPosition = options.GetSpreadsheetPosition();
        if (spreadsheetPosition != null)
        {
            SetRow(spreadsheetPosition.Row);
            SetColumn(spreadsheetPosition.Column);
        }
        // The options may implement IAlignment, IRectangle, both or neither; each block below runs
        // independently.
        IAlignment iAlignment = options as IAlignment;
        if (iAlignment != null)
        {
            SetVerticalAlignment(iAlignment.VerticalAlignment);
            SetHorizontalAlignment(iAlignment.HorizontalAlignment);
            // Anchored comes from HasVerticalAlignment and locked from HasHorizontalAlignment,
            // both evaluated on the same options.
            SetAnchored(AlignmentMapper.HasVerticalAlignment(iAlignment));
            SetLocked(AlignmentMapper.HasHorizontalAlignment(iAlignment));
            // A null margin is replaced by a new Padding, so the four margin fields then take that
            // Padding's values.
            GalnoRas.Signature.Domain.Padding margin = iAlignment.Margin ?? new GalnoRas.Signature.Domain.Padding();
            SetMarginTop(margin.Top);
            SetMarginLeft(margin.Left);
            SetMarginBottom(margin.Bottom);
            SetMarginRight(margin.Right);
        }
        // Only top and left are taken from the rectangle.
        IRectangle iRectangle = options as IRectangle;
        if (iRectangle != null)
        {
            SetRectTop(iRectangle.Top);
            SetRectLeft(iRectangle.Left);
        }
    }

    public VerticalAlignment GetVerticalAlignment()
    {
        return verticalAlignment;
    }

    public void SetVerticalAlignment(VerticalAlignment value)
    {
        verticalAlignment = value;
    }

    public HorizontalAlignment GetHorizontalAlignment()
    {
        return horizontalAlignment;
    }

    public void SetHorizontalAlignment(HorizontalAlignment value)
    {
        horizontalAlignment = value;
    }

    public bool GetAnchored()
    {
        return anchored;
    }

    public void SetAnchored(bool value)
    {
        anchored = value;
    }

    public bool GetLocked()
    {
        return locked;
    }

    public void SetLocked(bool value)
    {
        locked = value;
    }

    public int GetRectTop()
    {
        return rectTop;
    }

    public void SetRectTop(int value)
    {
        rectTop = value;
    }

    public int GetRectLeft()
    {
        return rectLeft;
    }

    public void SetRectLeft(int value)
    {
        rectLeft = value;
    }

    public int GetMarginTop()
    {
        return marginTop;
    }

    public void SetMarginTop(int value)
    {
        marginTop = value;
    }

    public int GetMarginLeft()
    {
        return marginLeft;
    }

    public void SetMarginLeft(int value)
    {
        marginLeft = value;
    }

    public int GetMarginBottom()
    {
        return marginBottom;
    }

    public void SetMarginBottom(int value)
    {
        marginBottom = value;
    }

    public int GetMarginRight()
    {
        return marginRight;
    }

    public void SetMarginRight(int value)
    {
        marginRight = value;
    }

    public int GetRow()
    {
        return row;
    }

    public void SetRow(int value)
    {
        row = value;
    }

    public int GetColumn()
    {
        return column;
    }

    public void SetColumn(int value)
    {
        column = value;
    }

    /// <summary>
    /// Fields the constructor doesn't set keep their defaults: 0, false, or the enum's zero value.
    /// </summary>
    private VerticalAlignment verticalAlignment;

    private HorizontalAlignment horizontalAlignment;

    private bool anchored;

    private bool locked;

    private int rectTop;

    private int rectLeft;

    private int marginTop;

    private int marginLeft;

    private int marginBottom;

    private int marginRight;

    private int row;

    private int column;
}
