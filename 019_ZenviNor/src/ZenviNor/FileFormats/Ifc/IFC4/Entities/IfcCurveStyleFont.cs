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
  /// Definition from IFCCurveStyleFont
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcCurveStyleFont : IfcPresentationItem
  {

    private IfcLabel name;

    private IfcCollection<IfcCurveStyleFontPattern> patternList;

    /// <summary>
    /// Definition from IFCCurveStyleFont.Name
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
    /// Definition from IFCCurveStyleFont.PatternList
    /// </summary>
    [Ifc]
    [IfcCollectionItem(ItemType = typeof(IfcCurveStyleFontPattern))]
    public IfcCollection<IfcCurveStyleFontPattern> PatternList
    {
      get
      {
        return patternList;
      }
      set
      {
        patternList = value;
      }
    }
  } // class
} // namespace
