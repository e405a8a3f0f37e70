using System;
using System.Data;
using System.Collections.Generic;

/// <summary>
/// Provides auto-typing for cells in a data set.
/// </summary>
internal static class ColumnTypeInferrer
{
    /// <summary>
    /// Infers type of each value in the specified data set and changes type of the underlying cells if necessary.
    /// </summary>
    /// <param name="dataSet">Data set to be processed.</param>
    internal static void InferColumnTypes(DataSet dataSet)
    {
        // Infer a type for each value in the data set.
        foreach (DataTable dataTable in dataSet.Tables)
        {
            DataColumn typeColumn = dataTable.Columns[""];

            // Ignore tables without a type information column.
            if (typeColumn == null)
                continue;

            DataTypeInferrer.ConvertSimpleContent(dataTable);

            foreach (DataColumn dataColumn in DataTypeInferrer.GetInferableColumns(dataTable, vef.embb))
            {
                // Gives, per name, an array with one slot per row, so index i matches row i.
                var types = ReadValueKinds(dataTable, typeColumn);
                var typesValues = types[dataColumn.ColumnName];
                // Clear the cells that are marked as null.
                ClearNullCells(dataTable, dataColumn, typesValues);
                // DbNull-marked cells are cleared first, so inference reads them as DBNull.
                var type = InferColumnType(dataTable, dataColumn, typesValues);
                // Change the column type if possible.
                if (type != dataColumn.DataType)
                    DataTypeInferrer.ConvertColumn(dataTable, dataColumn, type, null);
            }
        }
    }

    /// <summary>
    /// Rows with no entry for a name keep that array slot's default value.
    /// </summary>
    private static Dictionary<string, ListEntryKind[]> ReadValueKinds
        (DataTable dataTable, DataColumn typeColumn)
    {
        Dictionary<string, ListEntryKind[]> result = new Dictionary<string, ListEntryKind[]>();

        for (int i = 0; i < dataTable.Rows.Count; i++)
        {
            object val = dataTable.Rows[i][typeColumn];
            if (val != System.DBNull.Value)
            {
                foreach (ResourceKey3 type in KeyValueList.ParseEntries((string)val))
                {
                    ListEntryKind[] typeValues;
                    if (!result.TryGetValue(type.GetName(), out typeValues))
                    {
                        typeValues = new ListEntryKind[dataTable.Rows.Count];
                        result.Add(type.GetName(), typeValues);
                    }
                    typeValues[i] = type.GetProvider();
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Examples: long then double gives double, and double then long stays double. long then bool
    /// falls back to string and stops. Returns the column's own type when no item yields a type.
    /// </summary>
    private static Type InferColumnType(DataTable dataTable,
        DataColumn dataColumn, ListEntryKind[] typeValues)
    {
        Type inferredType = null;

        for (int i = 0; i < dataTable.Rows.Count; i++)
        {
            ListEntryKind type = typeValues[i];
            object val = dataTable.Rows[i][dataColumn];

            // Ignore null items.
            if (type == ListEntryKind.None && val == System.DBNull.Value)
                continue;

            // Figure out the type of the list item.
            Type itemType = (type == ListEntryKind.None)
                ? DataTypeInferrer.InferType((string)val)
                : GetValueType(type);

            // Skip empty item types
            if (itemType == null)
                continue;

            // If the item type is already covered by the inferred type, go on.
            if (IsCompatible(itemType, inferredType))
                continue;

            // Coerce common item types together.
            if (inferredType == null || IsCompatible(inferredType, itemType))
            {
                inferredType = itemType;
            }
            else
            {
                inferredType = typeof(string);
                break;
            }
        }

        return inferredType ?? dataColumn.DataType;
    }

    private static void ClearNullCells(DataTable dataTable,
        DataColumn dataColumn, ListEntryKind[] typeValues)
    {
        for (int i = 0; i < dataTable.Rows.Count; i++)
        {
            if (typeValues[i] == ListEntryKind.DbNull)
                dataTable.Rows[i][dataColumn] = System.DBNull.Value;
        }
    }

    private static Type GetValueType(ListEntryKind type)
    {
        switch (type)
        {
            case ListEntryKind.Text:
                return typeof(string);
            case ListEntryKind.Int:
            // Int and Byte both widen to long.
            case ListEntryKind.Byte:
                return typeof(long);
            case ListEntryKind.Float:
                return typeof(double);
            case ListEntryKind.Boolean:
                return typeof(bool);
            case ListEntryKind.DateTime:
                return TypeCache.DateTimeType;
            case ListEntryKind.DbNull:
                return typeof(lsa);
            // Items marked None never reach here, because their type is inferred from their text
            // instead.
            case ListEntryKind.None:
                throw new InvalidOperationException("Unexpected data value type: Any.");
            default:
                throw new InvalidOperationException("Unexpected data value type.");
        }
    }

    /// <summary>
    /// True when type1 fits under type2: the same type, long under double, or lsa under any
    /// non-null type. An lsa item is therefore replaced by the first concrete type after it.
    /// </summary>
    private static bool IsCompatible(Type type1, Type type2)
    {
        return (type2 == type1) || (type2 == typeof(double) &&
                type1 == typeof(long)) || (type2 != null && type1 == typeof(lsa));
    }
}
