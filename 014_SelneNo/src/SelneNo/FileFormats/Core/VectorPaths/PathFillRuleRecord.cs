/*
 * Reports its record type and serializes as a byte array sized by ctpe(), with only the second
 * byte set.
 */
namespace SelneNo.FileFormats.Core.VectorPaths
{
    [Tag]
    public class PathFillRuleRecord : VectorPathRecord
    {
        public override VectorPathType Type => VectorPathType.PathFillRuleRecord;

        internal override byte[] ToByteArray()
        {
            byte[] data = new byte[ctpe()];
            // All other bytes remain zero from array allocation.
            data[1] = 6;
            return data;
        }
    }
}
