/*
 * Presents one row of named values as an option set and a cursor. The constructor maps each column
 * name and its normalized form to the value at the same position. Name lookups use that map,
 * position lookups read the data array, and the cursor finishes after one step.
 */
using System;

internal sealed class LookupTable2 : CounterCursor, IOptionSet, IActivatable
{
    private readonly StringKeyedDictionary<object> theValueMap;
    private readonly string[] theColumnNames;
    private readonly string[] theRawColumnNames;
    private readonly object[] theColumnData;

    internal LookupTable2(string[] columnNames, object[] columnData)
    {
        // Names and values are paired by position, so the two arrays must have the same length.
        if (columnData.Length != columnNames.Length)
            throw new ArgumentException(StringTable.Get(1246937513));

        theRawColumnNames = new string[columnNames.Length];
        theValueMap = new StringKeyedDictionary<object>(false);

        for (int i = 0; i < columnNames.Length; i++)
        {
            string name = columnNames[i];
            object data = columnData[i];
            // A repeated name replaces the value stored for the earlier one.
            theValueMap[name] = data;

            string rawName = KeyNormalizer.Normalize(name);

            // The normalized alias is added only when no entry has that key yet, so it never
            // overwrites a mapped value, while a later exact name can overwrite the alias.
            if (name != rawName && !theValueMap.ContainsKey(rawName))
                theValueMap[rawName] = data;

            theRawColumnNames[i] = rawName;
        }

        theColumnNames = columnNames;
        theColumnData = columnData;
    }

    protected override bool IsFinished()
    {
        return GetIndex() >= 1;
    }

    string IOptionSet.DisplayName
    {
        get { return string.Empty; }
    }

    bool IOptionSet.IsReadOnly
    {
        get { return true; }
    }

    int IOptionSet.GetCount()
    {
        return theColumnData.Length;
    }

    /// <summary>
    /// Original names are searched before normalized ones; the result is -1 when neither list holds
    /// the name.
    /// </summary>
    int IOptionSet.IndexOf(string columnName)
    {
        int result = ArrayHelper.IndexOf(theColumnNames, columnName);
        if (result != -1)
            return result;
        return ArrayHelper.IndexOf(theRawColumnNames, columnName);
    }

    bool IOptionSet.TryGetValue(int rowIndex, out object value)
    {
        if (!KeyNormalizer.IsValidIndex(this, rowIndex))
        {
            value = null;
            return false;
        }

        value = theColumnData[rowIndex];

        return true;
    }

    bool IOptionSet.TryGetByName(string columnName, out object value)
    {
        if (theValueMap.ContainsKey(columnName))
        {
            value = theValueMap[columnName];
            return true;
        }

        value = null;

        return false;
    }

    IOptionSet IOptionSet.WithOption(string columnName, bool isStart)
    {
        return null;
    }
}
