/*
 * Writes a KeyedBlobRecord: the shared header, then the key through BrushWriter2, then the id and
 * the payload, in that order. It returns true on every path.
 */
using System.IO;

internal sealed class CurveRecordWriter
	: BinaryPayloadWriter
{
    #region Overrides of EntityHandler

    internal override bool WriteBody(FileCacheKey entity, BinaryWriter bw)
    {
        WriteHeader(entity, bw);

        // The cast throws if the entity is any other type.
        var ftextNode = (KeyedBlobRecord) entity;
        new BrushWriter2().WriteTo(bw, ftextNode.GetKey());
        bw.Write(ftextNode.GetId());
        bw.Write(ftextNode.GetPayload());

        return true;
    }

    #endregion
}
