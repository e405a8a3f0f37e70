/*
 * Flip grip block object that inherits the optional grip fields from CadBlockGrip and sets the
 * BLOCKFLIPGRIP type name. It adds its own empty parameter list and dispatches visits to
 * VisitBlockFlipGrip.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks
{
    [ComVisible(false)]
    public class CadBlockFlipGrip : CadBlockGrip
    {

        public CadBlockFlipGrip()
        {
            this.SetObjectTypeName(CadObjectTypeName.BLOCKFLIPGRIP);
            this.BlockFlipGripParameterList = new List<CadParameter>();
        }

        /// <summary>
        /// BlockFlipGripParameter List
        /// </summary>
        public List<CadParameter> BlockFlipGripParameterList { get { return blockFlipGripParameterList; } set { blockFlipGripParameterList = value; } }

        /// <summary>
        /// BlockFlipGripParameter List
        /// </summary>
        private List<CadParameter> blockFlipGripParameterList;

        /// <summary>
        /// Because of the cast, only a CadObjectVisitor2 works here; any other visitor throws
        /// InvalidCastException.
        /// </summary>
        internal override void Accept(ICadEntityVisitor visitor)
        {
            ((CadObjectVisitor2)visitor).VisitBlockFlipGrip(this);
        }
    }
}
