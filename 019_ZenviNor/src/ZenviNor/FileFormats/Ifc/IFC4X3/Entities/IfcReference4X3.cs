using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcReference4X3 : IfcEntityBase
	{
		private IfcIdentifier4X3 typeIdentifier;
		private IfcIdentifier4X3 attributeIdentifier;
		private IfcLabel4X3 instanceName;
		private IfcCollection<IfcInteger4X3> listPositions;
		private IfcReference4X3 innerReference;
		[EntityAttribute] public IfcIdentifier4X3 TypeIdentifier { get { return typeIdentifier; } set { typeIdentifier = value; } }
		[EntityAttribute] public IfcIdentifier4X3 AttributeIdentifier { get { return attributeIdentifier; } set { attributeIdentifier = value; } }
		[EntityAttribute] public IfcLabel4X3 InstanceName { get { return instanceName; } set { instanceName = value; } }
		[EntityAttribute] [TypeReference(TargetType = typeof(IfcInteger4X3))] public IfcCollection<IfcInteger4X3> ListPositions { get { return listPositions; } set { listPositions = value; } }
		[EntityAttribute] public IfcReference4X3 InnerReference { get { return innerReference; } set { innerReference = value; } }
	}
}
