using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.BaseClasses;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcClassification : IfcExternalInformation
    {
        private IfcLabel source;
        private IfcLabel edition;
        private IfcDate editionDate;
        private IfcLabel name;
        private IfcText description;
        private IfcURIReference specification;
        private IfcCollection<IfcIdentifier> referenceTokens;

        [IfcAttribute]
        public IfcLabel Source
        {
            get => source;
            set => source = value;
        }

        [IfcAttribute]
        public IfcLabel Edition
        {
            get => edition;
            set => edition = value;
        }

        [IfcAttribute]
        public IfcDate EditionDate
        {
            get => editionDate;
            set => editionDate = value;
        }

        [IfcAttribute]
        public IfcLabel Name
        {
            get => name;
            set => name = value;
        }

        [IfcAttribute]
        public IfcText Description
        {
            get => description;
            set => description = value;
        }

        [IfcAttribute]
        public IfcURIReference Specification
        {
            get => specification;
            set => specification = value;
        }

        [IfcAttribute]
        [IfcListType(ItemType = typeof(IfcIdentifier))]
        public IfcCollection<IfcIdentifier> ReferenceTokens
        {
            get => referenceTokens;
            set => referenceTokens = value;
        }

        private bool IsRelatingClassification(IfcRelAssociatesClassification relation)
        {
            if (relation.RelatingClassification == null)
                return false;
            return relation.RelatingClassification.Equals(this);
        }

        private bool IsReferencedSource(IfcClassificationReference reference)
        {
            if (reference.ReferencedSource == null)
                return false;
            return reference.ReferencedSource.Equals(this);
        }
    }
}
