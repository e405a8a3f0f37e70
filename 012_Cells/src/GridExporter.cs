/*
 * Copies the rendered cells of an ASP.NET DataGrid or GridView into a worksheet from an anchor
 * cell and returns how many grid rows were taken. Both export paths first recalculate the
 * workbook, can insert rows below the anchor and copy the anchor row's values down, then walk grid
 * rows and cells writing text. DataGrid export builds a style for each cell from its font,
 * colours, borders and alignment. GridView export can apply one shared style taken from the grid
 * itself, merges row and column spans, and locks rows that are hidden. UnitToPoints and ToPoints
 * convert web units to points at 72 per inch.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Collections.Generic;

using System.Linq;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data;

using System.Resources;

internal sealed class GridExporter
{
    /// <summary>
    /// rows and c2 are counts of rows and columns to fill from (r1, c1). Both are clipped to the
    /// sheet's limits, rows is also clipped to the grid's item count, and the clipped row count is
    /// returned.
    /// </summary>
    internal static int ExportDataGrid(Worksheet2 w, System.Web.UI.WebControls.DataGrid gridWeb, int r1, int c1, int rows, int c2, bool lr_borders, bool tb_borders, bool setFormulaString)
    {
        w.GetWorkbook().GetCore().RecalculateAll();
        FormatUtilities.ValidateCell(r1, c1);
        // Rows run from 0 to 0xFFFFF, so a block that would pass the last row is shortened; for
        // example, r1 = 0xFFFF0 with rows = 100 becomes 0xFFFFF - 0xFFFF0 + 1 = 16 rows.
        if ((r1 + rows) > 0x100000)
        {
            rows = 0xFFFFF - r1 + 1;
        }
        // Columns are clipped the same way, against columns 0 to 0x3FFF.
        if ((c1 + c2) > 0x4000)
        {
            c2 = (ushort)(0x3FFF - c1 + 1);
        }
        if (gridWeb.Items.Count < rows)
        {
            rows = gridWeb.Items.Count;
        }
        // Rows are inserted at r1 + 1, and each value of row r1 is copied to row r1 + rows, the
        // row just below the block. The export then overwrites row r1 itself.
        if (lr_borders)
        {
            w.InsertRows(r1 + 1, rows);
            Row i = w.GetRows().GetOrCreateRow(r1, true, false, false);
            if (i != null)
            {
                for (int j = 0; j < i.GetCellCount(); j++)
                {
                    CellEditor source = i.GetCell(j);
                    int d = source.GetRow() + rows;
                    w.GetCell(d, source.GetColumn(), false).SetValue(source.GetValueObject());
                }
            }
        }
        for (int k = 0; k < rows; k++)
        {
            System.Web.UI.WebControls.DataGridItem ei = gridWeb.Items[k];
            CellEditor cellObj = null;
            // Columns beyond c2 are ignored. A cell with null or empty text is left untouched,
            // even though its style has already been built.
            for (int n = 0; n < ei.Cells.Count && n < c2; n++)
            {
                System.Web.UI.WebControls.TableCell tcell = ei.Cells[n];
                string txt = tcell.Text;
                CellFormat7 style = CreateCellFormat(w, tcell);
                if ((txt != null) && !(txt == string.Empty))
                {
                    cellObj = w.GetCell(r1 + k, c1 + n, false);
                    // Text equal to this pooled string clears the cell but still applies the
                    // cell's style.
                    if (txt == StringPool.Lookup(-187746080))
                    {
                        cellObj.SetText(null);
                        cellObj.ApplyStyleInternal(style);
                    }
                    else
                    {
                        // With setFormulaString set, the text is matched against the workbook's
                        // format settings. A match stores the typed value with its number format;
                        // otherwise the raw text is stored.
                        FormatMatch ss = setFormulaString ? FormatHelper.FindSubstitutionTable(txt, w.GetWorkbook().GetCore().GetSettings().GetFormatInfo()) : null;
                        if (ss != null)
                        {
                            style.SetNumberFormat(ss.GetNumberFormat());
                            cellObj.SetValue(ss.GetValue());
                        }
                        else
                        {
                            cellObj.SetText(txt);
                        }
                        cellObj.ApplyStyleInternal(style);
                    }
                }
            }
        }
        return rows;
    }
    /// <summary>
    /// A null opts is replaced by defaults. The method returns 0 with no changes when the grid has
    /// no rows; otherwise it returns the grid's row count, which excludes the header row written
    /// when opts.Modified() is true.
    /// </summary>
    internal static int ExportGridView(Worksheet2 w, System.Web.UI.WebControls.GridView gridWeb, int r1, int c1, ParseState2 opts)
    {
        if (opts == null)
        {
            opts = new ParseState2();
        }
        w.GetWorkbook().GetCore().RecalculateAll();
        int rows = gridWeb.Rows.Count;
        if (rows == 0)
        {
            return 0;
        }
        int r = r1;
        int c = c1;
        // This is the same insert-and-copy-down step as in ExportDataGrid, switched by
        // opts.Visible(): each value in row r1 goes to row r1 + rows.
        if (opts.Visible())
        {
            w.InsertRows(r1 + 1, rows);
            Row rg = w.GetRows().GetOrCreateRow(r1, true, false, false);
            if (rg != null)
            {
                System.Collections.IEnumerator ee;
                ee = rg.GetEnumerator();
                while (ee.MoveNext())
                {
                    CellEditor srcCell = (CellEditor)ee.Current;
                    int d = r1 + rows;
                    w.GetCell(d, srcCell.GetColumn(), false).SetValue(srcCell.GetValueObject());
                }
            }
        }
        c = c1;
        r = r1;
        // The screen DPI is read once and used only to size the shared style's font.
        int styleId = UnitConverter3.GetScreenDpi();

        // -1 means there is no shared style. When opts.Verbose() is set, one style built from the
        // grid's font and colours is added to the workbook, and its index is set on every cell
        // fetched below, including cells with skipped text.
        int scenarioIndex = -1;
        if (opts.Verbose())
        {
            CellFormat7 scenario_style = CaptureGridFormat(w, gridWeb, styleId);
            scenarioIndex = w.GetWorkbook().AddStyle(scenario_style);
        }

        // When enabled, the header takes row r1 and pushes data rows down by one. Header cells are
        // written as plain text, with no span or merge handling.
        if (opts.Modified())
        {
            foreach (System.Web.UI.WebControls.TableCell hcell in gridWeb.HeaderRow.Cells)
            {
                CellEditor cellObj = w.GetCell(r, c, false);
                cellObj.SetText(hcell.Text);
                c++;
            }
            r++;
        }
        int i = 0;
        while (i < rows)
        {
            System.Web.UI.WebControls.GridViewRow gr = gridWeb.Rows[i];

            System.Web.UI.WebControls.TableCellCollection cells = gr.Cells;
            c = c1;

            // A row hidden in the grid is still exported, but its worksheet row is created and has
            // SetLocked(true) called on it.
            if (!gr.Visible)
            {
                w.GetRows().GetOrCreateRow(r, false, true, false).SetLocked(true);
            }

            for (int k = 0; k < cells.Count; k++)
            {
                System.Web.UI.WebControls.TableCell tc = cells[k];
                // If column c already lies inside a merged area, for example one left by a row
                // span in an earlier row, c jumps past that area's last column. Only the first
                // matching area is used.
                for (int n = 0; n < w.MergedAreas.Count; n++)
                {
                    CellRange6 exMergedArea = (CellRange6)w.MergedAreas[n];
                    if ((((exMergedArea.FirstRow <= r) && (exMergedArea.LastRow >= r)) && (exMergedArea.FirstColumn <= c)) && (exMergedArea.LastColumn >= c))
                    {
                        c = exMergedArea.LastColumn + 1;
                        break;
                    }
                }
                string txt = tc.Text;
                bool skip = false;
                // Null, empty and placeholder text mark the cell as skipped. A skipped cell is
                // still fetched and merged only when a shared style is in use.
                if ((txt == null) || (txt == string.Empty) || (txt == StringPool.Lookup(-187746080)))
                {
                    skip = true;
                }
                if (!skip || (scenarioIndex != -1))
                {
                    CellEditor cellObj = w.GetCell(r, c, false);
                    
                    if (!skip)
                    {
                        cellObj.SetTextWithParsing(txt, opts.Recursive());
                    }
                    
                    if (scenarioIndex != -1)
                    {
                        cellObj.SetStyleIndex(scenarioIndex);
                    }

                    int rowSpan = tc.RowSpan;
                    int colSpan = tc.ColumnSpan;
                    // A column span merges max(rowSpan, 1) rows by colSpan columns, and c advances
                    // so the loop's c++ lands after the span; at c = 2 with colSpan = 3, columns 2
                    // to 4 merge and the next cell goes to column 5. A pure row span merges
                    // downward without moving c and relies on the merged-area check in later rows.
                    if (colSpan > 1)
                    {
                        w.Merge(r, c, Math.Max(rowSpan, 1), colSpan);
                        c += colSpan - 1;
                    }
                    else if (rowSpan > 1)
                    {
                        w.Merge(r, c, rowSpan, Math.Max(colSpan, 1));
                    }
                }
                c++;
            }
            i++;
            r++;
        }
        return rows;
    }

    /// <summary>
    /// Builds the shared GridView style from the grid's font, fore colour and back colour, with
    /// wrapping turned on. The style is obtained from the workbook core, and the caller registers
    /// it with AddStyle.
    /// </summary>
    internal static CellFormat7 CaptureGridFormat(Worksheet2 w, System.Web.UI.WebControls.GridView gridWeb, int styleId)
    {
        CellFormat7 style = w.GetWorkbook().GetCore().CreateChart();

        FontSpec font = style.GetFont();

        System.Web.UI.WebControls.FontInfo fe = gridWeb.Font;

        ApplyFont(font, fe, styleId);

        style.SetForegroundColor(gridWeb.ForeColor);
        style.SetBackgroundColor(gridWeb.BackColor);

        style.SetTextWrapped(true);

        return style;
    }

    /// <summary>
    /// Maps one TableCell's look onto a new style: font settings, point size when one is given (10
    /// pt when its unit type has no conversion), fore colour, fill, borders and alignment. Border
    /// styles and alignments not listed leave the style's defaults.
    /// </summary>
    private static CellFormat7 CreateCellFormat(Worksheet2 w, System.Web.UI.WebControls.TableCell tc)
    {
        CellFormat7 style = new CellFormat7(w.GetWorkbook());

        FontSpec font = style.GetFont();

        font.SetName(tc.Font.Name, false, LinkTarget.None);

        font.SetBold(tc.Font.Bold);

        font.SetItalic(tc.Font.Italic);

        font.SetStrikeout(tc.Font.Strikeout);

        if (tc.Font.Underline)
        {
            font.SetUnderline(TextAlignment.Single);
        }

        if (!tc.Font.Size.Unit.IsEmpty)
        {
            font.SetSizeInPoints(UnitToPoints(tc.Font.Size.Unit, 10.0));
        }

        font.SetColor(tc.ForeColor);

        // A back colour becomes a solid pattern whose foreground colour is the cell's back colour.
        if (!tc.BackColor.IsEmpty)
        {
            style.SetPattern(BorderStyle4.Solid);

            style.SetForegroundColor(tc.BackColor);
        }

        switch (tc.BorderStyle)
        {
            case System.Web.UI.WebControls.BorderStyle.Dashed:
                style.GetBorders().SetAll(BorderStyle2.Dashed, tc.BorderColor);
                break;
            case System.Web.UI.WebControls.BorderStyle.Dotted:
                style.GetBorders().SetAll(BorderStyle2.Dotted, tc.BorderColor);
                break;
            case System.Web.UI.WebControls.BorderStyle.Double:
                style.GetBorders().SetAll(BorderStyle2.Double, tc.BorderColor);
                break;
            case System.Web.UI.WebControls.BorderStyle.Solid:
                {
                    // Solid borders pick a weight from their width in points, defaulting to 1 pt:
                    // below 0.5 gives hair, above 2 gives thick, and anything else gives thin. For
                    // example, 3px at 96 DPI is 2.25 pt, which gives thick.
                    double bw = UnitToPoints(tc.BorderWidth, 1.0);
                    BorderStyle2 linetype = BorderStyle2.Thin;
                    if (bw < 0.5)
                    {
                        linetype = BorderStyle2.Hair;
                    }
                    else if (bw > 2.0)
                    {
                        linetype = BorderStyle2.Thick;
                    }
                    style.GetBorders().SetAll(linetype, tc.BorderColor);
                }
                break;
        }

        switch (tc.HorizontalAlign)
        {
            case System.Web.UI.WebControls.HorizontalAlign.Center:
                style.SetHorizontalAlignment(Alignment8.Center);
                break;
            case System.Web.UI.WebControls.HorizontalAlign.Justify:
                style.SetHorizontalAlignment(Alignment8.Justify);
                break;
            case System.Web.UI.WebControls.HorizontalAlign.Left:
                style.SetHorizontalAlignment(Alignment8.Left);
                break;
            case System.Web.UI.WebControls.HorizontalAlign.Right:
                style.SetHorizontalAlignment(Alignment8.Right);
                break;
        }
        switch (tc.VerticalAlign)
        {
            case System.Web.UI.WebControls.VerticalAlign.Bottom:
                style.SetVerticalAlignment(Alignment8.Bottom);
                break;
            case System.Web.UI.WebControls.VerticalAlign.Middle:
                style.SetVerticalAlignment(Alignment8.Center);
                break;
            case System.Web.UI.WebControls.VerticalAlign.Top:
                style.SetVerticalAlignment(Alignment8.Top);
                break;
        }
        // Wrapping is only ever switched on here, never explicitly off.
        if (tc.Wrap)
        {
            style.SetTextWrapped(tc.Wrap);
        }
        return style;
    }

    /// <summary>
    /// Converts at 72 points per inch (1 inch = 2.54 cm = 25.4 mm) and 12 points per pica, with
    /// pixels scaled by the current screen DPI. Percentages and unlisted types return defaultValue.
    /// </summary>
    private static double UnitToPoints(System.Web.UI.WebControls.Unit u, double defaultValue)
    {
        switch (u.Type)
        {
            default:
                return defaultValue;
            case System.Web.UI.WebControls.UnitType.Cm:
                return (u.Value * 72.0) / 2.54;

            case System.Web.UI.WebControls.UnitType.Inch:
                return (u.Value * 72.0);

            case System.Web.UI.WebControls.UnitType.Mm:
                return (u.Value * 72.0) / 25.4;

            case System.Web.UI.WebControls.UnitType.Percentage:
                return defaultValue;

            case System.Web.UI.WebControls.UnitType.Pica:
                return (u.Value * 12.0);

            case System.Web.UI.WebControls.UnitType.Pixel:
                return (u.Value * 72.0) / UnitConverter3.GetScreenDpi();

            case System.Web.UI.WebControls.UnitType.Point:
                return u.Value;
        }
    }

    /// <summary>
    /// Works like UnitToPoints but takes an explicit DPI, returns -1 for an empty unit or an
    /// unhandled type, and resolves percentages against parentValue; for example, 150% of 12 gives
    /// 18.
    /// </summary>
    internal static double ToPoints(double parentValue, System.Web.UI.WebControls.Unit u, int screenDpi)
    {
        if (u.IsEmpty)
        {
            return -1.0;
        }
        switch (u.Type)
        {
            case System.Web.UI.WebControls.UnitType.Pixel:
                return (u.Value * 72.0) / ((double)screenDpi);

            case System.Web.UI.WebControls.UnitType.Point:
                return u.Value;

            case System.Web.UI.WebControls.UnitType.Inch:
                return (u.Value * 72.0);

            case System.Web.UI.WebControls.UnitType.Cm:
                return (u.Value * 72.0) / 2.54;

            case System.Web.UI.WebControls.UnitType.Mm:
                return (u.Value * 72.0) / 25.4;

            case System.Web.UI.WebControls.UnitType.Pica:
                return (u.Value * 12.0);
        }
        if (u.Type != System.Web.UI.WebControls.UnitType.Percentage)
        {
            return -1.0;
        }
        return (parentValue * u.Value) / 100.0;
    }

    internal static void ApplyFont(FontSpec font, System.Web.UI.WebControls.FontInfo fo, int dpi)
    {
        font.SetName(fo.Name, false, LinkTarget.None);
        
        // With a parent of 0, percentage sizes come out as 0, and the > 0 test then leaves the
        // font size alone, just as it does for -1 results. Other sizes round to the nearest whole
        // point, so 10.5 becomes 11.
        double fSizeValue = ToPoints(0.0, fo.Size.Unit, dpi);
        if (fSizeValue > 0.0)
        {
            font.SetSize((int)(fSizeValue + 0.5));
        }
        font.SetBold(fo.Bold);
        font.SetItalic(fo.Italic);
        font.SetStrikeout(fo.Strikeout);
        if (fo.Underline)
        {
            font.SetUnderline(TextAlignment.Single);
        }
    }
}
