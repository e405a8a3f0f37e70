/*
 * Stores a static structural load given as temperatures: a constant part and two further
 * components, each in its own field and returned exactly as last set.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcStructuralLoadTemperature4X3 : IfcStructuralLoadStatic4X3
{
    /// <summary>
    /// The three temperature fields are independent of one another. Setting one never changes the
    /// others, and none is derived from another.
    /// </summary>
    private IfcThermodynamicTemperatureMeasure4X3 deltaTConstant;
        [EntityAttribute]
    public IfcThermodynamicTemperatureMeasure4X3 DeltaTConstant
    {
        get
        {
            return deltaTConstant;
        }

        set
        {
            deltaTConstant = value;
        }
    }

    private IfcThermodynamicTemperatureMeasure4X3 deltaTY;
        [EntityAttribute]
    public IfcThermodynamicTemperatureMeasure4X3 DeltaTY
    {
        get
        {
            return deltaTY;
        }

        set
        {
            deltaTY = value;
        }
    }

    private IfcThermodynamicTemperatureMeasure4X3 deltaTZ;
        [EntityAttribute]
    public IfcThermodynamicTemperatureMeasure4X3 DeltaTZ
    {
        get
        {
            return deltaTZ;
        }

        set
        {
            deltaTZ = value;
        }
    }
}
