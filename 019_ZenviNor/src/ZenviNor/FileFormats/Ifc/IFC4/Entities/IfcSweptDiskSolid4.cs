using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
  /// <summary>
  /// Entity <b>IfcSweptDiskSolid</b> SUBTYPE OF IfcSolidModel;
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcSweptDiskSolid4 : IfcSolidModel4, IPositionedLink, IGeometricItem2, IIfcGeometryEntity, IIfcRepresentable, IIfcEntity, IDrawingEntity
  {

    #region Public Properties

    /// <summary>
    /// Directrix   : IfcCurve;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCurve4"/>
    /// </summary>
    [EntityAttribute]
    public IfcCurve4 Directrix { get; set; }

    /// <summary>
    /// Radius      : IfcPositiveLengthMeasure;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4"/>
    /// </summary>
    [EntityAttribute]
    public IfcPositiveLengthMeasure4 Radius { get; set; }

    /// <summary>
    /// InnerRadius : OPTIONAL IfcPositiveLengthMeasure;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4"/>
    /// </summary>
    [EntityAttribute]
    public IfcPositiveLengthMeasure4 InnerRadius { get; set; }

    /// <summary>
    /// StartParam  : OPTIONAL IfcParameterValue;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4"/>
    /// </summary>
    [EntityAttribute]
    public IfcParameterValue4 StartParam { get; set; }

    /// <summary>
    /// EndParam    : OPTIONAL IfcParameterValue;
    /// CAD <see cref="global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcParameterValue4"/>
    /// </summary>
    [EntityAttribute]
    public IfcParameterValue4 EndParam { get; set; }
    #endregion

    #region IPositionedLink Implementation

    /// <summary>
    /// IfcCurve Directrix
    /// </summary>
    ICurve IPositionedLink.GetEntity()
    {
      return Directrix;
    }

    /// <summary>
    /// IfcPositiveLengthMeasure Radius
    /// </summary>
    double IPositionedLink.GetOriginX()
    {
      return Radius.Value.Value;
    }

    /// <summary>
    /// OPTIONAL IfcPositiveLengthMeasure InnerRadius
    /// </summary>
    double IPositionedLink.GetOriginY()
    {
      return InnerRadius != null ? InnerRadius.Value.Value : (Double)0;
    }
    #endregion
  }
}
