/*
 * Evaluates database-style aggregate functions (the FunctionCode cases listed in CreateAggregate)
 * over three arguments: a database reference, a field selector and a criteria reference. Evaluate
 * reads the database's first row as headers and resolves the field to a column index. It then maps
 * each criteria column to a database field and turns the criteria cells into one Condition[][] per
 * criteria row. The conditions within a criteria row must all match, while any surviving criteria
 * row is enough; this is tracked in a rowActive flag array that FilterColumn and
 * FilterBlankColumns clear while a data row is scanned. The field values of matching rows go to
 * the aggregate from CreateAggregate, or their row numbers go to an hqf collector when
 * context.aatd.aqkw is set, and aggregate.muu() gives the result.
 */
using System;
using System.Collections.Generic;

internal abstract class DatabaseFunctions
{
    /// <summary>
    /// The argument layout is args[0] database, args[1] field, args[2] criteria. Bad shapes return
    /// Defaults.acpy early. After the setup, one of four scans runs: all rows when a criteria row
    /// is empty, a single-column scan, a sparse row-by-row scan for Deferred cells, or dense access
    /// by (row, column).
    /// </summary>
    public static IPdfValue Evaluate(FunctionCode function, IPdfValue[] args, EvalContext context)
    {
        // When the evaluated database argument satisfies odi(), it is handed back unchanged and
        // nothing else is evaluated.
        IPdfValue value = jyw.catq(args[0], context);
        if (value.odi())
        {
            return value;
        }
        if (value.odm() != ValueKind.Reference)
        {
            return Defaults.acpy;
        }
        AreaRef database = ((ReferenceValue)value).afgl();
        // At least two rows are needed, one for the headers and one for data. amsb() is used as
        // the row count here and again in the dense scan.
        if (database.amsb() < 2)
        {
            return Defaults.acpy;
        }
        // There is one header slot per database column (amsa()). Slots start as string.Empty, so a
        // column that is never written still holds a non-null string for the dox.aohx comparisons.
        string[] headers = new string[database.amsa()];
        bwz.adht(headers, 0, headers.Length, string.Empty);
        // This iterates only the database's first row, from its first column amrl() to its last
        // column amrq(); ebf.aqhr wraps the result before iteration.
        IPdfArray cells = ebf.aqhr(new ReferenceValue((ModuleHandle)64, database.amre(database.amrk(), database.amrl(), database.amrk(), database.amrq())).odg(context, aft.sna((ModuleHandle)64)), context);
        // While headerPending is set, headerColumn counts the unbroken run of visited cells from
        // column 0. The first skipped column ends the run.
        bool headerPending = true;
        int headerColumn = 0;
        cells.naq();
        while (cells.nar())
        {
            if (headerPending)
            {
                // The first gap fills every slot from headerColumn onward with the ldf() cell's
                // text, and later cells overwrite only their own slot. Example: with cells visited
                // at columns 0, 1 and 3, the visit at column 3 finds 3 > 2, so slots 2.. take
                // ldf()'s text and slot 3 is then replaced by its own text.
                if (cells.nac() > headerColumn)
                {
                    headerPending = false;
                    TextValue firstText = cells.ldf().uee(context);
                    if (firstText != null && !firstText.btxy())
                    {
                        bwz.adht(headers, headerColumn, headers.Length, firstText.btxw());
                    }
                }
                else
                {
                    headerColumn++;
                }
            }
            // Every visited header cell whose text is not btxy() stores that text at its own
            // column index, nac().
            TextValue cellText = cells.ldh().uee(context);
            if (cellText != null && !cellText.btxy())
            {
                headers[cells.nac()] = cellText.btxw();
            }
        }
        ((IPdfMarker)cells).ldd(true);
        int fieldIndex = -1;
        value = args[1].odg(context);
        // A number selects the field by 1-based position. For example, 3 becomes index 2, and 0 or
        // a negative number becomes an index below zero, which the range check rejects.
        if (value.odn())
        {
            fieldIndex = (int)((dpa)value).aoil() - 1;
        }
        else if (!value.uee())
        {
            TextValue fieldText = value.uee(context);
            if (fieldText != null)
            {
                string fieldName = fieldText.btxw();
                for (int i = 0; i < headers.Length; i++)
                {
                    if (dox.aohx(headers[i], fieldName))
                    {
                        fieldIndex = i;
                        break;
                    }
                }
            }
        }
        // An unknown name leaves fieldIndex at -1, and this check catches it together with
        // positions past the last column.
        if (fieldIndex < 0 || fieldIndex >= headers.Length)
        {
            return Defaults.acpy;
        }
        // The criteria argument goes through the same odi, reference and two-row checks as the
        // database.
        value = jyw.catq(args[2], context);
        if (value.odi())
        {
            return value;
        }
        if (value.odm() != ValueKind.Reference)
        {
            return Defaults.acpy;
        }
        AreaRef criteria = ((ReferenceValue)value).afgl();
        if (criteria.amsb() < 2)
        {
            return Defaults.acpy;
        }
        // This pass reads the criteria header row, mapping each criteria column to the database
        // field whose header matches its text.
        cells = new ReferenceValue((ModuleHandle)64, criteria.amre(criteria.amrk(), criteria.amrl(), criteria.amrk(), criteria.amrq())).odg(context, aft.sna((ModuleHandle)64));
        // criteriaFields[c] is the database field index tested by criteria column c, or -1 when no
        // header matches. fieldCriteriaCounts[f] counts the criteria columns mapped to field f,
        // and it later sizes each row's Condition array for f.
        int[] criteriaFields = new int[criteria.amsa()];
        int[] fieldCriteriaCounts = new int[headers.Length];
        bwz.adht(criteriaFields, 0, criteriaFields.Length, -1);
        headerPending = true;
        headerColumn = 0;
        int currentField = -1;
        cells.naq();
        while (cells.nar())
        {
            if (headerPending)
            {
                // As in the header pass, the first gap after the unbroken run from column 0
                // resolves the ldf() text to a field. That field then owns every skipped column up
                // to the current one. Example: with header cells at columns 0 and 2, the visit at
                // column 2 maps column 1 to ldf()'s field, adds 1 to its count and moves
                // headerColumn to 3.
                if (cells.nac() > headerColumn)
                {
                    headerPending = false;
                    TextValue firstText = cells.ldf().uee(context);
                    if (firstText != null && !firstText.btxy())
                    {
                        string firstName = firstText.btxw();
                        for (int j = 0; j < headers.Length; j++)
                        {
                            if (dox.aohx(firstName, headers[j]))
                            {
                                currentField = j;
                                int column = cells.nac();
                                fieldCriteriaCounts[currentField] += column - headerColumn;
                                while (headerColumn < column)
                                {
                                    criteriaFields[headerColumn] = currentField;
                                    headerColumn++;
                                }
                                headerColumn++;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    headerColumn++;
                }
            }
            else if (currentField > -1 && cells.nac() >= headerColumn)
            {
                int column = cells.nac();
                fieldCriteriaCounts[currentField] += column - headerColumn;
                while (headerColumn < column)
                {
                    criteriaFields[headerColumn] = currentField;
                    headerColumn++;
                }
                headerColumn++;
            }
            // A visited header whose text matches a database header maps its own column directly
            // and adds one to that field's count. This can overwrite a mapping made by the gap
            // handling above.
            TextValue cellText = cells.ldh().uee(context);
            if (cellText != null && !cellText.btxy())
            {
                string cellName = cellText.btxw();
                for (int j = 0; j < headers.Length; j++)
                {
                    if (dox.aohx(cellName, headers[j]))
                    {
                        criteriaFields[cells.nac()] = j;
                        fieldCriteriaCounts[j]++;
                        break;
                    }
                }
            }
        }
        // When no gap was seen during iteration, the columns after the visited run up to
        // cells.lux() are mapped to ldf()'s field in the same way.
        if (headerPending && headerColumn < cells.lux())
        {
            TextValue firstText = cells.ldf().uee(context);
            if (firstText != null && !firstText.btxy())
            {
                string firstName = firstText.btxw();
                for (int j = 0; j < headers.Length; j++)
                {
                    if (dox.aohx(firstName, headers[j]))
                    {
                        currentField = j;
                        int end = cells.lux();
                        fieldCriteriaCounts[currentField] += end - headerColumn;
                        while (headerColumn < end)
                        {
                            criteriaFields[headerColumn] = currentField;
                            headerColumn++;
                        }
                        break;
                    }
                }
            }
        }
        ((IPdfMarker)cells).ldd(true);
        // This iterates the criteria rows below the header. The area starts one row lower (amrk()
        // + 1) and runs to the end row amrp().
        cells = ebf.aqhr(new ReferenceValue((ModuleHandle)64, criteria.amre(criteria.amrk() + 1, criteria.amrl(), criteria.amrp(), criteria.amrq())).odg(context, aft.sna((ModuleHandle)64)), context);
        // There is one flag per criteria row, and every flag starts true. A flag is cleared when
        // its row is ruled out, either here by a formula column or later by a failed condition.
        bool[] rowActive = new bool[cells.luw()];
        bwz.adht(rowActive, 0, rowActive.Length, true);
        // The list is prefilled with nulls so it can be indexed by criteria row number. A row with
        // no visited cells stays null.
        List<Condition[][]> criteriaRows = new List<Condition[][]>(rowActive.Length);
        for (int i = 0; i < rowActive.Length; i++)
        {
            criteriaRows.Add(null);
        }
        Condition[][] rowConditions = null;
        int[] fillCounts = new int[headers.Length];
        // minField and maxField start at the result field, so the range of columns kept later
        // always includes it.
        int row = -1;
        int maxField = fieldIndex;
        int minField = fieldIndex;
        // One axn instance is shared by every bul.acrk call that builds a condition.
        axn operators = new axn();
        cells.naq();
        while (cells.nar())
        {
            // When the iterator reaches a new criteria row, the previous row's slot is reset to
            // null if none of its fields received a condition. A fresh array, indexed by database
            // field, is then started.
            if (cells.nab() != row)
            {
                if (rowConditions != null && IsCriteriaRowEmpty(rowConditions))
                {
                    criteriaRows[row] = null;
                }
                row = cells.nab();
                rowConditions = new Condition[headers.Length][];
                criteriaRows[row] = rowConditions;
            }
            // A column that mapped to no field is evaluated through acqf. Unless the result is
            // non-null and awak() holds, the whole criteria row is switched off, and its later
            // cells are skipped because rowConditions is null.
            if (criteriaFields[cells.nac()] < 0)
            {
                value = cells.ldh().odg(context);
                ezl formulaResult = value.acqf(context);
                if (formulaResult == null || !formulaResult.awak())
                {
                    rowActive[row] = false;
                    rowConditions = null;
                    criteriaRows[row] = null;
                }
            }
            else if (rowConditions != null)
            {
                int field = criteriaFields[cells.nac()];
                Condition[] conditions = rowConditions[field];
                // A field's array is created at its first non-blank use, sized from
                // fieldCriteriaCounts, and its fill counter is reset for this criteria row.
                if (conditions == null)
                {
                    conditions = new Condition[fieldCriteriaCounts[field]];
                    rowConditions[field] = conditions;
                    fillCounts[field] = 0;
                }
                IPdfValue cellValue = cells.ldh().odg(context);
                // Cells for which uee() holds add no condition. A field's array can therefore keep
                // trailing null slots, which are trimmed before matching.
                if (!cellValue.uee())
                {
                    Condition condition;
                    if (cellValue.odg())
                    {
                        // Text for which btxy() holds becomes an ErrorCell condition built with
                        // type code 11.
                        if (((TextValue)cellValue).btxy())
                        {
                            condition = new ErrorCell(11, TextValue.btxj, 0, null);
                        }
                        else
                        {
                            string text = ((TextValue)cellValue).btxw();
                            char first = text[0];
                            // Text that does not start with '>', '<' or '=' and for which
                            // jyw.catm(...).odg() holds gets a StringTable suffix appended before
                            // it is parsed into a condition.
                            if (first != '>' && first != '<' && first != '=' && jyw.catm(text, context).odg())
                            {
                                cellValue = new TextValue(text + StringTable.buhs(-1669528996));
                            }
                            condition = bul.acrk(cellValue, context, operators);
                        }
                    }
                    else
                    {
                        condition = bul.acrk(cellValue, context, operators);
                    }
                    // Conditions are packed from slot 0 upward. The first null slot therefore
                    // marks the end of the field's conditions in this row.
                    conditions[fillCounts[field]++] = condition;
                    if (field < minField)
                    {
                        minField = field;
                    }
                    else if (field > maxField)
                    {
                        maxField = field;
                    }
                }
            }
        }
        ((IPdfMarker)cells).ldd(true);
        // The last criteria row gets the same emptiness check here, because no further row change
        // triggers it inside the loop.
        if (rowConditions != null && IsCriteriaRowEmpty(rowConditions))
        {
            criteriaRows[row] = null;
        }
        // An active criteria row that has no conditions means every data row matches. In that case
        // criteriaRows becomes null and the per-row matching is skipped entirely. noActiveRows
        // stays true only when every criteria row was switched off.
        bool noActiveRows = true;
        int activeRowCount = 0;
        for (row = 0; row < rowActive.Length; row++)
        {
            if (rowActive[row])
            {
                noActiveRows = false;
                if (criteriaRows[row] == null)
                {
                    criteriaRows = null;
                    break;
                }
                activeRowCount++;
            }
        }
        // From here on the database area excludes its header row.
        database = database.amrg(database.amrk() + 1, database.amrl(), database.amrp(), database.amrq());
        IPdfSetter aggregate = null;
        hqf rowCollector = null;
        // With context.aatd.aqkw set, matching rows are only recorded through rowCollector.blua
        // and no values are aggregated.
        bool collectRows = context.aatd.aqkw;
        if (collectRows)
        {
            rowCollector = new hqf();
            aggregate = rowCollector;
        }
        else
        {
            // The row count given to CreateAggregate is capped at 100. For example, a 5000-row
            // database passes 100.
            aggregate = CreateAggregate(function, Math.Min(database.amsb(), 100));
        }
        // With every criteria row ruled out, nothing can match, so the aggregate's empty result is
        // returned. kew.cccb is returned instead when CreateAggregate had no aggregate for the
        // function.
        if (noActiveRows)
        {
            if (aggregate == null)
            {
                return kew.cccb;
            }
            return aggregate.muu();
        }
        headers = null;
        criteriaFields = null;
        fillCounts = null;
        // Match-all path: the area is cut down to the single result column, and each of its cells
        // is fed to the aggregate. The scan stops with the returned value as soon as it satisfies
        // odi().
        if (criteriaRows == null)
        {
            int fieldColumn = database.amrl() + fieldIndex;
            database = database.amrg(database.amrk(), fieldColumn, database.amrp(), fieldColumn);
            cells = new ReferenceValue((ModuleHandle)64, database).odg(context, aft.sna((ModuleHandle)64));
            cells.naq();
            while (cells.nar())
            {
                if (collectRows)
                {
                    rowCollector.blua(cells.nab());
                    continue;
                }
                value = aggregate.muu(cells.ldh(), context, true);
                if (value != null && value.odi())
                {
                    ((IPdfMarker)cells).ldd(true);
                    return value;
                }
            }
            ((IPdfMarker)cells).ldd(true);
            return aggregate.muu();
        }
        // When some criteria rows are inactive, the list is compacted to the active, non-null
        // rows. List index j then no longer matches the original row number, but only
        // rowActive[0..Count-1] is read from here on, and those flags are reset for each data row.
        if (activeRowCount < rowActive.Length)
        {
            List<Condition[][]> activeRows = new List<Condition[][]>(activeRowCount);
            for (int k = 0; k < rowActive.Length; k++)
            {
                if (rowActive[k] && criteriaRows[k] != null)
                {
                    activeRows.Add(criteriaRows[k]);
                }
            }
            criteriaRows = activeRows;
        }
        // The database columns are narrowed to minField..maxField, and every index is shifted down
        // by minField. Example: with minField 1, maxField 3 and fieldIndex 2, width is 3,
        // fieldIndex becomes 1, and field 3's conditions move to slot 2.
        if (minField > database.amrl() || maxField < database.amrq())
        {
            fieldIndex -= minField;
            database = database.amrg(database.amrk(), database.amrl() + minField, database.amrp(), database.amrl() + maxField);
            int width = maxField - minField + 1;
            for (row = 0; row < criteriaRows.Count; row++)
            {
                rowConditions = criteriaRows[row];
                Condition[][] narrowed = new Condition[width][];
                for (int field = minField; field <= maxField; field++)
                {
                    Condition[] conditions = rowConditions[field];
                    // A field whose first slot is null had criteria columns, but each of them was
                    // blank in this row. It is left out, so it places no constraint.
                    if (conditions == null || conditions[0] == null)
                    {
                        continue;
                    }
                    // This trims at the first null. Because fills are packed, this removes exactly
                    // the slots left by blank criteria cells.
                    if (conditions.Length > 1)
                    {
                        for (int k = 1; k < conditions.Length; k++)
                        {
                            if (conditions[k] == null)
                            {
                                Condition[] trimmed = new Condition[k];
                                Array.Copy(conditions, 0, trimmed, 0, k);
                                conditions = trimmed;
                                break;
                            }
                        }
                    }
                    narrowed[field - minField] = conditions;
                }
                criteriaRows[row] = narrowed;
            }
            int[] narrowedCounts = new int[width];
            Array.Copy(fieldCriteriaCounts, minField, narrowedCounts, 0, width);
            fieldCriteriaCounts = narrowedCounts;
            maxField -= minField;
            minField = 0;
        }
        else
        {
            // Without narrowing, the same cleanup is done in place: empty arrays become null and
            // partly filled ones are trimmed.
            for (row = 0; row < criteriaRows.Count; row++)
            {
                rowConditions = criteriaRows[row];
                for (int field = minField; field <= maxField; field++)
                {
                    Condition[] conditions = rowConditions[field];
                    if (conditions == null || conditions[0] == null)
                    {
                        rowConditions[field] = null;
                        continue;
                    }
                    if (conditions.Length <= 1)
                    {
                        continue;
                    }
                    for (int k = 1; k < conditions.Length; k++)
                    {
                        if (conditions[k] == null)
                        {
                            Condition[] trimmed = new Condition[k];
                            Array.Copy(conditions, 0, trimmed, 0, k);
                            rowConditions[field] = trimmed;
                            break;
                        }
                    }
                }
            }
        }
        // The (possibly narrowed) data area is reopened, wrapped by ebf.aqhr, for the matching
        // scans.
        cells = ebf.aqhr(new ReferenceValue((ModuleHandle)64, database).odg(context, aft.sna((ModuleHandle)64)), context);
        cells.naq();
        // A data area that yields no cells gives the aggregate's empty result.
        if (!cells.nar())
        {
            ((IPdfMarker)cells).ldd(true);
            return aggregate.muu();
        }
        // When minField equals maxField, the kept range is only the result column. Each visited
        // cell is then tested against slot 0 of every criteria row, and any criteria row matching
        // the cell is enough.
        if (minField == maxField)
        {
            while (true)
            {
                if (MatchesAnyCriteriaRow(criteriaRows, cells.ldh(), context))
                {
                    if (collectRows)
                    {
                        rowCollector.blua(cells.nab());
                    }
                    else
                    {
                        value = aggregate.muu(cells.ldh(), context, true);
                        if (value != null && value.odi())
                        {
                            ((IPdfMarker)cells).ldd(true);
                            return value;
                        }
                    }
                }
                if (!cells.nar())
                {
                    ((IPdfMarker)cells).ldd(true);
                    return aggregate.muu();
                }
            }
        }
        // usedFields counts the inner columns (1 to amsa()-2) that carry a condition in some
        // criteria row, plus 2. Example: 6 columns with conditions on columns 2 and 4 give 4, and
        // 4 * 2 > 6 selects the sparse scan when the cells are Deferred.
        int usedFields = 2;
        for (int field = database.amsa() - 2; field > 0; field--)
        {
            for (row = 0; row < criteriaRows.Count; row++)
            {
                if (criteriaRows[row][field] != null)
                {
                    usedFields++;
                    break;
                }
            }
        }
        bool matched = true;
        int matchRow = -1;
        // Sparse scan: cells arrive row by row and may skip blank ones. A skipped single column is
        // tested with kew.cccb through FilterColumn. A longer skipped run is tested with
        // FilterBlankColumns. A failing row is abandoned by jumping to the next row.
        if (usedFields * 2 > database.amsa() && cells is Deferred)
        {
            row = -1;
            int nextField = 0;
            usedFields = database.amsa();
            matched = false;
            value = null;
            matchRow = -1;
            while (true)
            {
                if (cells.nab() != row)
                {
                    // On a row change, the previous row is finished. The columns after its last
                    // visited cell, up to the full width held in usedFields, are checked as
                    // blanks, and then the row's result value goes to the collector or the
                    // aggregate.
                    if (matched && value != null)
                    {
                        if (nextField < usedFields)
                        {
                            if (usedFields == nextField + 1)
                            {
                                if (fieldCriteriaCounts[nextField] > 0)
                                {
                                    matched = FilterColumn(criteriaRows, kew.cccb, nextField, rowActive, context) > 0;
                                }
                            }
                            else
                            {
                                matched = FilterBlankColumns(criteriaRows, nextField, usedFields, rowActive) > 0;
                            }
                        }
                        if (matched)
                        {
                            if (collectRows)
                            {
                                if (matchRow != -1)
                                {
                                    rowCollector.blua(matchRow);
                                }
                            }
                            else
                            {
                                value = aggregate.muu(value, context, true);
                                if (value != null && value.odi())
                                {
                                    ((IPdfMarker)cells).ldd(true);
                                    return value;
                                }
                            }
                        }
                    }
                    row = cells.nab();
                    nextField = 0;
                    value = null;
                    matchRow = -1;
                    // Each data row starts with every remaining criteria row active.
                    rowActive[0] = true;
                    if (rowActive.Length > 1)
                    {
                        bwz.adht(rowActive, 1, rowActive.Length, true);
                    }
                    matched = true;
                }
                int column = cells.nac();
                // Example: nextField 2 and column 5 mean columns 2 to 4 were skipped, so
                // FilterBlankColumns tests them. With column 3, only column 2 is tested, as
                // kew.cccb through FilterColumn.
                if (column > nextField)
                {
                    if (column == nextField + 1)
                    {
                        if (fieldCriteriaCounts[nextField] > 0)
                        {
                            matched = FilterColumn(criteriaRows, kew.cccb, nextField, rowActive, context) > 0;
                        }
                    }
                    else
                    {
                        matched = FilterBlankColumns(criteriaRows, nextField, column, rowActive) > 0;
                    }
                }
                nextField = column + 1;
                if (matched)
                {
                    // The result column's value and row are stored, and the value is also checked
                    // against any conditions on that column.
                    if (column == fieldIndex)
                    {
                        value = cells.ldh().odg(context);
                        matchRow = cells.nab();
                        matched = FilterColumn(criteriaRows, value, column, rowActive, context) > 0;
                    }
                    else if (column > fieldIndex && (value == null || value.uee()))
                    {
                        matched = false;
                    }
                    else if (fieldCriteriaCounts[column] > 0)
                    {
                        matched = FilterColumn(criteriaRows, cells.ldh().odg(context), column, rowActive, context) > 0;
                    }
                }
                if (matched)
                {
                    if (cells.nar())
                    {
                        continue;
                    }
                }
                else if (cells.luv(row + 1, 0))
                {
                    continue;
                }
                break;
            }
            // The last data row is finished here, using the same trailing-blank check and
            // aggregation as a row change.
            if (matched && value != null)
            {
                if (nextField < usedFields)
                {
                    if (usedFields == nextField + 1)
                    {
                        if (fieldCriteriaCounts[nextField] > 0)
                        {
                            matched = FilterColumn(criteriaRows, kew.cccb, nextField, rowActive, context) > 0;
                        }
                    }
                    else
                    {
                        matched = FilterBlankColumns(criteriaRows, nextField, usedFields, rowActive) > 0;
                    }
                }
                if (matched)
                {
                    if (collectRows)
                    {
                        if (matchRow != -1)
                        {
                            rowCollector.blua(matchRow);
                        }
                    }
                    else
                    {
                        value = aggregate.muu(value, context, true);
                        if (value != null && value.odi())
                        {
                            ((IPdfMarker)cells).ldd(true);
                            return value;
                        }
                    }
                }
            }
            ((IPdfMarker)cells).ldd(true);
            return aggregate.muu();
        }
        // In the dense scan, when the result field is the highest field kept, maxField drops to
        // the last column that any criteria row constrains. For example, constraints only on
        // columns 0 and 1 with the result in column 4 give maxField 1, so columns 2 and 3 are
        // never read.
        if (maxField == fieldIndex)
        {
            matched = false;
            for (int field = database.amsa() - 1; field > -1; field--)
            {
                for (row = 0; row < criteriaRows.Count; row++)
                {
                    if (criteriaRows[row][field] != null)
                    {
                        matched = true;
                        break;
                    }
                }
                if (matched)
                {
                    maxField = field;
                    break;
                }
            }
        }
        // maxField now serves as an exclusive bound for the column loop.
        maxField++;
        int rowCount = database.amsb();
        for (row = 0; row < rowCount; row++)
        {
            rowActive[0] = true;
            if (rowActive.Length > 1)
            {
                bwz.adht(rowActive, 1, rowActive.Length, true);
            }
            matched = true;
            value = kew.cccb;
            matchRow = -1;
            int field = 0;
            while (field < maxField)
            {
                // Only columns that have criteria columns mapped to them are read. Each read
                // column must leave at least one criteria row active.
                if (fieldCriteriaCounts[field] > 0)
                {
                    // The result column is read here only when it carries conditions. Its value
                    // must not satisfy uee() and must pass its conditions.
                    if (field == fieldIndex)
                    {
                        matchRow = row;
                        value = cells.luu(row, field).odg(context);
                        if (!value.uee() && FilterColumn(criteriaRows, value, field, rowActive, context) >= 1)
                        {
                            field++;
                            continue;
                        }
                        matched = false;
                        break;
                    }
                    if (FilterColumn(criteriaRows, cells.luu(row, field).odg(context), field, rowActive, context) < 1)
                    {
                        matched = false;
                        break;
                    }
                }
                field++;
            }
            if (matched)
            {
                // When value satisfies uee(), the result cell is fetched directly with luu(row,
                // fieldIndex). This cell is passed on without odg(context).
                if (value.uee())
                {
                    matchRow = row;
                    value = cells.luu(row, fieldIndex);
                }
                if (!value.uee())
                {
                    if (collectRows)
                    {
                        if (matchRow != -1)
                        {
                            rowCollector.blua(matchRow);
                        }
                    }
                    else
                    {
                        value = aggregate.muu(value, context, true);
                        if (value != null && value.odi())
                        {
                            ((IPdfMarker)cells).ldd(true);
                            return value;
                        }
                    }
                }
            }
        }
        ((IPdfMarker)cells).ldd(true);
        return aggregate.muu();
    }

    /// <summary>
    /// Maps each listed FunctionCode to its aggregate instance; any other code gives null. DSTDEV
    /// and DSTDEVP share DeviationAggregate, which receives the function code and the capped row
    /// count.
    /// </summary>
    private static IPdfSetter CreateAggregate(FunctionCode function, int rowCount)
    {
        switch (function)
        {
            case FunctionCode.DCOUNT:
                return new csb(false, false);
            case FunctionCode.DCOUNTA:
                return new csb(true, false);
            case FunctionCode.DVAR:
                return new etn(false, false, false);
            case FunctionCode.DVARP:
                return new etn(true, false, false);
            case FunctionCode.DMAX:
                return new kcu(false, false);
            case FunctionCode.DMIN:
                return new wt(false, false);
            case FunctionCode.DSTDEV:
            case FunctionCode.DSTDEVP:
                return new DeviationAggregate(rowCount, function, false);
            case FunctionCode.DGET:
                return new gst();
            case FunctionCode.DSUM:
                return new zq(false);
            case FunctionCode.DPRODUCT:
                return new bmb(false);
            case FunctionCode.DAVERAGE:
                return new bft(false, false);
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns true only when every field's array is null or holds nothing but null slots. Example:
    /// [null, [null, null]] counts as empty, while [null, [null, c]] does not.
    /// </summary>
    private static bool IsCriteriaRowEmpty(Condition[][] rowConditions)
    {
        for (int i = 0; i < rowConditions.Length; i++)
        {
            Condition[] conditions = rowConditions[i];
            if (conditions != null)
            {
                if (conditions[0] != null)
                {
                    return false;
                }
                if (conditions.Length > 1)
                {
                    for (int j = 1; j < conditions.Length; j++)
                    {
                        if (conditions[j] != null)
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
    /// Tests one value against slot 0 of each criteria row in list order and returns true at the
    /// first row whose conditions all match it. Every row must have a non-null array with a
    /// non-null first slot at index 0.
    /// </summary>
    private static bool MatchesAnyCriteriaRow(List<Condition[][]> criteriaRows, IPdfValue value, EvalContext context)
    {
        Condition[] conditions = criteriaRows[0][0];
        if (conditions[0].Matches(value))
        {
            if (conditions.Length > 1)
            {
                bool allMatch = true;
                for (int i = 1; i < conditions.Length; i++)
                {
                    if (!conditions[i].Matches(value))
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
                conditions = criteriaRows[j][0];
                if (conditions[0].Matches(value))
                {
                    if (conditions.Length > 1)
                    {
                        bool allMatch = true;
                        for (int i = 1; i < conditions.Length; i++)
                        {
                            if (!conditions[i].Matches(value))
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
    /// Applies one column's value to every still-active criteria row. A row that has conditions on
    /// this field is switched off unless all of them match. The return value counts the rows still
    /// active, including those with no condition on the field. Example: with two active rows where
    /// only row 0's condition fails, row 0 is cleared and 1 is returned, so the data row can still
    /// match through row 1.
    /// </summary>
    private static int FilterColumn(List<Condition[][]> criteriaRows, IPdfValue value, int field, bool[] rowActive, EvalContext context)
    {
        int activeCount = 0;
        if (rowActive[0])
        {
            activeCount++;
            Condition[][] rowConditions = criteriaRows[0];
            if (rowConditions[field] != null)
            {
                Condition[] conditions = rowConditions[field];
                if (conditions[0].Matches(value))
                {
                    if (conditions.Length > 1)
                    {
                        for (int i = 1; i < conditions.Length; i++)
                        {
                            if (!conditions[i].Matches(value))
                            {
                                rowActive[0] = false;
                                activeCount--;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    rowActive[0] = false;
                    activeCount--;
                }
            }
        }
        if (criteriaRows.Count > 1)
        {
            for (int j = 1; j < criteriaRows.Count; j++)
            {
                if (rowActive[j])
                {
                    activeCount++;
                    Condition[][] rowConditions = criteriaRows[j];
                    if (rowConditions[field] != null)
                    {
                        Condition[] conditions = rowConditions[field];
                        if (conditions[0].Matches(value))
                        {
                            if (conditions.Length > 1)
                            {
                                for (int i = 1; i < conditions.Length; i++)
                                {
                                    if (!conditions[i].Matches(value))
                                    {
                                        rowActive[j] = false;
                                        activeCount--;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            rowActive[j] = false;
                            activeCount--;
                        }
                    }
                }
            }
        }
        return activeCount;
    }

    /// <summary>
    /// Applies a run of skipped columns, start up to end exclusive, to every active criteria row. A
    /// row survives only if every condition it holds for those columns passes IsBlankCriterion. The
    /// first failing column clears the row and stops its check. The return value counts the rows
    /// left active.
    /// </summary>
    private static int FilterBlankColumns(List<Condition[][]> criteriaRows, int start, int end, bool[] rowActive)
    {
        int activeCount = 0;
        if (rowActive[0])
        {
            activeCount++;
            Condition[][] rowConditions = criteriaRows[0];
            for (int i = start; i < end; i++)
            {
                if (rowConditions[i] != null)
                {
                    Condition[] conditions = rowConditions[i];
                    if (IsBlankCriterion(conditions[0]))
                    {
                        if (conditions.Length <= 1)
                        {
                            continue;
                        }
                        for (int j = 1; j < conditions.Length; j++)
                        {
                            if (!IsBlankCriterion(conditions[j]))
                            {
                                rowActive[0] = false;
                                activeCount--;
                                break;
                            }
                        }
                        if (rowActive[0])
                        {
                            continue;
                        }
                        break;
                    }
                    rowActive[0] = false;
                    activeCount--;
                    break;
                }
            }
        }
        if (criteriaRows.Count > 1)
        {
            for (int k = 1; k < criteriaRows.Count; k++)
            {
                if (rowActive[k])
                {
                    activeCount++;
                    Condition[][] rowConditions = criteriaRows[k];
                    for (int i = start; i < end; i++)
                    {
                        if (rowConditions[i] != null)
                        {
                            Condition[] conditions = rowConditions[i];
                            if (IsBlankCriterion(conditions[0]))
                            {
                                if (conditions.Length <= 1)
                                {
                                    continue;
                                }
                                for (int j = 1; j < conditions.Length; j++)
                                {
                                    if (!IsBlankCriterion(conditions[j]))
                                    {
                                        rowActive[k] = false;
                                        activeCount--;
                                        break;
                                    }
                                }
                                if (rowActive[k])
                                {
                                    continue;
                                }
                                break;
                            }
                            rowActive[k] = false;
                            activeCount--;
                            break;
                        }
                    }
                }
            }
        }
        return activeCount;
    }

    /// <summary>
    /// FilterBlankColumns uses this test for skipped columns. It is true for type code 11 with a
    /// ValueKind.Null operand, or for type code 14 with an operand that is not ValueKind.Null.
    /// </summary>
    private static bool IsBlankCriterion(Condition condition)
    {
        if (condition.GetTypeCode() != 11)
        {
            return condition.GetTypeCode() == 14 && condition.GetOperandType() != ValueKind.Null;
        }
        return condition.GetOperandType() == ValueKind.Null;
    }
}
