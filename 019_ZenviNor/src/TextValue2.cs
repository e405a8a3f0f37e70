/*
 * A serializable element that holds one text string, set and read through its accessor pair.
 */
using System;
using System.Dynamic;
using System.Runtime.CompilerServices;


[System.Serializable]
internal sealed class TextValue2 : ContainerElement
{
    private string text;

    public string GetText()
    {
        return this.text;
    }

    public void SetText(string a)
    {
        this.text = a;
    }
}
