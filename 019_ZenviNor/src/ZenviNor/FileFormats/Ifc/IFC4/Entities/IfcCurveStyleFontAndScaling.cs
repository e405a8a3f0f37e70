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
  /// Definition from IFCCurveStyleFontAndScaling
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcCurveStyleFontAndScaling : IfcPresentationItem
  {

    private IfcLabel name;

    private IfcCurveStyleFontSelect curveFont;

    private IfcPositiveRatioMeasure curveFontScaling;

    /// <summary>
    /// Definition from IFCCurveStyleFontAndScaling.Name
    /// </summary>
    [Ifc]
    public IfcLabel Name
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
      }
    }

    /// <summary>
    /// Definition from IFCCurveStyleFontAndScaling.CurveFont
    /// </summary>
    [Ifc]
    public IfcCurveStyleFontSelect CurveFont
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
    /// Definition from IFCCurveStyleFontAndScaling.CurveFontScaling
    /// </summary>
    [Ifc]
    public IfcPositiveRatioMeasure CurveFontScaling
    {
      get
      {
        return curveFontScaling;
      }
      set
      {
        curveFontScaling = value;
      }
    }
  } // class
} // namespace
