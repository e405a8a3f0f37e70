/*
 * Writes a ResourceKey5: the shared header, the target through BrushWriter2, the ordinal, then the
 * payload through DimensionWriter2. It returns true on every path.
 */
using System.IO;

internal sealed class ShapeRecordWriter
	: BinaryPayloadWriter
{
    #region Overrides of EntityHandler

    internal override bool WriteBody(FileCacheKey entity, BinaryWriter bw)
    {
        WriteHeader(entity, bw);

        // The cast throws for any other entity type.
        var ecircle = (ResourceKey5) entity;
        new BrushWriter2().WriteTo(bw, ecircle.GetTarget());
        bw.Write(ecircle.GetOrdinal());
        new DimensionWriter2().WriteBinary(bw, ecircle.GetPayload());

        return true;
    }

    #endregion
}
