using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMechanicalFastener : Entities.IfcElementComponent
	{
		public IfcMechanicalFastener()
			: base()
		{
		}
		Types.IfcPositiveLengthMeasure nominalDiameter;
		/// <summary>
		/// The nominal diameter of the fastener.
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
		/// The nominal length of the fastener.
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

		System.Nullable<IfcMechanicalFastenerTypeEnum> predefinedType;
		/// <summary>
		/// Identifies the predefined type of the fastener.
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

	}
}
