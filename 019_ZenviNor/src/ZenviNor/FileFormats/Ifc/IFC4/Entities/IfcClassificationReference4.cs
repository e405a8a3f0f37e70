namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Entity representation of IFC documentation 'IfcClassificationReference'.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcClassificationReference4
        : IfcExternalReference4
    {
        private Types.IfcClassificationReferenceSelect4 referencedSource;
        private Types.IfcText4 description;
        private Types.IfcIdentifier4 sort;

        /// <summary>
        /// Gets or sets the 'ReferencedSource' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcClassificationReferenceSelect4 ReferencedSource 
        { 
            get
            {
                return this.referencedSource;
            }
            set
            {
                this.referencedSource = value;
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
        /// Gets or sets the 'Sort' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcIdentifier4 Sort 
        { 
            get
            {
                return this.sort;
            }
            set
            {
                this.sort = value;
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
