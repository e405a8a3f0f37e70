/*
 * Alignment parameter block object built on the two-point parameter base. It tags itself with
 * BLOCKALIGNMENTPARAMETER and adds its own parameter list next to the inherited
 * Block2PtParameterList. When visited, it dispatches to VisitBlockAligmentParameter.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks
{
    [ComVisible(false)]
    public class CadBlockAligmentParameter : CadBlock2PtParameters
    {
        public CadBlockAligmentParameter()
        {
            this.SetObjectTypeName(CadObjectTypeName.BLOCKALIGNMENTPARAMETER);
            this.BlockAligmentParameterList = new List<CadParameter>();
        }

        /// <summary>
        /// BlockAligmentParameterList List
        /// </summary>
        public List<CadParameter> BlockAligmentParameterList { get { return blockAligmentParameterList; } set { blockAligmentParameterList = value; } }

        /// <summary>
        /// BlockAligmentParameterList List
        /// </summary>
        private List<CadParameter> blockAligmentParameterList;

        /// <summary>
        /// Dispatch needs a CadObjectVisitor2: passing another visitor type throws
        /// InvalidCastException, and a null visitor fails with NullReferenceException on the call.
        /// </summary>
        internal override void Accept(ICadEntityVisitor visitor)
        {
            ((CadObjectVisitor2)visitor).VisitBlockAligmentParameter(this);
        }
    }
}
