/*
 * Holds the data-source items placed on one worksheet and creates new ones bound to a database
 * table. CreateItem is the central path, and each other Create overload resolves a cell label,
 * table index or column info into a row, column and table name and then calls it. CreateItem
 * validates the table's columns and gives the item a unique display name. It then adds the item's
 * shape to the worksheet drawings and builds a ReportModel with a sanitized, workbook-registered
 * name and a table id. Finally it appends the item and registers the model. Name suffixes and
 * table ids come from scanning the sheets and entries of the owning workbook.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class EntryCollection6 : CollectionBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [Tracked]
    Worksheet3 worksheet;

    internal EntryCollection6(Worksheet3 worksheet)
    {
        this.worksheet=worksheet;
    }

    internal Worksheet3 GetOwnerGroup()
    {
        return worksheet;
    }

    internal Workbook3 GetOwnerNode()
    {
        return worksheet.workbook;
    }

    /// <summary>
    /// Each source item is copied into a new item owned by this collection. Items are added via
    /// InnerList, so CollectionBase insert hooks do not run.
    /// </summary>
    internal void AddAllFrom(EntryCollection6 a,CopyContext context)
    {
        for(int i=0;i<a.Count;i++)
        {
            DataSourceItem item=new DataSourceItem(this);
            item.CopyFrom(a[i],context);
            this.InnerList.Add(item);
        }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public DataSourceItem this[int index]
    {
        get
        {
            return (DataSourceItem)this.InnerList[index];
        }
    }

    /// <summary>
    /// Returns the first item whose TableName equals the argument exactly (case-sensitive). Items
    /// with a null TableName are skipped, and null is returned when nothing matches.
    /// </summary>
    public DataSourceItem FindByName(string isn)
    {
        for (int i = 0; i < this.Count; i++)
        {
            DataSourceItem sheet = (DataSourceItem)this.InnerList[i];
            if (sheet.TableName != null)
            {
                if (sheet.TableName.Equals(isn))
                {
                    return sheet;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the zero-based position at which the item was stored.
    /// </summary>
    internal int AppendItem(DataSourceItem bk)
    {
        return this.InnerList.Add(bk);
    }

    public int CreateItem(SheetGraphic dict, int row, int col, string tableName)
    {

        ColumnInfo5 obj = dict.AllFields().GetByName(tableName);

            // The columns must form an unambiguous pair, because their bounds supply the start and
            // end dates set further down.
            if(!obj.Columns.IsPair()||obj.Columns.IsAmbiguous())
            {
                throw new FormulaException(ErrorKind.InvalidData, "Colums are not in right format in database's table.");
            }

            DataSourceItem Sheet=new DataSourceItem(this);
            // A count of 0 keeps the plain table name. Otherwise the separator and the count are
            // appended, and the same count also suffixes the model name below.
            int shn = linkNameExist(tableName);
            Sheet.SetDisplayName(shn > 0 ? tableName + StringPool.Lookup(-187746057) + shn.ToString() : tableName);
            Sheet.SetTableName(tableName);
            Sheet.GetShape().SetName(Sheet.GetDisplayName());
            this.GetOwnerGroup().GetDrawings().AddShape(Sheet.GetShape());
            Sheet.GetShape().GetDrawingContext().GetUpperLeft().SetRow(row);
            Sheet.GetShape().GetDrawingContext().GetUpperLeft().SetColumn(col);
            Sheet.GetShape().SetWidthPixels(350);
            Sheet.GetShape().SetHeightPixels(145);
            Sheet.GetShape().SetAnchorAndFlag(Anchor.MoveAndSize);

            ReportModel miuser = new ReportModel(GetOwnerNode().GetReportModels());
            Sheet.Report= miuser;

            miuser.GetItems().AppendItem(Sheet);

            string name=StringPool.Lookup(-188241802)+tableName;

            if (shn > 0)
            {
                name += shn.ToString();
            }
            // Listed punctuation is replaced before the name is added to the workbook names. That
            // new name entry is then given the category "dataimporter".
            miuser.Name = sheetNameNotification(name);

            int count = GetOwnerNode().GetNames().Add(miuser.Name);
            GetOwnerNode().GetNames()[count].SetCategory("DataImporter".ToLowerInvariant());
            miuser.TableName=tableName;
            Sheet.SetBinding(miuser.GetBinding());
            miuser.GetConnector().Attach(dict);
            // A negative Id means the source has no table id yet. Otherwise the existing id is
            // kept.
            if(dict.Source.Id<0)
            {
                dict.Source.Id=this.findUsableTabelID();
            }

            InfoBlock range = miuser.Range;


            range.TableId=dict.Source.Id;
            range.RowOffset=6;
            range.ColumnOffset=6;
            range.Style=OperatorKind.Custom;
            DateTime[] data = obj.Columns.GetBounds();
            range.Bounds.Start=data[0];
            range.Bounds.End=data[1];

            Sheet.StartDate=range.Bounds.Start;

            AppendItem(Sheet);
            GetOwnerNode().GetReportModels().Register(miuser);
            // The item was appended last, so Count-1 is its index.
            return this.Count-1;
    }

    public int CreateItemByLabel(SheetGraphic dict, string cell, string tableName)
    {
        int irow = 0, icol = 0;
        DateConverter3.CellNameToIndex(cell, out irow, out icol);
        return CreateItem(dict,  irow, icol, tableName);
    }

    public int CreateItemByIndex(SheetGraphic dict, int row, int col, int tableIndex)
    {
        ColumnInfo5 t = dict.AllFields()[tableIndex];
        return CreateItem(dict, row, col, t.GetTableName());
    }

    public int CreateItemByIndexName(SheetGraphic dict, string cell, int tableIndex)
    {
        int row = 0;
        int col = 0;
        DateConverter3.CellNameToIndex(cell, out row, out col);
        return CreateItem(dict, row, col, dict.AllFields()[tableIndex].GetTableName());
    }

    private string sheetNameNotification(string name) {
        char[] source;
        StringBuilder result=new StringBuilder();
        source = name.ToCharArray();

        // Each listed character becomes '_' and every other character is kept. For example, "Tbl
        // A-1(x)" becomes "Tbl_A_1_x_".
        foreach(char c in source)
        {
            switch(c) {
                case ' ':
                case '!':
                case '#':
                case '$':
                case '%':
                case '&':
                case '(':
                case ')':
                case '*':
                case '+':
                case '-':
                case '/':
                case '@':
                case '\\':
                case '^':
                    result.Append('_');
                    continue;
            }
            result.Append(c);
        }
        return result.ToString();
    }

    private int findUsableTabelID() {
        int range=0;

        EntryList4 entries = this.GetOwnerNode().GetEntries();
        // The result is one more than the largest Id over all entries. The maximum starts at 0, so
        // negative Ids never raise it, and an empty list gives 1.
        for(int i=0;i<entries.Count;i++) {
            EntryBase entry = entries[i];
            if(entry.Id>range)
                range=entry.Id;
        }
        return ++range;
    }

    private int linkNameExist(string name) {
        int result=0;
        for(int i=0;i<GetOwnerNode().Count;i++) {
            Worksheet3 sheet = GetOwnerNode()[i];
            for(int j=0;j<sheet.GetItems().Count;j++) {
                DataSourceItem item = sheet.GetItems()[j];
                // The count grows as matches are found, so the suffixed name being checked
                // advances with it. If items are visited as "T" and then "T" plus separator plus
                // "1", the result is 2. Matches are counted across every sheet in the workbook.
                if(name.Equals(item.GetDisplayName())||item.GetDisplayName().Equals(name+StringPool.Lookup(-187746057)+result.ToString()))
                    result+=1;
            }
        }
        return result;
    }

    public int CreateItemFromInfo(SheetGraphic dict, int row, int col, ColumnInfo5 info)
    {
        return CreateItem(dict, row, col, info.GetTableName());
    }

    public int CreateItemFromNamedInfo(SheetGraphic dict, string cell, ColumnInfo5 info)
    {
        int r = 0;
        int c = 0;
        DateConverter3.CellNameToIndex(cell, out r, out c);
        return CreateItem(dict, r, c, info.GetTableName());
    }
}
