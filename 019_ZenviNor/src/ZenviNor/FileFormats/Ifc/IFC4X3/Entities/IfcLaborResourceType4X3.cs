using System;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcLaborResourceType4X3 : IfcConstructionResourceType4X3
	{

#region Fields

              private IfcLaborResourceTypeEnum4X3? predefinedType;

#endregion

#region Properties


/// <summary>
/// Identifies the predefined types of a labor resource from which the predefined type required may be set.
/// </summary>
[EntityAttributeAttribute]
                 public IfcLaborResourceTypeEnum4X3? PredefinedType
{
get { return predefinedType; } 
set { predefinedType = value; } 
               }

#endregion

#region Attribute index

#endregion
	}
}
