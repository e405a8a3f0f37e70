using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCsgSolid4X3 : IfcSolidModel4X3, IIfcSelectable, IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        #region Implementation of IfcCsgSolid

        IfcCsgSelect4X3 treeRootExpression;
		[EntityAttribute]
        public IfcCsgSelect4X3 TreeRootExpression
        {
			get => treeRootExpression;
			set => treeRootExpression = value;
		}
        IIfcSelect IIfcSelectable.GetSelect() => TreeRootExpression;
        #endregion
    }
}
