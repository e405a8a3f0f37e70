/*
 * Writes one markup section that describes every graphic in the sheets' images lists, using each
 * graphic's bounds, range names and field lists. WriteSchema opens a single wrapper element and
 * WriteGraphic writes one entry per graphic, calling WriteSource and WriteField. WriteField in
 * turn calls WriteSubtotals, WriteSortInfo and WriteLayout. Each thj call is paired with a later
 * thh call that takes no arguments, which keeps the nesting balanced. currentGraphic is shared
 * state: WriteGraphic sets it before writing fields, because WriteSortInfo reads the graphic's
 * data fields through it.
 */
using System.Linq;
using System.Text;

internal sealed class SchemaWriter
{
    private ReportDataBuilder builder;

    private SheetGraphic currentGraphic;

    internal SchemaWriter(ReportDataBuilder reportBuilder)
    {
        builder = reportBuilder;
    }

    internal void WriteSchema(MarkupWriter writer)
    {
        // A first scan checks whether any sheet has images. When none does, the method returns
        // without writing anything, so no empty wrapper is produced.
        bool hasImages = false;
        foreach (Worksheet3 sheet in builder.workbook.apnn())
        {
            if ((sheet.images == null) || (sheet.images.Count == 0))
            {
                continue;
            }

            hasImages = true;
            break;
        }

        if (!hasImages)
        {
            return;
        }

        writer.thj(StringPool.Lookup(-187909558));
        foreach (Worksheet3 sheet in builder.workbook.apnn())
        {
            if (sheet.images != null && sheet.images.Count != 0)
            {
                foreach (SheetGraphic graphic in sheet.images)
                {
                    this.WriteGraphic(writer, sheet, graphic);
                }
            }
        }

        writer.thh();
    }

    private void WriteGraphic(MarkupWriter writer, Worksheet3 sheet, SheetGraphic graphic)
    {
        string[] names = graphic.GetRangeNames();
        // A graphic whose range-name array is null, or whose first entry is null, is skipped
        // entirely. This also guarantees that WriteSource gets a non-null names[0].
        if (names == null || names[0] == null)
        {
            return;
        }

        // Must be set before the WriteField calls below, since WriteSortInfo resolves data-field
        // indexes against it.
        currentGraphic = graphic;
        writer.thj(StringPool.Lookup(-187909592));
        writer.thh(StringPool.Lookup(-187931847), graphic.GetCellName());
        string layout = null;
        // The layout value comes from ampe() and ampg(). With ampe false, ampg picks one of two
        // pooled strings; with ampe true and ampg false, a third is used. With both true, layout
        // stays null and is passed on as null.
        if (!graphic.ampe())
        {
            layout = !graphic.ampg() ? StringPool.Lookup(-187703450) : StringPool.Lookup(-187855332);
        }
        else if (!graphic.ampg())
        {
            layout = StringPool.Lookup(-187952098);
        }

        writer.thh(StringPool.Lookup(-187909617), layout);
        CellRange6 bounds = graphic.GetBounds();
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        FormatConverter.AppendRangeReference(text, bounds, sheet.opo(), true, true);
        writer.thh(StringPool.Lookup(-187913552), text.ToString());
        text = new System.Text.StringBuilder();
        // This value lists up to two cell references from the top-left corner (row bhlw, column
        // bhly), separated by a space. It includes the cell one column to the right when there are
        // column fields, and the cell one row below when there are row fields. For a corner at row
        // 0, column 0 with both kinds, it holds (0,1) and (1,0); with neither, nothing is written.
        if (graphic.ColumnFields().cbmm() >= 1)
        {
            text.Append(FormatConverter.FormatCellReference(bounds.bhlw, bounds.bhly + 1, sheet.opo(), true));
        }

        if (graphic.RowFields().cbmm() >= 1)
        {
            if (text.Length != 0)
            {
                text.Append(' ');
            }

            text.Append(FormatConverter.FormatCellReference(bounds.bhlw + 1, bounds.bhly, sheet.opo(), true));
        }

        if (text.Length != 0)
        {
            writer.thh(StringPool.Lookup(-187909401), text.ToString());
        }

        writer.thh(StringPool.Lookup(-187909389), StringPool.Lookup(-187809341));
        this.WriteSource(writer, graphic);
        // Fields are written in a fixed order: page, column, row, data, and finally the AllFields
        // entries with brvi() false and bruc equal to bput. Each list gets its own pooled axis
        // string.
        for (int i = 0; i < graphic.PageFields().cbmm(); i++)
        {
            ColumnInfo5 field = graphic.PageFields()[i];
            this.WriteField(writer, field, StringPool.Lookup(-187774341));
        }

        for (int i = 0; i < graphic.ColumnFields().cbmm(); i++)
        {
            ColumnInfo5 field = graphic.ColumnFields()[i];
            this.WriteField(writer, field, StringPool.Lookup(-187855332));
        }

        for (int i = 0; i < graphic.RowFields().cbmm(); i++)
        {
            ColumnInfo5 field = graphic.RowFields()[i];
            this.WriteField(writer, field, StringPool.Lookup(-187952098));
        }

        for (int i = 0; i < graphic.DataFields().cbmm(); i++)
        {
            ColumnInfo5 field = graphic.DataFields()[i];
            this.WriteField(writer, field, StringPool.Lookup(-187752251));
        }

        for (int i = 0; i < graphic.AllFields().cbmm(); i++)
        {
            ColumnInfo5 field = graphic.AllFields()[i];
            if (!field.brvi() && field.bruc == LayoutMode.bput)
            {
                this.WriteField(writer, field, StringPool.Lookup(-187748330));
            }
        }

        writer.thh();
    }

