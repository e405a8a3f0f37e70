/*
 * Abstract base for block actions that adds only BlockActionParameterList to the block element
 * fields. The constructor creates the list empty for each instance, and the setter can replace it
 * with any list, including null.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks
{
    [ComVisible(false)]
    public abstract class CadBlockAction : CadBlockElement
    {
        /// <summary>
        /// BlockActionParameter List
        /// </summary>
        public List<CadParameter> BlockActionParameterList { get { return blockActionParameterList; } set { blockActionParameterList = value; } }

        /// <summary>
        /// BlockActionParameter List
        /// </summary>
        private List<CadParameter> blockActionParameterList;

        public CadBlockAction()
        {
            blockActionParameterList = new List<CadParameter>();
        }
    }
}
