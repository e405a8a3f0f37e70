/*
 * Writes a channel binding in binary: its third value as a uint, then the second key, then the
 * first.
 */
using System.IO;

internal sealed class BinaryWriterSerializer2 : BinaryWritableBase
{
    internal override void WriteTo(KindedBase a, BinaryWriter b)
    {
        ChannelBinding binding = (ChannelBinding) a;
        b.Write((uint) binding.GetThirdValue());
        new BoundsWriter2().WriteTo(binding.GetSecondKey(), b);
        new BoundsWriter2().WriteTo(binding.GetFirstKey(), b);
    }
}
