/// <summary>
/// Base document node holding a mutable text value, seeded from the constructor argument. Prepend
/// and Append return the same node so calls can be chained. A null argument leaves the text
/// unchanged, and null stored text is replaced by the argument, so Append("b") on null text gives
/// "b".
/// </summary>
internal abstract class TextAccumulator : DocumentNode
{
    protected string _text;

    protected TextAccumulator(string path)
    {
        _text = path;
    }

    public string GetText()
    {
        var text = this._text;
        return text;
    }

    public void SetText(string text)
    {
        _text = text;
    }

    public TextAccumulator Prepend(string text)
    {
        if (text == null)
        {
            return this;
        }

        if (_text == null)
        {
            _text = text;
        }
        else
        {
            _text = text + _text;
        }

        return this;
    }

    public TextAccumulator Append(string text)
    {
        if (text == null)
        {
            return this;
        }

        if (_text == null)
        {
            _text = text;
        }
        else
        {
            _text += text;
        }

        return this;
    }
}
