/*
 * Round-trips the OptionKind2 value of an OwnerHolder as a 32-bit integer. Read wraps the incoming
 * object, stores the cast value and replaces the reference, and Write casts the value back to int.
 */
using System.IO;

internal sealed class EnumSerializer : RecordSerializer4
{
#region 公共方法

    public override bool Read(ref ImageWrapper2 a, BinaryReader b, DecoderTables3 outputObject)
    {
        var holder = new OwnerHolder(a);
        holder.SetOwner((OptionKind2)b.ReadInt32());
        a = holder;
        return true;
    }

    public override void Write(ImageWrapper2 a, BinaryWriter b, ResourceHolder7 outputObject)
    {
        var holder = a as OwnerHolder;
        b.Write((int)holder.GetOwner());
    }

#endregion


}
