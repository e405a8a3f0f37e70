/// <summary>
/// Holds a text string plus integer offset, length and count fields with plain getters and setters.
/// Text passes through ByteOrderMarkHelper.NormalizeBomPrefix both when set and when read, and
/// GetText stores the normalized result back into the field. The private object-typed accessors
/// forward to the typed ones with casts, so a value of the wrong type throws InvalidCastException,
/// and a null given to an int setter throws NullReferenceException.
/// </summary>
internal sealed class TextRangeRecord : ElementContainer
{
    private string _text;
    private int _offset;
    private int _length;
    private int _count;

    public string GetText()
    {
        this._text = ByteOrderMarkHelper.NormalizeBomPrefix(this._text);
        return this._text;
    }

    public void SetText(string value)
    {
        this._text = ByteOrderMarkHelper.NormalizeBomPrefix(value);
    }

    public int GetOffset()
    {
        return this._offset;
    }

    public void SetOffset(int value)
    {
        this._offset = value;
    }

    public int GetLength()
    {
        return this._length;
    }

    public void SetLength(int value)
    {
        this._length = value;
    }

    public int GetCount()
    {
        return this._count;
    }

    public void SetCount(int value)
    {
        this._count = value;
    }

    private object GetTextValue()
    {
        return this.GetText();
    }

    private void SetTextValue(object value)
    {
        this.SetText((string)value);
    }

    private object GetOffsetValue()
    {
        return this.GetOffset();
    }

    private void SetOffsetValue(object value)
    {
        this.SetOffset((int)value);
    }

    private object GetLengthValue()
    {
        return this.GetLength();
    }

    private void SetLengthValue(object value)
    {
        this.SetLength((int)value);
    }

    private object GetCountValue()
    {
        return this.GetCount();
    }

    private void SetCountValue(object value)
    {
        this.SetCount((int)value);
    }
}
