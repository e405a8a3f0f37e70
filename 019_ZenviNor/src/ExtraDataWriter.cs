#pragma warning disable

using System.IO;

/// <summary>
/// Writes the extra data of a comment record.
/// </summary>
internal sealed class ExtraDataWriter
{
    /// <summary>
    /// Writes the handle and style of the block and skips the rest of its data.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="writer">The writer.</param>
    /// <returns>Always <c>true</c>.</returns>
    internal bool WriteExtraData(EmfCommentRecord record, BinaryWriter writer)
    {
        GraphicBlock block = (GraphicBlock)record;
        // Data is written only when the identifier exceeds 8, and the 8 bytes of handle and style
        // count toward it.
        if (block.GetCommentIdentifier() > 8u)
        {
            writer.Write((uint)block.GetHandle());
            writer.Write((uint)block.GetStyle());
            // The remaining identifier minus 8 bytes are skipped rather than written; for example,
            // 20 skips 12.
            writer.BaseStream.Seek(block.GetCommentIdentifier() - 8u, SeekOrigin.Current);
        }
        return true;
    }
}
