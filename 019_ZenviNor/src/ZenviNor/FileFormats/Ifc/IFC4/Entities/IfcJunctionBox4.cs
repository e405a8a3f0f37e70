namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para> A type of pipe fitting used to join convergence and or divergence branches of pipes.</para>
    /// </summary>
    /// <dictionary> <para> A type of pipe fitting used to join convergence and or divergence branches of pipes.</para> <para> HISTORY </para> <para> <strong> Add </strong> in <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcflowfittingresource/lexical/ifcjunctionbox.htm">IFC4</a> </para> <para> SUBTYPE OF <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcflowfittingresource/lexical/ifcjunctionbox.htm">IfcFlowFitting</a> </para> </dictionary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcJunctionBox4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFlowFitting4
    {
        /// <summary>
        /// <para> Identifies the predefined types of a junction box element from which the type required may be set.</para>
        /// </summary>
        /// <value>
        /// <para> Identifies the predefined types of a junction box element from which the type required may be set.</para>
        /// </value>
        [EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcJunctionBoxTypeEnum4> PredefinedType { get; set; }
    }
}
