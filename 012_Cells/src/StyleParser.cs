/*
 * Reads one table element from a token stream into a worksheet of document. Its attributes choose
 * the sheet, the table style and the print ranges, and its children describe columns, rows, header
 * ranges, groups and an optional linked source. Parse resets the per-table state, creates an
 * ExportContext2 stored in the document, dispatches each child and finishes with ApplyLayout; a
 * linked-source child ends parsing before ApplyLayout runs. ReadColumn and ReadRowAttributes count
 * how many columns and rows use each non-default style, and ReadCell counts cell styles per column
 * entry and per row. columnIndex and rowIndex hold the last zero-based index used, with -1 before
 * the first.
 */
using System;
using System.Collections;

internal sealed class StyleParser
{
    private TokenReader reader;
    private Document2 document;
    private Worksheet3 worksheet;
    private ExportContext2 exportContext;
    /// <summary>
    /// The header row and column bounds are zero-based and inclusive, and -1 means no header range
    /// was seen.
    /// </summary>
    private int titleRowStart;
    private int titleRowEnd;
    private int titleColumnStart;
    private int titleColumnEnd;
    private int rowIndex;
    private int columnIndex;
    /// <summary>
    /// These map a style name to the number of rows or columns that use it with a non-default
    /// height or width.
    /// </summary>
    private Hashtable rowStyleCounts;
    private Hashtable columnStyleCounts;
    /// <summary>
    /// These count columns and rows that have no style or a default size; Reset does not clear
    /// them, so they add up over every table this parser reads.
    /// </summary>
    private int defaultColumnCount;
    private int defaultRowCount;
    /// <summary>
    /// This is set to columnIndex when the first row is read, so it is the last column index that
    /// the column elements defined.
    /// </summary>
    private int columnCount;
    private int sheetIndex;
    /// <summary>
    /// This starts at 255 and becomes 1023 once a row goes past it, and it stays there for later
    /// rows and tables.
    /// </summary>
    private int lastColumn = 255;

    internal StyleParser(Document2 document)
    {
        this.document = document;
        sheetIndex = 0;
    }

    private void Reset()
    {
        columnIndex = -1;
        rowIndex = -1;
        titleRowStart = titleRowEnd = -1;
        titleColumnStart = titleColumnEnd = -1;
        columnStyleCounts = new Hashtable();
        rowStyleCounts = new Hashtable();
    }

    private void ApplyLayout()
    {
        // With no worksheet chosen, nothing is applied.
        if (worksheet == null)
        {
            return;
        }

        string str = string.Empty;
        if (titleRowEnd != -1)
        {
            // Rows are written one-based, so header rows at indexes 0 to 1 produce 1 and 2 around
            // the pooled separators.
            str = StringPool.Lookup(-187745926) + (titleRowStart + 1).ToString() + StringPool.Lookup(-187745941) + (titleRowEnd + 1).ToString();
        }

        if (titleColumnEnd != -1)
        {
            if (titleRowEnd != -1)
            {
                str += StringPool.Lookup(-187725979);
            }

            // Column bounds are passed to DateConverter3.bbyz as zero-based indexes.
            str = str + StringPool.Lookup(-187745926) + DateConverter3.bbyz(titleColumnStart) + StringPool.Lookup(-187745941) + DateConverter3.bbyz(titleColumnEnd);
        }

        if (str != string.Empty)
        {
            worksheet.oqm().bmnx(str);
        }

        // The sheet width follows columnCount: above 1024 it is 16383, exactly 1024 it is 1024,
        // and otherwise 255.
        int maxColumn = 255;
        if (columnCount > 1024)
        {
            maxColumn = 16383;
        }
        else if (columnCount == 1024)
        {
            maxColumn = 1024;
        }

        // Default columns plus the unused columns after the last defined one count for the default
        // width, and a style wins only with more columns. With 2 default columns, columnCount 9
        // and maxColumn 255 the bar is 248, so a style on 300 columns wins.
        int largest = defaultColumnCount + maxColumn - columnCount;
        // 64.8 is the width that ReadColumn also treats as the default.
        double width = 64.8;
        IEnumerator enumerator = columnStyleCounts.Keys.GetEnumerator();
        while (enumerator.MoveNext())
        {
            string styleName = (string)enumerator.Current;
            int count = (int)columnStyleCounts[styleName];
            if (count <= largest)
            {
                continue;
            }

            // The bar rises even when the style is missing from alxj, so a smaller style found
            // later cannot win while width keeps its previous value.
            largest = count;
            DataTable2 style = (DataTable2)document.alxj[styleName];
            if (style != null)
            {
                width = style.zal();
            }
        }

        exportContext.avph = width;
        exportContext.avpc.opj().aifk(width / 72d);
        exportContext.avpm(rowIndex);
        // 274 is the height that ReadRowAttributes also treats as the default.
        int height = 274;
        largest = defaultRowCount;
        IEnumerator rowEnumerator = rowStyleCounts.Keys.GetEnumerator();
        while (rowEnumerator.MoveNext())
        {
            string styleName = (string)rowEnumerator.Current;
            int count = (int)rowStyleCounts[styleName];
            if (count <= largest)
            {
                continue;
            }

            Column2 style = (Column2)document.alxh[styleName];
            if (style != null)
            {
                // Unlike the column loop, the bar rises only when the style is found.
                height = style.lzg();
                largest = count;
            }
        }

        exportContext.avpc.opj().aifr(height);
    }

