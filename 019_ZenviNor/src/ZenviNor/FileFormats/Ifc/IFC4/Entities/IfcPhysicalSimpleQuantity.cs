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
/// Indicates the unit metric to be used for the associated quantity value.
/// 
/// <para>
/// NOTE  The IfcPhysicalSimpleQuantity is used as an ABSTRACT SUPERTYPE for specific types of physical quantities. 
/// </para>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
  public abstract class IfcPhysicalSimpleQuantity : IfcPhysicalQuantity
  {
	  /// <summary>
	  /// This attribute indicates the unit metric to be used for the associated quantity value. If omitted, SI units or the default project units, as defined for IfcProject , are assumed.
	  /// </summary>
    [zkb] 
      public IfcNamedUnit Unit {
      get { return this.unit;  }
      set { this.unit = value; }
    }
    private IfcNamedUnit unit; 

  }
}
