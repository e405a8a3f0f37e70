/*
 * Carries the state of one entry between event handlers. The name and source come from the
 * constructor, while the stage, header, error flag, data offset and data length start at their
 * defaults and are filled in later through setters.
 */
using System;

internal class EntryEventArgs : EventArgs
{
    private int stage;
    private bool hasErrors;
    private DataValue header;
    private DataType2 source;
    private string name;
    private long dataOffset;
    private long dataLength;

    internal EntryEventArgs(string name, DataType2 source)
    {
        this.name = name;
        this.source = source;
    }

    public int GetStage()
    {
        return this.stage;
    }

    public void SetStage(int value)
    {
        this.stage = value;
    }

    internal DataValue GetHeader()
    {
        return this.header;
    }

    internal void SetHeader(DataValue value)
    {
        this.header = value;
    }

    public bool GetHasErrors()
    {
        return this.hasErrors;
    }

    public void MarkErrors(bool value)
    {
        // The flag latches: passing true sets it and passing false never clears it, so once any
        // caller has reported errors, GetHasErrors keeps returning true.
        this.hasErrors |= value;
    }

    public DataType2 GetSource()
    {
        return this.source;
    }

    public void SetSource(DataType2 value)
    {
        this.source = value;
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    public long GetDataOffset()
    {
        return this.dataOffset;
    }

    public void SetDataOffset(long value)
    {
        this.dataOffset = value;
    }

    public long GetDataLength()
    {
        return this.dataLength;
    }

    public void SetDataLength(long value)
    {
        this.dataLength = value;
    }
}