    private void SetPrintRanges(string ranges)
    {
        if (ranges.StartsWith(StringPool.Lookup(-187913172)))
        {
            // This drops the first four characters whenever the text starts with the pooled
            // prefix.
            ranges = ranges.Substring(4);
        }

        // References to this sheet are removed in its raw name, in its name with the pooled
        // replacement applied, and in a wrapped form, so only the bare ranges stay.
        ranges = ranges.Replace(worksheet.opo() + StringPool.Lookup(-187749589), string.Empty);
        string text = worksheet.opo().Replace(StringPool.Lookup(-187750150), StringPool.Lookup(-187721590));
        ranges = ranges.Replace(text + StringPool.Lookup(-187749589), string.Empty);
        ranges = ranges.Replace(StringPool.Lookup(-187750150) + text + StringPool.Lookup(-187857809), string.Empty);
        // Spaces become commas, so ranges separated by spaces turn into one comma list.
        ranges = ranges.Replace(' ', ',');
        ranges = ranges.Replace(StringPool.Lookup(-187745926), string.Empty);
        ranges = ranges.Replace(StringPool.Lookup(-187957063), StringPool.Lookup(-187745934));
        worksheet.oqm().bmnq(ranges);
    }

    internal void Parse(TokenReader tokenReader)
    {
        reader = tokenReader;
        // Reset must run before any child is read so that indexes start at -1 and the style counts
        // are empty.
        Reset();
        string name;
        string styleName = null;
        string printRanges = null;
        if (tokenReader.ajif())
        {
            string sheetName = null;
            // Attribute names are compared in lower case, and unknown attributes are ignored.
            while (tokenReader.ajie())
            {
                name = tokenReader.ajii().ToLower();
                if (name == StringPool.Lookup(-187747854))
                {
                    sheetName = tokenReader.ajiq();
                }
                else if (name == StringPool.Lookup(-187950673))
                {
                    styleName = tokenReader.ajiq();
                }
                else if (name == StringPool.Lookup(-187915789))
                {
                    printRanges = tokenReader.ajil();
                }
            }

            if (sheetName != null)
            {
                // A named sheet is found through bcwp, and otherwise bcws gives the index;
                // sheetIndex + 1 is later passed as a one-based sheet number.
                int index = document.alxf.apnn().bcwp(sheetName);
                worksheet = document.alxf.apnn()[index];
                sheetIndex = index;
            }
            else
            {
                int index = document.alxf.apnn().bcws();
                worksheet = document.alxf.apnn()[index];
                sheetIndex = index;
            }

            tokenReader.ajid();
        }

        // One ExportContext2 is made for each call and stored in document.alxr; the column entries
        // go to avpe and the row ranges to avpf.
        exportContext = new ExportContext2(document, worksheet);
        document.alxr.Add(exportContext);
        FontInfo2 style = styleName == null ? null : (FontInfo2)document.alxq[styleName];
        if (style != null)
        {
            // A style name missing from alxq leaves style null, and the style settings are
            // skipped.
            if (!style.baob())
            {
                worksheet.opp(false, false);
            }

            FontStyleKind kind = style.baoc();
            // Any of the three right-to-left writing kinds switches the sheet with opx(true).
            if (kind == FontStyleKind.RightToLeftTopToBottom || kind == FontStyleKind.TopToBottomRightToLeft || kind == FontStyleKind.RightToLeft)
            {
                worksheet.opx(true);
            }

            if (style.baoa() != null)
            {
                // A renderer missing from alxp is skipped.
                ImageRenderer renderer = (ImageRenderer)document.alxp[style.baoa()];
                if (renderer != null)
                {
                    renderer.ablk(worksheet.oqm(), document);
                }
            }
        }

        if (printRanges != null)
        {
            SetPrintRanges(printRanges);
        }

        // An empty table element is skipped and the method returns before ApplyLayout, so no title
        // or default sizes are set.
        if (tokenReader.ajig())
        {
            tokenReader.ajhx();
            return;
        }

        tokenReader.ajhq();
        while (NodeLookup.ReadToElement(tokenReader))
        {
            name = tokenReader.ajii().ToLower();
            if (name == StringPool.Lookup(-187955535))
            {
                ReadColumn();
            }
            else if (name == StringPool.Lookup(-187915828))
            {
                // After a linked-source child, every later sibling is skipped and ApplyLayout is
                // not reached.
                ReadTableSource();
                while (NodeLookup.ReadToElement(tokenReader))
                {
                    tokenReader.ajhx();
                }

                return;
            }
            else if (name == StringPool.Lookup(-187915815))
            {
                ContentLoader.ParseEntries(tokenReader, document.alyg, sheetIndex + 1);
            }
            else if (name == StringPool.Lookup(-187955566))
            {
                ReadHeaderRows();
            }
            else if (name == StringPool.Lookup(-187955582))
            {
                ReadRow();
            }
            else if (name == StringPool.Lookup(-187950742))
            {
                ReadHeaderColumns();
            }
            else if (name == StringPool.Lookup(-187950769))
            {
                ReadColumnGroup();
            }
            else if (name == StringPool.Lookup(-187950810))
            {
                ReadRowGroup();
            }
            else
            {
                tokenReader.ajhx();
            }
        }

        ApplyLayout();
    }

