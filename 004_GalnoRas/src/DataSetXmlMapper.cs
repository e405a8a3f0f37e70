using System;
using System.Data;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Detect which tables in dataset should be filtered depends on xml document.
/// If more then one table will be selected - function create new DataTable and for each selected table creates relation.
/// </summary>
internal static class DataSetXmlMapper
{
    /// <summary>
    /// Detect selected tables
    /// </summary>
    internal static object ResolveXmlResult(System.Data.DataSet dataSet, XmlDocument doc, bool drillNodes, bool singleRowAsObject)
    {
        // A dataset with no tables yields an empty ArrayList, never null.
        if (dataSet.Tables.Count == 0)
            return new System.Collections.ArrayList();

        // get first xml element from document
        System.Xml.XmlNode FirstNode = GetFirstElement(doc);

        // get table by name from first xml element. usually it is <ds> root element
        DataTable selectedTable = FindTable(FirstNode, dataSet);
        if (selectedTable != null)
            return GetSingleRow(selectedTable);

        // try to find tables with names as xml elements
        List<DataTable> dataTables = FindChildTables(FirstNode, dataSet);

        // drillNodes forces the combined parent table even when one table or none matched. The
        // dataset itself gains the new table.
        if (drillNodes || dataTables.Count > 1)
        {
            selectedTable = CreateParentTable(dataSet , dataTables);
            // CreateParentTable always adds exactly one row, so index 0 exists.
            return selectedTable.Rows[0];
        }

        // When singleRowAsObject is false and the first table has one row, that row is returned.
        // Otherwise the whole table is returned.
        if (!singleRowAsObject && dataSet.Tables[0].Rows.Count == 1)
            return dataSet.Tables[0].Rows[0];

        return dataSet.Tables[0];
    }

    /// <summary>
    /// Selects first xml element
    /// </summary>
    /// <returns>first xml element from main xml element</returns>
    private static System.Xml.XmlNode GetFirstElement(System.Xml.XmlDocument xmlDoc)
    {
        // Only element nodes count, so the declaration, comments and doctype are skipped.
        for (int i = 0; i < xmlDoc.ChildNodes.Count; i++)
        {
            XmlNode currentNode = xmlDoc.ChildNodes[i];
            if (currentNode.NodeType == XmlNodeType.Element)
            {
                return currentNode;
            }
        }

        return null;
    }

    /// <summary>
    /// if xml element name have correct value XML schema name, Reader return correct DataTable name.
    /// </summary>
    private static System.Data.DataTable FindTable(System.Xml.XmlNode xmlNode, System.Data.DataSet dataSet)
	{
        IXmlNode xmlName = new XmlNodeBase(xmlNode);

        // The indexer returns null when no table matches both name parts.
        DataTable retTable = dataSet.Tables[xmlName.LocalName(), xmlName.Prefix()];

        if (retTable == null)
            return null;

        // A nested table qualifies only if it has a row with no parent. A top-level table
        // qualifies only if the element does not repeat its own name one level down.
        if (retTable.ParentRelations.Count > 0)
        {
            if (GetSingleRow(retTable) == null)
                return null;
        }
        else
        {
            if (HasNestedElement(xmlNode))
                return null;
        }

        return retTable;
    }

    /// <summary>
    /// Returns single Row for selected tables
    /// </summary>
    private static System.Data.DataRow GetSingleRow(System.Data.DataTable dataTable)
    {
        // A table without parent relations returns its first row. Otherwise the first row with no
        // parent is returned.
        if (dataTable.ParentRelations.Count == 0)
            return dataTable.Rows[0];

        List<DataRow> selectedRows = GetRootRows(dataTable);
        if (selectedRows.Count > 0)
            return selectedRows[0];

        return null;
    }

    /// <summary>
    /// Looking for rows without parent rows
    /// </summary>
    private static List<System.Data.DataRow> GetRootRows(System.Data.DataTable datatable)
	{
        DataRow row;
        List<DataRow> retList = new List<DataRow>();

        foreach (DataRow dataRow in datatable.Rows)
        {
            row = dataRow;

            bool isChildRow = false;

            foreach (DataRelation rel in datatable.ParentRelations)
            {
                // Only the first child column of each relation is checked. A non-null value in any
                // one of them marks the row as a child.
                if (row[rel.ChildColumns[0]] != System.DBNull.Value)
                {
                    isChildRow = true;
                    break;
                }
            }

            if (!isChildRow)
                retList.Add(row);
        }

        return retList;
    }

