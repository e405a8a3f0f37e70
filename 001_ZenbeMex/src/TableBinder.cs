/*
 * Holds a row adapter, a DataTable and the table's name, all fixed by the private constructor. The
 * member kind, both values, the type and the bound flag start at their defaults.
 */
using System;
using System.Data;

internal sealed class TableBinder
{
    private readonly RowAdapter adapter;
    private readonly DataTable table;
    private readonly string tableName;
    private MemberKind2 memberKind;
    private object firstValue;
    private object secondValue;
    private Type valueType;
    private bool isBound;

    private TableBinder(RowAdapter adapter, DataTable table, string tableName)
    {
        this.adapter = adapter;
        this.table = table;
        this.tableName = tableName;
    }
}
