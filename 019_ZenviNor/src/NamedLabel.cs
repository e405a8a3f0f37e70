/*
 * Serializable label holding one string, returned as is by Caption and GetText.
 */
using System;

[Serializable]
internal sealed class NamedLabel : PropertyBase
{
    private string text;

    public NamedLabel(string a)
    {
        this.text = a;
    }

    public override object Caption
    {
        get
        {
            return this.text;
        }
    }

    public string GetText()
    {
        return this.text;
    }

    public void SetText(string a)
    {
        this.text = a;
    }

    public override string ToString()
    {
        // ToString prefixes this fixed message to the text. A null text yields the message alone,
        // since concatenation treats null as empty.
        string text = "Unencrypted blocks marker found before encrypted blocks: ";
        string str = this.text;
        return text + str;
    }
}
