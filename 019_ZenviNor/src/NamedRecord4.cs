/*
 * Holds a short code, a label and a list of SerializableBlock entries, each behind a getter and
 * setter pair. SetEntries keeps the list reference itself, so entries added through either side
 * are seen by both.
 */
using System.Collections.Generic;

internal sealed class NamedRecord4
{
    private short code;
    private string label;
    private List<SerializableBlock> entries;
    public short GetCode()
    {
        NamedRecord4 extended = this;
        return extended.code;
    }
    public void SetCode(short a)
    {
        code = a;
    }
    public string GetLabel()
    {
        NamedRecord4 extended = this;
        return extended.label;
    }
    public void SetLabel(string a)
    {
        label = a;
    }
    public List<SerializableBlock> GetEntries()
    {
        NamedRecord4 extended = this;
        return extended.entries;
    }
    public void SetEntries(List<SerializableBlock> a)
    {
        entries = a;
    }
}
