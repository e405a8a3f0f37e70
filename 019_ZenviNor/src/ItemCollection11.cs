/*
 * Resource list whose two constructors both set the kind to OutputMode.FirstMode. The one taking
 * items also validates them.
 */
using System;
using System.Runtime.CompilerServices;

[StringValue]
internal class ItemCollection11 : ResourceList
{
    public ItemCollection11() : base(null)
    {
        SetKind (OutputMode.FirstMode);
    }
    internal ItemCollection11(ResourceBlock2[] items) : base(items)
    {
        SetKind (OutputMode.FirstMode);
        ValidateItems (items);
    }
    [SpecialName]
    public override Int32 GetSize()
    {
        return 0x6C6E6B32;
    }
    [IndexerName("Item")]
    public RawDataChunk this[Int32 index]
    {
        get
        {
            // The cast throws InvalidCastException when the stored item is not a RawDataChunk.
            return (RawDataChunk) GetItems()[index];
        }
    }
}
