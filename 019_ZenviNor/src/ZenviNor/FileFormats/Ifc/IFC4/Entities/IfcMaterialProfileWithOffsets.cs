using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMaterialProfileWithOffsets : Entities.IfcMaterialProfile
	{
		public IfcMaterialProfileWithOffsets()
			: base()
		{
		}
		IfcCollection<Types.IfcLengthMeasure> offsetValues;
		/// <summary>
		/// Offset values of the material profile.
		/// </summary>
		[FromParserAttribute]
		[TypeAttribute(type = typeof(Types.IfcLengthMeasure))]
		public IfcCollection<Types.IfcLengthMeasure> OffsetValues
		{
			get
			{
				return offsetValues; 
			}
			set
			{
				offsetValues = value; 
			}
		}

	}
}
