using System.IO;

internal sealed class PayloadWriter3 : EntityWriter4
{
    /// <summary> Saves object data to the stream. </summary>
    /// <param name="record">Source object</param>
    /// <param name="stream">Stream to write data to</param>
    /// <returns>True if object is saved successfully, otherwise false.</returns>
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        // The record must really be an IndexedElement, or the cast throws.
        IndexedElement element = (IndexedElement)(object)record;
        // The writer is not disposed, because disposing it would close the caller's stream.
        BinaryWriter binaryWriter = new BinaryWriter(stream);
        // Only the index is written; its byte width follows from the BinaryWriter overload for its
        // type.
        binaryWriter.Write(element.GetIndex());
        return true;
    }
}
