namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Step.Attributes;

    /// <summary>
    /// An Ifc classification reference object is a pointer to an entry in an external library.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcClassificationReference : IfcExternalReference
    {
        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcClassificationReferenceSelect _referencedSource;

        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText _description;

        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier _sort;

        /// <summary>
        /// Source of classification, which may be a IfcClassification item or another IfcClassificationReference item, thereby allowing classification codes to be hierarchical.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcClassificationReferenceSelect ReferencedSource
        {
            get
            {
                return this._referencedSource;
            }

            set
            {
                this._referencedSource = value;
            }
        }

        /// <summary>
        /// A human readable description of the meaning of the classification reference item.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText Description
        {
            get
            {
                return this._description;
            }

            set
            {
                this._description = value;
            }
        }

        /// <summary>
        /// Where classification reference codes are hierarchical, this attribute may be used to sort codes within hierarchical levels. Furthermore, as classification reference codes may be alphanumeric, whereas sort codes must be numeric only, predefined classifications should ensure to define this attribute where sorting of pre-defined hierarchies is important.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier Sort
        {
            get
            {
                return this._sort;
            }

            set
            {
                this._sort = value;
            }
        }

        private bool IsRelatingClassification(IfcRelAssociatesClassification relation)
        {
            return relation.RelatingClassification != null && relation.RelatingClassification.Equals(this);
        }

        private bool IsReferencedSource(IfcClassificationReference reference)
        {
            return reference.ReferencedSource != null && reference.ReferencedSource.Equals(this);
        }
    }
}
