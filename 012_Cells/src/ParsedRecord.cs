/*
 * Holds a name, description, location and an items ArrayList that starts empty rather than null.
 */
using System.Collections;
using System.Runtime.CompilerServices;

internal sealed class ParsedRecord {
    internal string Name;
    internal string Description;
    internal string Location;
    internal ArrayList Items = new ArrayList();

    public ParsedRecord() {
    }
}
