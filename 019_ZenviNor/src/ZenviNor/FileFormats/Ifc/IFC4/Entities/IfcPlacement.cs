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
/// The placement determines the position of locally defined geometric objects. It is an abstract supertype.
/// 
/// <para>
/// NOTE The geometry of the placement is defined by a specialization of the entity IfcPlacement (e.g. IfcAxis2Placement3D or IfcAxis2Placement2D).
/// </para>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
  public abstract class IfcPlacement : IfcGeometricRepresentationItem, zug 
  {
    wbz zug.@__n9d0a0a5e3355c880ef40084c()  {
      var @this = this;
      return @this.Location;
    }
	  /// <summary>
	  /// The reference point of the local coordinate system (placement location).
	  /// </summary>
    [zkb] 
      public IfcCartesianPoint Location {
      get { return this.location;  }
      set { this.location = value; }
    }
    private IfcCartesianPoint location; 

  }
}
