using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcSectionedSpine4 : IfcGeometricRepresentationItem4, IIfcCollectionHolder, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        private IfcCompositeCurve4 spineCurve;
        private IfcCollection<IfcProfileDef4> crossSections;
        private IfcCollection<IfcAxis2Placement3D4> crossSectionPositions;

		IfcCollection<IProfileDefinition> IIfcCollectionHolder.GetItems()
		{
			return this.CrossSections.Select<IProfileDefinition>(p => 
            {
                var t = p;
                return t;
            });
		}
		
		IfcCollection<IIfcLinkedEntity> IIfcCollectionHolder.GetRelations()
		{
			return this.CrossSectionPositions.Select<IIfcLinkedEntity>(p => 
            {
                var t = p;
                return t;
            });
		}

        [EntityAttribute]
        public IfcCompositeCurve4 SpineCurve
        {
            get { return this.spineCurve; }
            set { this.spineCurve = value; }
        }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcProfileDef4))]
        public IfcCollection<IfcProfileDef4> CrossSections
        {
            get { return this.crossSections; }
            set { this.crossSections = value; }
        }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcAxis2Placement3D4))]
        public IfcCollection<IfcAxis2Placement3D4> CrossSectionPositions
        {
            get { return this.crossSectionPositions; }
            set { this.crossSectionPositions = value; }
        }
    }
}
