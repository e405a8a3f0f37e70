namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para> Type definition for IfcJunctionBox.</para>
    /// </summary>
    /// <dictionary> <para> Type definition for IfcJunctionBox.</para> <para> HISTORY </para> <para> <strong> Add </strong> in <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcsharedbldgelements/lexical/ifcjunctionboxtype.htm">IFC4</a> </para> <para> SUBTYPE OF <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcsharedbldgelements/lexical/ifcflowfittingtype.htm">IfcFlowFittingType</a> </para> </dictionary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcJunctionBoxType4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFlowFittingType4
    {
        /// <summary>
        /// <para> Identifies the predefined types of a pipe fitting type from which the type required may be set.</para>
        /// </summary>
        /// <value>
        /// <para> Identifies the predefined types of a pipe fitting type from which the type required may be set.</para>
        /// </value>
        [EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcJunctionBoxTypeEnum4> PredefinedType { get; set; }
    }
}
