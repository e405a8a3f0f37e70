/*
 * Stores an AssumedObjectData as a presence flag, then its DetectedObjectType as an int, then its
 * Rectangle bounds through TypedObjectSerializer. Deserialize must read these fields in the same
 * order Serialize writes them.
 */
using System.IO;
using SelneNo;
using SelneNo.Masking.Options;

internal sealed class AssumedObjectDataSerializer : ISerializer
{
    public AssumedObjectDataSerializer()
    {
    }

    public void Serialize(object target, BinaryWriter binaryWriter)
    {
        // The leading bool lets null round-trip: false is written alone, and Deserialize returns
        // null right after reading it.
        binaryWriter.Write(target != null);
        if (target == null)
        {
            return;
        }

        var lowValue = (AssumedObjectData) target;
        binaryWriter.Write((int) lowValue.Type);
        TypedObjectSerializer.Serialize(lowValue.Bounds, typeof(Rectangle), binaryWriter);
    }

    public object Deserialize(BinaryReader binaryReader)
    {
        if (!binaryReader.ReadBoolean())
        {
            return null;
        }

        var type = binaryReader.ReadInt32();
        var bounds = (Rectangle) TypedObjectSerializer.Deserialize(typeof(Rectangle), binaryReader);
        return new AssumedObjectData((DetectedObjectType)type, bounds);
    }
}
