/*
 * A ChannelTypeBase subclass created from a position and a length. It has read-only accessors for
 * an owner table, two ushort values, two CharacterCodeMap2 values, an offset, a size and a list of
 * ItemListHolder entries, and it returns its channel name from the string table.
 */
using System.Collections.Generic;

internal sealed class ResourceBlock2 : ChannelTypeBase
{
    private ColorIndexTable owner;
    private ushort kind;
    private ushort version;
    private CharacterCodeMap2 first;
    private CharacterCodeMap2 second;
    private int offset;
    private int size;
    private List<ItemListHolder> entries = new List<ItemListHolder>();

    internal ResourceBlock2(long position, int length)
  : base(position, length)
{
    }

    public ColorIndexTable Owner()
    {
        return this.owner;
    }

    public ushort Kind()
    {
        return this.kind;
    }

    public ushort Version()
    {
        return this.version;
    }

    public CharacterCodeMap2 First()
    {
        return this.first;
    }

    public CharacterCodeMap2 Second()
    {
        return this.second;
    }

    public int Offset()
    {
        return this.offset;
    }

    public int Size()
    {
        return this.size;
    }

    /// <summary>
    /// ToArray builds a new array on each call, so changing the returned array leaves the internal
    /// list unchanged.
    /// </summary>
    public ItemListHolder[] Entries()
    {
        return this.entries.ToArray();
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetChannelName() => StringTable.DecodeString(2109588404);
}
