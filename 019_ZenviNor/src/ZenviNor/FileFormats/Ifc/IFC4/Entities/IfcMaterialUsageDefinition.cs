using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcMaterialUsageDefinition : Entities.IfcEntityBase
	{
		bool IsAssociatedBy(Entities.IfcRelAssociatesMaterial relation)
		{
			if (relation.RelatingMaterial == null) return false;
			return relation.RelatingMaterial.Equals(this);
		}
	}
}
