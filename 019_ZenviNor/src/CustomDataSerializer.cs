/*
 * Writes a signed block as its signature, then its checksum, then each integer value in order; no
 * element count is written.
 */
using System.IO;

internal sealed class CustomDataSerializer : CollectionWriterBase
{
    internal override void WriteBinary(BinaryWriter writer, RecordBase7 record)
    {
        SignedBlock signedBlock = (SignedBlock)record;
        writer.Write(signedBlock.GetSignature());
        writer.Write(signedBlock.GetChecksum());
        int[] array = signedBlock.GetValues();
        foreach (int val in array)
        {
            writer.Write(val);
        }
    }
}
