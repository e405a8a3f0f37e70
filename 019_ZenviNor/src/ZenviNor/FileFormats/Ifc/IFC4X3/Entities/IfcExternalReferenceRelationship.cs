using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <pre class="code">
    /// ENTITY IfcExternalReferenceRelationship
    ///	SUBTYPE OF IfcResourceLevelRelationship;
    ///  RelatingReference : IfcExternalReference;
    ///  RelatedResourceObjects : SET OF IfcResourceObjectSelect;
    /// END_ENTITY;
    /// </pre>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcExternalReferenceRelationship : IfcResourceLevelRelationship
    {
        /// <summary>
        /// RelatingReference attribute of entity IfcExternalReferenceRelationship
        /// </summary>
        [zkb]
        public IfcExternalReference RelatingReference { get; set; }



        /// <summary>
        /// RelatedResourceObjects attribute of entity IfcExternalReferenceRelationship
        /// </summary>
        [zkb]
        [yzj(fsyq=typeof(Types.IfcResourceObjectSelect))]
        public IfcCollection<Types.IfcResourceObjectSelect> RelatedResourceObjects { get; set; }


    } // IfcExternalReferenceRelationship

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
