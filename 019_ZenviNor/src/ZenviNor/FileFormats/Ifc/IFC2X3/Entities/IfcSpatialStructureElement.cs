using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcSpatialStructureElement : IfcProduct
	{
		private IfcLabel longName;

		private System.Nullable<IfcElementCompositionEnum> compositionType;

		[zkb]
		public IfcLabel LongName
		{
			get
			{
				return longName;
			}
			set
			{
				longName = value;
			}
		}

		[zkb]
		public System.Nullable<IfcElementCompositionEnum> CompositionType
		{
			get
			{
				return compositionType;
			}
			set
			{
				compositionType = value;
			}
		}

		private bool IsReferencingRelation(IfcRelReferencedInSpatialStructure relation)
		{
			if (relation.RelatingStructure is null)
			{
				return false;
			}
			return relation.RelatingStructure.Equals(this);
		}

		private bool IsServicingRelation(IfcRelServicesBuildings relation)
		{
			if (relation.RelatedBuildings == null)
			{
				return false;
			}
			return relation.RelatedBuildings.Contains(this);
		}

		private bool IsContainingRelation(IfcRelContainedInSpatialStructure relation)
		{
			if (relation.RelatingStructure is null)
			{
				return false;
			}
			return relation.RelatingStructure.Equals(this);
		}
	}
}
