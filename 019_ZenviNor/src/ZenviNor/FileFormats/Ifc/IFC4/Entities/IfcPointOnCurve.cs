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
/// A point on a curve is the point as defined on the parametric representation of the curve. The parametric value of the point shall be within the bounds of the underlying curve, if it is a bounded curve.
/// 
/// <para>
/// NOTE  A point may be defined on any form of curve.
/// </para>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
  public class IfcPointOnCurve : IfcPoint
  {
	  /// <summary>
	  /// The curve that is the basis of this point definition.
	  /// </summary>
    [zkb] 
      public IfcCurve BasisCurve {
      get { return this.basisCurve;  }
      set { this.basisCurve = value; }
    }
    private IfcCurve basisCurve; 

	  /// <summary>
	  /// The parameter value that defines the position of the point along the curve
	  /// </summary>
    [zkb] 
      public IfcParameterValue PointParameter {
      get { return this.pointParameter;  }
      set { this.pointParameter = value; }
    }
    private IfcParameterValue pointParameter; 

  }
}
