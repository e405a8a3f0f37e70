namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcExternalReference4 : IfcEntityBase
    {
        /// <summary>
        /// A character string denoting the storage location of the referenced object in some application specific manner. This may be a hardcopy reference or an electronic storage address typically denoted as a URL.
        /// </summary>
        private IfcURIReference4 location;
        [EntityAttributeAttribute]
        public IfcURIReference4 Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }
        /// <summary>
        /// The identifier of the referenced object within the scope of the application using this data.
        /// </summary>
        private IfcIdentifier4 identification;
        [EntityAttributeAttribute]
        public IfcIdentifier4 Identification
        {
            get
            {
                return identification;
            }
            set
            {
                identification = value;
            }
        }
        /// <summary>
        /// A human readable name.
        /// </summary>
        private IfcLabel4 name;
        [EntityAttributeAttribute]
        public IfcLabel4 Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        /// <summary>
        /// Inverse reference to IfcExternalReferenceRelationship.RelatingReference
        /// </summary>
        private bool IsRelatingReferenceOf(IfcExternalReferenceRelationship4 relationship)
        {
            if (((object)relationship.RelatingReference) == ((object)null))
                return false;
            return relationship.RelatingReference.Equals((object)this);
        }
    }
}
