using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOpeningElement : IfcFeatureElementSubtraction
	{
		private IfcOpeningElementTypeEnum? predefinedType = default(IfcOpeningElementTypeEnum?);
		[zkb]
		public IfcOpeningElementTypeEnum? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}

		private bool IsRelatingOpeningOf(IfcRelFillsElement relation)
		{
			return relation.RelatingOpeningElement != null && relation.RelatingOpeningElement.Equals(this);
		}
	}
}
