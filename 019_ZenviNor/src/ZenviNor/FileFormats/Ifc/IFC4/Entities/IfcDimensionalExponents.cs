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
  /// Definition from IFCDimensionalExponents
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcDimensionalExponents : IfcEntityBase
  {

    private long lengthExponent;

    private long massExponent;

    private long timeExponent;

    private long electricCurrentExponent;

    private long thermodynamicTemperatureExponent;

    private long amountOfSubstanceExponent;

    private long luminousIntensityExponent;

    /// <summary>
    /// Definition from IFCDimensionalExponents.LengthExponent
    /// </summary>
    [Ifc]
    public long LengthExponent
    {
      get
      {
        return lengthExponent;
      }
      set
      {
        lengthExponent = value;
      }
    }

    /// <summary>
    /// Definition from IFCDimensionalExponents.MassExponent
    /// </summary>
    [Ifc]
    public long MassExponent
    {
      get
      {
        return massExponent;
      }
      set
      {
        massExponent = value;
      }
    }

    /// <summary>
    /// Definition from IFCDimensionalExponents.TimeExponent
    /// </summary>
    [Ifc]
    public long TimeExponent
    {
      get
      {
        return timeExponent;
      }
      set
      {
        timeExponent = value;
      }
    }

    /// <summary>
    /// Definition from IFCDimensionalExponents.ElectricCurrentExponent
    /// </summary>
    [Ifc]
    public long ElectricCurrentExponent
    {
      get
      {
        return electricCurrentExponent;
      }
      set
      {
        electricCurrentExponent = value;
      }
    }

    /// <summary>
    /// Definition from IFCDimensionalExponents.ThermodynamicTemperatureExponent
    /// </summary>
    [Ifc]
    public long ThermodynamicTemperatureExponent
    {
      get
      {
        return thermodynamicTemperatureExponent;
      }
      set
      {
        thermodynamicTemperatureExponent = value;
      }
    }

    /// <summary>
    /// Definition from IFCDimensionalExponents.AmountOfSubstanceExponent
    /// </summary>
    [Ifc]
    public long AmountOfSubstanceExponent
    {
      get
      {
        return amountOfSubstanceExponent;
      }
      set
      {
        amountOfSubstanceExponent = value;
      }
    }

    /// <summary>
    /// Definition from IFCDimensionalExponents.LuminousIntensityExponent
    /// </summary>
    [Ifc]
    public long LuminousIntensityExponent
    {
      get
      {
        return luminousIntensityExponent;
      }
      set
      {
        luminousIntensityExponent = value;
      }
    }
  } // class
} // namespace
