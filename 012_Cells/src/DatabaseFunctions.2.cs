using System;
using System.Collections.Generic;

/// <summary>
/// Evaluates the database functions (DSUM, DCOUNT, DGET and the others in CreateAggregator) over a
/// database range whose first row holds field names. A criteria range selects the records: its
/// first row names fields and each later row holds conditions. Conditions in one criteria row must
/// all hold, and a record is selected when any criteria row holds for it.
/// </summary>
internal abstract class DatabaseFunctions
{
    /// <summary>
    /// args[0] is the database reference, args[1] the result field (a 1-based column number or a
    /// header name) and args[2] the criteria reference. The method resolves the field, turns the
    /// criteria into per-row, per-field matcher arrays, then scans the data rows on one of four
    /// paths and feeds the selected result cells to the aggregator. A fault from an argument or
    /// from the aggregator is returned as is; shape or field problems give ErrorValue.ValueError.
    /// </summary>
    public static Cell2 EvaluateDatabaseFunction(FunctionId function, Cell2[] args, EvalContext context)
    {
        // A fault from resolving the first argument is returned before anything else is checked.
        Cell2 value = ValueFactory2.ResolveCycleReference(args[0], context);
        if (value.IsFault())
        {
            return value;
        }
        if (value.DataType() != ValueKind4.Reference)
        {
            return ErrorValue.ValueError;
        }
        AreaToken databaseArea = ((ReferenceOperand2)value).Area();
        // The database needs its header row plus at least one data row; a one-row reference gives
        // ValueError.
        if (databaseArea.RowCount() < 2)
        {
            return ErrorValue.ValueError;
        }
        // Filling with empty strings makes a column with no readable header compare as empty text,
        // so it can never be picked by a non-empty field name.
        string[] fieldNames = new string[databaseArea.ColumnCount()];
        ArrayHelper.Fill(fieldNames, 0, fieldNames.Length, string.Empty);
        // The cursor covers only the header row. CurrentColumn is used as an offset into
        // fieldNames, which is sized to the area's column count.
        ICursor cursor = new ReferenceOperand2(CellFlags.Area, databaseArea.CreateArea(databaseArea.FirstRow(), databaseArea.FirstColumn(), databaseArea.FirstRow(), databaseArea.LastColumn())).GetCursor(context, CellFlags.Area);
        cursor.Reset();
        while (cursor.MoveNext())
        {
            SortKey header = cursor.Current().Normalize(context);
            if (header != null)
            {
                fieldNames[cursor.CurrentColumn()] = header.Text();
            }
        }
        ((ComponentBase)cursor).SetFlag(true);
        // fieldIndex stays -1 unless a number or a matching header sets it, and -1 is rejected
        // below.
        int fieldIndex = -1;
        value = args[1].Dereference(context);
        if (value.IsNumber())
        {
            // Converts the 1-based field number to a 0-based column offset, e.g. 1 selects column
            // 0 and 3 selects column 2.
            fieldIndex = (int)((NumberValue)value).Value() - 1;
        }
        else if (value != ArgumentSentinels.Empty2)
        {
            // The name match ignores case and takes the first header that matches, so duplicate
            // headers resolve to the leftmost one.
            SortKey header = value.Normalize(context);
            if (header != null)
            {
                string name = header.Text();
                for (int i = 0; i < fieldNames.Length; i++)
                {
                    if (StringHelpers.EqualsIgnoreCase(fieldNames[i], name))
                    {
                        fieldIndex = i;
                        break;
                    }
                }
            }
        }
        // A field number of 0 or less, an Empty2 argument or an unknown name all end here with
        // fieldIndex below 0.
        if (fieldIndex < 0)
        {
            return ErrorValue.ValueError;
        }
        // A field number beyond the database width, e.g. 7 in a 5-column range, is rejected here.
        if (fieldIndex >= fieldNames.Length)
        {
            return ErrorValue.ValueError;
        }
        value = ValueFactory2.ResolveCycleReference(args[2], context);
        if (value.IsFault())
        {
            return value;
        }
        if (value.DataType() != ValueKind4.Reference)
        {
            return ErrorValue.ValueError;
        }
        AreaToken criteriaArea = ((ReferenceOperand2)value).Area();
        // The criteria range needs its header row plus at least one condition row.
        if (criteriaArea.RowCount() < 2)
        {
            return ErrorValue.ValueError;
        }
        cursor = new ReferenceOperand2(CellFlags.Area, criteriaArea.CreateArea(criteriaArea.FirstRow(), criteriaArea.FirstColumn(), criteriaArea.FirstRow(), criteriaArea.LastColumn())).GetCursor(context, CellFlags.Area);
        // criteriaColumnFields maps each criteria column to a database field offset, or to -1 when
        // its header names no field. fieldCriteriaCounts counts the criteria columns per field and
        // sizes that field's matcher array in every criteria row. Two "Age" headers, for example,
        // give Age a count of 2, so one row can hold both ">10" and "<20".
        int[] criteriaColumnFields = new int[criteriaArea.ColumnCount()];
        int[] fieldCriteriaCounts = new int[fieldNames.Length];
        ArrayHelper.Fill(criteriaColumnFields, 0, criteriaColumnFields.Length, -1);
        cursor.Reset();
        while (cursor.MoveNext())
        {
            SortKey criteriaHeader = cursor.Current().Normalize(context);
            // Blank criteria headers leave their column at -1, and so do headers that match no
            // field name.
            if (criteriaHeader != null && !criteriaHeader.IsEmpty())
            {
                for (int j = 0; j < fieldNames.Length; j++)
                {
                    if (StringHelpers.EqualsIgnoreCase(criteriaHeader.Text(), fieldNames[j]))
                    {
                        criteriaColumnFields[cursor.CurrentColumn()] = j;
                        fieldCriteriaCounts[j]++;
                        break;
                    }
                }
            }
        }
        ((ComponentBase)cursor).SetFlag(true);
        // A new cursor walks only the condition rows, below the criteria header.
        cursor = new ReferenceOperand2(CellFlags.Area, criteriaArea.CreateArea(criteriaArea.FirstRow() + 1, criteriaArea.FirstColumn(), criteriaArea.LastRow(), criteriaArea.LastColumn())).GetCursor(context, CellFlags.Area);
        cursor.Reset();
        // rowActive has one flag per condition row. While the criteria are parsed, false marks a
        // row rejected by a cell under an unmatched header. During matching the same array is
        // reused per record as the set of criteria rows still satisfied.
        bool[] rowActive = new bool[cursor.RowCount()];
        ArrayHelper.Fill(rowActive, 0, rowActive.Length, true);
        // The list is pre-filled with nulls so it can be indexed by condition row. A null entry
        // means the row has no usable conditions or was rejected.
        List<ValueMatcher[][]> criteriaRows = new List<ValueMatcher[][]>(rowActive.Length);
        for (int k = 0; k < rowActive.Length; k++)
        {
            criteriaRows.Add(null);
        }
        // rowMatchers holds the current condition row's matchers, indexed by field offset; each
        // entry holds that field's matchers in the order they were read.
        ValueMatcher[][] rowMatchers = null;
        // fillCounts[field] is the next free slot in the current row's matcher array for that
        // field.
        int[] fillCounts = new int[fieldNames.Length];
        int currentRow = -1;
        // Starting min and max at the result field keeps the result column inside any later
        // trimming of the database area.
        int maxField = fieldIndex;
        int minField = fieldIndex;
        ValueFactory factory = new ValueFactory();
        while (cursor.MoveNext())
        {
            // On each new condition row the previous row is closed first: if none of its slots got
            // a matcher, it is set to null so it counts as a row without conditions.
            if (cursor.CurrentRow() != currentRow)
            {
                if (rowMatchers != null && IsEmptyCriteriaRow(rowMatchers))
                {
                    criteriaRows[currentRow] = null;
                }
                currentRow = cursor.CurrentRow();
                rowMatchers = new ValueMatcher[fieldNames.Length][];
                criteriaRows[currentRow] = rowMatchers;
            }
            // A cell under an unmatched header leaves the row alone only if it reads as a true
            // keyword. Any other content rejects the whole row. Setting rowMatchers to null makes
            // the check below skip the row's remaining cells.
            if (criteriaColumnFields[cursor.CurrentColumn()] < 0)
            {
                value = cursor.Current().Dereference(context);
                BoolValue booleanValue = value.MatchKeyword(context);
                if (booleanValue != null && booleanValue.IsTrue())
                {
                    continue;
                }
                rowActive[currentRow] = false;
                rowMatchers = null;
                criteriaRows[currentRow] = null;
                continue;
            }
            if (rowMatchers == null)
            {
                continue;
            }
            int field = criteriaColumnFields[cursor.CurrentColumn()];
            ValueMatcher[] matchers = rowMatchers[field];
            if (matchers == null)
            {
                // The array is sized for every criteria column naming this field, even if some of
                // those cells turn out to be missing.
                matchers = (rowMatchers[field] = new ValueMatcher[fieldCriteriaCounts[field]]);
                fillCounts[field] = 0;
            }
            Cell2 criterion = cursor.Current().Dereference(context);
            // A missing cell leaves its slot null, which is why later code treats a null slot as
            // the end of the filled part.
            if (criterion.IsMissing())
            {
                continue;
            }
            ValueMatcher matcher;
            if (criterion.IsText())
            {
                // An empty text criterion becomes a WildcardFilter2 with operator code 11 and an
                // empty key. MatchesBlank below checks the same code.
                if (((SortKey)criterion).IsEmpty())
                {
                    matcher = new WildcardFilter2(11, SortKey.Empty, 0, null);
                }
                else
                {
                    string criterionText = ((SortKey)criterion).Text();
                    char first = criterionText[0];
                    // Text that does not start with a comparison character and parses as text gets
                    // a suffix from the string pool before it is parsed as a criterion. Numbers
                    // and operator expressions are parsed unchanged.
                    if (first != '>' && first != '<' && first != '=' && ValueFactory2.ParseTextOperand(criterionText, context).IsText())
                    {
                        criterion = new SortKey(criterionText + StringPool.Lookup(-187752008));
                    }
                    matcher = StatisticalFunctions.ParseCriteria(criterion, context, factory);
                }
            }
            else
            {
                matcher = StatisticalFunctions.ParseCriteria(criterion, context, factory);
            }
            // Slots fill from index 0 in order, so the filled matchers are always a prefix of the
            // array.
            matchers[fillCounts[field]++] = matcher;
            // Since min and max start equal, a field cannot be both below min and above max, so
            // else-if suffices.
            if (field < minField)
            {
                minField = field;
            }
            else if (field > maxField)
            {
                maxField = field;
            }
        }
        ((ComponentBase)cursor).SetFlag(true);
        // The last condition row has no following row change to close it, so it is checked here.
        if (rowMatchers != null && IsEmptyCriteriaRow(rowMatchers))
        {
            criteriaRows[currentRow] = null;
        }
        // isEmpty stays true only when every condition row was rejected. The result is then the
        // aggregator's starting value, with no data rows read.
        bool isEmpty = true;
        int activeCount = 0;
        for (int l = 0; l < rowActive.Length; l++)
        {
            if (rowActive[l])
            {
                isEmpty = false;
                if (criteriaRows[l] == null)
                {
                    // An active row with no conditions accepts every record. Because rows are
                    // OR-ed, the whole criteria set then selects every record, and setting
                    // criteriaRows to null sends the code to the match-all path below.
                    criteriaRows = null;
                    break;
                }
                activeCount++;
            }
        }
        // Drops the header row so only data rows are scanned from here on.
        databaseArea = databaseArea.WithBounds(databaseArea.FirstRow() + 1, databaseArea.FirstColumn(), databaseArea.LastRow(), databaseArea.LastColumn());
        ICursorOps aggregator = null;
        ResultBuilder rowCollector = null;
        // With CollectRows set, matching row numbers are gathered in a ResultBuilder, which also
        // serves as the aggregator, instead of being aggregated by function.
        bool collectRows = context.Settings.CollectRows;
        if (collectRows)
        {
            rowCollector = new ResultBuilder();
            aggregator = rowCollector;
        }
        else
        {
            // The aggregator capacity is the data row count capped at 100, e.g. 5000 rows give
            // 100.
            aggregator = CreateAggregator(function, Math.Min(databaseArea.RowCount(), 100));
        }
        if (isEmpty)
        {
            // Only an unrecognized FunctionId leaves the aggregator null when rows are not being
            // collected.
            if (aggregator == null)
            {
                return ArgumentSentinels.Empty2;
            }
            return aggregator.Current();
        }
        else
        {
            // None of these arrays is read past this point.
            fieldNames = null;
            criteriaColumnFields = null;
            fillCounts = null;
            // Match-all path: the data area narrows to the result column and each cell goes
            // straight to the aggregator, or its row to the collector.
            if (criteriaRows == null)
            {
                int column = databaseArea.FirstColumn() + fieldIndex;
                databaseArea = databaseArea.WithBounds(databaseArea.FirstRow(), column, databaseArea.LastRow(), column);
                cursor = new ReferenceOperand2(CellFlags.Area, databaseArea).GetCursor(context, CellFlags.Area);
                cursor.Reset();
                while (cursor.MoveNext())
                {
                    if (collectRows)
                    {
                        rowCollector.AddRow(cursor.CurrentRow());
                        continue;
                    }
                    // A fault returned by the aggregator ends the scan and becomes the result; any
                    // other return lets the scan continue.
                    Cell2 result = aggregator.Find(cursor.Current(), context, true);
                    if (result == null || !result.IsFault())
                    {
                        continue;
                    }
                    ((ComponentBase)cursor).SetFlag(true);
                    return result;
                }
                ((ComponentBase)cursor).SetFlag(true);
                return aggregator.Current();
            }
            // Rejected rows and rows left null are dropped so the matchers see only active
            // criteria rows. rowActive keeps its original length, and the matching helpers index
            // it only up to criteriaRows.Count.
            if (activeCount < rowActive.Length)
            {
                // From here on the criteria rows are compacted, so rowActive indexes line up with
                // list positions only after it is reset to all true for each record.
                List<ValueMatcher[][]> activeRows = new List<ValueMatcher[][]>(activeCount);
                for (int l = 0; l < rowActive.Length; l++)
                {
                    if (rowActive[l] && criteriaRows[l] != null)
                    {
                        activeRows.Add(criteriaRows[l]);
                    }
                }
                criteriaRows = activeRows;
            }
            // Re-bases everything to the field span minField..maxField. For example, fields 0..5
            // with conditions on field 2 and result field 4 give a 3-column area, fieldIndex 2,
            // and counts and matcher arrays cut to 3 entries.
            if (minField > databaseArea.FirstColumn() || maxField < databaseArea.LastColumn())
            {
                fieldIndex -= minField;
                databaseArea = databaseArea.WithBounds(databaseArea.FirstRow(), databaseArea.FirstColumn() + minField, databaseArea.LastRow(), databaseArea.FirstColumn() + maxField);
                int width = maxField - minField + 1;
                for (int index = 0; index < criteriaRows.Count; index++)
                {
                    ValueMatcher[][] source = criteriaRows[index];
                    ValueMatcher[][] trimmed = new ValueMatcher[width][];
                    for (int column = minField; column <= maxField; column++)
                    {
                        ValueMatcher[] matchers = source[column];
                        // A null first slot means every criterion cell for that field was missing,
                        // so the field gets no entry. Otherwise the array is cut at its first
                        // null, e.g. [m1, null] becomes [m1].
                        if (matchers != null && matchers[0] != null)
                        {
                            if (matchers.Length > 1)
                            {
                                for (int k = 1; k < matchers.Length; k++)
                                {
                                    if (matchers[k] == null)
                                    {
                                        ValueMatcher[] shortened = new ValueMatcher[k];
                                        Array.Copy(matchers, 0, shortened, 0, k);
                                        matchers = shortened;
                                        break;
                                    }
                                }
                            }
                            trimmed[column - minField] = matchers;
                        }
                    }
                    criteriaRows[index] = trimmed;
                }
                int[] counts = new int[width];
                Array.Copy(fieldCriteriaCounts, minField, counts, 0, width);
                fieldCriteriaCounts = counts;
                maxField -= minField;
                minField = 0;
            }
            else
            {
                // Without trimming, the same normalization runs in place: arrays are cut at their
                // first null, and fields whose first slot is null are cleared.
                for (int index = 0; index < criteriaRows.Count; index++)
                {
                    ValueMatcher[][] row = criteriaRows[index];
                    for (int column = minField; column <= maxField; column++)
                    {
                        ValueMatcher[] matchers = row[column];
                        if (matchers != null && matchers[0] != null)
                        {
                            if (matchers.Length > 1)
                            {
                                for (int k = 1; k < matchers.Length; k++)
                                {
                                    if (matchers[k] == null)
                                    {
                                        ValueMatcher[] shortened = new ValueMatcher[k];
                                        Array.Copy(matchers, 0, shortened, 0, k);
                                        row[column] = shortened;
                                        break;
                                    }
                                }
                            }
                            continue;
                        }
                        row[column] = null;
                    }
                }
            }
            cursor = new ReferenceOperand2(CellFlags.Area, databaseArea).GetCursor(context, CellFlags.Area);
            cursor.Reset();
            // A data area with no cells returns the aggregator's starting value.
            if (!cursor.MoveNext())
            {
                ((ComponentBase)cursor).SetFlag(true);
                return aggregator.Current();
            }
            // Min and max start at the result field, so when they are equal every condition is on
            // the result field itself. Each result cell is then tested with MatchesFirstField
            // alone.
            if (minField == maxField)
            {
                do
                {
                    if (MatchesFirstField(criteriaRows, cursor.Current(), context))
                    {
                        if (collectRows)
                        {
                            rowCollector.AddRow(cursor.CurrentRow());
                        }
                        else
                        {
                            Cell2 result = aggregator.Find(cursor.Current(), context, true);
                            if (result != null && result.IsFault())
                            {
                                ((ComponentBase)cursor).SetFlag(true);
                                return result;
                            }
                        }
                    }
                }
                while (cursor.MoveNext());
                ((ComponentBase)cursor).SetFlag(true);
                return aggregator.Current();
            }
            // Counts the first and last columns plus each interior column that has a condition in
            // any criteria row. For example, 6 columns with conditions on columns 2 and 3 give 4.
            int usedColumns = 2;
            for (int column = databaseArea.ColumnCount() - 2; column > 0; column--)
            {
                for (int index = 0; index < criteriaRows.Count; index++)
                {
                    if (criteriaRows[index][column] != null)
                    {
                        usedColumns++;
                        break;
                    }
                }
            }
            bool matched = true;
            int matchRow = -1;
            // When that count is more than half the width, e.g. 4 of 6 since 8 > 6, and the cursor
            // is an IRangeCursor, records are matched by walking their cells in column order. The
            // cursor may jump over columns, and skipped columns are tested as blank.
            if ((usedColumns << 1) > databaseArea.ColumnCount() && cursor is IRangeCursor)
            {
                currentRow = -1;
                int nextColumn = 0;
                // From here usedColumns holds the full width, the end bound for blank-testing a
                // record's trailing skipped columns.
                usedColumns = databaseArea.ColumnCount();
                matched = false;
                value = null;
                matchRow = -1;
                while (true)
                {
                    // A change of row closes the previous record: its trailing skipped columns are
                    // tested as blank, then the record is collected or aggregated if it still
                    // matches.
                    if (cursor.CurrentRow() != currentRow)
                    {
                        // value is still null when the walk never reached the result column, and
                        // such a record is neither aggregated nor collected.
                        if (matched && value != null)
                        {
                            if (nextColumn < usedColumns)
                            {
                                // A single skipped column is tested with MatchField against
                                // Empty2, and only if that field has criteria. A longer gap goes
                                // through MatchBlankFields.
                                if (usedColumns == nextColumn + 1)
                                {
                                    if (fieldCriteriaCounts[nextColumn] > 0)
                                    {
                                        matched = MatchField(criteriaRows, ArgumentSentinels.Empty2, nextColumn, rowActive, context) > 0;
                                    }
                                }
                                else
                                {
                                    matched = MatchBlankFields(criteriaRows, nextColumn, usedColumns, rowActive) > 0;
                                }
                            }
                            if (matched)
                            {
                                if (collectRows)
                                {
                                    if (matchRow != -1)
                                    {
                                        rowCollector.AddRow(matchRow);
                                    }
                                }
                                else
                                {
                                    value = aggregator.Find(value, context, true);
                                    if (value != null && value.IsFault())
                                    {
                                        ((ComponentBase)cursor).SetFlag(true);
                                        return value;
                                    }
                                }
                            }
                        }
                        currentRow = cursor.CurrentRow();
                        nextColumn = 0;
                        value = null;
                        matchRow = -1;
                        // Every criteria row starts each record as a candidate. The match helpers
                        // clear the rows that fail and return how many remain, so a count above 0
                        // keeps the record.
                        rowActive[0] = true;
                        if (rowActive.Length > 1)
                        {
                            ArrayHelper.Fill(rowActive, 1, rowActive.Length, true);
                        }
                        matched = true;
                    }
                    int column = cursor.CurrentColumn();
                    // Columns skipped between the last visited cell and this one are tested as
                    // blank before this cell.
                    if (column > nextColumn)
                    {
                        if (column == nextColumn + 1)
                        {
                            if (fieldCriteriaCounts[nextColumn] > 0)
                            {
                                matched = MatchField(criteriaRows, ArgumentSentinels.Empty2, nextColumn, rowActive, context) > 0;
                            }
                        }
                        else
                        {
                            matched = MatchBlankFields(criteriaRows, nextColumn, column, rowActive) > 0;
                        }
                    }
                    nextColumn = column + 1;
                    if (matched)
                    {
                        // The result cell is both captured for aggregation and tested against that
                        // field's conditions.
                        if (column == fieldIndex)
                        {
                            value = cursor.Current().Dereference(context);
                            matchRow = cursor.CurrentRow();
                            matched = MatchField(criteriaRows, value, column, rowActive, context) > 0;
                        }
                        else if (column > fieldIndex && value == ArgumentSentinels.Empty2)
                        {
                            matched = false;
                        }
                        else if (fieldCriteriaCounts[column] > 0)
                        {
                            matched = (MatchField(criteriaRows, cursor.Current().Dereference(context), column, rowActive, context) > 0);
                        }
                    }
                    // On a failed record no MoveNext is called here. The loop goes on only while
                    // the cursor contains the first column of the next row.
                    if (matched)
                    {
                        if (cursor.MoveNext())
                        {
                            continue;
                        }
                        break;
                    }
                    if (!cursor.Contains(currentRow + 1, 0))
                    {
                        break;
                    }
                }
                // The last record has no following row change to close it, so the same closing
                // steps run here.
                if (matched && value != null)
                {
                    if (nextColumn < usedColumns)
                    {
                        if (usedColumns == nextColumn + 1)
                        {
                            if (fieldCriteriaCounts[nextColumn] > 0)
                            {
                                matched = MatchField(criteriaRows, ArgumentSentinels.Empty2, nextColumn, rowActive, context) > 0;
                            }
                        }
                        else
                        {
                            matched = MatchBlankFields(criteriaRows, nextColumn, usedColumns, rowActive) > 0;
                        }
                    }
                    if (matched)
                    {
                        if (collectRows)
                        {
                            if (matchRow != -1)
                            {
                                rowCollector.AddRow(matchRow);
                            }
                        }
                        else
                        {
                            value = aggregator.Find(value, context, true);
                            if (value != null && value.IsFault())
                            {
                                ((ComponentBase)cursor).SetFlag(true);
                                return value;
                            }
                        }
                    }
                }
                ((ComponentBase)cursor).SetFlag(true);
                return aggregator.Current();
            }
            // When the result field is the highest field with conditions, maxField is lowered to
            // the last column that has a condition in any criteria row. Columns past it are not
            // read per record. If no column has a condition, maxField stays at the result field.
            if (maxField == fieldIndex)
            {
                matched = false;
                for (int column = databaseArea.ColumnCount() - 1; column > -1; column--)
                {
                    for (int index = 0; index < criteriaRows.Count; index++)
                    {
                        if (criteriaRows[index][column] != null)
                        {
                            matched = true;
                            break;
                        }
                    }
                    if (matched)
                    {
                        maxField = column;
                        break;
                    }
                }
            }
            // maxField becomes an exclusive bound for the per-record column loop.
            maxField++;
            int rowCount = databaseArea.RowCount();
            // Default path: each data row is read with GetValue and tested one column at a time,
            // stopping at the first failing column.
            for (int row = 0; row < rowCount; row++)
            {
                rowActive[0] = true;
                if (rowActive.Length > 1)
                {
                    ArrayHelper.Fill(rowActive, 1, rowActive.Length, true);
                }
                matched = true;
                value = ArgumentSentinels.Empty2;
                matchRow = -1;
                for (int column = 0; column < maxField; column++)
                {
                    // Fields with no criteria column are skipped without reading the cell.
                    if (fieldCriteriaCounts[column] <= 0)
                    {
                        continue;
                    }
                    if (column == fieldIndex)
                    {
                        matchRow = row;
                        value = cursor.GetValue(row, column).Dereference(context);
                        // An empty result cell rejects the record even if conditions on it would
                        // accept a blank.
                        if (value != ArgumentSentinels.Empty2 && MatchField(criteriaRows, value, column, rowActive, context) >= 1)
                        {
                            continue;
                        }
                        matched = false;
                        break;
                    }
                    // A count below 1 means no criteria row is still satisfied, so the record is
                    // rejected.
                    if (MatchField(criteriaRows, cursor.GetValue(row, column).Dereference(context), column, rowActive, context) < 1)
                    {
                        matched = false;
                        break;
                    }
                }
                if (!matched)
                {
                    continue;
                }
                // If the loop never reached the result column, e.g. result field 4 with conditions
                // only up to field 2, the result cell is read now.
                if (value == ArgumentSentinels.Empty2)
                {
                    matchRow = row;
                    value = cursor.GetValue(row, fieldIndex);
                }
                // Records whose result cell is Empty2 are neither aggregated nor collected.
                if (value == ArgumentSentinels.Empty2)
                {
                    continue;
                }
                if (collectRows)
                {
                    if (matchRow != -1)
                    {
                        rowCollector.AddRow(matchRow);
                    }
                }
                else
                {
                    value = aggregator.Find(value, context, true);
                    if (value != null && value.IsFault())
                    {
                        ((ComponentBase)cursor).SetFlag(true);
                        return value;
                    }
                }
            }
            ((ComponentBase)cursor).SetFlag(true);
            return aggregator.Current();
        }
    }

