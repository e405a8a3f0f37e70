/*
 * Gives each distinct name a ColorValue2 id, numbered by insertion order through
 * ColorConverter3.epqv. The first new name gets epqv(0) and the second epqv(1). A repeated name
 * gets its stored id back.
 */
using System.Collections.Generic;

internal sealed class SymbolTable
{
    readonly Dictionary<string, ColorValue2> entries;

    internal SymbolTable()
    {
        this.entries = new Dictionary<string, ColorValue2>();
    }

    internal ColorValue2 GetOrAdd(string name)
    {
        // Null or empty names get ColorConverter3.epqt and are never stored, so they do not use up
        // a number.
        if (string.IsNullOrEmpty(name))
            return ColorConverter3.epqt;
        ColorValue2 id;
        if (!this.GetEntries().TryGetValue(name, out id))
        {
            id = ColorConverter3.epqv(this.GetEntries().Count);
            this.GetEntries()[name] = id;
        }
        return id;
    }

    Dictionary<string, ColorValue2> GetEntries()
    {
        return this.entries;
    }
}