    private void ReadTableSource()
    {
        string source = null;
        string tableName = null;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii();
                if (name == StringPool.Lookup(-187814886))
                {
                    source = reader.ajiq();
                    // Percent escapes in the source are decoded before it is used as a key.
                    source = UriPathEncoder.UnescapePercent(source);
                }
                else if (name == StringPool.Lookup(-187915855))
                {
                    tableName = reader.ajiq();
                }
                else if (name == StringPool.Lookup(-187915904))
                {
                    // This value is read and dropped.
                    reader.ajiq();
                }
            }

            reader.ajid();
        }

        // alye maps each source to the index of its external definition, so a source seen again
        // reuses that definition. A missing source attribute leaves source null, and the Hashtable
        // lookup throws ArgumentNullException.
        object index = document.alye[source];
        NameDefinition definition = null;
        int definitionIndex = -1;
        if (index == null)
        {
            definition = new NameDefinition(LinkKind.External);
            definition.aofs(source, (string[])null, Flags.None);
            document.alxf.apnn().bcwu().bgxy(definition);
            // The new definition's index is Count - 1 because bgxy appends it.
            definitionIndex = document.alxf.apnn().bcwu().Count - 1;
            document.alye[source] = definitionIndex;
        }
        else
        {
            definitionIndex = ValueConverter.ToInt32FromObject(index);
            definition = document.alxf.apnn().bcwu()[definitionIndex];
        }

        definition.aofs(tableName);
        // lastName is the index of the last name in the definition after tableName was added.
        int lastName = definition.aofv().Length - 1;
        CellRef reference = document.alxf.apnn().bcwl()[document.alxf.apnn().bcwl().Count - 1];
        // The newest CellRef is pointed at this definition and name; the ushort cast wraps values
        // above 65535.
        reference.bpbc = (ushort)definitionIndex;
        reference.bpbd = reference.bpbe = (ushort)lastName;
        document.alxf.apnn().bcwq(document.alxf.apnn().Count - 1);
        document.alyf[worksheet.opo()] = definition.aoft(lastName);
        reader.ajhx();
    }

    private void ReadHeaderColumns()
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }

        // Only the first header-columns element sets the start, so nested ones do not move it.
        if (titleColumnStart == -1)
        {
            titleColumnStart = columnIndex + 1;
        }

        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            string name = reader.ajii().ToLower();
            if (name == StringPool.Lookup(-187955535))
            {
                ReadColumn();
            }
            else if (name == StringPool.Lookup(-187950742))
            {
                ReadHeaderColumns();
            }
            else if (name == StringPool.Lookup(-187950769))
            {
                ReadColumnGroup();
            }
            else
            {
                reader.ajhx();
            }
        }

        // The end is the last column read, and an outer element overwrites the end set by a nested
        // one. With columnIndex 1 before and two single columns inside, the range is 2 to 3.
        titleColumnEnd = columnIndex;
    }

    private void ReadColumnGroup()
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }

        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            string name = reader.ajii().ToLower();
            if (name == StringPool.Lookup(-187955535))
            {
                ReadColumn();
            }
            else if (name == StringPool.Lookup(-187950742))
            {
                ReadHeaderColumns();
            }
            else if (name == StringPool.Lookup(-187950769))
            {
                ReadColumnGroup();
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    private void ReadColumn()
    {
        string styleName = null;
        int count = 1;
        string cellStyleName = null;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii().ToLower();
                if (name == StringPool.Lookup(-187950673))
                {
                    styleName = reader.ajiq();
                }
                else if (name == StringPool.Lookup(-187950658))
                {
                    // Without a repeat attribute, count stays 1.
                    count = reader.ajho(0);
                }
                else if (name == StringPool.Lookup(-187950692))
                {
                    cellStyleName = reader.ajiq();
                }
            }
        }

        reader.ajhx();
        if (styleName == null)
        {
            defaultColumnCount += count;
        }
        else
        {
            DataTable2 style = (DataTable2)document.alxj[styleName];
            // A style that is missing, or whose width is within 0.0001 of 64.8, counts as default.
            if (style == null || Math.Abs(style.zal() - 64.8) < 0.0001)
            {
                defaultColumnCount += count;
            }
            else if (columnStyleCounts[styleName] == null)
            {
                columnStyleCounts.Add(styleName, count);
            }
            else
            {
                int total = (int)columnStyleCounts[styleName];
                columnStyleCounts[styleName] = total + count;
            }
        }

        RowEntry entry = new RowEntry();
        if (cellStyleName == null)
        {
            // Columns without a cell style get the document default style name and format index
            // 15.
            entry.atkz = document.alxt;
            entry.atla = 15;
        }
        else
        {
            entry.atkz = cellStyleName;
            // A cell style missing from alxg leaves atla as the entry was constructed.
            object formatIndex = document.alxg[cellStyleName];
            if (formatIndex != null)
            {
                DefinedNameCollection2 formats = (DefinedNameCollection2)document.alxf.apnn().bcxe();
                CellFormat7 format = formats.GetAt((int)formatIndex);
                // A format with a non-empty bmjq is placed through PlaceEntry, and that index is
                // used instead of the raw one.
                if (!string.IsNullOrEmpty(format.bmjq()))
                {
                    entry.atla = formats.PlaceEntry(format, (int)formatIndex, null);
                }
                else
                {
                    entry.atla = (int)formatIndex;
                }
            }
        }

        // The entry starts one past the last column and spans count columns. With columnIndex 2
        // and count 3 it covers 3 to 5, and columnIndex becomes 5.
        entry.atky = columnIndex + 1;
        entry.atkx = count;
        columnIndex += count;
        exportContext.avpe.Add(entry);
    }

    private void ReadHeaderRows()
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }

        if (titleRowStart == -1)
        {
            titleRowStart = rowIndex + 1;
        }

        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            string name = reader.ajii().ToLower();
            // Header rows nest like header columns: the first start is kept and the last row read
            // sets the end.
            if (name == StringPool.Lookup(-187955582))
            {
                ReadRow();
            }
            else if (name == StringPool.Lookup(-187955566))
            {
                ReadHeaderRows();
            }
            else if (name == StringPool.Lookup(-187950810))
            {
                ReadRowGroup();
            }
            else
            {
                reader.ajhx();
            }
        }

        titleRowEnd = rowIndex;
    }

    private void ReadRowGroup()
    {
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }

        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            string name = reader.ajii().ToLower();
            if (name == StringPool.Lookup(-187955582))
            {
                ReadRow();
            }
            else if (name == StringPool.Lookup(-187955566))
            {
                ReadHeaderRows();
            }
            else if (name == StringPool.Lookup(-187950810))
            {
                ReadRowGroup();
            }
            else
            {
                reader.ajhx();
            }
        }
    }

    private void ReadRow()
    {
        // The attributes are read first, so the row-style counts are updated even for an empty
        // row.
        int count = ReadRowAttributes();
        if (reader.ajig())
        {
            reader.ajhx();
            // An empty row adds its repeat count under the default style in every column entry.
            string defaultStyle = document.alxt;
            for (int i = 0; i < exportContext.avpe.Count; i++)
            {
                Hashtable styleCounts = ((RowEntry)exportContext.avpe[i]).atlb;
                if (styleCounts[defaultStyle] != null)
                {
                    int total = (int)styleCounts[defaultStyle];
                    styleCounts[defaultStyle] = total + count;
                    continue;
                }

                styleCounts.Add(defaultStyle, count);
            }

            rowIndex += count;
            return;
        }

        // Cells count from column 0 again for each row; columnCount was already taken when the
        // first row was read.
        columnIndex = -1;
        Hashtable cellStyles = new Hashtable();
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            string name = reader.ajii().ToLower();
            if (name == StringPool.Lookup(-187951071) || name == StringPool.Lookup(-187951056))
            {
                ReadCell(cellStyles, count);
            }
            else
            {
                reader.ajhx();
            }
        }

        // A row that reaches past column 255 widens the range to 1023.
        if (columnIndex > lastColumn)
        {
            lastColumn = 1023;
        }

        if (cellStyles.Count != 0)
        {
            string bestStyle = null;
            int bestCount = 0;
            bool hasDefault = false;
            // Columns after the last cell, up to lastColumn, are added under the pooled default
            // key. With columnIndex 9 and lastColumn 255 it gains 246.
            if (columnIndex < lastColumn)
            {
                string defaultKey = StringPool.Lookup(-187855197);
                if (cellStyles[defaultKey] != null)
                {
                    int total = (int)cellStyles[defaultKey];
                    total += lastColumn - columnIndex;
                    cellStyles[defaultKey] = total;
                }
                else
                {
                    cellStyles.Add(defaultKey, lastColumn - columnIndex);
                }
            }

            IEnumerator enumerator = cellStyles.Keys.GetEnumerator();
            while (enumerator.MoveNext())
            {
                string key = (string)enumerator.Current;
                int styleCount = (int)cellStyles[key];
                if (key.ToLower() == StringPool.Lookup(-187855197))
                {
                    // When the row ends before columnCount, the default key also gains columnCount
                    // - columnIndex + 1.
                    if (columnIndex < columnCount)
                    {
                        styleCount += columnCount - columnIndex + 1;
                    }

                    hasDefault = true;
                }

                if (styleCount > bestCount)
                {
                    bestCount = styleCount;
                    bestStyle = key;
                }
            }

            // With no default key, columnIndex must equal lastColumn, so the bound here is 1 and a
            // winner with a count of 1 or less is dropped.
            if (!hasDefault && columnIndex <= lastColumn && bestCount <= lastColumn - columnIndex + 1)
            {
                bestStyle = null;
            }

            if (bestStyle != null && bestStyle.ToLower() != StringPool.Lookup(-187855197))
            {
                // Width holds the one-based first row and Height the repeat count, so rowIndex 4
                // with count 2 gives 5 and 2.
                RangeEntry range = new RangeEntry();
                range.Width = rowIndex + 1;
                range.Height = count;
                range.Caption = bestStyle;
                exportContext.avpf.Add(range);
            }
        }

        rowIndex += count;
    }

    private int ReadRowAttributes()
    {
        // Only the first row records columnIndex; with column counts 3 and 2 it is 4.
        if (rowIndex == -1)
        {
            columnCount = columnIndex;
        }

        string styleName = null;
        int count = 1;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii().ToLower();
                if (name == StringPool.Lookup(-187950673))
                {
                    styleName = reader.ajiq();
                }
                else if (name == StringPool.Lookup(-187951093))
                {
                    // Without a repeat attribute, count stays 1.
                    count = reader.ajho(0);
                }
            }

            reader.ajid();
        }

        if (styleName == null)
        {
            defaultRowCount += count;
        }
        else
        {
            Column2 style = (Column2)document.alxh[styleName];
            // A style that is missing or has height 274 counts as default.
            if (style == null || style.lzg() == 274)
            {
                defaultRowCount += count;
            }
            else if (rowStyleCounts[styleName] == null)
            {
                rowStyleCounts.Add(styleName, count);
            }
            else
            {
                int total = (int)rowStyleCounts[styleName];
                rowStyleCounts[styleName] = total + count;
            }
        }

        return count;
    }

    private void ReadCell(Hashtable cellStyles, int rowCount)
    {
        int repeat = 1;
        string styleName = null;
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string name = reader.ajii().ToLower();
                if (name == StringPool.Lookup(-187950658))
                {
                    repeat = reader.ajho(0);
                }
                else if (name == StringPool.Lookup(-187950673))
                {
                    styleName = reader.ajiq();
                }
            }

            reader.ajid();
        }

        reader.ajhx();
        string key = styleName;
        // A cell with no style, or whose style matches the pooled name ignoring case, is counted
        // under the default key.
        if (styleName == null || string.Compare(styleName, StringPool.Lookup(-187915883), true) == 0)
        {
            key = StringPool.Lookup(-187855197);
        }

        if (cellStyles[key] != null)
        {
            int total = (int)cellStyles[key];
            cellStyles[key] = total + repeat;
        }
        else
        {
            cellStyles.Add(key, repeat);
        }

        // Per-column counts stop once there are 1024 column entries; the row count above and
        // columnIndex still advance.
        if (exportContext.avpe.Count < 1024)
        {
            for (int i = 0; i < repeat; i++)
            {
                int column = columnIndex + i + 1;
                string style = styleName;
                if (styleName == null)
                {
                    // An unstyled cell takes the style of the column entry at that column, or the
                    // document default when there is none.
                    RowEntry current = exportContext.avpp(column);
                    style = current == null || current.atkz == null ? document.alxt : current.atkz;
                }

                // avpm gives the entry starting at this column for up to repeat - i columns, and
                // its counts grow by rowCount, so each tally is in rows.
                RowEntry entry = exportContext.avpm(column, repeat - i);
                Hashtable styleCounts = entry.atlb;
                if (styleCounts[style] != null)
                {
                    int total = (int)styleCounts[style];
                    styleCounts[style] = total + rowCount;
                }
                else
                {
                    styleCounts.Add(style, rowCount);
                }

                // This skips the columns the entry covers, so it is counted once. With repeat 5
                // and an entry of 3 columns, i goes from 0 to 3.
                i += entry.atkx - 1;
            }
        }

        columnIndex += repeat;
    }
}
