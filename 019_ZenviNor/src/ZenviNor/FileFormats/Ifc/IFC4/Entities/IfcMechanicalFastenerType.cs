using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMechanicalFastenerType : Entities.IfcElementComponentType
	{
		public IfcMechanicalFastenerType()
			: base()
		{
		}
		System.Nullable<IfcMechanicalFastenerTypeEnum> predefinedType;
		/// <summary>
		/// Identifies the predefined type of the mechanical fastener type.
		/// </summary>
		[FromParserAttribute]
		public IfcMechanicalFastenerTypeEnum? PredefinedType
		{
			get
			{
				return predefinedType; 
			}
			set
			{
				predefinedType = value; 
			}
		}

		Types.IfcPositiveLengthMeasure nominalDiameter;
		/// <summary>
		/// Identifies the nominal diameter of a fastener
		/// </summary>
		[FromParserAttribute]
		public Types.IfcPositiveLengthMeasure NominalDiameter
		{
			get
			{
				return nominalDiameter; 
			}
			set
			{
				nominalDiameter = value; 
			}
		}

		Types.IfcPositiveLengthMeasure nominalLength;
		/// <summary>
		/// Identifies the nominal length of a fastener
		/// </summary>
		[FromParserAttribute]
		public Types.IfcPositiveLengthMeasure NominalLength
		{
			get
			{
				return nominalLength; 
			}
			set
			{
				nominalLength = value; 
			}
		}

	}
}
