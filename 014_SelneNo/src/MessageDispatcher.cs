/*
 * Base for records whose body starts with a 16-bit data type that selects one of two reader
 * callbacks, and which keep a sorted map from keys to indexes. ReadBody seeks to size and reads
 * the type. It calls the first handler for 1 and the second for 2, returns without reading further
 * when that handler is unset, and throws PipelineException for any other type. Entries are ordered
 * by the value of each key's GetKey().
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class MessageDispatcher : RecordBase
{
    protected SortedDictionary<ValueObjectBase, int> entries;
    protected int dataType;
    private bool ignoreDuplicates;
    private MessageDispatcher.FirstMessageHandler firstHandler;
    private MessageDispatcher.SecondMessageHandler secondHandler;
    protected abstract string GetDisplayName();
    internal MessageDispatcher(long offset, long length, string name) : base(offset, length)
    {
        Initialize(name);
    }
    internal MessageDispatcher(long offset, string name) : base(offset)
    {
        Initialize(name);
    }
    internal bool GetIgnoreDuplicates()
    {
        return ignoreDuplicates;
    }
    internal void SetIgnoreDuplicates(bool value)
    {
        ignoreDuplicates = value;
    }
    private void Initialize(string name)
    {
        entries = new SortedDictionary<ValueObjectBase, int>(new KeyComparer(name));
        SetIgnoreDuplicates(false);
    }
    /// <summary>
    /// SortedDictionary.Add throws ArgumentException on an equal key. That becomes an
    /// InvalidValueException naming the key and display name, unless duplicates are ignored, in
    /// which case the first index stays.
    /// </summary>
    protected void AddEntry(ValueObjectBase key, int index)
    {
        try
        {
            entries.Add(key, index);
        }
        catch (ArgumentException ex)
        {
            if (!GetIgnoreDuplicates())
                throw new InvalidValueException(key, GetDisplayName(), ex);
        }
    }
    /// <summary>
    /// Returns -1 for a missing key, so stored indexes need to be non-negative to stay
    /// distinguishable from a miss.
    /// </summary>
    protected int FindIndex(ValueObjectBase key)
    {
        try
        {
            return entries[key];
        }
        catch (KeyNotFoundException)
        {
            return -1;
        }
    }
    internal override void ReadBody(BigEndianReader5 reader)
    {
        reader.Seek(size);
        dataType = reader.ReadUInt16();
        if (dataType == 1)
        {
            if (GetFirstHandler() != null)
            {
                GetFirstHandler()(reader);
                return;
            }
        }
        else if (dataType == 2)
        {
            if (GetSecondHandler() != null)
            {
                GetSecondHandler()(reader);
                return;
            }
        }
        else
            throw new PipelineException(string.Format(StringTable.GetString(1522870889), dataType, GetDisplayName()));
    }
    internal MessageDispatcher.FirstMessageHandler GetFirstHandler()
    {
        return firstHandler;
    }
    internal void SetFirstHandler(MessageDispatcher.FirstMessageHandler value)
    {
        firstHandler = value;
    }
    internal MessageDispatcher.SecondMessageHandler GetSecondHandler()
    {
        return secondHandler;
    }
    internal void SetSecondHandler(MessageDispatcher.SecondMessageHandler value)
    {
        secondHandler = value;
    }
    protected sealed class KeyComparer : IComparer<ValueObjectBase>
    {
        private string name;
        public KeyComparer(string name)
        {
            this.name = name;
        }
        public int Compare(ValueObjectBase x, ValueObjectBase y)
        {
            UIntValue first = x.GetKey();
            UIntValue second = y.GetKey();
            // A key without a GetKey() value raises ArgumentException carrying the name given at
            // construction.
            if (first == null || second == null)
                throw new ArgumentException(string.Format(StringTable.GetString(1522871195), name));
            return first.GetValue().CompareTo(second.GetValue());
        }
    }
    internal delegate void FirstMessageHandler(BigEndianReader5 reader);
    internal delegate void SecondMessageHandler(BigEndianReader5 reader);
}
