/*
 * Finds the text draw command stored under a key in a dictionary. It tries the bare key first,
 * then the key with a fixed prefix. If neither is present, the inherited innerHandler is left as
 * it was. A value of another type fails the cast.
 */
using System;

internal sealed class KeyedSettingLoader : ElementSerializer2
{
    private readonly string key;

    public KeyedSettingLoader(string key)
    {
        this.key = key;
    }

    internal override void InitializeFromFontsCollection(System.Collections.IDictionary entries)
    {
        if (entries.Contains(this.key))
        {
            this.innerHandler = (TextDrawCommand)entries[this.key];
        }
        else if (entries.Contains(StringDecoder.DecodeString(312677356) + this.key))
        {
            this.innerHandler = (TextDrawCommand)entries[StringDecoder.DecodeString(312677356) + this.key];
        }
    }
}
