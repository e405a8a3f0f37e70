using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <pre class="code">
    /// ENTITY IfcExtendedProperties
    /// ABSTRACT SUPERTYPE
    /// SUBTYPE OF IfcPropertyAbstraction;
    ///  Name : OPTIONAL IfcIdentifier;
    ///  Description : OPTIONAL IfcText;
    ///  Properties : SET OF IfcProperty;
    /// END_ENTITY;
    /// </pre>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcExtendedProperties : IfcPropertyAbstraction
    {
        /// <summary>
        /// Name attribute of entity IfcExtendedProperties
        /// </summary>
        [zkb]
        public Types.IfcIdentifier Name { get; set; }



        /// <summary>
        /// Description attribute of entity IfcExtendedProperties
        /// </summary>
        [zkb]
        public Types.IfcText Description { get; set; }



        /// <summary>
        /// Properties attribute of entity IfcExtendedProperties
        /// </summary>
        [zkb]
        [yzj(fsyq=typeof(IfcProperty))]
        public IfcCollection<IfcProperty> Properties { get; set; }


    } // IfcExtendedProperties

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
