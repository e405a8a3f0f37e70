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
/// The type of the pipe segment element that defines the common behavior and type-level parameters of occurrences of pipe segments as a kind of building element.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
  public class IfcPipeSegmentType : IfcFlowSegmentType
  {
	  /// <summary>
	  /// Identifies the predefined types of a pipe element from which the type required may be set.
	  /// </summary>
    [zkb] 
      public System.Nullable<IfcPipeSegmentTypeEnum> PredefinedType {
      get { return this.predefinedType;  }
      set { this.predefinedType = value; }
    }
    private System.Nullable<IfcPipeSegmentTypeEnum> predefinedType; 

  }
}
