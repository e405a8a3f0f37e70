using System;
using ZenviNor.Internal.Ifc;

using Types = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <pre class="code">
    /// ENTITY IfcExternalReference
    ///	ABSTRACT SUPERTYPE
    ///	SUBTYPE OF IfcEntityBase;
    ///  Location : OPTIONAL IfcURIReference;
    ///  Identification : OPTIONAL IfcIdentifier;
    ///  Name : OPTIONAL IfcLabel;
    /// INVERSE
    ///  ExternalReferenceForResources : SET OF IfcExternalReferenceRelationship FOR RelatingReference;
    /// END_ENTITY;
    /// </pre>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcExternalReference : IfcEntityBase
    {
        /// <summary>
        /// Location attribute of entity IfcExternalReference
        /// </summary>
        [zkb]
        public Types.IfcURIReference Location { get; set; }



        /// <summary>
        /// Identification attribute of entity IfcExternalReference
        /// </summary>
        [zkb]
        public Types.IfcIdentifier Identification { get; set; }



        /// <summary>
        /// Name attribute of entity IfcExternalReference
        /// </summary>
        [zkb]
        public Types.IfcLabel Name { get; set; }
        /// <summary>
        /// Whether the relationship's relating reference is this reference
        /// </summary>
        private bool ifcExternalReferenceWr11(IfcExternalReferenceRelationship soughtObject) { return (soughtObject.RelatingReference != null) && (soughtObject.RelatingReference.Equals(this)); }

    } // IfcExternalReference

} // ZenviNor.FileFormats.Ifc.IFC4X3.Entities
