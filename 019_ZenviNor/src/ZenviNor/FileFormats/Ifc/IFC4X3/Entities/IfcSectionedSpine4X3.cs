using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcSectionedSpine4X3 : IfcGeometricRepresentationItem4X3, IIfcCollectionHolder, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
		private IfcCompositeCurve4X3 spineCurve;

		private IfcCollection<IfcProfileDef4X3> crossSections;

		private IfcCollection<IfcAxis2Placement3D4X3> crossSectionPositions;

		IfcCollection<IProfileDefinition> IIfcCollectionHolder.GetItems()
		{
			IfcCollection<IfcProfileDef4X3> crossSections = CrossSections;
			return crossSections.Select<IProfileDefinition>((IfcProfileDef4X3 a) => a);
		}

		IfcCollection<IIfcLinkedEntity> IIfcCollectionHolder.GetRelations()
		{
			IfcCollection<IfcAxis2Placement3D4X3> crossSectionPositions = CrossSectionPositions;
			return crossSectionPositions.Select<IIfcLinkedEntity>((IfcAxis2Placement3D4X3 a) => a);
		}

		[EntityAttribute]
		public IfcCompositeCurve4X3 SpineCurve
		{
			get
			{
				return spineCurve;
			}
			set
			{
				spineCurve = value;
			}
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcProfileDef4X3))]
		public IfcCollection<IfcProfileDef4X3> CrossSections
		{
			get
			{
				return crossSections;
			}
			set
			{
				crossSections = value;
			}
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcAxis2Placement3D4X3))]
		public IfcCollection<IfcAxis2Placement3D4X3> CrossSectionPositions
		{
			get
			{
				return crossSectionPositions;
			}
			set
			{
				crossSectionPositions = value;
			}
		}
	}
}
