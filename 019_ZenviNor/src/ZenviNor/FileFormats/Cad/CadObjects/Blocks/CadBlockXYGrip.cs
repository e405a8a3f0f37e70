/*
 * Defines the block XY grip object type: the constructor passes the BLOCKXYGRIP type name to fokl,
 * and visitor dispatch goes to the XY-grip visit method.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks
{
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Cad.CadConsts;
    [ComVisible(false)]
    public class CadBlockXYGrip : CadBlockGrip
    {
        public CadBlockXYGrip()
        {
            fokl(CadObjectTypeName.BLOCKXYGRIP);
        }

        /// <summary>
        /// A visitor that is not a CadObjectVisitor2 makes this cast throw InvalidCastException.
        /// </summary>
        internal override void AcceptVisitor(ICadEntityVisitor visitor)
        {
            ((CadObjectVisitor2)visitor).VisitBlockXYGrip(this);
        }
    }
}
