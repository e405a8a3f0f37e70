using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.ModelProperties;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMemberType : IfcBuildingElementType
	{
		private IfcMemberTypeEnum? predefinedType = null;

		/// <summary>
		/// IfcMemberType.PredefinedType, type IfcMemberTypeEnum
		/// </summary>
		[ModelProperty]
		public IfcMemberTypeEnum? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}

	} // class IfcMemberType
} // ZenviNor.FileFormats.Ifc.IFC2X3.Entities namespace
