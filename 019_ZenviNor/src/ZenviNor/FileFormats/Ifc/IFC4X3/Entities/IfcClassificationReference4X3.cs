namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// A reference to a classification that is external to an IFC-Project.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcClassificationReference4X3 : IfcExternalReference4X3
    {
        private Types.IfcClassificationReferenceSelect4X3 _ReferencedSource;
        private Types.IfcText4X3 _Description;
        private Types.IfcIdentifier4X3 _Sort;

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcClassificationReferenceSelect4X3 ReferencedSource { get { return this._ReferencedSource; } set { this._ReferencedSource = value; } }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3 Description { get { return this._Description; } set { this._Description = value; } }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 Sort { get { return this._Sort; } set { this._Sort = value; } }

        private bool IsRelatingClassification(IfcRelAssociatesClassification4X3 relation)
        {
            if (relation.RelatingClassification == null)
                return false;

            return relation.RelatingClassification.Equals(this);
        }

        private bool IsReferencedSource(IfcClassificationReference4X3 reference)
        {
            if (reference.ReferencedSource == null)
                return false;

            return reference.ReferencedSource.Equals(this);
        }
    }
}