    /// <summary>
    /// Detect that xml element is single or it contains another child elements with data
    /// </summary>
    private static bool HasNestedElement(System.Xml.XmlNode xmlParentNode)
	{
        IXmlNode xmlName = new XmlNodeBase(xmlParentNode);
        // A non-null result means a child element carries the same name as its parent.
        XmlNode dataNode = xmlParentNode[xmlName.LocalName(), xmlName.Prefix()];
        if (dataNode != null)
            return true;

        return false;
    }

    /// <summary>
    /// Detect that all child elements has name as tables in dataset
    /// </summary>
    private static List<System.Data.DataTable> FindChildTables(System.Xml.XmlNode xmlParentNode, System.Data.DataSet dataSet)
    {
        List<DataTable> retList = new List<DataTable>();
        ChangeList<string> addedNames = new ChangeList<string>();

        for (int i = 0; i < xmlParentNode.ChildNodes.Count; i++)
        { 
            XmlNode currentNode = xmlParentNode.ChildNodes[i];

            if (currentNode.NodeType == XmlNodeType.Element)
            {
                IXmlNode xmlName = new XmlNodeBase(currentNode);
                DataTable retTable = dataSet.Tables[xmlName.LocalName(), xmlName.Prefix()];
                if (retTable != null)
                {
                    // Each table is added once, even when several elements share its name, in the
                    // order of first occurrence.
                    if (addedNames.TryAdd(retTable.TableName))
                        retList.Add(retTable);
                }
            }
        }

        return retList;
    }

    /// <summary>
    /// If more then one table is selected, this method create single table with child&amp;parent relations
    /// </summary>
    private static System.Data.DataTable CreateParentTable(System.Data.DataSet dataset, List<System.Data.DataTable> dataTables)
    {
        // The "N" format gives 32 hex digits, so the temporary table and column names do not clash
        // with existing ones.
        string tmpTableName = System.Guid.NewGuid().ToString("N");
        string tmpColumnName = tmpTableName + "_Id";
        DataTable retTable = new DataTable(tmpTableName);
        dataset.Tables.Add(retTable);

        DataColumn parentTableIdColumn = new DataColumn(tmpColumnName, typeof(System.Int32));
        parentTableIdColumn.AutoIncrement = true;
        parentTableIdColumn.AllowDBNull = false;
        // Hidden columns are left out of the XML that the dataset writes.
        parentTableIdColumn.ColumnMapping = MappingType.Hidden;
        parentTableIdColumn.Unique = true;
        retTable.Columns.Add(parentTableIdColumn);

        retTable.PrimaryKey = new DataColumn[] { parentTableIdColumn };

        DataRow parentTableRow = retTable.NewRow();
        retTable.Rows.Add(parentTableRow);

        // Every root row of every child table gets this single id.
        object parentTableId = parentTableRow[parentTableIdColumn];

        foreach (DataTable dataTable in dataTables)
        {
            DataColumn childTableIdColumn = new DataColumn(tmpColumnName, typeof(System.Int32));
            // The column is nullable so existing rows stay valid until they are linked. Nested
            // rows stay unlinked and keep their own parents.
            childTableIdColumn.AllowDBNull = true;
            childTableIdColumn.ColumnMapping = MappingType.Hidden;
            dataTable.Columns.Add(childTableIdColumn);

            ForeignKeyConstraint constraint = new ForeignKeyConstraint(parentTableIdColumn, childTableIdColumn);
            dataTable.Constraints.Add(constraint);

            DataRelation relation = new DataRelation(string.Format("{0}_{1}", retTable.TableName, dataTable.TableName), parentTableIdColumn, childTableIdColumn);
            retTable.ChildRelations.Add(relation);

            // The new relation is already among the parent relations here, but its column is still
            // null in every row, so only the existing parents decide which rows are roots.
            List<DataRow> selectedRows = GetRootRows(dataTable);
            foreach (DataRow childTableRow in selectedRows)
                childTableRow[childTableIdColumn] = parentTableId;
        }

        return retTable;
    }
}
