namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para> A flow treatment devices that removes unwanted or sensitive matter from a flow while otherwise allowing the flow to continue.</para>
    /// </summary>
    /// <dictionary> <para> A flow treatment devices that removes unwanted or sensitive matter from a flow while otherwise allowing the flow to continue.</para> <para> HISTORY </para> <para> <strong> Add </strong> in <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifchvacdomain/lexical/ifcinterceptor.htm">IFC4</a> </para> <para> SUBTYPE OF IfcFlowTreatmentDevice </para> <para> ATTRIBUTES </para> <ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifchvacdomain/lexical/ifcinterceptor.htm#PredefinedType"> <strong>IfcInterceptor::PredefinedType</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifchvacdomain/lexical/ifcinterceptortypeenum.htm">IfcInterceptorTypeEnum</a> - optional </li> </ul> </dictionary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcInterceptor4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFlowTreatmentDevice4
    {
        /// <summary>
        /// <para> Identifies the predefined types of a duct fitting from which the type required may be set.</para>
        /// </summary>
        /// <value>
        /// <para> Identifies the predefined types of a duct fitting from which the type required may be set.</para>
        /// </value>
        [EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcInterceptorTypeEnum4> PredefinedType { get; set; }
    }
}
