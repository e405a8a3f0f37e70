/*
 * Presents one DataRow as a read-only set of values, read by column position or name, that can
 * also lead on to related rows. Each member fetches the row afresh through the abstract GetDataRow
 * rather than caching it. Name lookups try the real column names first. They then fall back to
 * identifier forms of those names, built lazily once.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;

internal abstract class DataRowBinderBase : ValueCollectionBase, IAttributeSet, IStateToggle
{
    protected DataRowBinderBase(string name)
    {
        this.name = name;
    }

    string IAttributeSet.Label
    {
        get
        {
            return this.name;
        }
    }

    bool IAttributeSet.IsReadOnly
    {
        get
        {
            return true;
        }
    }
    
    bool IAttributeSet.TryGetAt(int index, out object value)
    {
        // Valid positions run from zero to ColumnCount minus one. Any other index gives null and
        // false instead of throwing.
        if (index >= 0 && index < ColumnCount)
        {
            value = this.GetRow()[index];
            return true;
        }
        value = null;
        return false;
    }

    bool IAttributeSet.TryGetByName(string columnName, out object value)
    {
        return PathHelpers.TryGetByName(this, columnName, out value);
    }

    int IAttributeSet.IndexOf(string columnName)
    {
        int index = this.GetRow().Table.Columns.IndexOf(columnName);
        if (index != -1)
        {
            return index;
        }
        // A name that matches no column as given is retried against the identifier forms of the
        // column names.
        this.EnsureColumnIdentifiers();
        return ArrayUtil2.IndexOf(this.columnIdentifiers, columnName);
    }

    public int ColumnCount
    {
        get
        {
            return this.GetRow().Table.Columns.Count;
        }
    }

    IAttributeSet IAttributeSet.WithFlag(string tableName, bool relatedOnly)
    {
        DataRow row = this.GetRow();
        DataTable table = row.Table;
        DataSet dataSet = table.DataSet;
        // A row whose table belongs to no DataSet has no relations or other tables to follow.
        if (dataSet == null)
        {
            return null;
        }
        DataRelation dataRelation = FindRelation(dataSet, table.TableName, tableName);
        if (dataRelation != null)
        {
            return new fbp(row, dataRelation);
        }
        // With no linking relation, and when related rows are not required, the whole named table
        // is offered. This happens only if that table is not a child in any relation.
        if (!relatedOnly)
        {
            DataTable dataTable = dataSet.Tables[tableName];
            if (dataTable != null && dataTable.ParentRelations.Count == 0)
            {
                return new DataTableRowCursor(dataTable);
            }
        }
        return null;
    }

    /// <summary>Gets the <see cref="DataRow"/> to query.</summary>
    private DataRow GetRow()
    {
        return this.GetDataRow();
    }

    private static DataRelation FindRelation(DataSet dataSet, string parentTableName, string childTableName)
    {
        foreach (DataRelation dataRelation in dataSet.Relations)
        {
            // Returns the first relation with the row's table as parent and the requested table as
            // child, comparing names with StringHelper.brpv.
            if (StringHelper.brpv(dataRelation.ParentTable.TableName, parentTableName) && StringHelper.brpv(dataRelation.ChildTable.TableName, childTableName))
            {
                return dataRelation;
            }
        }
        return null;
    }

    /// <summary>Retrieves array of column names - if it was not yet retrieved.</summary>
    private void EnsureColumnIdentifiers()
    {
        // The array reflects the columns present at first use and is reused afterwards.
        if (this.columnIdentifiers != null)
        {
            return;
        }
        DataColumnCollection columns = this.GetRow().Table.Columns;
        this.columnIdentifiers = new string[columns.Count];
        for (int i = 0; i < columns.Count; i++)
        {
            this.columnIdentifiers[i] = PathHelpers.ToIdentifier(columns[i].ColumnName);
        }
    }

    protected abstract DataRow GetDataRow();

    private string[] columnIdentifiers;

    private readonly string name;
}
