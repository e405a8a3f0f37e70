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
  /// Definition from IFCDerivedUnit
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcDerivedUnit : IfcEntityBase
  {

    private IfcCollection<IfcDerivedUnitElement> elements;

    private IfcDerivedUnitEnum? unitType;

    private IfcLabel userDefinedType;

    /// <summary>
    /// Definition from IFCDerivedUnit.Elements
    /// </summary>
    [Ifc]
    [IfcCollectionItem(ItemType = typeof(IfcDerivedUnitElement))]
    public IfcCollection<IfcDerivedUnitElement> Elements
    {
      get
      {
        return elements;
      }
      set
      {
        elements = value;
      }
    }

    /// <summary>
    /// Definition from IFCDerivedUnit.UnitType
    /// </summary>
    [Ifc]
    public IfcDerivedUnitEnum? UnitType
    {
      get
      {
        return unitType;
      }
      set
      {
        unitType = value;
      }
    }

    /// <summary>
    /// Definition from IFCDerivedUnit.UserDefinedType
    /// </summary>
    [Ifc]
    public IfcLabel UserDefinedType
    {
      get
      {
        return userDefinedType;
      }
      set
      {
        userDefinedType = value;
      }
    }
  } // class
} // namespace
