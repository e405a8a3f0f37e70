/*
 * Reads and writes a PropertyHolder as a single 32-bit integer, with the upper 20 bits holding the
 * version and the lower 12 bits holding the owner.
 */
using System.IO;

internal static class PackedHandleSerializer
{
    public static PropertyHolder ReadPackedHandle(BinaryReader reader)
    {
        PropertyHolder holder = new PropertyHolder();
        int packed = reader.ReadInt32();
        // For example, a stored 0x00003005 gives version 3 and owner 5.
        holder.SetVersion((int)((packed & 0xFFFFF000L) >> 12));
        holder.SetOwner((OwnerInfo)(packed & 0xFFF));
        return holder;
    }

    public static void WritePackedHandle(PropertyHolder holder, BinaryWriter writer)
    {
        // Versions above 0xFFFFF and owners above 0xFFF lose their high bits when written.
        int packed = (holder.GetVersion() & 0xFFFFF) << 12;
        packed |= (int)holder.GetOwner() & 0xFFF;
        writer.Write(packed);
    }
}
