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
/// A planar extent is a planar rectangular finite shape defined within its own parent coordinate space.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
  public class IfcPlanarExtent : IfcGeometricRepresentationItem, vop 
  {
    double vop.@__nc69e11d296d59fddb8e9ff84()  {
      var @this = this;
      return @this.SizeInX.Value;
    }
    double vop.@__ncae58a68559c314ec6e54e54()  {
      var @this = this;
      return @this.SizeInY.Value;
    }
	  /// <summary>
	  /// The size of the planar extent in the x direction.
	  /// </summary>
    [zkb] 
      public IfcLengthMeasure SizeInX {
      get { return this.sizeInX;  }
      set { this.sizeInX = value; }
    }
    private IfcLengthMeasure sizeInX; 

	  /// <summary>
	  /// The size of the planar extent in the y direction.
	  /// </summary>
    [zkb] 
      public IfcLengthMeasure SizeInY {
      get { return this.sizeInY;  }
      set { this.sizeInY = value; }
    }
    private IfcLengthMeasure sizeInY; 

  }
}
