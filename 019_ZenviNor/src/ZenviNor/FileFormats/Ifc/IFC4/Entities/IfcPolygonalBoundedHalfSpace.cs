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
/// An IfcPolygonalBoundedHalfSpace is defined by a planar half space, positioned and oriented by Position and a polygonal boundary in the plane.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
  public class IfcPolygonalBoundedHalfSpace : IfcHalfSpaceSolid, mvq 
  {
	  /// <summary>
	  /// By default the IfcAxis2Placement3D.Location is the origin of the IfcPolygonalBoundedHalfSpace, the IfcAxis2Placement3D.RefDirection is the x-axis and the IfcAxis2Placement3D.Axis is the z-axis
	  /// </summary>
    [zkb] 
      public IfcAxis2Placement3D Position {
      get { return this.position;  }
      set { this.position = value; }
    }
    private IfcAxis2Placement3D position; 

	  /// <summary>
	  /// The curve which defines the boundary between the two closed regions, referred as the half space solid’s base surface
	  /// </summary>
    [zkb] 
      public IfcBoundedCurve PolygonalBoundary {
      get { return this.polygonalBoundary;  }
      set { this.polygonalBoundary = value; }
    }
    private IfcBoundedCurve polygonalBoundary; 

  }
}
