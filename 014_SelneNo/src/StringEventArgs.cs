/*
 * Event arguments carrying one string, set once and read through GetText.
 */
using System;

internal class StringEventArgs : EventArgs
{
    private string text;

    public StringEventArgs(string text)
    {
        this.text = text;
    }

    public string GetText()
    {
        return text;
    }
}
