/*
 * Holds a temperature load as three temperature differences on top of IfcStructuralLoadStatic4,
 * all typed IfcThermodynamicTemperatureMeasure4: a constant one and one each tied to the Y and Z
 * directions. The properties are bare accessors over private fields, with no checks or derived
 * values. The three are independent, and any of them can be left unset.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// <para>IfcStructuralLoadTemperature defines a set of elongations and curvatures acting on a cross sectional area of a structural component.</para>
    /// <para>See: <a href="http://standards.buildingsmart.org/IFC/DEV/IFC4_2/FINAL/HTML/link/ifcstructuralloadtemperature.htm">IfcStructuralLoadTemperature</a></para>
    /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralLoadTemperature4 : IfcStructuralLoadStatic4
    {
                /// <summary>
                /// The constant difference is stored apart from the Y and Z ones; because all three
                /// share one type, assigning to the wrong property is not caught by the compiler.
                /// </summary>
                private IfcThermodynamicTemperatureMeasure4 _deltaTConstant;
        [EntityAttribute]
        public IfcThermodynamicTemperatureMeasure4 DeltaTConstant
        {
            get
            {
                return _deltaTConstant;
            }
            set
            {
                _deltaTConstant = value;
            }
        }

                private IfcThermodynamicTemperatureMeasure4 _deltaTY;
        [EntityAttribute]
        public IfcThermodynamicTemperatureMeasure4 DeltaTY
        {
            get
            {
                return _deltaTY;
            }
            set
            {
                _deltaTY = value;
            }
        }

                private IfcThermodynamicTemperatureMeasure4 _deltaTZ;
        [EntityAttribute]
        public IfcThermodynamicTemperatureMeasure4 DeltaTZ
        {
            get
            {
                return _deltaTZ;
            }
            set
            {
                _deltaTZ = value;
            }
        }

    }
}
