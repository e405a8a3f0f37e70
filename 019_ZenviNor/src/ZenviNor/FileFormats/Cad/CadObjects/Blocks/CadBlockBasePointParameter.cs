/*
 * Describes a block base point parameter that sets its object type name when constructed and
 * writes itself by passing itself to the visitor as an object entry.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.Blocks;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.Blocks
{
    /// <summary>
    /// Describes BasePoint Parameter object.
    /// </summary>
    [ComVisible(false)]
    public class CadBlockBasePointParameter : CadBlock1PtParameters
    {
        public CadBlockBasePointParameter() : base()
        {
            SetObjectTypeName(CadObjectTypeName.BLOCKBASEPOINTPARAMETER);
        }
        internal override void WriteObject(ICadEntityVisitor cadDrawableClass)
        {
			// The cast requires a CadObjectVisitor2; any other visitor type throws
			// InvalidCastException.
			var blockCadDrawableClass = (CadObjectVisitor2)cadDrawableClass;
			blockCadDrawableClass.AddCadBaseObjectOntEntryTypeObject(this);
        }
    }
}
