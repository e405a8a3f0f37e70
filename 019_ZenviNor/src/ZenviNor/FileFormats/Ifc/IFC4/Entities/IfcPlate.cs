using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.Internal.Common;
using ZenviNor.FileFormats.Ifc.IFC4.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.CostResource;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.PresentationDefinitionResource;
using ZenviNor.FileFormats.Ifc.UtilityResource;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.Complex.Common;
using ZenviNor.FileFormats.Ifc.GeometryResource.Common;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities{
/// <summary>
/// The plate element is a planar object with a constant, relatively small thickness compared to the other dimensions. It is aligned in one storey and restricted by the plate boundaries.
/// 
/// <para>
/// NOTE The IfcPlate is used as a specialization of the IfcBuildingElement.
/// </para>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
  public class IfcPlate : IfcBuildingElement
  {
	  /// <summary>
	  /// Identifies the predefined types of a plate element from which the type required may be set.
	  /// </summary>
    [zkb] 
      public System.Nullable<IfcPlateTypeEnum> PredefinedType {
      get { return this.predefinedType;  }
      set { this.predefinedType = value; }
    }
    private System.Nullable<IfcPlateTypeEnum> predefinedType; 

  }
}
