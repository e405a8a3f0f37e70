using System.Linq.Expressions;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public abstract class IfcSweptAreaSolid4X3 : IfcSolidModel4X3, IOwnedLink, IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    IProfileDefinition IOwnedLink.GetPrimary() {
        return SweptArea;
    }
    IIfcLinkedEntity IOwnedLink.GetSecondary() {
        return Position;
    }

        //explicit attr
        private IfcProfileDef4X3 gezw = null;
        private IfcAxis2Placement3D4X3 gezx = null;

		[EntityAttribute]
        public IfcProfileDef4X3 SweptArea 
		{
			get { return gezw; }
			set { gezw = value; }
		}
		[EntityAttribute]
        public IfcAxis2Placement3D4X3 Position 
		{
			get { return gezx; }
			set { gezx = value; }
		}
}
