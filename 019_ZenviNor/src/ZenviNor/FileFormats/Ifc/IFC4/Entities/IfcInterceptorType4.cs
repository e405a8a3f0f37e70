namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para> Type definition for IfcInterceptor.</para>
    /// </summary>
    /// <dictionary> <para> Type definition for IfcInterceptor.</para> <para> HISTORY </para> <para> <strong> Add </strong> in <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcsharedbldgelements/lexical/ifcinterceptortype.htm">IFC4</a> </para> <para> SUBTYPE OF IfcFlowTreatmentDeviceType </para> <para> ATTRIBUTES </para> <ul> <li> <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcsharedbldgelements/lexical/ifcinterceptortype.htm#PredefinedType"> <strong>IfcInterceptorType::PredefinedType</strong> </a> - <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcproductextension/lexical/ifcinterceptortypeenum.htm">IfcInterceptorTypeEnum</a> </li> </ul> </dictionary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcInterceptorType4 : ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFlowTreatmentDeviceType4
    {
        /// <summary>
        /// <para> Identifies the predefined types of a duct fitting type from which the type required may be set.</para>
        /// </summary>
        /// <value>
        /// <para> Identifies the predefined types of a duct fitting type from which the type required may be set.</para>
        /// </value>
        [EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcInterceptorTypeEnum4> PredefinedType { get; set; }
    }
}
