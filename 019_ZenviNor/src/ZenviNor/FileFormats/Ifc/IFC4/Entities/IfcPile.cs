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
/// The pile element represents an element whose main body is below the ground floor according to a-priori design.
/// 
/// <para>
/// A pile typically has a length significantly larger than the lateral dimension.
/// </para><para>
/// NOTE  The IfcPile is used as a specialisation of the IfcBuildingElement.
/// </para><para>
/// HISTORY  New entity in IFC Release 2x2. 
/// </para>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
  public class IfcPile : IfcBuildingElement
  {
	  /// <summary>
	  /// Identifies the predefined types of a pile element from which the type required may be set.
	  /// </summary>
    [zkb] 
      public System.Nullable<IfcPileTypeEnum> PredefinedType {
      get { return this.predefinedType;  }
      set { this.predefinedType = value; }
    }
    private System.Nullable<IfcPileTypeEnum> predefinedType; 

	  /// <summary>
	  /// The ConstructionType attribute defines the construction type for this pile.
	  /// </summary>
    [zkb] 
      public System.Nullable<IfcPileConstructionEnum> ConstructionType {
      get { return this.constructionType;  }
      set { this.constructionType = value; }
    }
    private System.Nullable<IfcPileConstructionEnum> constructionType; 

  }
}
