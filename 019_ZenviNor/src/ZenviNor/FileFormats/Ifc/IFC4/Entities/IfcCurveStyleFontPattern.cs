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
  /// Definition from IFCCurveStyleFontPattern
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcCurveStyleFontPattern : IfcPresentationItem
  {

    private IfcLengthMeasure visibleSegmentLength;

    private IfcPositiveLengthMeasure invisibleSegmentLength;

    /// <summary>
    /// Definition from IFCCurveStyleFontPattern.VisibleSegmentLength
    /// </summary>
    [Ifc]
    public IfcLengthMeasure VisibleSegmentLength
    {
      get
      {
        return visibleSegmentLength;
      }
      set
      {
        visibleSegmentLength = value;
      }
    }

    /// <summary>
    /// Definition from IFCCurveStyleFontPattern.InvisibleSegmentLength
    /// </summary>
    [Ifc]
    public IfcPositiveLengthMeasure InvisibleSegmentLength
    {
      get
      {
        return invisibleSegmentLength;
      }
      set
      {
        invisibleSegmentLength = value;
      }
    }
  } // class
} // namespace
