/*
 * Keeps an ordered list of TableStyleSettings for one worksheet and builds new entries from a
 * graphic's field or a table column. Each add path turns a cell name into a row and column through
 * DateConverter3.bbyy. AddColumn or AddSourceField then gives the entry a key with a suffix
 * counted from uses across the workbook, registers its settings store on the worksheet and links
 * it to a new HeaderSource2. DropColumn reverses this, removing the whole source when this entry
 * is its only user.
 */
using System;
using System.Collections;
using System.Diagnostics;
internal sealed class IndexCollection : CollectionBase
{
    /// <summary>
    /// The owning worksheet; GetSchema reaches the workbook through it, so name counts and source
    /// registration act on that workbook.
    /// </summary>
    [TrackedAttribute]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Worksheet3 worksheet;
    internal IndexCollection(Worksheet3 sheet)
    {
        worksheet = sheet;
    }
    internal Worksheet3 GetTable()
    {
        return worksheet;
    }
    internal Workbook3 GetSchema()
    {
        return worksheet.workbook;
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public TableStyleSettings this[int index]
    {
        get
        {
            return (TableStyleSettings)InnerList[index];
        }
    }
    /// <summary>
    /// Returns the first entry whose key equals name by ordinal, case-sensitive comparison,
    /// skipping entries with a null key; returns null when nothing matches.
    /// </summary>
    public TableStyleSettings FindByName(string name)
    {
        for (int i = 0;i < Count;i++)
        {
            TableStyleSettings settings = (TableStyleSettings)InnerList[i];
            if (settings.GetKeyText() != null && settings.GetKeyText().Equals(name))
            {
                return settings;
            }
        }
        return null;
    }
    internal void AddRange(IndexCollection source, CopyContext context)
    {
        for (int i = 0;i < source.Count;i++)
        {
            // Each copy is built with this collection as its owner before CopyFrom fills it.
            TableStyleSettings settings = new TableStyleSettings(this);
            settings.CopyFrom(source[i], context);
            InnerList.Add(settings);
        }
    }
    internal int AddItem(TableStyleSettings item)
    {
        InnerList.Add(item);
        // The item is appended, so its index is the new count minus one.
        return InnerList.Count - 1;
    }
    internal void RemoveItem(TableStyleSettings item)
    {
        // Matches by reference and steps i back after each removal, so every occurrence goes,
        // including adjacent duplicates.
        for (int i = 0;i < Count;i++)
        {
            if (this[i] == item)
            {
                InnerList.RemoveAt(i);
                i--;
            }
        }
    }
    public void DropColumn(TableStyleSettings item)
    {
        // When the linked source's bxyk list holds only this entry, the source itself is removed
        // from the workbook's bcxr list. Otherwise the entry is taken out of this collection and
        // out of that list, and the source stays.
        if (item.boce.bxyk().Count == 1)
        {
            item.GetPartRef().workbook.bcxr().RemoveItem(item.boce);
        }
        else
        {
            RemoveItem(item);
            item.boce.bxyk().RemoveItem(item);
        }
        // The settings store and style definition are cleaned up after either branch, each only
        // when present.
        if (item.GetSettingsStore() != null)
        {
            item.GetPartRef().ork().bauc(item.GetSettingsStore());
        }
        if (item.boca != null)
        {
            item.GetPartRef().workbook.bcxs().amsl(item.GetStyleDefinition());
        }
    }
    public void DropAt(int index)
    {
        // An index out of range throws from the InnerList indexer before anything is removed.
        DropColumn(this[index]);
    }
    public int AddColumnWithRange(SheetGraphic graphic, string cellName, string name)
    {
        int row = 0;
        int column = 0;
        DateConverter3.bbyy(cellName, out row, out column);
        return AddColumn(graphic, row, column, name);
    }
    public int AddColumn(SheetGraphic graphic, int row, int column, string name)
    {
        TableStyleSettings settings = new TableStyleSettings(this);
        // A repeated name gets a suffix: with existing keys Sales then Sales_1, num is 2 and the
        // key becomes Sales_2, while a first use keeps the bare name.
        int num = CountNameUses(name);
        settings.SetKeyText((num <= 0) ? name : (name + "_" + num));
        settings.SetDescription(name);
        settings.GetSettingsStore().SetName(settings.GetKeyText());
        GetTable().ork().baui(settings.GetSettingsStore());
        settings.GetSettingsStore().GetDrawingContext().agaj().ayru(row);
        settings.GetSettingsStore().GetDrawingContext().agaj().ayrv(column);
        settings.GetSettingsStore().SetWidthPixels(190);
        settings.GetSettingsStore().akxy(264);
        settings.GetSettingsStore().SetAnchorAndFlag(Anchor.None);
        HeaderSource2 source = new HeaderSource2(GetSchema().bcxr());
        settings.boce = source;
        source.bxyk().AddItem(settings);
        // Unlike the key, this suffix has no underscore, so Sales with num 2 ends in Sales2.
        // SanitizeName then also turns the space inside the fixed prefix into an underscore.
        string text = "name=\"_xlchart.v1.2\" hidden=\"1\">" + name;
        if (num > 0)
        {
            text += num;
        }
        source.bxxj = SanitizeName(text);
        // The sanitized name is passed to btys on the workbook's bcvx collection, and the returned
        // index picks the entry that is given the hidden attribute text through bjdy.
        int index = GetSchema().bcvx().btys(source.bxxj);
        GetSchema().bcvx()[index].bjdy("hidden=\"1\"");
        source.bxxk = name;
        source.bxxr = ValueFlag.Enabled;
        settings.SetStyleName(source.bxyn());
        source.bxyu().vwv(graphic);
        // A graphic with a negative afco is given an id one above every entry id in the workbook
        // before the source copies it.
        if (graphic.Source.afco < 0)
        {
            graphic.Source.afco = NextEntryId();
        }
        source.bxxs = (uint)graphic.Source.afco;
        source.bxys();
        // Both lists are appended only after the settings and source are set up; Count - 1 is then
        // the index of the entry AddItem just appended.
        AddItem(settings);
        GetSchema().bcxr().AppendItem(source);
        graphic.IsSorted = true;
        graphic.Depth = 6;
        graphic.IsPinned = true;
        graphic.SortOrder = 6;
        return Count - 1;
    }
    /// <summary>
    /// Replaces each of 15 listed characters with an underscore and keeps every other character, so
    /// the length is unchanged: "a b-c" becomes "a_b_c".
    /// </summary>
    private string SanitizeName(string name)
    {
        char[] array = name.ToCharArray();
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        char[] array2 = array;
        int num = array2.Length;
        for (int i = 0;i < num;i++)
        {
            switch (array2[i])
            {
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
                stringBuilder.Append('_');
                break;
            default:
                stringBuilder.Append(array2[i]);
                break;
            }
        }
        return stringBuilder.ToString();
    }
    /// <summary>
    /// Returns one more than the largest afco among bcyj entries, never less than 1: ids 3 and 7
    /// give 8, and an empty list gives 1.
    /// </summary>
    private int NextEntryId()
    {
        int num = 0;
        EntryList4 entries = GetSchema().bcyj();
        int count = entries.Count;
        for (int i = 0;i < count;i++)
        {
            EntryBase entry = entries[i];
            if (entry.afco > num)
            {
                num = entry.afco;
            }
        }
        return num + 1;
    }
    /// <summary>
    /// Scans the orm() lists of every worksheet and counts a key equal to name, or to name plus _
    /// and the current count. Order matters: a Sales_1 seen before Sales is tested against Sales_0
    /// and is not counted.
    /// </summary>
    private int CountNameUses(string name)
    {
        int num = 0;
        for (int i = 0;i < GetSchema().Count;i++)
        {
            Worksheet3 sheet = GetSchema()[i];
            for (int j = 0;j < sheet.orm().Count;j++)
            {
                TableStyleSettings settings = sheet.orm()[j];
                if (name.Equals(settings.GetKeyText()) || (name + "_" + num).Equals(settings.GetKeyText()))
                {
                    num++;
                }
            }
        }
        return num;
    }
    public int AddColumnByIndex(SheetGraphic graphic, int row, int column, int fieldIndex)
    {
        // The field's brvr() text becomes the name, so the naming and suffix rules are those of
        // AddColumn.
        return AddColumn(graphic, row, column, graphic.AllFields()[fieldIndex].brvr());
    }
    public int AddColumnFromIndex(SheetGraphic graphic, string cellName, int fieldIndex)
    {
        int row = 0;
        int column = 0;
        DateConverter3.bbyy(cellName, out row, out column);
        return AddColumn(graphic, row, column, graphic.AllFields()[fieldIndex].brvr());
    }
    public int AddColumnFromSpec(SheetGraphic graphic, int row, int column, ColumnInfo5 info)
    {
        return AddColumn(graphic, row, column, info.brvr());
    }
    public int AddColumnFromNamedSpec(SheetGraphic graphic, string cellName, ColumnInfo5 info)
    {
        int row = 0;
        int column = 0;
        DateConverter3.bbyy(cellName, out row, out column);
        return AddColumn(graphic, row, column, info.brvr());
    }
    /// <summary>
    /// The column is picked by position from table.GetColumns(), and its GetValue() text drives the
    /// naming in AddSourceField.
    /// </summary>
    public int AddColumnFromSource(Table table, int columnIndex, string cellName)
    {
        int row = 0;
        int column = 0;
        DateConverter3.bbyy(cellName, out row, out column);
        Cell field = table.GetColumns()[columnIndex];
        return AddSourceField(table, field, row, column);
    }
    public int AddColumnFromField(Table table, Cell field, string cellName)
    {
        int row = 0;
        int column = 0;
        DateConverter3.bbyy(cellName, out row, out column);
        return AddSourceField(table, field, row, column);
    }
    /// <summary>
    /// Spaces in the column text become underscores before uses are counted. Unlike AddColumn, the
    /// settings are added even when a source with the sanitized name already exists. In that case
    /// the new HeaderSource2, already linked through boce, is left unfilled and is not appended to
    /// the workbook.
    /// </summary>
    public int AddSourceField(Table table, Cell field, int row, int column)
    {
        TableStyleSettings settings = new TableStyleSettings(this);
        string text = field.GetValue();
        text = text.Replace(' ', '_');
        int num = CountNameUses(text);
        settings.SetKeyText((num <= 0) ? text : (text + "_" + num));
        settings.SetDescription(text);
        settings.GetSettingsStore().SetName(settings.GetKeyText());
        GetTable().ork().baui(settings.GetSettingsStore());
        settings.GetSettingsStore().GetDrawingContext().agaj().ayru(row);
        settings.GetSettingsStore().GetDrawingContext().agaj().ayrv(column);
        settings.GetSettingsStore().SetWidthPixels(190);
        settings.GetSettingsStore().akxy(264);
        settings.GetSettingsStore().SetAnchorAndFlag(Anchor.None);
        HeaderSource2 source = new HeaderSource2(GetSchema().bcxr());
        settings.boce = source;
        source.bxyk().AddItem(settings);
        string text2 = "name=\"_xlchart.v1.2\" hidden=\"1\">" + text;
        if (num > 0)
        {
            text2 += num;
        }
        text2 = SanitizeName(text2);
        // The style name and the source both use the sanitized text2.
        settings.SetStyleName(text2);
        AddItem(settings);
        if (FindSource(text2) == null)
        {
            source.bxxj = text2;
            int index = GetSchema().bcvx().btys(source.bxxj);
            GetSchema().bcvx()[index].bjdy("hidden=\"1\"");
            source.bxxk = text;
            source.bxxr = ValueFlag.Enabled;
            // Only for a new source: sxb runs on the table's context, bxxo is set, and the table
            // and field positions are stored.
            table.GetContext().sxb();
            source.bxxo = true;
            source.bxxp = table.GetPosition();
            source.bxxq = field.Position;
            source.bxyw();
            GetSchema().bcxr().AppendItem(source);
        }
        return Count - 1;
    }
    /// <summary>
    /// Returns the first workbook source whose bxyn() equals name by ordinal comparison, or null.
    /// </summary>
    private HeaderSource2 FindSource(string name)
    {
        ItemCollection13 sources = GetSchema().bcxr();
        int count = sources.Count;
        for (int i = 0;i < count;i++)
        {
            HeaderSource2 source = sources[i];
            if (!name.Equals(source.bxyn()))
            {
                continue;
            }
            return source;
        }
        return null;
    }
}
