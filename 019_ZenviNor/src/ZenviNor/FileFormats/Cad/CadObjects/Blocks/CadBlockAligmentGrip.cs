/*
 * Alignment grip block object: it tags itself with the BLOCKALIGNMENTGRIP type name and owns one
 * extra parameter list, created empty, on top of the optional grip fields inherited from
 * CadBlockGrip. When visited, it passes itself to VisitBlockAligmentGrip.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks
{
    [ComVisible(false)]
    public class CadBlockAligmentGrip : CadBlockGrip
    {
        public CadBlockAligmentGrip()
        {
            this.SetObjectTypeName(CadObjectTypeName.BLOCKALIGNMENTGRIP);
            this.BlockAligmentGripParameterList = new List<CadParameter>();
        }

        /// <summary>
        /// BlockAligmentGripParameterList List
        /// </summary>
        public List<CadParameter> BlockAligmentGripParameterList { get { return blockAligmentGripParameterList; } set { blockAligmentGripParameterList = value; } }

        /// <summary>
        /// BlockAligmentGripParameterList List
        /// </summary>
        private List<CadParameter> blockAligmentGripParameterList;

        /// <summary>
        /// The visitor must be a CadObjectVisitor2: any other ICadEntityVisitor throws
        /// InvalidCastException at the cast, and a null visitor fails with NullReferenceException
        /// on the call.
        /// </summary>
        internal override void Accept(ICadEntityVisitor visitor)
        {
            ((CadObjectVisitor2)visitor).VisitBlockAligmentGrip(this);
        }
    }
}
