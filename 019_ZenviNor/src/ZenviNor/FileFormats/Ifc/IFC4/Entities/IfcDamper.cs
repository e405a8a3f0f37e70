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
  /// Definition from IFCDamper
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcDamper : IfcFlowController
  {

    private IfcDamperTypeEnum? predefinedType;

    /// <summary>
    /// Definition from IFCDamper.PredefinedType
    /// </summary>
    [Ifc]
    public IfcDamperTypeEnum? PredefinedType
    {
      get
      {
        return predefinedType;
      }
      set
      {
        predefinedType = value;
      }
    }
  } // class
} // namespace
