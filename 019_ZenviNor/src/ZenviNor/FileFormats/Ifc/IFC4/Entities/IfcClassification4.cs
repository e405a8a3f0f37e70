namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Entity representation of IFC documentation 'IfcClassification'.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcClassification4
        : IfcExternalInformation4
    {
        private Types.IfcLabel4 source;
        private Types.IfcLabel4 edition;
        private Types.IfcDate4 editionDate;
        private Types.IfcLabel4 name;
        private Types.IfcText4 description;
        private Types.IfcURIReference4 location;
        private IfcCollection<Types.IfcIdentifier4> referenceTokens;

        /// <summary>
        /// Gets or sets the 'Source' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcLabel4 Source 
        { 
            get
            {
                return this.source;
            }
            set
            {
                this.source = value;
            }
        }
        /// <summary>
        /// Gets or sets the 'Edition' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcLabel4 Edition 
        { 
            get
            {
                return this.edition;
            }
            set
            {
                this.edition = value;
            }
        }
        /// <summary>
        /// Gets or sets the 'EditionDate' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcDate4 EditionDate 
        { 
            get
            {
                return this.editionDate;
            }
            set
            {
                this.editionDate = value;
            }
        }
        /// <summary>
        /// Gets or sets the 'Name' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcLabel4 Name 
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
        /// <summary>
        /// Gets or sets the 'Description' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcText4 Description 
        { 
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }
        /// <summary>
        /// Gets or sets the 'Location' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcURIReference4 Location 
        { 
            get
            {
                return this.location;
            }
            set
            {
                this.location = value;
            }
        }
        /// <summary>
        /// Gets or sets the 'ReferenceTokens' field.
        /// </summary>
        [EntityAttributeAttribute()]
        [TypeReference(TargetType = typeof(Types.IfcIdentifier4))]
        public IfcCollection<Types.IfcIdentifier4> ReferenceTokens 
        { 
            get
            {
                return this.referenceTokens;
            }
            set
            {
                this.referenceTokens = value;
            }
        }

        /// <summary>
        /// Inverse counterpart of `IfcRelAssociatesClassification. RelatingClassification` attribute.
        /// </summary>
        private bool IsRelatingClassificationOf(IfcRelAssociatesClassification4 relation)
        {
            if (relation.RelatingClassification != null)
            {
               return relation.RelatingClassification.Equals(this);
            }
            return false;
        }
        
        /// <summary>
        /// Inverse counterpart of `IfcClassificationReference. ReferencedSource` attribute.
        /// </summary>
        private bool IsReferencedSourceOf(IfcClassificationReference4 reference)
        {
            if (reference.ReferencedSource != null)
            {
               return reference.ReferencedSource.Equals(this);
            }
            return false;
        }
    }
}
