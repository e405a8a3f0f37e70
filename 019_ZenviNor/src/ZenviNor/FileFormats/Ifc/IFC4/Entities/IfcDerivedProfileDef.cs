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
  /// Definition from IFCDerivedProfileDef
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcDerivedProfileDef : IfcProfileDef,
    IIfcDerivedProfileDef,
    IIfcProfileDef,
    IIfcEntity,
    IDrawingEntity
  {

    private IfcProfileDef parentProfile;

    private IfcCartesianTransformationOperator2D transformOperator;

    private IfcLabel label;

    IIfcProfileDef IIfcDerivedProfileDef.GetParentProfile()
    {
      return ParentProfile;

    }

    IIfcCartesianTransformationOperator2D IIfcDerivedProfileDef.GetOperator()
    {
      return Operator;

    }

    /// <summary>
    /// Definition from IFCDerivedProfileDef.ParentProfile
    /// </summary>
    [Ifc]
    public IfcProfileDef ParentProfile
    {
      get
      {
        return parentProfile;
      }
      set
      {
        parentProfile = value;
      }
    }

    /// <summary>
    /// Definition from IFCDerivedProfileDef.Operator
    /// </summary>
    [Ifc]
    public IfcCartesianTransformationOperator2D Operator
    {
      get
      {
        return transformOperator;
      }
      set
      {
        transformOperator = value;
      }
    }

    /// <summary>
    /// Definition from IFCDerivedProfileDef.Label
    /// </summary>
    [Ifc]
    public IfcLabel Label
    {
      get
      {
        return label;
      }
      set
      {
        label = value;
      }
    }
  } // class
} // namespace
