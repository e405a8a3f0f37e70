using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#pragma warning disable 1591
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcSpatialElement : IfcProduct
	{
		private IfcLabel longName;

		[zkb]
		public IfcLabel LongName
		{
			get { return longName;}
			set { longName = value;}
		}

		// INVERSE PROPERTIES

		private bool IsContainedInThis(IfcRelContainedInSpatialStructure relation)
		{
			if((relation.RelatingStructure != null))
			{
				return relation.RelatingStructure.Equals(this);
			}
			else
			{
				return false;
			}
		}

		private bool IsServicedBuilding(IfcRelServicesBuildings relation)
		{
			if((relation.RelatedBuildings != null))
			{
				return relation.RelatedBuildings.Contains(this);
			}
			else
			{
				return false;
			}
		}

		private bool IsReferencedInThis(IfcRelReferencedInSpatialStructure relation)
		{
			if((relation.RelatingStructure != null))
			{
				return relation.RelatingStructure.Equals(this);
			}
			else
			{
				return false;
			}
		}
	}
}
