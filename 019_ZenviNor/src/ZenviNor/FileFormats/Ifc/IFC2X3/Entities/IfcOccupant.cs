using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.ModelProperties;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOccupant : IfcActor
	{
		private IfcOccupantTypeEnum? predefinedType = null;

		/// <summary>
		/// IfcOccupant.PredefinedType, type IfcOccupantTypeEnum
		/// </summary>
		[ModelProperty]
		public IfcOccupantTypeEnum? PredefinedType
		{
			get { return this.predefinedType; }
			set { this.predefinedType = value; }
		}

	} // class IfcOccupant
} // ZenviNor.FileFormats.Ifc.IFC2X3.Entities namespace
