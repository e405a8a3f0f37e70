namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

    /// <summary>
    /// <para>
    /// A structural load is a set of forces and/or moments each element of which will cause an equal stress and deformation in a structural member at a specified stress evaluation point. Examples of structural loads include loads resulting from dead loads, equipment (live) loads, wind loads, loads caused by fluid pressure, and loads resulting from thermal expansion. See also IFC structural actions model for more details.
    /// </para>
    /// <para>
    /// The structural load defines the characteristic load which is multiplied by safety or load factors within the definition of the IfcStructuralLoadGroup. Post-processing may become complex, because service load results are given per class 2 load case, where multiple IfcStructuralLoadGroups are defined for a specific IfcActionType. Take for example the meaning of load results depending on the value of Coefficient:
    /// </para>
    /// <list type="bullet">
    /// <item>
    /// <description>f = 1: retrieving results from the load case grouping, the results are only depending on the structural loads referenced by this structural load case, including possible defined safety and adjustment factors</description>
    /// </item>
    /// <item>
    /// <description>f = 0: retrieving results for the load case grouping, this equals a sum of all applicable loads in this case, including possible defined safety and adjustment factors</description>
    /// </item>
    /// <item>
    /// <description>0  &lt; f &lt; 1: retrieving results for the load case grouping, this is comparable by adding other linear reduction factor &lt;1 for all structural loads referenced in the grouping (e.g. four loads are grouped in one load case, each referenced with a factor of 0.25 to yield a mean load result). Again all possible defined safety and adjustment factors are applied to the results of the individual structural loads, before these values are being reduced.</description>
    /// </item>
    /// <item>
    /// <description>f = 0.0: exclude from any load case consideration in this group (This may be used during post-processing to exclude loads from analysis, which shall not be considered in specific load case analysis, but might be included in others)</description>
    /// </item>
    /// </list>
    /// <para>
    /// Further the definition allows the reuse of the definition of a specific IfcStructuralAction to define a structural load model. Examples are:
    /// </para>
    /// <para>
    /// <list type="bullet">
    /// <item>
    /// <description>1. defining a class 2 structural load case containing three structural loads:</description>
    /// <list type="bullet">
    /// <item>
    /// <description>one load being represented as gravity, of value rho  *  g (density  *  gravitation constant)</description>
    /// </item>
    /// <item>
    /// <description>one load being defined as specific gravity loads for insulation material concrete of value 10 %, that needs an additional safety factor of 5 % of the load result.</description>
    /// </item>
    /// <item>
    /// <description>one load being defined as the specific gravity loads for all other concrete structures, all grouped into class 2 structural load grouping with an load adjustment factor of 25 % to represent the fact that these loads are temporary and all structural items will never be built at the same time.</description>
    /// </item>
    /// </list>
    /// </item>
    /// </list>
    /// If no coefficient is defined for the getting the results for this load case, the resulting load for this load case is calculated: (1.25* Load(g_basic) + 1.05 * 10% of Load(g_basic) + 0.25 100 % of Load(g_basic), i.e. a result value of about 133.5 %. If the load doesn't contain any mass or the basic value used for calculating the gravity load is defined as 0, the resulting load is 0.0! For load results retrieved from this load case only these results from the structural load are retrieved, whose refer to all negative Z-value defined results of the shell element.
    /// 
    /// Dependent on the sign of the IfcStructuralLoad.Coefficient in IfcStructuralLoadGroup are added or subtracted to form an overall load response for this specific load case.
    /// </para>
    /// <para>
    /// <para>HISTORY: New entity in IFC2X</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcStructuralLoad2X3 : IfcEntityBase
    {
        /// <summary>
        /// <para>
        /// User-defined name of this load.
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        private IfcLabel2X3 name;
    }
}
