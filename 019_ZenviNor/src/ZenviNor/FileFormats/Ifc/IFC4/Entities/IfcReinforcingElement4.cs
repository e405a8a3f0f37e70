using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// <para>
    /// A reinforcing element is the abstraction of all reiforcing element types used in construction. Concrete instances of these element types are separated pieces of reinforcement materials.
    /// </para>
    /// <para>
    /// Definitional scope of reinforcing elements
    /// </para>
    /// <para>
    /// Separate (discrete) pieces of reinforcement material. These discrete pieces could include materials used to separate the reinforcement from structure.
    /// </para>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcReinforcingElement4 : IfcElementComponent4
    {
        private Types.IfcLabel4 steelGrade;

        /// <summary>
        /// Defines the steel grade of the rebar, as a literal character string
        /// </summary>
        [EntityAttribute]
        public Types.IfcLabel4 SteelGrade
        {
            get
            {
                return steelGrade;
            }

            set
            {
                steelGrade = value;
            }
        }
    }
}
