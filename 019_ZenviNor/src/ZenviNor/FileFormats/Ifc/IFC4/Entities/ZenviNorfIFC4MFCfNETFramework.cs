namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
using System;
using System.Linq;
using System.Runtime;
using System.Data;
using System.Data.SqlClient;
using System.Resources;
using System.ComponentModel;
using System.Security;
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using ZenviNor.FileFormats.Ifc.Annotations;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Extensions;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.IO;
using ZenviNor.FileFormats.Ifc.IFC4.Structures;
using ZenviNor.FileFormats.Ifc.IFC4.Transactions;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcConversionBasedUnit4 : IfcNamedUnit4
{
 private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 name;
 [EntityAttribute]
 public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 Name
 {
  get
  {
   return this.name;
  }
  set
  {
   this.name = value;
  }

 }
 private IfcMeasureWithUnit4 conversionFactor;
 [EntityAttribute]
 public IfcMeasureWithUnit4 ConversionFactor
 {
  get
  {
   return this.conversionFactor;
  }
  set
  {
   this.conversionFactor = value;
  }

 }
 private bool IsReferencedBy(IfcExternalReferenceRelationship4 relationship)
 {
  if (relationship.RelatedResourceObjects != null) return(relationship.RelatedResourceObjects.Select(resource => { return resource.Value; } ).Contains(this));
  return false;
 }

}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcConversionBasedUnitWithOffset4 : IfcConversionBasedUnit4
{
 private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReal4 conversionOffset;
 [EntityAttribute]
 public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcReal4 ConversionOffset
 {
  get
  {
   return this.conversionOffset;
  }
  set
  {
   this.conversionOffset = value;
  }

 }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcCooledBeam4 : IfcEnergyConversionDevice4
{
 private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCooledBeamTypeEnum4> predefinedType;
 [EntityAttribute]
 public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCooledBeamTypeEnum4> PredefinedType
 {
  get
  {
   return this.predefinedType;
  }
  set
  {
   this.predefinedType = value;
  }

 }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcCooledBeamType4 : IfcEnergyConversionDeviceType4
{
 private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCooledBeamTypeEnum4> predefinedType;
 [EntityAttribute]
 public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCooledBeamTypeEnum4> PredefinedType
 {
  get
  {
   return this.predefinedType;
  }
  set
  {
   this.predefinedType = value;
  }

 }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcCoolingTower4 : IfcEnergyConversionDevice4
{
 private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoolingTowerTypeEnum4> predefinedType;
 [EntityAttribute]
 public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoolingTowerTypeEnum4> PredefinedType
 {
  get
  {
   return this.predefinedType;
  }
  set
  {
   this.predefinedType = value;
  }

 }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcCoolingTowerType4 : IfcEnergyConversionDeviceType4
{
 private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoolingTowerTypeEnum4> predefinedType;
 [EntityAttribute]
 public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoolingTowerTypeEnum4> PredefinedType
 {
  get
  {
   return this.predefinedType;
  }
  set
  {
   this.predefinedType = value;
  }

 }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public abstract class IfcCoordinateOperation4 : IfcEntityBase
{
 private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoordinateReferenceSystemSelect4 sourceCrs;
 [EntityAttribute]
 public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoordinateReferenceSystemSelect4 SourceCRS
 {
  get
  {
   return this.sourceCrs;
  }
  set
  {
   this.sourceCrs = value;
  }

 }
 private IfcCoordinateReferenceSystem4 targetCrs;
 [EntityAttribute]
 public IfcCoordinateReferenceSystem4 TargetCRS
 {
  get
  {
   return this.targetCrs;
  }
  set
  {
   this.targetCrs = value;
  }

 }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public abstract class IfcCoordinateReferenceSystem4 : IfcEntityBase
{
 private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 name;
 [EntityAttribute]
 public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 Name
 {
  get
  {
   return this.name;
  }
  set
  {
   this.name = value;
  }

 }
 private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 description;
 [EntityAttribute]
 public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 Description
 {
  get
  {
   return this.description;
  }
  set
  {
   this.description = value;
  }

 }
 private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 geodeticDatum;
 [EntityAttribute]
 public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 GeodeticDatum
 {
  get
  {
   return this.geodeticDatum;
  }
  set
  {
   this.geodeticDatum = value;
  }

 }
 private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 verticalDatum;
 [EntityAttribute]
 public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 VerticalDatum
 {
  get
  {
   return this.verticalDatum;
  }
  set
  {
   this.verticalDatum = value;
  }

 }
 private bool IsSourceOf(IfcCoordinateOperation4 operation)
 {
  if (operation.SourceCRS != null) return(operation.SourceCRS.Equals(this));
  return false;
 }

}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcCostItem4 : IfcControl4
{
 private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCostItemTypeEnum4> predefinedType;
 [EntityAttribute]
 public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCostItemTypeEnum4> PredefinedType
 {
  get
  {
   return this.predefinedType;
  }
  set
  {
   this.predefinedType = value;
  }

 }
 private IfcCollection<IfcCostValue4> costValues;
 [EntityAttribute]
 [TypeReference(TargetType = typeof(IfcCostValue4))]
 public IfcCollection<IfcCostValue4> CostValues
 {
  get
  {
   return this.costValues;
  }
  set
  {
   this.costValues = value;
  }

 }
 private IfcCollection<IfcPhysicalQuantity4> costQuantities;
 [EntityAttribute]
 [TypeReference(TargetType = typeof(IfcPhysicalQuantity4))]
 public IfcCollection<IfcPhysicalQuantity4> CostQuantities
 {
  get
  {
   return this.costQuantities;
  }
  set
  {
   this.costQuantities = value;
  }

 }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcCostSchedule4 : IfcControl4
{
 private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCostScheduleTypeEnum4> predefinedType;
 [EntityAttribute]
 public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCostScheduleTypeEnum4> PredefinedType
 {
  get
  {
   return this.predefinedType;
  }
  set
  {
   this.predefinedType = value;
  }

 }
 private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 status;
 [EntityAttribute]
 public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 Status
 {
  get
  {
   return this.status;
  }
  set
  {
   this.status = value;
  }

 }
 private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime4 submittedOn;
 [EntityAttribute]
 public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime4 SubmittedOn
 {
  get
  {
   return this.submittedOn;
  }
  set
  {
   this.submittedOn = value;
  }

 }
 private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime4 updateDate;
 [EntityAttribute]
 public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime4 UpdateDate
 {
  get
  {
   return this.updateDate;
  }
  set
  {
   this.updateDate = value;
  }

 }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcCovering4 : IfcBuildingElement4
{
 private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoveringTypeEnum4> predefinedType;
 [EntityAttribute]
 public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoveringTypeEnum4> PredefinedType
 {
  get
  {
   return this.predefinedType;
  }
  set
  {
   this.predefinedType = value;
  }

 }
 private bool IsCoveringOfSpace(IfcRelCoversSpaces4 relation)
 {
  if (relation.RelatedCoverings != null) return(relation.RelatedCoverings.Contains(this));
  return false;
 }
 private bool IsCoveringOfElement(IfcRelCoversBldgElements4 relation)
 {
  if (relation.RelatedCoverings != null) return(relation.RelatedCoverings.Contains(this));
  return false;
 }

}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcCoveringType4 : IfcBuildingElementType4
{
 private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoveringTypeEnum4> predefinedType;
 [EntityAttribute]
 public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoveringTypeEnum4> PredefinedType
 {
  get
  {
   return this.predefinedType;
  }
  set
  {
   this.predefinedType = value;
  }

 }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcCrewResource4 : IfcConstructionResource4
{
 private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCrewResourceTypeEnum4> predefinedType;
 [EntityAttribute]
 public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCrewResourceTypeEnum4> PredefinedType
 {
  get
  {
   return this.predefinedType;
  }
  set
  {
   this.predefinedType = value;
  }

 }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcCrewResourceType4 : IfcConstructionResourceType4
{
 private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCrewResourceTypeEnum4> predefinedType;
 [EntityAttribute]
 public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCrewResourceTypeEnum4> PredefinedType
 {
  get
  {
   return this.predefinedType;
  }
  set
  {
   this.predefinedType = value;
  }

 }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public abstract class IfcCsgPrimitive3D4 : IfcGeometricRepresentationItem4, IIfcEntityWithRepresentation, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
{
 IIfcLinkedEntity IIfcEntityWithRepresentation.GetRepresentation()
 {
  return (this.Position);
 }
 private IfcAxis2Placement3D4 position;
 [EntityAttribute]
 public IfcAxis2Placement3D4 Position
 {
  get
  {
   return this.position;
  }
  set
  {
   this.position = value;
  }

 }
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcCsgSolid4 : IfcSolidModel4, IIfcSelectable, IGeometricItem2, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
{
 IIfcSelect IIfcSelectable.GetSelect()
 {
  return (this.TreeRootExpression);
 }
 private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCsgSelect4 treeRootExpression;
 [EntityAttribute]
 public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCsgSelect4 TreeRootExpression
 {
  get
  {
   return this.treeRootExpression;
  }
  set
  {
   this.treeRootExpression = value;
  }

 }
}
}
