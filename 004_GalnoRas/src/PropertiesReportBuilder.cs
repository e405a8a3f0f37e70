/*
 * Builds a properties summary table in a ZenbeMex document from the result of a metadata
 * comparison. WritePropertiesSummary first tallies inserted, deleted and modified items through
 * CountPropertiesComparisons and CalculateCountComparisons, which store the totals in three
 * instance fields. It then writes a caption row and a merged totals row. For each enabled property
 * group that has at least one changed item, it adds a caption, a column-header row and one
 * three-cell row per changed item. Once the table is closed, FormatTable styles each paragraph by
 * matching its first run's text against the same literal strings written earlier, so the two must
 * stay in step.
 */
using ZenbeMex;
using ZenbeMex.Tables;
using GalnoRas.Comparison.Options;
using System;
using System.Drawing;

internal sealed class PropertiesReportBuilder
{
    /// <summary>
    /// Running totals filled by CalculateCountComparisons; nothing here resets them, so a second
    /// WritePropertiesSummary call on the same instance adds to the earlier counts.
    /// </summary>
    int countDeletedPropComp;
    int countInsertedPropComp;
    int countModifiedPropComp;

    internal void WritePropertiesSummary(Document doc, CompareOptions compareOptions, ItemCollections metadataChanges)
    {
        LoggerHub.LogTrace("Calculating count of deleted, inserted and modify in properties components.");
        // Counting must run before any row is written, because the totals appear in the second
        // row, above the per-item rows.
        CountPropertiesComparisons(compareOptions, metadataChanges);

        LoggerHub.LogTrace("Count of deleted properties components was calculated." + countDeletedPropComp.ToString());
        LoggerHub.LogTrace("Count of inserted properties components was calculated." + countInsertedPropComp.ToString());
        LoggerHub.LogTrace("Count of inserted properties components was calculated." + countModifiedPropComp.ToString());

        Section sect = new Section(doc);
        Body body = new Body(doc);
        DocumentBuilder builder = new DocumentBuilder(doc);
        // StartTable returns the table that each following InsertCell and EndRow adds to; it is
        // kept so it can be formatted and appended after EndTable.
        ZenbeMex.Tables.Table tab = builder.StartTable();
        DocumentBuilder builderPage = builder;
        string caption = "Properties Summary Page";
        InsertRow(builderPage, caption);

        // A cell marked First followed by two marked Previous forms one cell spanning the three
        // columns used by the item rows. Writeln ends each line as its own paragraph, so the cell
        // holds three paragraphs that FormattingChangeTypeRows colours one by one.
        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.First;
        builder.Writeln("Count of deleted components: " + countDeletedPropComp.ToString());
        builder.Writeln("Count of inserted components: " + countInsertedPropComp.ToString());
        builder.Write("Number of changed styles: " + countModifiedPropComp.ToString());
        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.Previous;
        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.Previous;
        builder.EndRow();

        // Variable properties are listed only when the option is on and Find returns an item,
        // meaning at least one entry is not NotModified; otherwise neither the caption nor the
        // header row appears.
        if (compareOptions.CompareVariableProperty)
        {
            if (metadataChanges.GetSecondaryItems().Find(i => i.GetChangeKind() != ChangeType.NotModified) != null)
            {
                InsertRow(builder, "Variable properties");
                InsertRow(builder);

                // Each changed entry gives one row with change kind, key and value. The kind's
                // ToString text, such as "Modified", is what FormattingChangeTypeRows later
                // matches to pick a colour.
                foreach (ChangeKey metadataChange in metadataChanges.GetSecondaryItems())
                {
                    if (metadataChange.GetChangeKind() != ChangeType.NotModified)
                    {
                        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.None;
                        builder.Write(metadataChange.GetChangeKind().ToString());
                        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.None;
                        builder.Write(metadataChange.GetKey());
                        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.None;
                        builder.Write(metadataChange.GetValue());
                        builder.EndRow();
                    }
                }
            }
        }

        // One option governs two groups, "Built properties" and "Custom properties". Each has its
        // own caption and header row, and each is shown only if it has a changed item.
        if (compareOptions.CompareDocumentProperty)
        {
            if (metadataChanges.GetTertiaryItems().Find(i => i.GetChangeKind() != ChangeType.NotModified) != null)
            {
                InsertRow(builder, "Built properties");
                InsertRow(builder);

                foreach (DocumentPropertyItem metadataChange in metadataChanges.GetTertiaryItems())
                {
                    if (metadataChange.GetChangeKind() != ChangeType.NotModified)
                    {
                        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.None;
                        builder.Write(metadataChange.GetChangeKind().ToString());
                        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.None;
                        builder.Write(metadataChange.GetName());
                        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.None;
                        builder.Write(metadataChange.GetValue().ToString());
                        builder.EndRow();
                    }
                }
            }
            if (metadataChanges.GetQuaternaryItems().Find(i => i.GetChangeKind() != ChangeType.NotModified) != null)
            {
                InsertRow(builder, "Custom properties");
                InsertRow(builder);

                foreach (DocumentPropertyItem metadataChange in metadataChanges.GetQuaternaryItems())
                {
                    if (metadataChange.GetChangeKind() != ChangeType.NotModified)
                    {
                        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.None;
                        builder.Write(metadataChange.GetChangeKind().ToString());
                        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.None;
                        builder.Write(metadataChange.GetName());
                        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.None;
                        builder.Write(metadataChange.GetValue().ToString());
                        builder.EndRow();
                    }
                }
            }
        }

        // Formatting runs after EndTable so that every row exists. The table is then placed in a
        // new body, the body in a new section, and the section is appended to doc.
        builder.EndTable();
        FormatTable(tab);
        body.AppendChild(tab);
        sect.AppendChild(body);
        doc.AppendChild(sect);
    }

