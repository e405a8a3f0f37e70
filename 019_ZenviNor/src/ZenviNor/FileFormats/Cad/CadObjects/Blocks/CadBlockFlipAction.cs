/*
 * Flip action block object that extends the generic action base and sets the BLOCKFLIPACTION type
 * name. It owns an extra parameter list alongside the inherited BlockActionParameterList, and it
 * routes visits to VisitBlockFlipAction.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks
{
    [ComVisible(false)]
    public class CadBlockFlipAction : CadBlockAction
    {
        /// <summary>
        /// Both lists start empty, so a new flip action holds no parameters in either list.
        /// </summary>
        public CadBlockFlipAction()
        {
            this.SetObjectTypeName(CadObjectTypeName.BLOCKFLIPACTION);
            this.BlockFlipActionParameterList = new List<CadParameter>();
        }

        /// <summary>
        /// BlockFlipActionParameter List
        /// </summary>
        public List<CadParameter> BlockFlipActionParameterList { get { return blockFlipActionParameterList; } set { blockFlipActionParameterList = value; } }

        /// <summary>
        /// BlockFlipActionParameter List
        /// </summary>
        private List<CadParameter> blockFlipActionParameterList;

        /// <summary>
        /// Requires a CadObjectVisitor2: any other visitor type throws InvalidCastException at the
        /// cast.
        /// </summary>
        internal override void Accept(ICadEntityVisitor visitor)
        {
            ((CadObjectVisitor2)visitor).VisitBlockFlipAction(this);
        }
    }
}
