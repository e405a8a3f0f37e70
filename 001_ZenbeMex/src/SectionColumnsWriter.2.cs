/// <summary>
/// Writes a section's column layout. ReadColumnProperties stores the recognized properties in the
/// columns field and counts them in Start. WriteSection reads the section's properties, re-reads
/// from the target style when one is given, and writes the wrapper element only when Start is
/// positive. WriteColumnsBlock and WriteColumn read the columns field, so ReadColumnProperties must
/// have run before either of them.
/// </summary>
internal sealed class SectionColumnsWriter {
    private ParseContext2 columns;

    [ZenbeMex.XAttr.LinkAttribute]
    private readonly OdtWriterVisitor visitor;

    private bool writingColumns;

    internal SectionColumnsWriter(OdtWriterVisitor visitor) {
        this.visitor = visitor;
    }

    internal void WriteSection(ZenbeMex.Section section) {
        AttributeWriter2 writer = visitor.GetContentWriter();
        ReadColumnProperties((ColumnPropertySource)(section.fifw()));
        // The second read replaces columns entirely. When a target style exists, values read from
        // the section itself are therefore discarded.
        if (columns.Target != null) {
            ReadColumnProperties(columns.Target.cage());
        }
        if (columns.Start <= 0) {
            return;
        }
        writer.efsg(StringTable2.Lookup(-2076587327));
        writer.cmvb(StringTable2.Lookup(-2076600794), columns.Description);
        WriteColumnsBlock();
        writer.efsh(StringTable2.Lookup(-2076587327));
    }

    internal void WriteColumnsBlock() {
        writingColumns = true;
        AttributeWriter2 writer = visitor.GetContentWriter();
        ColumnCollection columnList = columns.Owner;
        writer.efsg(StringTable2.Lookup(-2076600711));
        writer.cmvb(StringTable2.Lookup(-2076600723), columns.End.ToString());
        // The spacing label is written when there is no column list, when the list is empty, or
        // when IsReadOnly is set.
        if (columnList == null || columnList.GetColumnCount() == 0 || columns.IsReadOnly) {
            writer.cmvb(StringTable2.Lookup(-2076600681), columns.Label);
        }
        if (columns.IsOptional) {
            writer.efsk(StringTable2.Lookup(-2076585666));
        }
        if (columnList != null) {
            for(int index = 0; index < columns.Owner.GetColumnCount(); index++) {
                WriteColumn(columns.Owner[index], index);
            }
        }
        writer.efsh(StringTable2.Lookup(-2076600711));
        writingColumns = false;
    }

    private void WriteColumn(ZenbeMex.TextColumn column,int index) {
        int leftSpace = 0;
        int rightSpace = 0;
        if (index > 0) {
            // Each column takes half of the gap on each side. For example, with widths of 100 and
            // gaps of 20, a middle column gets 100 + 10 + 10 = 120 and the first gets 110. Integer
            // division drops odd halves, so a gap of 15 contributes 7.
            leftSpace = columns.Owner[index - 1].fiwv() / 2;
        }
        if (index < columns.Owner.GetColumnCount() - 1) {
            rightSpace = column.fiwv() / 2;
        }
        int width = column.fiwu() + leftSpace + rightSpace;
        // A non-positive width is written as an empty string, and a zero spacing becomes null
        // through FormatSpacing.
        visitor.GetContentWriter().cmuy(StringTable2.Lookup(-2076582200), StringTable2.Lookup(-2076582147), width > 0 ? string.Format(StringTable2.Lookup(-2076600645), width) : string.Empty, StringTable2.Lookup(-2076600656), FormatSpacing(leftSpace), StringTable2.Lookup(-2076600614), FormatSpacing(rightSpace));
    }

    private string FormatSpacing(int length) {
        if (length == 0) {
            return null;
        }
        return visitor.FormatLength(length);
    }

    internal ParseContext2 ReadColumnProperties(ColumnPropertySource source) {
        columns = new ParseContext2();
        columns.IsReadOnly = false;
        for(int index = 0; index < source.bfvw(); index++) {
            int key = source.bfwe(index);
            object value = source.bfwd(index);
            if (value == null) {
                continue;
            }
            // Each non-null value is counted in advance. The default case takes the count back, so
            // only recognized keys count, including those that only raise warnings.
            columns.Start++;
            switch(key) {
            case 2350:
                columns.End = (int)(value);
                break;
            case 2380:
                columns.Owner = (ColumnCollection)(value);
                break;
            case 2370:
                columns.Label = visitor.FormatLength((int)(value));
                break;
            case 2360:
                columns.IsReadOnly = (bool)(value);
                break;
            case 2060:
                columns.IsOptional = (bool)(value);
                break;
            case 10010:
                columns.Target = (CellStyleInfo)(value);
                break;
            case 2250:
                // Key 2250 warns with the flags false and true, whereas the keys listed below warn
                // with true and false.
                visitor.WarnFormattingLoss(key, StringTable2.Lookup(-2076890855), false, true);
                break;
            case 2190:
            case 2220:
            case 2230:
            case 2312:
            case 2340:
            case 2410:
            case 2420:
            case 2430:
            case 2600:
            case 2610:
            case 2620:
            case 2630:
            case 2020:
            case 2070:
            case 2080:
            case 2090:
            case 2100:
            case 2170:
                visitor.WarnFormattingLoss(key, StringTable2.Lookup(-2076890855), true, false);
                break;
            default:
                columns.Start--;
                break;
            }
        }
        // When no spacing label was found, the default for key 2370 from SectionProperties is used
        // and counted.
        if (columns.Label == null) {
            columns.Label = visitor.FormatLength((int)(SectionProperties.ehno(2370)));
            columns.Start++;
        }
        // The balance description is chosen from the document's NoColumnBalance option and always
        // counted, so Start grows by at least 1 on every read.
        columns.Description = visitor.GetDocument().CompatibilityOptions.NoColumnBalance ? StringTable2.Lookup(-2076897078) : StringTable2.Lookup(-2076897058);
        columns.Start++;
        return columns;
    }
}
