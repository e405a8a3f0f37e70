/*
 * A vector path record whose Type is PathFillRuleRecord. The data constructor reads nothing from
 * the buffer, so only the type code distinguishes it.
 */
namespace Aspose.PSD.FileFormats.Core.VectorPaths
{
    public class PathFillRuleRecord : VectorPathRecord
    {
        public PathFillRuleRecord()
        {
        }

        public PathFillRuleRecord(byte[] data)
        {
        }

        public override VectorPathType Type
        {
            get { return VectorPathType.PathFillRuleRecord; }
        }
    }
}
