using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcCsgPrimitive3D4X3 : IfcGeometricRepresentationItem4X3, IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        #region Implementation of IfcCsgPrimitive3D

        IfcAxis2Placement3D4X3 position;
		[EntityAttribute]
        public IfcAxis2Placement3D4X3 Position
        {
			get => position;
			set => position = value;
		}
		IIfcLinkedEntity IIfcEntityWithRepresentation.GetRepresentation() => Position;
        #endregion
    }
}
