/*
 * Reads a header record from a JsonReader, accepting three keys resolved through StringTable2 and
 * stopping at the first unknown or repeated key. Unset fields keep sentinel values (null,
 * int.MinValue, NaN), which IsFieldSet and IsEmpty check to tell whether a field was read.
 */
using System;

internal sealed class RecordHeader4
{
    private string name;
    /// <summary>
    /// int.MinValue and NaN mark fields not yet read.
    /// </summary>
    private int index = int.MinValue;
    private double weight = double.NaN;
    
    public RecordHeader4()
    {
    }
    internal static RecordHeader4 Read(JsonReader reader)
    {
        RecordHeader4 record = new RecordHeader4();
        String key = reader.ReadString();
        while (key != null)
        {
            if (key == StringTable2.Lookup(-2076743042))
            {
                record.SetName(reader.ReadStringField());
            }
            else if (key == StringTable2.Lookup(-2076743062))
            {
                record.index = reader.ReadIntField();
            }
            else if (key == StringTable2.Lookup(-2076743068))
            {
                record.weight = reader.ReadDoubleField();
            }
            else 
            {
                // For an unknown key, the key is rewound and the record is returned as read so
                // far.
                reader.Rewind();
                return record;
            }
            key = reader.ReadString();
            // A key whose field is already filled ends this record; for example, the key order
            // name, index, name stops before the second name.
            if (record.IsFieldSet(key))
            {
                reader.Rewind();
                return record;
            }
        }
        return record;
    }
    private bool IsFieldSet(string key)
    {
        if (key == StringTable2.Lookup(-2076743042))
        {
            return GetName() != null;
        }
        if (key == StringTable2.Lookup(-2076743062))
        {
            return index != int.MinValue;
        }
        if (key == StringTable2.Lookup(-2076743068))
        {
            return !double.IsNaN(weight);
        }
        return false;
    }
    internal bool IsEmpty()
    {
        return GetName() == null && GetIndex() == int.MinValue && double.IsNaN(weight);
    }
    internal string GetName()
    {
        return name;
    }
    private void SetName(string value)
    {
        name = value;
    }
    internal int GetIndex()
    {
        return index;
    }
    internal double GetWeight()
    {
        return weight;
    }
}
