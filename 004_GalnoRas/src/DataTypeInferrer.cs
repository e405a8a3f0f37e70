/*
 * Retypes the string columns of a DataSet using per-row type annotations stored in a marker
 * column. ConvertColumnTypes visits only tables that have the column named by ColNameType, and
 * GetTypes parses that column into one CellValueKind array per data column, indexed by row. For
 * each string column from GetStringColumns, NormalizeValues first turns cells marked NULL_VALUE
 * into DBNull. ResolveType then picks one type that fits every remaining value, and the column is
 * replaced only when that type differs from its current one.
 */
using System.Data;
using System.Collections.Generic;
using System;

/// <exclude/>
internal static class DataTypeInferrer
{
    /// <summary>
    /// Name of the marker column; tables without a column of this name are skipped entirely.
    /// </summary>
    private const string ColNameType = "_700A2E7E-5DFE-4F6E-A019-73FEB95F11F0";

    /// <exclude/>
    [NameList("HashMap<String, int[]>")]
    internal static void ConvertColumnTypes(DataSet ds)
    {
        DataTable table = null;
        DataColumn convertColumn = null;

        foreach (DataTable t in ds.Tables)
        {
            table = t;
            convertColumn = table.Columns[ColNameType];
            if (convertColumn == null)
            {
                continue;
            }

            DataSetTypeConverter.ConvertSimpleContentToElements(table);

            Dictionary<string, CellValueKind[]> types = GetTypes(table, convertColumn);
            foreach (DataColumn c in DataSetTypeConverter.GetStringColumns(table, KnownContainers.ContainerGuids))
            {
                CellValueKind[] vs = types[c.ColumnName];
                NormalizeValues(table, c, vs);
                Type tp = ResolveType(table, c, vs);
                if (tp != c.DataType)
                {
                    DataSetTypeConverter.ReplaceColumnWithType(table, c, tp, null);
                }
            }
        }
    }

    /// <exclude/>
    [NameList("HashMap<String, int[]>")]
    private static Dictionary<string, CellValueKind[]> GetTypes(DataTable table, DataColumn convertColumn)
    {
        int i;
        Dictionary<string, CellValueKind[]> map = new Dictionary<string, CellValueKind[]>();
        // Each array has one slot per row, so row index i places every annotation in its row; rows
        // whose marker cell is DBNull leave their slots at the enum default.
        for (i = 0; i < table.Rows.Count; i++)
        {
            object v = table.Rows[i][convertColumn];
            if (v == DBNull.Value)
                continue;
            string s = (string)v;
            // Each parsed pair supplies a column name through GetLocation and that cell's kind
            // through GetContext.
            foreach (ResourceReference p in PairListCodec.ParsePairs(s))
            {
                CellValueKind[] vvs;
                if (!map.TryGetValue(p.GetLocation(), out vvs))
                {
                    vvs = new CellValueKind[table.Rows.Count];
                    map.Add(p.GetLocation(), vvs);
                }
                vvs[i] = p.GetContext();
            }
        }
        return map;
    }

    /// <summary>
    /// Widens across rows: a type already storable in bestType is skipped, a type that can hold
    /// bestType replaces it, and any other clash yields string and ends the scan. For long, double,
    /// long, the result is double; long then bool gives string. If no row yields a type, the column
    /// keeps its DataType.
    /// </summary>
    private static Type ResolveType(DataTable table, DataColumn c, CellValueKind[] vs)
    {
        Type bestType = null;
        for (int j = 0; j < table.Rows.Count; j++)
        {
            Type type;
            CellValueKind vType = vs[j];
            object v = table.Rows[j][c];
            if (vType == CellValueKind.NULL_VALUE || v == DBNull.Value)
            {
                continue;
            }
            // NONE means no annotation, so the type is inferred from the cell's text, and a null
            // inference is skipped.
            if (vType == CellValueKind.NONE)
            {
                type = DataSetTypeConverter.InferType((string)table.Rows[j][c]);
            }
            else
            {
                type = GetType(vType);
            }
            if (type == null || CanConvert(type, bestType))
                continue;
            if (bestType == null || CanConvert(bestType, type))
            {
                bestType = type;
            }
            else
            {
                bestType = typeof(string);
                break;
            }
        }
        if (bestType == null)
        {
            return c.DataType;
        }
        else
        {
            return bestType;
        }
    }

    private static void NormalizeValues(DataTable table, DataColumn c, CellValueKind[] vs)
    {
        for (int j = 0; j < table.Rows.Count; j++)
        {
            if (vs[j] == CellValueKind.NULL_VALUE)
            {
                table.Rows[j][c] = DBNull.Value;
            }
        }
    }

    /// <summary>
    /// INT and LONG both map to long, so mixed integer annotations never clash. NONE and NULL_VALUE
    /// throw here, but ResolveType handles both before calling this.
    /// </summary>
    private static Type GetType(CellValueKind vType)
    {
        switch (vType)
        {
            case CellValueKind.STRING:
                return typeof(string);
            case CellValueKind.INT:
            case CellValueKind.LONG:
                return typeof(long);
            case CellValueKind.DOUBLE:
                return typeof(double);
            case CellValueKind.BOOL:
                return typeof(bool);
            case CellValueKind.TEXT:
                return DateTimeTypes.DateTimeType;
            case CellValueKind.NONE:
            case CellValueKind.NULL_VALUE:
                throw new InvalidOperationException("Unknown value type.");
            default:
                throw new InvalidOperationException("Wrong value type.");
        }
    }
    /// <summary>
    /// Returns whether values of type1 can be stored in a column of type2
    /// </summary>
    private static bool CanConvert(Type type1, Type type2)
    {
        // Only long into double widens; any other pair must be the very same type.
        return type1 == type2 || (type2 == typeof(double) && type1 == typeof(long));
    }
}
