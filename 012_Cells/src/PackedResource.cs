/*
 * Parses a binary record's header and payload. It reads five 32-bit fields at byte offsets 4 to 20
 * and takes the payload as everything from PayloadOffset to the end of the data. It may XOR-unmask
 * the start of the payload with a key held elsewhere in the same data. Finally it picks a format
 * name from the payload's first four bytes.
 */
using System;
using System.Text;

internal sealed class PackedResource : BinaryRecord
{
    internal uint
    Size;
    internal uint
    Flags;
    internal uint
    PayloadOffset;
    internal uint
    KeyLength;
    internal uint
    KeyOffset;
    internal byte[]
    Payload;
    internal string
    Format;
    internal PackedResource(BinaryRecord record) : base(record)
    {
        Size = BinaryUtil.ReadUInt32(Data, 4u);
        Flags = BinaryUtil.ReadUInt32(Data, 8u);
        PayloadOffset = BinaryUtil.ReadUInt32(Data, 12u);
        KeyLength = BinaryUtil.ReadUInt32(Data, 16u);
        KeyOffset = BinaryUtil.ReadUInt32(Data, 20u);
        // An offset past the end gives an empty payload instead of a copy. An offset equal to the
        // length also yields zero bytes.
        if (PayloadOffset <= (uint)Data.Length)
        {
            Payload = BinaryUtil.CopyRange(Data, PayloadOffset, (uint)Data.Length - PayloadOffset);
        }
        else
        {
            Payload = new byte[0];
        }
        // The flag bit with value 2 turns on unmasking. The sum is taken in ulong, so a large
        // offset plus length cannot wrap around and slip past the bounds check.
        if ((2 & Flags) > 0 && KeyLength > 0 && (ulong)KeyOffset + (ulong)KeyLength <= (ulong)Data.Length)
        {
            byte[] key = BinaryUtil.CopyRange(Data, KeyOffset, KeyLength);
            // Only the first 1040 bytes are unmasked, with the key repeating. For example, with a
            // 3-byte key, payload byte 4 is XORed with key byte 1.
            for (int i = 0; i < 1040 && i < Payload.Length; i++)
            {
                Payload[i] ^= key[i % key.Length];
            }
        }
        // The signature is read after unmasking, so a masked payload is recognised by its unmasked
        // leading bytes. Fewer than four bytes give a null signature.
        string signature = Payload.Length >= 4 ? System.Text.Encoding.ASCII.GetString(Payload, 0, 4) : null;
        // One signature selects the first pooled format name and three others share the second.
        // Any other signature leaves Format null.
        if (signature == StringPool.Lookup(-187946043))
        {
            Format = StringPool.Lookup(-187946029);
        }
        else if (signature == StringPool.Lookup(-187839976) || signature == StringPool.Lookup(-187809282) || signature == StringPool.Lookup(-187946034))
        {
            Format = StringPool.Lookup(-187946076);
        }
        else
        {
            Format = null;
        }
    }
}
