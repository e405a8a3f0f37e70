/*
 * Serializes the wrapped record as a zero-filled array of pathRecord.GetSize() bytes whose second
 * byte is set to 6.
 */
using Aspose.PSD.FileFormats.Core.VectorPaths;

internal sealed class ClosedPathRecord : VectorPathBase
    {
        internal ClosedPathRecord(VectorPathRecord record)
            : base(record)
        {
        }

        public override byte[] ToBytes()
        {

            var result = new byte[pathRecord.GetSize()];
            result[1] = 6;
            return result;
        }
    }
