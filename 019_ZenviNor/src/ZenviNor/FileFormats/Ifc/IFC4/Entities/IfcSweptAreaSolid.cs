using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcSweptAreaSolid : IfcSolidModel, IIfcSweptAreaSolid, IIfcSolidModel, IIfcGeometricRepresentationItem, IIfcRepresentationItem, IIfcEntity, IDrawingEntity
    {
        private IfcProfileDef sweptArea;
        private IfcAxis2Placement3D position;
        IIfcProfileDef IIfcSweptAreaSolid.GetSweptArea()
        {
            return this.SweptArea;
        }

        IIfcAxis2Placement3D IIfcSweptAreaSolid.GetPosition()
        {
            return this.Position;
        }

        [IfcAttribute]
        public IfcProfileDef SweptArea
        {
            get
            {
                return this.sweptArea;
            }

            set
            {
                this.sweptArea = value;
            }
        }

        [IfcAttribute]
        public IfcAxis2Placement3D Position
        {
            get
            {
                return this.position;
            }

            set
            {
                this.position = value;
            }
        }
    }
}
