/*
 * The private constructor fixes the region, table and table name, while the converter, current and
 * previous values, value type and bound flag start at their defaults and are not readonly.
 */
using System;
using System.Data;

internal sealed class DataTableBinder
{
    private readonly MergeRegion region;
    private readonly DataTable data;
    private readonly string tableName;
    private ValueConverter converter;
    private object currentValue;
    private object previousValue;
    private Type valueType;
    private bool isBound;

    //----------------------------------------------------------------------

    private DataTableBinder(MergeRegion region, DataTable data, string tableName)
    {
        this.region = region;
        this.data = data;
        this.tableName = tableName;
    }

}
