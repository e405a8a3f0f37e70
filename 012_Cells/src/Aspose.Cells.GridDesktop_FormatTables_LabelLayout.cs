/*
 * Places a drawing object (CellData) on the cell grid. The constructor copies the object's precise
 * bounds into fields. If its hyperlink target matches a pooled string, it recomputes the plot and
 * label anchors. It then builds a CellRange6 frame from those four bounds. The frame is widened
 * for spreadsheet ranges, for rotated rectangles and for callouts whose pointer lies outside the
 * box. Widening walks pixel offsets across the sheet's cell sizes. The class also supplies a
 * display prefix, a name, text and a title chosen by shape kind, and stores the table position set
 * through IPositionSetter.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class LabelLayout : IPositionSetter
{
    private int columnCount;
    private int rowCount;
    private double originX;
    private double originY;
    private double marginLeft;
    private double widthPoints;
    private int labelRow;
    private double labelWidth;
    /// <summary>
    /// Stays null when the source is a reference shape, because the constructor returns before
    /// BuildFrame runs.
    /// </summary>
    private CellRange6 frame;
    private int plotColumn;
    private double plotOffset;
    private CellData source;
    private int index;
    /// <summary>
    /// Created only for group shapes and null for every other kind.
    /// </summary>
    internal ArrayList ExtraValues;
    internal bool isHandled;
    /// <summary>
    /// This field and tableOffset both stay -1 until SetPosition is called.
    /// </summary>
    internal int tablePosition = -1;
    internal int tableOffset = -1;

    internal LabelLayout(CellData comment, int sheet, double[] rangeArr)
    {
        this.source = comment;
        this.index = sheet;
        comment.GetRawAnchor();
        // The group check runs before the reference-shape return, so a group that is also a
        // reference shape still gets its list.
        if (this.source.GetKind() == ShapeKind4.Group)
            this.ExtraValues = new ArrayList();
        // Reference shapes keep all bounds at their defaults and get no frame.
        if (this.source.IsReferenceShape())
            return;
        // The array is not in field order. Index 0 is rowCount, 1 originY, 2 columnCount, 3
        // originX, 4 plotColumn, 5 plotOffset, 6 labelRow, 7 labelWidth, 8 marginLeft and 9
        // widthPoints. Integer fields are truncated from doubles.
        double[] commentRange = comment.GetPreciseBounds();
        this.columnCount = (int) commentRange[2];
        this.rowCount = (int) commentRange[0];
        this.originX = commentRange[3];
        this.originY = commentRange[1];
        this.labelRow = (int) commentRange[6];
        this.labelWidth = commentRange[7];
        this.plotColumn = (int) commentRange[4];
        this.plotOffset = commentRange[5];
        this.marginLeft = commentRange[8];
        // Rounding to the nearest value is done later, when converting to pixels.
        this.widthPoints = commentRange[9];
        this.ApplyHyperlinkAnchor(rangeArr);
    }

    /// <summary>
    /// BuildFrame runs whether or not the anchors are recomputed, so the frame always reflects the
    /// final plotColumn and labelRow.
    /// </summary>
    private void ApplyHyperlinkAnchor(double[] rowcols)
    {
        if (this.source.GetHyperlinkTarget() != null && this.source.GetHyperlinkTarget() == StringPool.Lookup(-187916375))
        {
            double[] ltrb;
            // rowcols[0] and rowcols[1] divide the two akzg values before they are passed to
            // LayoutMath.
            double row = this.source.akzg(true) / rowcols[0];
            double col = this.source.akzg(false) / rowcols[1];
            int num1 = this.source.GetDrawingContext().agaj().aysb();
            double num2 = this.source.GetDrawingContext().agaj().aysd();
            int num3 = this.source.GetDrawingContext().agaj().ayse();
            double num4 = this.source.GetDrawingContext().agaj().aysg();
            // The row value with ayse and aysg gives plotColumn and plotOffset. The column value
            // with aysb and aysd gives labelRow and labelWidth.
            ltrb = LayoutMath.abph(this.source, num3, num4, row);
            this.plotColumn = (int) ltrb[0];
            this.plotOffset = ltrb[1];
            ltrb = LayoutMath.abpg(this.source, num1, num2, col);
            this.labelRow = (int) ltrb[0];
            this.labelWidth = ltrb[1];
        }
        this.BuildFrame();
    }

    internal int GetIndex()
    {
        return this.index;
    }

    public double GetOriginX()
    {
        return this.originX;
    }

    public void SetOriginX(double value)
    {
        this.originX = value;
    }

    public double GetOriginY()
    {
        return this.originY;
    }

    public void SetOriginY(double value)
    {
        this.originY = value;
    }

    public int GetColumnCount()
    {
        return this.columnCount;
    }

    public int GetLabelRow()
    {
        return this.labelRow;
    }

    public double GetLabelWidth()
    {
        return this.labelWidth;
    }

    public int GetRowCount()
    {
        return this.rowCount;
    }

    public int GetPlotColumn()
    {
        return this.plotColumn;
    }

    public double GetPlotOffset()
    {
        return this.plotOffset;
    }

    public double GetMarginLeft()
    {
        return this.marginLeft;
    }

    public void SetMarginLeft(double value)
    {
        this.marginLeft = value;
    }

    public double GetWidthPoints()
    {
        return this.widthPoints;
    }

    public void SetWidthPoints(double value)
    {
        this.widthPoints = value;
    }

    /// <summary>
    /// Converts points to pixels at the factor from UnitConverter3.msv(), adding 0.5 before
    /// truncating. With a factor of 96, 10 points gives 13.33 + 0.5, which becomes 13.
    /// </summary>
    public int GetWidthPixels()
    {
        return (int) (this.widthPoints * (double) UnitConverter3.msv() / 72.0 + 0.5);
    }

    /// <summary>
    /// A rectangle gets the text prefix only when it can hold text. Text boxes and dialog boxes
    /// always share that same prefix.
    /// </summary>
    internal string GetDisplayPrefix()
    {
        switch (this.source.GetKind())
        {
            case ShapeKind4.Rectangle:
                if (this.source.IsTextCapable())
                    return StringPool.Lookup(-187770900);
                return string.Empty;
            case ShapeKind4.CheckBox:
                return StringPool.Lookup(-187711137);
            case ShapeKind4.RadioButton:
                return StringPool.Lookup(-187711210);
            case ShapeKind4.TextBox:
            case ShapeKind4.DialogBox:
                return StringPool.Lookup(-187770900);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The suffix joins the document's orp() value, a pooled separator and this layout's index.
    /// Radio buttons ignore the index and use only the orp() value.
    /// </summary>
    internal string GetDisplayName()
    {
        int num1 = this.source.GetDocument().orp();
        string str = num1.ToString() + StringPool.Lookup(-187701736) + this.index.ToString();
        switch (this.source.GetKind())
        {
            case ShapeKind4.Rectangle:
            case ShapeKind4.TextBox:
            case ShapeKind4.DialogBox:
                return StringPool.Lookup(-188083211) + str;
            case ShapeKind4.CheckBox:
                return StringPool.Lookup(-187850196) + str;
            case ShapeKind4.RadioButton:
                string str1 = StringPool.Lookup(-188083429);
                num1 = this.source.GetDocument().orp();
                return str1 + num1.ToString();
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Each kind is cast to its own text-holding type. Kinds not listed give null, whereas GetTitle
    /// gives an empty string.
    /// </summary>
    internal string GetSourceText()
    {
        switch (this.source.GetKind())
        {
            case ShapeKind4.Rectangle:
                return (this.source as DataSetCopier).GetTextFrame().bico();
            case ShapeKind4.TextBox:
                return (this.source as SectionLocator).GetFirstRunText();
            case ShapeKind4.CheckBox:
                return (this.source as CheckBoxControl).GetFirstRunText();
            case ShapeKind4.DialogBox:
                return (this.source as FieldNode).GetFirstRunText();
            default:
                return (string) null;
        }
    }

    internal string GetTitle()
    {
        switch (this.source.GetKind())
        {
            case ShapeKind4.CheckBox:
                return (this.source as CheckBoxControl).GetFirstRunText();
            case ShapeKind4.RadioButton:
                return (this.source as LinkedBlob).GetFirstRunText();
            default:
                return string.Empty;
        }
    }

    internal ShapeKind4 GetKind()
    {
        return this.source.GetKind();
    }

    internal CellData GetSource()
    {
        return this.source;
    }

    internal CellRange6 GetFrame()
    {
        return this.frame;
    }

    /// <summary>
    /// The frame starts from the four constructor bounds. bhly and bhlz form the horizontal range,
    /// and bhlw and bhlx the vertical range that ExtendFrame walks.
    /// </summary>
    private void BuildFrame()
    {
        this.frame = new CellRange6();
        this.frame.bhly = this.GetRowCount();
        this.frame.bhlz = this.GetPlotColumn();
        this.frame.bhlw = this.GetColumnCount();
        this.frame.bhlx = this.GetLabelRow();
        if (this.GetSource() is SpreadsheetRange)
        {
            SpreadsheetRange range = this.GetSource() as SpreadsheetRange;
            this.ExtendFrame(range.Bounds().azxv(), range.Bounds().azxu());
        }
        else
            this.ExtendFrameForShape();
    }

    /// <summary>
    /// Callers read the result by position, so order matters. With the presentation flag set, the
    /// values come from geometry guides that start with a pooled prefix. Each value is the text
    /// after the first four characters, trimmed, kept only if numeric. At least two guides are
    /// needed, or the list is empty. Without the flag, the values are the registers keyed 327
    /// upward.
    /// </summary>
    private ArrayList GetAdjustValues()
    {
        ArrayList arrayList1 = new ArrayList();
        if (this.GetSource().GetPresentation().bcwg().apos())
        {
            CopyableItem guides = this.source.GetGeometryGuides();
            EntryList2 entries = (EntryList2) null;
            if (guides != null)
                entries = guides.GetItems();
            if (guides != null && entries != null && entries.Count >= 2)
            {
                foreach (PercentValue entry in entries)
                {
                    string lower = entry.GetValue().ToLower();
                    if (lower.StartsWith(StringPool.Lookup(-187710620)))
                    {
                        string s = lower.Substring(4).Trim();
                        if (NumericText.IsNumericFormat(s))
                            arrayList1.Add((object) int.Parse(s));
                    }
                }
            }
        }
        else
        {
            RegisterAccess registers = this.GetSource().GetDrawingGroup();
            for (int index = 0; index < registers.CountRegisters(); ++index)
                arrayList1.Add((object) registers.ReadKeyedRegister((br) (327 + index)));
        }
        return arrayList1;
    }

    private void ExtendFrameForShape()
    {
        switch (this.GetSource().GetShapeType())
        {
            case ShapeKind2.Rectangle:
                // Vertically rotated shapes are measured 90 degrees back before their rotated
                // bounds are computed.
                float num1 = (float) this.GetSource().GetRotation();
                if (this.GetSource().IsVerticalRotation())
                    num1 -= 90f;
                RectangleF rect = new RectangleF((float) this.GetSource().alch(), (float) this.GetSource().alci(), (float) this.GetSource().GetWidthPixels(), (float) this.GetSource().albv());
                RectangleF rectangleF1 = CanvasPainter.InflateBoundsBy(rect, num1);
                float x = 0.0f;
                float y = 0.0f;
                // Only growth past the right and bottom edges counts, measured from the original
                // left or top. If X is 10, the width 100 and the rotated right edge 130, x becomes
                // 120.
                if ((double) rect.Right < (double) rectangleF1.Right)
                    x = rectangleF1.Right - rect.X;
                if ((double) rect.Bottom < (double) rectangleF1.Bottom)
                    y = rectangleF1.Bottom - rect.Y;
                this.ExtendFrame(x, y);
                break;
            case ShapeKind2.WedgeRectCallout:
            case ShapeKind2.WedgeRRectCallout:
            case ShapeKind2.WedgeEllipseCallout:
                ArrayList arrayList1 = this.GetAdjustValues();
                float x1;
                float y1;
                // With the presentation flag, adjust values are 1/100000 of the size, measured
                // from the center. A width of 200 and an adjust of -20473 gives 100 - 40.9 = 59.1.
                // The half-size uses integer division.
                if (this.GetSource().GetPresentation().bcwg().apos())
                {
                    if (arrayList1.Count >= 2)
                    {
                        x1 = (float) (this.GetSource().GetWidthPixels() / 2) + (float) this.GetSource().GetWidthPixels() * (Convert.ToSingle(arrayList1[0]) / 100000f);
                        y1 = (float) (this.GetSource().albv() / 2) + (float) this.GetSource().albv() * (Convert.ToSingle(arrayList1[1]) / 100000f);
                    }
                    else
                    {
                        x1 = (float) (this.GetSource().GetWidthPixels() / 2) + (float) this.GetSource().GetWidthPixels() * -0.20473f;
                        y1 = (float) (this.GetSource().albv() / 2) + (float) this.GetSource().albv() * 0.61957f;
                    }
                }
                else if (arrayList1.Count >= 2)
                {
                    x1 = (float) this.GetSource().GetWidthPixels() * (Convert.ToSingle(arrayList1[0]) / 21600f);
                    y1 = (float) this.GetSource().albv() * (Convert.ToSingle(arrayList1[1]) / 21600f);
                }
                else
                {
                    x1 = (float) this.GetSource().GetWidthPixels() * 0.051435184f;
                    y1 = (float) this.GetSource().albv() * 1.2056018f;
                }
                this.ExtendFrame(x1, y1);
                break;
            case ShapeKind2.Callout1:
            case ShapeKind2.BorderCallout1:
                float num2 = 0.0f;
                float num3 = 0.0f;
                float num4 = 0.0f;
                float num5 = 0.0f;
                ArrayList arrayList2 = this.GetAdjustValues();
                // With the flag, values 0 and 2 scale by albv() (the height in the rectangle case)
                // and values 1 and 3 by width. Without the flag, the pairing is reversed. Either
                // way, num3 and num5 are then used as x, and num2 and num4 as y.
                if (this.GetSource().GetPresentation().bcwg().apos())
                {
                    if (arrayList2.Count >= 4)
                    {
                        num2 = Convert.ToSingle(arrayList2[0]) / 100000f * (float) this.GetSource().albv();
                        num3 = Convert.ToSingle(arrayList2[1]) / 100000f * (float) this.GetSource().GetWidthPixels();
                        num4 = Convert.ToSingle(arrayList2[2]) / 100000f * (float) this.GetSource().albv();
                        num5 = Convert.ToSingle(arrayList2[3]) / 100000f * (float) this.GetSource().GetWidthPixels();
                    }
                    else
                    {
                        num2 = 0.1875f * (float) this.GetSource().albv();
                        num3 = -0.08333f * (float) this.GetSource().GetWidthPixels();
                        num4 = 1.125f * (float) this.GetSource().albv();
                        num5 = -0.38333f * (float) this.GetSource().GetWidthPixels();
                    }
                }
                else if (arrayList2.Count >= 4)
                {
                    num2 = Convert.ToSingle(arrayList2[0]) / 21600f * (float) this.GetSource().GetWidthPixels();
                    num3 = Convert.ToSingle(arrayList2[1]) / 21600f * (float) this.GetSource().albv();
                    num4 = Convert.ToSingle(arrayList2[2]) / 21600f * (float) this.GetSource().GetWidthPixels();
                    num5 = Convert.ToSingle(arrayList2[3]) / 21600f * (float) this.GetSource().albv();
                }
                else
                {
                    num2 = (float) this.GetSource().GetWidthPixels() * -0.083333336f;
                    num3 = (float) this.GetSource().albv() * 1.125f;
                    num4 = (float) this.GetSource().GetWidthPixels() * -0.083333336f;
                    num5 = (float) this.GetSource().albv() * 0.1875f;
                }
                // The two line ends are split into a minimum and a maximum corner, so both are
                // covered by the two ExtendFrame calls at the end.
                float x2 = (double) num3 > (double) num5 ? num5 : num3;
                float y2 = (double) num2 > (double) num4 ? num4 : num2;
                float num6 = (double) num3 < (double) num5 ? num5 : num3;
                float num7 = (double) num2 < (double) num4 ? num4 : num2;
                // Flipped shapes mirror the points within the shape's size. The mirrored values
                // may swap order, which ExtendFrame accepts.
                if (this.GetSource().alcw())
                {
                    x2 = (float) this.GetSource().GetWidthPixels() - x2;
                    num6 = (float) this.GetSource().GetWidthPixels() - num6;
                }
                if (this.GetSource().alcx())
                {
                    y2 = (float) this.GetSource().albv() - y2;
                    num7 = (float) this.GetSource().albv() - num7;
                }
                this.ExtendFrame(x2, y2);
                this.ExtendFrame(num6, num7);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Turns pixel offsets into cell indices, starting from the frame's lower bounds. Sizes are
    /// added until they cover the offset. For a positive x, the first cell counts only its size
    /// minus albz(), the offset inside that cell. With 64-pixel cells, an albz() of 20 and x of
    /// 100, the sum goes 44 then 108, so the index stops one cell past the start.
    /// </summary>
    private void ExtendFrame(float x, float y)
    {
        Worksheet2 sheet = this.GetSource().GetDocument().opj();
        int num1 = this.frame.bhly;
        if ((double) x > 0.0)
        {
            int num2 = sheet.aigv(num1) - this.GetSource().albz();
            while ((double) num2 < (double) x)
            {
                ++num1;
                num2 += sheet.aigv(num1);
            }
        }
        else if ((double) x < 0.0)
        {
            int num2 = -this.GetSource().albz();
            while ((double) num2 > (double) x)
            {
                --num1;
                if (num1 < 0)
                {
                    num1 = 0;
                    break;
                }
                num2 -= sheet.aigv(num1);
            }
        }
        int num3 = this.frame.bhlw;
        if ((double) y > 0.0)
        {
            int num2 = sheet.aigq(num3) - this.GetSource().alcc();
            while ((double) num2 < (double) y)
            {
                ++num3;
                num2 += sheet.aigq(num3);
            }
        }
        else if ((double) y < 0.0)
        {
            int num2 = -this.GetSource().alcc();
            while ((double) num2 > (double) y)
            {
                --num3;
                // Walking upward stops at either end of the valid index range (0 to 1048575),
                // keeping the index within the limit.
                if (num3 < 0 || num3 > 1048575)
                {
                    num3 = Math.Max(0, Math.Min(num3, 1048575));
                    break;
                }
                num2 -= sheet.aigq(num3);
            }
        }
        this.ExtendFrame(num1, num3);
    }

    /// <summary>
    /// Only widens the frame. A value below the lower bound lowers it; otherwise a value above the
    /// upper bound raises it. Values inside the range change nothing.
    /// </summary>
    private void ExtendFrame(int colIndex, int rowIndex)
    {
        if (colIndex < this.frame.bhly)
            this.frame.bhly = colIndex;
        else if (colIndex > this.frame.bhlz)
            this.frame.bhlz = colIndex;
        if (rowIndex < this.frame.bhlw)
            this.frame.bhlw = rowIndex;
        else
        {
            if (rowIndex <= this.frame.bhlx)
                return;
            this.frame.bhlx = rowIndex;
        }
    }

    public void SetPosition(int tablePos, int tableOffsets)
    {
        this.tablePosition = tablePos;
        this.tableOffset = tableOffsets;
    }
}