    /// <summary>
    /// Maps the function id to the aggregator that receives the selected cells. capacity is used
    /// only for DSTDEV and DSTDEVP, and an unrecognized id gives null.
    /// </summary>
    private static ICursorOps CreateAggregator(FunctionId function, int capacity)
    {
        switch (function)
        {
            case FunctionId.DCOUNT:
                return new CountAggregator(false, false);
            case FunctionId.DCOUNTA:
                return new CountAggregator(true, false);
            case FunctionId.DGET:
                return new GetAggregator();
            case FunctionId.DMAX:
                return new AverageCollector(false, false);
            case FunctionId.DMIN:
                return new MaxCollector(false, false);
            case FunctionId.DPRODUCT:
                return new ProductAccumulator(false);
            case FunctionId.DSTDEV:
                return new StatisticAggregate(capacity, function, false);
            case FunctionId.DSTDEVP:
                return new StatisticAggregate(capacity, function, false);
            case FunctionId.DSUM:
                return new ScalarAccumulator(false);
            case FunctionId.DVAR:
                return new CountCollector(false, false, false);
            case FunctionId.DVARP:
                return new CountCollector(true, false, false);
            case FunctionId.DAVERAGE:
                return new RunningMean(false, false);
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns true when no slot of any field's matcher array holds a matcher, including when every
    /// field entry is null.
    /// </summary>
    private static bool IsEmptyCriteriaRow(ValueMatcher[][] rowMatchers)
    {
        for (int i = 0; i < rowMatchers.Length; i++)
        {
            ValueMatcher[] matchers = rowMatchers[i];
            if (matchers != null)
            {
                if (matchers[0] != null)
                {
                    return false;
                }
                if (matchers.Length > 1)
                {
                    for (int j = 1; j < matchers.Length; j++)
                    {
                        if (matchers[j] != null)
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Tests one value against field 0 of each criteria row in order. Within a row every matcher
    /// must accept the value, and the first row that fully accepts it returns true. It reads
    /// matchers[0] directly, so each row must hold a non-empty array at field 0.
    /// </summary>
    private static bool MatchesFirstField(List<ValueMatcher[][]> criteriaRows, Cell2 value, EvalContext context)
    {
        ValueMatcher[] matchers = criteriaRows[0][0];
        if (matchers[0].MatchesValue(value))
        {
            if (matchers.Length > 1)
            {
                bool allMatch = true;
                for (int i = 1; i < matchers.Length; i++)
                {
                    if (!matchers[i].MatchesValue(value))
                    {
                        allMatch = false;
                        break;
                    }
                }
                if (allMatch)
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }
        if (criteriaRows.Count > 1)
        {
            for (int j = 1; j < criteriaRows.Count; j++)
            {
                matchers = criteriaRows[j][0];
                if (matchers[0].MatchesValue(value))
                {
                    if (matchers.Length > 1)
                    {
                        bool allMatch = true;
                        for (int k = 1; k < matchers.Length; k++)
                        {
                            if (!matchers[k].MatchesValue(value))
                            {
                                allMatch = false;
                                break;
                            }
                        }
                        if (allMatch)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Tests value against one field's matchers in every criteria row still marked active. A row
    /// whose matchers reject the value is marked inactive, and a row with no matchers for the field
    /// stays active. Returns the number of rows still active. For example, with rows [true, false,
    /// true], row 0 passing and row 2 failing, it returns 1 and leaves [true, false, false].
    /// </summary>
    private static int MatchField(List<ValueMatcher[][]> criteriaRows, Cell2 value, int field, bool[] rowActive, EvalContext context)
    {
        int count = 0;
        if (rowActive[0])
        {
            count++;
            ValueMatcher[][] row = criteriaRows[0];
            if (row[field] != null)
            {
                ValueMatcher[] matchers = row[field];
                if (matchers[0].MatchesValue(value))
                {
                    if (matchers.Length > 1)
                    {
                        for (int i = 1; i < matchers.Length; i++)
                        {
                            if (!matchers[i].MatchesValue(value))
                            {
                                rowActive[0] = false;
                                count--;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    rowActive[0] = false;
                    count--;
                }
            }
        }
        if (criteriaRows.Count > 1)
        {
            for (int j = 1; j < criteriaRows.Count; j++)
            {
                if (!rowActive[j])
                {
                    continue;
                }
                count++;
                ValueMatcher[][] row = criteriaRows[j];
                if (row[field] != null)
                {
                    ValueMatcher[] matchers = row[field];
                    if (matchers[0].MatchesValue(value))
                    {
                        if (matchers.Length > 1)
                        {
                            for (int k = 1; k < matchers.Length; k++)
                            {
                                if (!matchers[k].MatchesValue(value))
                                {
                                    rowActive[j] = false;
                                    count--;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        rowActive[j] = false;
                        count--;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Like MatchField, but tests the columns from start up to end (exclusive) as blank cells using
    /// MatchesBlank. A row is marked inactive at its first matcher that rejects a blank, and the
    /// remaining columns for that row are skipped.
    /// </summary>
    private static int MatchBlankFields(List<ValueMatcher[][]> criteriaRows, int start, int end, bool[] rowActive)
    {
        int count = 0;
        if (rowActive[0])
        {
            count++;
            ValueMatcher[][] row = criteriaRows[0];
            for (int i = start; i < end; i++)
            {
                if (row[i] != null)
                {
                    ValueMatcher[] matchers = row[i];
                    if (!MatchesBlank(matchers[0]))
                    {
                        rowActive[0] = false;
                        count--;
                        break;
                    }
                    if (matchers.Length <= 1)
                    {
                        continue;
                    }
                    for (int j = 1; j < matchers.Length; j++)
                    {
                        if (!MatchesBlank(matchers[j]))
                        {
                            rowActive[0] = false;
                            count--;
                            break;
                        }
                    }
                    if (!rowActive[0])
                    {
                        break;
                    }
                }
            }
        }
        if (criteriaRows.Count > 1)
        {
            for (int k = 1; k < criteriaRows.Count; k++)
            {
                if (!rowActive[k])
                {
                    continue;
                }
                count++;
                ValueMatcher[][] row = criteriaRows[k];
                for (int i = start; i < end; i++)
                {
                    if (row[i] != null)
                    {
                        ValueMatcher[] matchers = row[i];
                        if (!MatchesBlank(matchers[0]))
                        {
                            rowActive[k] = false;
                            count--;
                            break;
                        }
                        if (matchers.Length <= 1)
                        {
                            continue;
                        }
                        for (int l = 1; l < matchers.Length; l++)
                        {
                            if (!MatchesBlank(matchers[l]))
                            {
                                rowActive[k] = false;
                                count--;
                                break;
                            }
                        }
                        if (!rowActive[k])
                        {
                            break;
                        }
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Accepts a blank for operator code 11 only when the matcher's value kind is Null, and for
    /// operator code 14 only when it is not Null. Every other operator code rejects a blank.
    /// </summary>
    private static bool MatchesBlank(ValueMatcher matcher)
    {
        if (matcher.OperatorCode() == 11)
        {
            return matcher.GetValueKind() == ValueKind4.Null;
        }
        return matcher.OperatorCode() == 14 && matcher.GetValueKind() != ValueKind4.Null;
    }
}
