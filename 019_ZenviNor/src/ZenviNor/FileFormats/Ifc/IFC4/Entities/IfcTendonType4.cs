namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Entity type IfcTendonType defined in schema ifc4
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTendonType4 : IfcReinforcingElementType4
{
	#region Qualifier Methods
	#endregion

	#region Attributes

	/// <summary>
	/// Attribute PredefinedType
	/// </summary>
	[EntityAttribute]
	public IfcTendonTypeEnum4? PredefinedType { get; set; }
	
	/// <summary>
	/// Attribute NominalDiameter
	/// </summary>
	[EntityAttribute]
	public IfcPositiveLengthMeasure4 NominalDiameter { get; set; }
	
	/// <summary>
	/// Attribute CrossSectionArea
	/// </summary>
	[EntityAttribute]
	public IfcAreaMeasure4 CrossSectionArea { get; set; }
	
	/// <summary>
	/// Attribute SheathDiameter
	/// </summary>
	[EntityAttribute]
	public IfcPositiveLengthMeasure4 SheathDiameter { get; set; }
	#endregion
}