    /// <summary>
    /// Applies the same option checks as WritePropertiesSummary, so the totals cover exactly the
    /// groups whose rows may be printed.
    /// </summary>
    private void CountPropertiesComparisons(CompareOptions compareOptions, ItemCollections metadataChanges)
    {
        if (compareOptions.CompareVariableProperty)
        {
            foreach (IChangeTypeHolder metadataChange in metadataChanges.GetSecondaryItems())
            {
                CalculateCountComparisons(metadataChange);
            }
        }
        if (compareOptions.CompareDocumentProperty)
        {
            foreach (IChangeTypeHolder metadataChange in metadataChanges.GetTertiaryItems())
            {
                CalculateCountComparisons(metadataChange);
            }
            foreach (IChangeTypeHolder metadataChange in metadataChanges.GetQuaternaryItems())
            {
                CalculateCountComparisons(metadataChange);
            }
        }
    }
    private void CalculateCountComparisons(IChangeTypeHolder metadataChange)
    {
        // Example: items Inserted, Modified, NotModified and Deleted add 1 to each of the three
        // counters. NotModified, and any other kind, falls to default and is not counted.
        switch (metadataChange.GetChangeKind())
        {
            case ChangeType.Inserted:
                countInsertedPropComp++;
                break;
            case ChangeType.Deleted:
                countDeletedPropComp++;
                break;
            case ChangeType.Modified:
                countModifiedPropComp++;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Writes a caption row as one cell spanning all three columns through First/Previous merging.
    /// FormattingSummaryPage styles it only if the caption is one of its four known strings.
    /// </summary>
    private static void InsertRow(DocumentBuilder builder, string caption)
    {
        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.First;
        builder.Write(caption);
        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.Previous;
        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.Previous;
        builder.EndRow();
    }

    /// <summary>
    /// Writes the column-header row; its first cell text "Change type" is what
    /// FormattingCaptionRows uses to recognise header rows.
    /// </summary>
    private static void InsertRow(DocumentBuilder builder)
    {
        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.None;
        builder.Write("Change type");
        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.None;
        builder.Write("Property name");
        builder.InsertCell().CellFormat.HorizontalMerge = CellMerge.None;
        builder.Write("Property value");
        builder.EndRow();
    }

    /// <summary>
    /// Walks every row, cell and paragraph. It sets a single 1-point black border, centres cells
    /// vertically and zeroes paragraph spacing before applying text styles.
    /// </summary>
    static private void FormatTable(ZenbeMex.Tables.Table tab)
    {
        tab.SetBorders(LineStyle.Single, 1.00, Color.Black);
        foreach (ZenbeMex.Tables.Row row in tab.Rows)
        {
            foreach (ZenbeMex.Tables.Cell cell in row.Cells)
            {
                cell.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                foreach (Paragraph par in cell.Paragraphs)
                {
                    par.ParagraphFormat.SpaceBefore = 0;
                    par.ParagraphFormat.SpaceAfter = 0;

                    // Only the first run of a paragraph is styled. The four calls run in this
                    // order because FormatFont clears formatting and resets font, size and colour,
                    // which would undo the size, bold and colours that the later calls set.
                    if (par.Runs[0] != null)
                    {
                        FormatFont(par);
                        FormattingSummaryPage(par);
                        FormattingCaptionRows(row, par);
                        FormattingChangeTypeRows(par);
                    }
                }
            }
        }
    }

    private static void FormatFont(Paragraph par)
    {
        par.Runs[0].Font.ClearFormatting();
        par.Runs[0].Font.Name = "Times New Roman";
        par.Runs[0].Font.Size = 12;
        par.Runs[0].Font.Color = Color.Black;
    }

    private static void FormattingSummaryPage(Paragraph par)
    {
        // Matches the four caption strings written by WritePropertiesSummary exactly, so renaming
        // a caption there stops it being styled here. Captions become centred, bold and 14-point;
        // only the top caption also gets 10 points of space above and below.
        if ((par.Runs[0].Text == "Properties Summary Page") ||
            (par.Runs[0].Text == "Variable properties") ||
            (par.Runs[0].Text == "Built properties") ||
            (par.Runs[0].Text == "Custom properties"))
        {
            if (par.Runs[0].Text == "Properties Summary Page")
            {
                par.ParagraphFormat.SpaceBefore = 10;
                par.ParagraphFormat.SpaceAfter = 10;
            }
            par.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            par.Runs[0].Font.Bold = true;
            par.Runs[0].Font.Size = 14;
        }
    }

    private static void FormattingCaptionRows(ZenbeMex.Tables.Row row, Paragraph par)
    {
        // Tests the row's first cell, not par, so every paragraph in a header row is centred and
        // bolded, including "Property name" and "Property value".
        if (row.Cells[0].Paragraphs[0].Runs[0].Text == "Change type")
        {
            par.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            par.Runs[0].Font.Bold = true;
        }
    }

    private static void FormattingChangeTypeRows(Paragraph par)
    {
        // Exact matches catch the change-kind cells; Contains catches the summary lines, whose
        // text continues with the count, so "Count of deleted components: 3" turns red. The checks
        // are independent, so a text matching more than one of them takes the last colour applied.
        if (par.Runs[0].Text == "Modified" ||
            par.Runs[0].Text.Contains("Number of changed styles:"))
            par.Runs[0].Font.Color = Color.Green;
        if (par.Runs[0].Text == "Inserted" ||
            par.Runs[0].Text.Contains("Count of inserted components:"))
            par.Runs[0].Font.Color = Color.Blue;
        if (par.Runs[0].Text == "Deleted" ||
            par.Runs[0].Text.Contains("Count of deleted components:"))
            par.Runs[0].Font.Color = Color.Red;
    }
}
