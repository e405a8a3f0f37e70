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
/// An IfcPhysicalQuantity is a generic supertype that formalizes all physical quantities used in quantity take-off and thus is defined independent of a specific physical measurement.
/// 
/// <para>
/// <b>NOTE</b> IfcPhysicalQuantity is used as an <i>ABSTRACT SUPERTYPE</i>. It specifies the common and generic attributes name and description of physical quantities to be used for object typing. 
/// </para>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
  public abstract class IfcPhysicalQuantity : IfcEntityBase
  {
	  /// <summary>
	  /// Name declared at the level of this IfcPhysicalQuantity.
	  /// </summary>
    [zkb] 
      public IfcLabel Name {
      get { return this.name;  }
      set { this.name = value; }
    }
    private IfcLabel name; 

	  /// <summary>
	  /// A textual description of the quantity.
	  /// </summary>
    [zkb] 
      public IfcText Description {
      get { return this.description;  }
      set { this.description = value; }
    }
    private IfcText description; 

  private bool IsRelatedResourceOf(IfcExternalReferenceRelationship @this) { return @this.RelatedResourceObjects?.Select(r => r.Value).Contains(this) ?? false; }
  private bool IsPartOfComplexQuantity(IfcPhysicalComplexQuantity phq)
  { return phq.HasQuantities?.Contains(this) ?? false; }
  }
}
