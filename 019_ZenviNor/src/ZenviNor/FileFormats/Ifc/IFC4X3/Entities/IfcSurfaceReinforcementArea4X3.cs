/*
 * Records surface reinforcement as two collections of length measures plus one ratio measure for
 * shear reinforcement. Each value sits in its own field behind a plain property.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcSurfaceReinforcementArea4X3 : IfcStructuralLoadOrResult4X3
{
    /// <summary>
    /// The two collections are stored independently, so setting one never changes the other. Each
    /// element type is also named by a TypeReference attribute.
    /// </summary>
    private IfcCollection<IfcLengthMeasure4X3> surfaceReinforcement1;
        [EntityAttribute][TypeReference(TargetType = typeof(IfcLengthMeasure4X3))]
    public IfcCollection<IfcLengthMeasure4X3> SurfaceReinforcement1
    {
        get
        {
            return surfaceReinforcement1;
        }

        set
        {
            surfaceReinforcement1 = value;
        }
    }

    private IfcCollection<IfcLengthMeasure4X3> surfaceReinforcement2;
        [EntityAttribute][TypeReference(TargetType = typeof(IfcLengthMeasure4X3))]
    public IfcCollection<IfcLengthMeasure4X3> SurfaceReinforcement2
    {
        get
        {
            return surfaceReinforcement2;
        }

        set
        {
            surfaceReinforcement2 = value;
        }
    }

    private IfcRatioMeasure4X3 shearReinforcement;
        [EntityAttribute]
    public IfcRatioMeasure4X3 ShearReinforcement
    {
        get
        {
            return shearReinforcement;
        }

        set
        {
            shearReinforcement = value;
        }
    }
}
