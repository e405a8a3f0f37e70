/*
 * Holds an array of ThreeValueRecord entries, null until set, and a 16-bit flags value starting at
 * 0, through plain get and set methods.
 */
using ZenviNor;

sealed class EntryTable6
{
    public ThreeValueRecord[] GetEntries()
    {
        return this.entries;
    }
    public void SetEntries(ThreeValueRecord[] value)
    {
        this.entries = value;
    }
    public short GetFlags()
    {
        return this.flags;
    }
    public void SetFlags(short value)
    {
        this.flags = value;
    }
    ThreeValueRecord[] entries;
    short flags = 0;
}
