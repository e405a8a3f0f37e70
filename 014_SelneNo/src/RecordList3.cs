/*
 * Holds records of type T parsed from a big-endian source. ReadBody seeks by the stored size,
 * reads a list of 16-bit offsets, and creates one T per offset, passing each the size, its offset
 * and the reader.
 */
using System.Collections.Generic;

internal sealed class RecordList3<T> : RecordBase where T : RangeTrackerBase, new()
{
    private System.Collections.Generic.List<T> records = 
		new System.Collections.Generic.List<T>();

    internal RecordList3(long offset, long length) : base(offset, length)
    {
    }
    
    public int GetCount()
    {
        return this.records.Count;
    }

    public T this[int index]
    {
        get
        {
            return this.records[index];
        }
    }
    
    /// <summary>
    /// ToArray returns a new array, so changes to it do not affect the stored list.
    /// </summary>
    public T[] GetItems()
    {
        return this.records.ToArray();
    }

    internal override void ReadBody(BigEndianReader5 reader)
    {
        reader.Seek(this.size);
        
        var offsets = RecordBase.ReadUShortList(reader);
        
        for (int i = 0; i < offsets.Count; i++)
        {
            T record = new T();
            record.AssignSpan(size, offsets[i], reader);
            this.records.Add(record);
        }
    }
}
