using System;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcInventory4X3 : IfcGroup4X3
	{

#region Fields

              private IfcInventoryTypeEnum4X3? predefinedType;
              private IfcActorSelect4X3 jurisdiction;
              private IfcCollection<IfcPerson4X3> responsiblePersons;
              private IfcDate4X3 lastUpdateDate;
              private IfcCostValue4X3 currentValue;
              private IfcCostValue4X3 originalValue;

#endregion

#region Properties


/// <summary>
/// Defines the numerical value qualified by the PredefinedType attribute (unless overridden by the ObjectType attribute).  The process of inventorying is broadly defined for use in a variety of business and technical needs.  For example, when the process is used in an Equipment Inventory, a person (IfcPerson) would be the PredefinedType of IfcRole, with use of the ObjectType attribute to further define the actual role of the person.
/// </summary>
[EntityAttributeAttribute]
                 public IfcInventoryTypeEnum4X3? PredefinedType
{
get { return predefinedType; } 
set { predefinedType = value; } 
               }

/// <summary>
/// Identifies the actor who has performed inventory of assets of the defined type. For example, when carrying out an equipment inventory, this may be the individual who has prepared the equipment inventory.
/// </summary>
[EntityAttributeAttribute]
                public IfcActorSelect4X3 Jurisdiction
{
get { return jurisdiction; } 
set { jurisdiction = value; } 
               }

/// <summary>
/// Identifies all persons (individually and as application appropriate) responsible for maintaining the inventory. For example, when carrying out an equipment inventory, this will identify those maintaining the inventory.
/// </summary>
[EntityAttributeAttribute]
 [TypeReference(TargetType = typeof(IfcPerson4X3))]
                public IfcCollection<IfcPerson4X3> ResponsiblePersons
{
get { return responsiblePersons; } 
set { responsiblePersons = value; } 
               }

/// <summary>
/// The date on which the inventory was last updated.
/// </summary>
[EntityAttributeAttribute]
                 public IfcDate4X3 LastUpdateDate
{
get { return lastUpdateDate; } 
set { lastUpdateDate = value; } 
               }

/// <summary>
/// Indicates the current worth of one or more instances of the resources presented in a domain-specific inventory.  Typically, the resource is an investment item such as physical plant, etc.  However, the value is not limited to financial measurements. 
/// </summary>
[EntityAttributeAttribute]
                public IfcCostValue4X3 CurrentValue
{
get { return currentValue; } 
set { currentValue = value; } 
               }

/// <summary>
/// Indicates the initial worth of one or more instances of the resources presented in a domain-specific inventory.  Typically, the resource is an investment item such as physical plant, etc.  However, the value is not limited to financial measurements. 
/// </summary>
[EntityAttributeAttribute]
                public IfcCostValue4X3 OriginalValue
{
get { return originalValue; } 
set { originalValue = value; } 
               }

#endregion

#region Attribute index

#endregion
	}
}
