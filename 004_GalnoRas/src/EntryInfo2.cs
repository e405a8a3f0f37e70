/*
 * Holds one entry's data: a 64-bit offset, a label string and a TagValueCollection. Each value is
 * read and replaced through paired getter and setter methods.
 */
using System;

internal sealed class EntryInfo2
{
    private Int64 _offset;
    private String _label;
    private TagValueCollection _values;

    public EntryInfo2()
    {
        // The collection is created here, so a new entry starts with an empty, non-null value set
        // until SetValues replaces it.
        this._values = new TagValueCollection();
    }

    public Int64 GetOffset() { return this._offset; }
    public void SetOffset(Int64 value) { this._offset = value; }

    public String GetLabel() { return this._label; }
    public void SetLabel(String value) { this._label = value; }

    public TagValueCollection GetValues() { return this._values; }
    public void SetValues(TagValueCollection value) { this._values = value; }
}
