using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Select;
using ZenviNor.FileFormats.Ifc.IFC4.DataTypes;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.Extensions;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
  /// <summary>
  /// Definition from IFCCurveStyle
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcCurveStyle : IfcPresentationStyle
  {

    private IfcCurveFontOrScaledCurveFontSelect curveFont;

    private IfcSizeSelect curveWidth;

    private IfcColour curveColour;

    private IfcBoolean modelOrDraughting;

    /// <summary>
    /// Definition from IFCCurveStyle.CurveFont
    /// </summary>
    [Ifc]
    public IfcCurveFontOrScaledCurveFontSelect CurveFont
    {
      get
      {
        return curveFont;
      }
      set
      {
        curveFont = value;
      }
    }

    /// <summary>
    /// Definition from IFCCurveStyle.CurveWidth
    /// </summary>
    [Ifc]
    public IfcSizeSelect CurveWidth
    {
      get
      {
        return curveWidth;
      }
      set
      {
        curveWidth = value;
      }
    }

    /// <summary>
    /// Definition from IFCCurveStyle.CurveColour
    /// </summary>
    [Ifc]
    public IfcColour CurveColour
    {
      get
      {
        return curveColour;
      }
      set
      {
        curveColour = value;
      }
    }

    [Ifc]
    public IfcBoolean ModelOrDraughting
    {
      get
      {
        return modelOrDraughting;
      }
      set
      {
        modelOrDraughting = value;
      }
    }
  } // class
} // namespace