    private void WriteSource(MarkupWriter writer, SheetGraphic graphic)
    {
        writer.thj(StringPool.Lookup(-187909424));
        string[] names = graphic.GetRangeNames();
        // The first range name is looked up in the workbook's name collection. A found name writes
        // the name and, when its range resolves, a formatted reference. An unknown name writes a
        // value that ChartWriter.bhek builds from a pooled prefix and the name.
        NameEntry entry = builder.workbook.apnn().bcvx().btyv(names[0]);
        if (entry != null)
        {
            writer.thh(StringPool.Lookup(-187931847), names[0]);
            CellRange4 range = entry.bjev();
            if (range != null)
            {
                string reference = FormatConverter.FormatRange(range.arlt, range.army().opo(), true, true);
                writer.thh(StringPool.Lookup(-187909450), reference);
            }
        }
        else
        {
            writer.thh(StringPool.Lookup(-187909450), ChartWriter.bhek(StringPool.Lookup(-187751041) + names[0]));
        }

        writer.thh();
    }

    private void WriteField(MarkupWriter writer, ColumnInfo5 field, string axis)
    {
        writer.thj(StringPool.Lookup(-187909481));
        // Fields with brvo() true use brvt() as their name and skip subtotals, sort and layout;
        // all others use brvr().
        writer.thh(StringPool.Lookup(-187908758), field.brvo() ? field.brvt() : field.brvr());
        writer.thh(StringPool.Lookup(-187908792), axis);
        if (field.brvo())
        {
            writer.thh(StringPool.Lookup(-187908832), StringPool.Lookup(-187809282));
        }
        else if (field.bruc == LayoutMode.bpus)
        {
            writer.thh(StringPool.Lookup(-187908861), GetFunctionName(field.brwu()));
        }

        // Two elements are open from here on, which is why the method ends with two thh calls that
        // take no arguments.
        writer.thj(StringPool.Lookup(-187908834));
        writer.thh(StringPool.Lookup(-187908611), field.brwi() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341));
        if (!field.brvo())
        {
            this.WriteSubtotals(writer, field);
            this.WriteSortInfo(writer, field);
            this.WriteLayout(writer, field);
        }

