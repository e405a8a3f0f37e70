using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.BaseClasses;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcClassificationReference : IfcExternalReference
    {
        private IfcClassificationReferenceSelect referencedSource;
        private IfcText description;
        private IfcIdentifier sort;

        [IfcAttribute]
        public IfcClassificationReferenceSelect ReferencedSource
        {
            get => referencedSource;
            set => referencedSource = value;
        }

        [IfcAttribute]
        public IfcText Description
        {
            get => description;
            set => description = value;
        }

        [IfcAttribute]
        public IfcIdentifier Sort
        {
            get => sort;
            set => sort = value;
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
