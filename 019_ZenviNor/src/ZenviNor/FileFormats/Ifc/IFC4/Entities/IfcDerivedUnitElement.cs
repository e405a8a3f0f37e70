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
  /// Definition from IFCDerivedUnitElement
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcDerivedUnitElement : IfcEntityBase
  {

    private IfcNamedUnit unit;

    private long exponent;

    /// <summary>
    /// Definition from IFCDerivedUnitElement.Unit
    /// </summary>
    [Ifc]
    public IfcNamedUnit Unit
    {
      get
      {
        return unit;
      }
      set
      {
        unit = value;
      }
    }

    /// <summary>
    /// Definition from IFCDerivedUnitElement.Exponent
    /// </summary>
    [Ifc]
    public long Exponent
    {
      get
      {
        return exponent;
      }
      set
      {
        exponent = value;
      }
    }
  } // class
} // namespace
