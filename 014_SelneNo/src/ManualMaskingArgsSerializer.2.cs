using SelneNo.Masking.Options;

/// <summary>
/// Serializes and deserializes <see cref="ManualMaskingArgs"/>.
/// </summary>
internal sealed class ManualMaskingArgsSerializer : ISerializer
{
    /// <summary>
    /// Writes the masking arguments.
    /// </summary>
    public void Serialize(object visual, System.IO.BinaryWriter dataStream)
    {
        dataStream.Write((visual != null));
        if (visual == null)
            return;
        TypedObjectSerializer.Serialize(((ManualMaskingArgs)visual).Mask, typeof(SelneNo.GraphicsPath), dataStream);
    }

    /// <summary>
    /// Reads the masking arguments.
    /// </summary>
    public object Deserialize(System.IO.BinaryReader dataStream)
    {
        if (!dataStream.ReadBoolean())
            return null;
        ManualMaskingArgs cmdArgs = new ManualMaskingArgs();
        cmdArgs.Mask = (SelneNo.GraphicsPath)TypedObjectSerializer.Deserialize(typeof(SelneNo.GraphicsPath), dataStream);
        return cmdArgs;
    }
}
