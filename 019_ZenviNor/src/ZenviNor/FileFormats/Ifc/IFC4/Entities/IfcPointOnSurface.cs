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
/// A point on a surface is the point as defined on the parametric representation of the surface. The parametric values of the point shall be within the bounds of the underlying surface, if it is a bounded surface.
/// 
/// <para>
/// NOTE  A point may be defined on any form of surface.
/// </para>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
  public class IfcPointOnSurface : IfcPoint
  {
	  /// <summary>
	  /// The surface that is the basis of this point definition.
	  /// </summary>
    [zkb] 
      public IfcSurface BasisSurface {
      get { return this.basisSurface;  }
      set { this.basisSurface = value; }
    }
    private IfcSurface basisSurface; 

	  /// <summary>
	  /// The first parameter value that defines the position of the point on the surface along its U axis orientation.
	  /// </summary>
    [zkb] 
      public IfcParameterValue PointParameterU {
      get { return this.pointParameterU;  }
      set { this.pointParameterU = value; }
    }
    private IfcParameterValue pointParameterU; 

	  /// <summary>
	  /// The second parameter value that defines the position of the point on the surface along its V axis orientation.
	  /// </summary>
    [zkb] 
      public IfcParameterValue PointParameterV {
      get { return this.pointParameterV;  }
      set { this.pointParameterV = value; }
    }
    private IfcParameterValue pointParameterV; 

  }
}
