using System;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcLamp4X3 : IfcFlowTerminal4X3
	{

#region Fields

              private IfcLampTypeEnum4X3? predefinedType;

#endregion

#region Properties


/// <summary>
/// Identifies the predefined types of an Lamp element from which the type required may be set.
/// </summary>
[EntityAttributeAttribute]
                 public IfcLampTypeEnum4X3? PredefinedType
{
get { return predefinedType; } 
set { predefinedType = value; } 
               }

#endregion

#region Attribute index

#endregion
	}
}
