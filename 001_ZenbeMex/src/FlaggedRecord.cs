/*
 * Holds a flag byte with a name, a value and a description; IsComplexKind is true only when the
 * low two bits of flags are binary 10, so 6 counts but 3 and 7 do not.
 */
using ZenbeMex;

internal sealed class FlaggedRecord {
    internal byte flags;
    internal string name;
    internal string value;
    internal string description;
    public FlaggedRecord() {
    }
    internal bool IsComplexKind() {
        return (flags & 3) == 2;
    }
}
