/*
 * Parameter value that holds a string set once at construction, read back through GetText, and
 * reports Character as its descriptor kind.
 */
using System;

internal class PltTextPlotObject : CacheDescriptorBase
{
    private string text;

    internal PltTextPlotObject(String content)
    {
        this.SetText(content);
    }

    internal String GetText()
    {
        return this.text;
    }

    private void SetText(string value)
    {
        this.text = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override DataKind3 GetDescriptor()
    {
        return DataKind3.Character;
    }
}
