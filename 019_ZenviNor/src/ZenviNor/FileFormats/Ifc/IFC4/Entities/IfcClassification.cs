namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Step.Attributes;

    /// <summary>
    /// An Ifc classification object is an external (to the project or information holding system) source of information used for classifying objects defined by the project.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcClassification : IfcExternalInformation
    {
        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel _source;

        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel _edition;

        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDate _editionDate;

        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel _name;

        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText _description;

        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcURIReference _location;

        private IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier> _referenceTokens;

        /// <summary>
        /// The publisher of the classification, who is associated with all the information  about the classification including its contents as found in the library (see  IfcOrganization).
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Source
        {
            get
            {
                return this._source;
            }

            set
            {
                this._source = value;
            }
        }

        /// <summary>
        /// The edition of the classification, as specified by the publisher.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Edition
        {
            get
            {
                return this._edition;
            }

            set
            {
                this._edition = value;
            }
        }

        /// <summary>
        /// The date at which this edition of the classification was put into circulation.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDate EditionDate
        {
            get
            {
                return this._editionDate;
            }

            set
            {
                this._editionDate = value;
            }
        }

        /// <summary>
        /// The name of the classification as used in the project.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// A description as used in the project to describe the classification.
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
        /// A URL giving the location of the classification on a web-based information system, that is the online equivalent of the published classification.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcURIReference Location
        {
            get
            {
                return this._location;
            }

            set
            {
                this._location = value;
            }
        }

        /// <summary>
        /// List of symbols or characters used to abbreviate terms within this classification.
        /// </summary>
        [StepAttribute]
        [InverseAttribute(PossibleType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier))]
        public IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier> ReferenceTokens
        {
            get
            {
                return this._referenceTokens;
            }

            set
            {
                this._referenceTokens = value;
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
