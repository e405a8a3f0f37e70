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
  /// Definition from IFCDiscreteAccessoryType
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcDiscreteAccessoryType : IfcElementComponentType
  {

    private IfcDiscreteAccessoryTypeEnum? predefinedType;

    /// <summary>
    /// Definition from IFCDiscreteAccessoryType.PredefinedType
    /// </summary>
    [Ifc]
    public IfcDiscreteAccessoryTypeEnum? PredefinedType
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
