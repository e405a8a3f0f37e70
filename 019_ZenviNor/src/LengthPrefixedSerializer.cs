/*
 * Writes a RankedValue's rank, then its value through BodySerializer, and fails with
 * CorruptDataException when the body outgrows the rank.
 */
using System.IO;

internal sealed class LengthPrefixedSerializer : BinaryWritableBase
{
    internal override void WriteTo(KindedBase item, BinaryWriter writer)
    {
        RankedValue value = (RankedValue)item;
        writer.Write(value.GetRank());
        long position = writer.BaseStream.Position;
        new BodySerializer().WriteTo(value.GetValue(), writer);
        // Only body bytes count here; a shorter body passes without padding.
        if ((int)(writer.BaseStream.Position - position) > value.GetRank())
        {
            throw new CorruptDataException(ResourceStrings2.GetString(-923686363));
        }
    }
}
