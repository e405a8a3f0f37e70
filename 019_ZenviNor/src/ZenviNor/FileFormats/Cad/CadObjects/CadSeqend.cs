/*
 * Represents a sequence end entity with no data of its own; it only reports its fixed type name
 * and its object type.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    [ComVisible(false)]
    public class CadSeqend : CadEntityBase
    {
        public override CadEntityTypeName TypeName => CadEntityTypeName.SEQEND;

        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.SEQEND;
        }
    }
}
