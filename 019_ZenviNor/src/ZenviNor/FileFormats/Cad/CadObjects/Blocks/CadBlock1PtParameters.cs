/*
 * Abstract base that gives derived block elements two parameter lists, BlockParameterList and
 * Block1PtParameterList. The protected constructor creates both empty, so derived classes can add
 * to them without null checks. Either list can later be replaced through its setter, which stores
 * whatever reference it is given, including null.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks
{
    [ComVisible(false)]
    public abstract class CadBlock1PtParameters : CadBlockElement
    {
        /// <summary>
        /// Block1Pt parameter List
        /// </summary>
        public List<CadParameter> BlockParameterList { get { return blockParameterList; } set { blockParameterList = value; } }

        /// <summary>
        /// Block1Pt parameter List
        /// </summary>
        public List<CadParameter> Block1PtParameterList { get { return block1PtParameterList; } set { block1PtParameterList = value; } }
        /// <summary>
        /// Block1Pt parameter List
        /// </summary>
        private List<CadParameter> blockParameterList;
        private List<CadParameter> block1PtParameterList;

        /// <summary>
        /// Only derived constructors can run this. Each instance starts with its own pair of empty
        /// lists.
        /// </summary>
        protected CadBlock1PtParameters()
        {
            blockParameterList = new List<CadParameter>();
            block1PtParameterList = new List<CadParameter>();
        }
    }
}
