/*
 * Replaces the string columns of every table in a DataSet with typed columns when all of a
 * column's non-empty values parse as one candidate type. InferColumnTypesFrom first turns each
 * table's SimpleContent columns into Element columns. It then picks the string columns that are
 * not hidden and not part of a unique or foreign-key constraint. DetectType tries the candidates
 * in array order, and ConvertColumn swaps in a typed column under the same name. An optional
 * IDateParser replaces the default date parsing for both detection and conversion.
 */
using System;
using System.Collections.Generic;
using System.Data;

internal static class DataTypeInferrer
{
    internal static void InferColumnTypes(DataSet dataSet)
    {
        DataTypeInferrer.InferColumnTypes(dataSet, null);
    }
    internal static void InferColumnTypes(DataSet dataSet, DataTypeInferrer.IDateParser dateParser)
    {
        // DefaultTypes sets the priority, so integers become long even though double would also
        // accept them.
        DataTypeInferrer.InferColumnTypesFrom(dataSet, DataTypeInferrer.DefaultTypes, dateParser);
    }
    internal static void InferColumnTypesFrom(DataSet dataSet, Type[] types, DataTypeInferrer.IDateParser dateParser)
    {
        foreach (DataTable dataTable in dataSet.Tables)
        {
            DataTypeInferrer.ConvertSimpleContent(dataTable);
            // An empty exclusion array means no column is skipped by name.
            foreach (DataColumn dataColumn in DataTypeInferrer.GetInferableColumns(dataTable, new string[0]))
            {
                // The result is null for a column with no non-empty values or one that no
                // candidate fits, and such a column stays a string column.
                Type type = DataTypeInferrer.DetectType(dataTable.Rows, dataColumn, types, dateParser);
                if (type != null)
                {
                    DataTypeInferrer.ConvertColumn(dataTable, dataColumn, type, dateParser);
                }
            }
        }
    }
    /// <summary>
    /// Passing null for excluded has the same effect as an empty array. Names are matched through
    /// ArrayUtil2.ctkt.
    /// </summary>
    internal static List<DataColumn> GetInferableColumns(DataTable table, string[] excluded)
    {
        List<DataColumn> list = new List<DataColumn>(table.Columns.Count);
        foreach (DataColumn dataColumn in table.Columns)
        {
            // Constrained columns are left alone because ConvertColumn removes the old column, and
            // a DataTable refuses to remove a column that is still part of a constraint.
            if (dataColumn.DataType == typeof(string) && dataColumn.ColumnMapping != MappingType.Hidden && !DataTypeInferrer.IsConstrained(dataColumn, table.Constraints))
            {
                if (excluded == null || !ArrayUtil2.ctkt(excluded, dataColumn.ColumnName))
                {
                    list.Add(dataColumn);
                }
            }
        }
        return list;
    }
    internal static void ConvertSimpleContent(DataTable table)
    {
        foreach (DataColumn dataColumn in table.Columns)
        {
            if (dataColumn.ColumnMapping == MappingType.SimpleContent)
            {
                dataColumn.ColumnMapping = MappingType.Element;
            }
        }
    }
    private static bool IsConstrained(DataColumn column, ConstraintCollection constraints)
    {
        // A UniqueConstraint covers primary keys. For a ForeignKeyConstraint, Columns are the
        // child-side columns.
        foreach (Constraint constraint in constraints)
        {
            UniqueConstraint uniqueConstraint = constraint as UniqueConstraint;
            if (uniqueConstraint != null && Array.IndexOf<DataColumn>(uniqueConstraint.Columns, column) >= 0)
            {
                return true;
            }
            ForeignKeyConstraint foreignKeyConstraint = constraint as ForeignKeyConstraint;
            if (foreignKeyConstraint != null && Array.IndexOf<DataColumn>(foreignKeyConstraint.Columns, column) >= 0)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the first candidate that parses every non-empty value, for example "1" and "2.5"
    /// fail long on "2.5" and then pass double. The scan for a candidate stops at its first
    /// failure.
    /// </summary>
    private static Type DetectType(DataRowCollection rows, DataColumn column, Type[] types, DataTypeInferrer.IDateParser dateParser)
    {
        foreach (Type type in types)
        {
            bool hasValue = false;
            bool allParsed = true;
            foreach (object obj in rows)
            {
                object value = ((DataRow)obj)[column];
                if (value != DBNull.Value && !((string)value == string.Empty))
                {
                    hasValue = true;
                    allParsed = DataTypeInferrer.CanParseAs((string)value, type, dateParser);
                    if (!allParsed)
                    {
                        break;
                    }
                }
            }
            // hasValue does not depend on the candidate, so a column that is all DBNull or empty
            // returns null on the first candidate without trying the rest.
            if (!hasValue)
            {
                return null;
            }
            if (allParsed)
            {
                return type;
            }
        }
        return null;
    }
    /// <summary>
    /// Infers the type of a single string. The date candidate is skipped, so "42" gives long, "4.2"
    /// gives double and date-like text falls back to string. Null or empty text gives null.
    /// </summary>
    internal static Type InferType(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        foreach (Type type in DataTypeInferrer.DefaultTypes)
        {
            if (type != gej.blfv && DataTypeInferrer.CanParseAs(text, type, null))
            {
                return type;
            }
        }
        return typeof(string);
    }
    internal static bool CanParseAs(string text, Type type, DataTypeInferrer.IDateParser dateParser)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        if (type == typeof(long))
        {
            return DataTypeInferrer.IsInRange(text, long.MinValue, long.MaxValue);
        }
        if (type == typeof(double))
        {
            // Any text for which ParseDouble does not return NaN counts as a double.
            return !double.IsNaN(NumberFormatter3.ParseDouble(text));
        }
        if (type == typeof(bool))
        {
            // Only the two table strings that brpw matches are accepted as booleans.
            return StringHelper.brpw(text, StringTable2.Lookup(-2076897078)) || StringHelper.brpw(text, StringTable2.Lookup(-2076897058));
        }
        // Parsing relies on DateTime.MinValue as the failure result, so text that really denotes
        // that date is rejected.
        return type == gej.blfv && DataTypeInferrer.ParseDate(text, dateParser) != DateTime.MinValue;
    }
    private static bool IsInRange(string text, long min, long max)
    {
        // A dxhf result of long.MinValue is treated as a failure, so the text for long.MinValue
        // itself is rejected. With the full-range bounds callers pass here, that is the only
        // effective check.
        long num = NumberFormatter3.dxhf(text);
        return num != long.MinValue && num >= min && num <= max;
    }
    /// <summary>
    /// Expects text that CanParseAs has accepted for the same type. Empty text becomes DBNull.
    /// </summary>
    private static object ConvertValue(string text, Type type, DataTypeInferrer.IDateParser dateParser)
    {
        if (string.IsNullOrEmpty(text))
        {
            return DBNull.Value;
        }
        if (type == typeof(long))
        {
            return NumberFormatter3.dxhf(text);
        }
        if (type == typeof(double))
        {
            return NumberFormatter3.ParseDouble(text);
        }
        if (type == typeof(bool))
        {
            // True only for the first of the two accepted strings, so the second maps to false.
            return StringHelper.brpw(text, StringTable2.Lookup(-2076897078));
        }
        if (type == gej.blfv)
        {
            return gej.blfw(DataTypeInferrer.ParseDate(text, dateParser));
        }
        return null;
    }
    private static DateTime ParseDate(string text, DataTypeInferrer.IDateParser dateParser)
    {
        if (dateParser == null)
        {
            // With no parser supplied, the default parse through dxgo is used.
            return NumberFormatter3.dxgo(text, true);
        }
        return dateParser.ParseDateTime(text);
    }
    /// <summary>
    /// Expects every non-empty value to parse as type, which DetectType ensures. The typed column
    /// is added at the end of the table, so the column's ordinal position changes.
    /// </summary>
    internal static void ConvertColumn(DataTable table, DataColumn column, Type type, DataTypeInferrer.IDateParser dateParser)
    {
        string columnName = column.ColumnName;
        // Column names must be unique within a table, so the old column gets a random name first
        // to free its name for the typed column.
        column.ColumnName = Guid.NewGuid().ToString();
        DataColumn dataColumn = table.Columns.Add(columnName, type);
        foreach (DataRow dataRow in table.Rows)
        {
            object obj = dataRow[column];
            if (obj != DBNull.Value)
            {
                dataRow[dataColumn] = DataTypeInferrer.ConvertValue((string)obj, type, dateParser);
            }
            else
            {
                // DBNull is copied unchanged. Empty strings become DBNull through ConvertValue.
                dataRow[dataColumn] = obj;
            }
        }
        // Removing the old column only after every row is copied keeps the source values readable
        // during the loop.
        table.Columns.Remove(column);
    }
    private static readonly Type[] DefaultTypes = new Type[]
    {
        typeof(long),
        typeof(double),
        typeof(bool),
        gej.blfv
    };
    /// <summary>
    /// A parser should return DateTime.MinValue for text that is not a date, because CanParseAs and
    /// ParseDate treat that value as failure.
    /// </summary>
    internal interface IDateParser
    {
        DateTime ParseDateTime(string text);
    }
}
