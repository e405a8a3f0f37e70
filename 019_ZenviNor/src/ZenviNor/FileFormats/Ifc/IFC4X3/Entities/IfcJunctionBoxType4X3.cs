using System;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcJunctionBoxType4X3 : IfcFlowFittingType4X3
	{

#region Fields

              private IfcJunctionBoxTypeEnum4X3? predefinedType;

#endregion

#region Properties


/// <summary>
/// Identifies the predefined types of junction box from which the type required may be set.
/// </summary>
[EntityAttributeAttribute]
                 public IfcJunctionBoxTypeEnum4X3? PredefinedType
{
get { return predefinedType; } 
set { predefinedType = value; } 
               }

#endregion

#region Attribute index

#endregion
	}
}
