/// <summary>
/// A descriptor whose four base values all come from StringTable lookups; it adds no other members.
/// </summary>
internal sealed class TextDescriptor : DescriptorBase
{
    internal TextDescriptor() : base(StringTable.Get(1247620567), StringTable.Get(1247620537), StringTable.Get(1247620517), StringTable.Get(1247620831))
    {
    }
}
