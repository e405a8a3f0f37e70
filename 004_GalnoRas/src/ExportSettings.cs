/// <summary>
/// Holds seven independent settings values: two longs, a decimal, three strings and a bool, each
/// behind a get and set method pair. The setters store the value as given with no checks, so null
/// strings, negative counts or sizes and zero amounts are all kept. Until a field is set, it keeps
/// its default of zero, null or false.
/// </summary>
internal sealed class ExportSettings
{
    private long _count;

    private long _size;

    private decimal _amount;

    private string _title;

    private string _label;

    private string _note;

    private bool _enabled;

    public long GetCount()
    {
        return _count;
    }

    public void SetCount(long value)
    {
        _count = value;
    }

    public long GetSize()
    {
        return _size;
    }

    public void SetSize(long value)
    {
        _size = value;
    }

    public decimal GetAmount()
    {
        return _amount;
    }

    public void SetAmount(decimal value)
    {
        _amount = value;
    }

    public string GetTitle()
    {
        return _title;
    }

    public void SetTitle(string value)
    {
        _title = value;
    }

    public string GetLabel()
    {
        return _label;
    }

    public void SetLabel(string value)
    {
        _label = value;
    }

    public string GetNote()
    {
        return _note;
    }

    public void SetNote(string value)
    {
        _note = value;
    }

    public bool IsEnabled()
    {
        return _enabled;
    }

    public void SetEnabled(bool value)
    {
        _enabled = value;
    }
}