        writer.thh();
        writer.thh();
    }

    private void WriteSubtotals(MarkupWriter writer, ColumnInfo5 field)
    {
        // bpui fields get no subtotals element at all, not even an empty one.
        if (field.bruc == LayoutMode.bpui)
        {
            return;
        }

        writer.thj(StringPool.Lookup(-187908662));
        // bpus and bput fields always get exactly one pooled subtotal and their flags are ignored.
        // Other fields get one entry per set flag in this fixed order, or an empty element if no
        // flag is set.
        if (field.bruc == LayoutMode.bpus || field.bruc == LayoutMode.bput)
        {
            this.WriteSubtotal(writer, StringPool.Lookup(-187885819));
        }
        else
        {
            if (field.brva(BranchFlag.bixb))
            {
                this.WriteSubtotal(writer, StringPool.Lookup(-187885819));
            }

            // Apart from the first, each flag uses the same pooled name that GetFunctionName
            // returns for one ColumnInfo value. Renaming an entry in one list therefore needs the
            // matching change in the other.
            if (field.brva(BranchFlag.bixj))
            {
                this.WriteSubtotal(writer, StringPool.Lookup(-187909204));
            }

            if (field.brva(BranchFlag.bixf))
            {
                this.WriteSubtotal(writer, StringPool.Lookup(-187909238));
            }

            if (field.brva(BranchFlag.bixp))
            {
                this.WriteSubtotal(writer, StringPool.Lookup(-187909534));
            }

            if (field.brva(BranchFlag.bixg))
            {
                this.WriteSubtotal(writer, StringPool.Lookup(-187711328));
            }

            if (field.brva(BranchFlag.bixh))
            {
                this.WriteSubtotal(writer, StringPool.Lookup(-187711318));
            }

            if (field.brva(BranchFlag.bixi))
            {
                this.WriteSubtotal(writer, StringPool.Lookup(-187909198));
            }

            if (field.brva(BranchFlag.bixk))
            {
                this.WriteSubtotal(writer, StringPool.Lookup(-187909218));
            }

            if (field.brva(BranchFlag.bixl))
            {
                this.WriteSubtotal(writer, StringPool.Lookup(-187909518));
            }

            if (field.brva(BranchFlag.bixc))
            {
                this.WriteSubtotal(writer, StringPool.Lookup(-187909248));
            }

            if (field.brva(BranchFlag.bixm))
            {
                this.WriteSubtotal(writer, StringPool.Lookup(-187745620));
            }

            if (field.brva(BranchFlag.bixn))
            {
                this.WriteSubtotal(writer, StringPool.Lookup(-187909567));
            }
        }

        writer.thh();
    }

    private void WriteSubtotal(MarkupWriter writer, string function)
    {
        writer.thj(StringPool.Lookup(-187908683));
        writer.thh(StringPool.Lookup(-187908861), function);
        writer.thh();
    }

    private void WriteSortInfo(MarkupWriter writer, ColumnInfo5 field)
    {
        writer.thj(StringPool.Lookup(-187908715));
        // There are three cases: brwk() false writes one pooled sort kind, and brwo() equal to -1
        // writes another. Any other brwo() value is an index into the current graphic's data
        // fields, and that field's brvr() name is written too, so the index must be valid for the
        // graphic WriteGraphic set.
        if (!field.brwk())
        {
            writer.thh(StringPool.Lookup(-187909004), StringPool.Lookup(-187909249));
        }
        else if (field.brwo() == -1)
        {
            writer.thh(StringPool.Lookup(-187909004), StringPool.Lookup(-187747854));
        }
        else
        {
            writer.thh(StringPool.Lookup(-187909004), StringPool.Lookup(-187752251));
            ColumnInfo5 dataField = currentGraphic.DataFields()[field.brwo()];
            writer.thh(StringPool.Lookup(-187909054), dataField.brvr());
        }

        writer.thh(StringPool.Lookup(-187909029), field.brwm() ? StringPool.Lookup(-187909310) : StringPool.Lookup(-187909067));
        writer.thh();
    }

    private void WriteLayout(MarkupWriter writer, ColumnInfo5 field)
    {
        writer.thj(StringPool.Lookup(-187909116));
        // The default form is kept for bput fields and for fields with brxh() false; otherwise
        // brxc() chooses between two other forms.
        string form = StringPool.Lookup(-187909121);
        if (field.bruc != LayoutMode.bput)
        {
            if (field.brxh())
            {
                form = field.brxc() ? StringPool.Lookup(-187909318) : StringPool.Lookup(-187909346);
            }
        }

        writer.thh(StringPool.Lookup(-187908895), form);
        // The second value gets the -187809282 pooled string only for non-bput fields with brxb()
        // true. WriteField uses the same pair of strings for brwi().
        writer.thh(StringPool.Lookup(-187908871), field.bruc != LayoutMode.bput && field.brxb() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341));
        writer.thh();
    }

    private static string GetFunctionName(ColumnInfo function)
    {
        // Maps a ColumnInfo value to a pooled function name. Any value not listed falls through to
        // the same string that clusteredColumn returns.
        switch (function)
        {
            case ColumnInfo.chartBoxwhisker: return StringPool.Lookup(-187909204);
            case ColumnInfo.histogram: return StringPool.Lookup(-187909238);
            case ColumnInfo.pareto: return StringPool.Lookup(-187909534);
            case ColumnInfo.region: return StringPool.Lookup(-187711328);
            case ColumnInfo.funnel: return StringPool.Lookup(-187711318);
            case ColumnInfo.sunburst: return StringPool.Lookup(-187909198);
            case ColumnInfo.treemap: return StringPool.Lookup(-187909218);
            case ColumnInfo.waterfall: return StringPool.Lookup(-187909518);
            case ColumnInfo.clusteredColumn: return StringPool.Lookup(-187909248);
            case ColumnInfo.range: return StringPool.Lookup(-187745620);
            case ColumnInfo.spreadsheet: return StringPool.Lookup(-187909567);
        }

        return StringPool.Lookup(-187909248);
    }
}
